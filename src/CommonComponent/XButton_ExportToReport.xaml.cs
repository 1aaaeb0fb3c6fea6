/*
 * A report export button that handles a left-button release itself by showing a fixed DevExpress
 * notice box, so unlike the sibling buttons it exposes no Click event to its host. Four mouse
 * handlers recolor the inner thisButton element with hover, pressed and idle shades.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LANROTIX.CommonComponent
{
    /// <summary>
    /// XButton_ExportToReport.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class XButton_ExportToReport : UserControl
    {
        #region ▶ 생성자
        public XButton_ExportToReport()
        {
            InitializeComponent();

            // Any release inside the control reaches this handler, and each release opens a new
            // modal box.
            this.MouseLeftButtonUp += new MouseButtonEventHandler(Button_MouseLeftButtonUp);
        }

        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The box has only an OK button and an exclamation icon, and its result is not read.
            DXMessageBox.Show("현재 기능 준비중입니다.",
                              "알림",
                              MessageBoxButton.OK,
                              MessageBoxImage.Exclamation);
        }
        #endregion

        #region ▶ 기타 이벤트
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            this.thisButton.Background = new SolidColorBrush(Color.FromRgb(229, 168, 20));
        }

        /// <summary>
        /// The pressed shade 209,148,0 sits 20 below the hover shade 229,168,20 on each channel;
        /// releasing restores hover.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.thisButton.Background = new SolidColorBrush(Color.FromRgb(209, 148, 000));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.thisButton.Background = new SolidColorBrush(Color.FromRgb(229, 168, 20));
        }

        /// <summary>
        /// Leaving sets the idle shade 249,188,40, 20 above hover.
        /// </summary>
        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            this.thisButton.Background = new SolidColorBrush(Color.FromRgb(249, 188, 40));
        }
        #endregion
    }
}
