// Stand-in for DevExpress's WPF docking and Windows UI controls (DevExpress.Xpf.Docking,
// DevExpress.Xpf.WindowsUI): document groups and page views are plain WPF tab controls.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : ContentControl { }

    /// <summary>Its items fill it, one over the other.</summary>
    public class LayoutGroup : ItemsControl
    {
        public LayoutGroup()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(System.Windows.Controls.Grid)));
        }
    }

    public class DocumentGroup : TabControl
    {
        public void Add(DocumentPanel panel) { Items.Add(panel); }
    }

    public class DocumentPanel : TabItem { }
}

namespace DevExpress.Xpf.WindowsUI
{
    public class PageView : TabControl { }

    public class PageViewItem : TabItem { }
}
