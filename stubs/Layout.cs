// Stand-in for DevExpress's WPF docking and Windows UI controls (DevExpress.Xpf.Docking,
// DevExpress.Xpf.WindowsUI): document groups and page views are plain WPF tab controls.
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : ContentControl { }

    public class LayoutGroup : ItemsControl { }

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
