using LANROTIX.Controller;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LANROTIX.Menu
{
    /// <summary>
    /// The side menu of one main-window button: a title, then headers that each open or close the
    /// entries under them. An entry opens its screen in the main window's document group.
    /// </summary>
    public class MenuControl : UserControl
    {
        private StackPanel _sp = new StackPanel();
        private StackPanel _entries;

        public MenuControl(string title, string tag)
        {
            Tag = tag;
            Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
            _sp.Children.Add(new Label() { Content = title, FontSize = 20, FontWeight = FontWeights.Bold, Margin = new Thickness(10) });
            Content = _sp;
        }

        /// <summary>
        /// Adds a header; the entries added after it go under it, shown at first.
        /// </summary>
        public void AddMenu(string header)
        {
            _entries = new StackPanel();
            Border bd = new Border()
            {
                Style = (Style)Application.Current.FindResource("navHeader"),
                Child = new TextBlock() { Text = header, FontSize = 16, Margin = new Thickness(10, 8, 10, 8) },
                Background = Brushes.LightGray,
                Cursor = System.Windows.Input.Cursors.Hand,
                Tag = _entries
            };
            _sp.Children.Add(bd);
            _sp.Children.Add(_entries);
        }

        public void AddSubMenu(string text, UserControl content)
        {
            Label lb = new Label()
            {
                Style = (Style)Application.Current.FindResource("navContent"),
                Content = text,
                Margin = new Thickness(20, 2, 10, 2),
                Cursor = System.Windows.Input.Cursors.Hand
            };
            lb.MouseLeftButtonUp += (s, e) => XNavControl.OpenDocument(text, content);
            _entries.Children.Add(lb);
        }
    }
}
