using System.Windows;
using System.Windows.Controls;

namespace LANROTIX.CommonComponent
{
    /// <summary>
    /// XLoadingPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class XLoadingPanel : UserControl
    {
        public XLoadingPanel()
        {
            // Loads the XAML markup; bdLoading stays null until this runs.
            InitializeComponent();
        }
    }
}
