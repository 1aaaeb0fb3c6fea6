using DevExpress.Xpf.Docking;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace LANROTIX.Controller
{
    /// <summary>
    /// Opens and closes the menu headers of MenuControl, and opens a menu entry's screen in the
    /// main window's document group.
    /// </summary>
    public static class XNavControl
    {
        private static BackgroundWorker bw;
        private static string _caption;
        private static UserControl _content;

        /// <summary>
        /// DoWork only waits 300 ms so that the loading panel shows before the screen is opened on
        /// the UI thread, as the code screens do with their queries.
        /// </summary>
        public static void SetBackgroundWorker()
        {
            bw = new BackgroundWorker();
            bw.DoWork += (s, e) => Thread.Sleep(300);
            bw.RunWorkerCompleted += (s, e) =>
            {
                // A screen already open is brought to the front rather than hosted twice.
                DocumentPanel doc = _content.Parent as DocumentPanel;
                if (doc == null)
                {
                    doc = new DocumentPanel() { Header = _caption, Content = _content };
                    DXMainWindow._documentGroup.Add(doc);
                }
                doc.IsSelected = true;
                DXMainWindow._loadingPanel.Visibility = Visibility.Collapsed;
            };
        }

        public static void OpenDocument(string caption, UserControl content)
        {
            if (bw.IsBusy)
                return;

            _caption = caption;
            _content = content;
            DXMainWindow._loadingPanel.Visibility = Visibility.Visible;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// A header's Tag holds the panel of its entries.
        /// </summary>
        public static bool IsOpen(Border header)
        {
            return (header.Tag as UIElement).Visibility == Visibility.Visible;
        }

        public static void Open(Border header)
        {
            (header.Tag as UIElement).Visibility = Visibility.Visible;
        }

        public static void Close(Border header)
        {
            (header.Tag as UIElement).Visibility = Visibility.Collapsed;
        }
    }
}
