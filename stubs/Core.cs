// Stand-in for DevExpress's WPF core types (DevExpress.Xpf.Core and DevExpress.Utils.Localization):
// each is the nearest plain WPF type with only the members that src/ uses.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/windowsui", "DevExpress.Xpf.WindowsUI")]

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window { }

    public class SimpleButton : Button { }

    /// <summary>Hands on to WPF's message box.</summary>
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(text, caption, button, icon);
        }
    }

    /// <summary>WPF has no theme to apply here.</summary>
    public static class ApplicationThemeHelper
    {
        public static void UpdateApplicationThemeName() { }
    }

    public enum DXMessageBoxStringId { Ok, Cancel, Yes, No }
}

namespace DevExpress.Utils.Localization
{
    /// <summary>A table of strings by id that a derived class fills; Active is the one in use.</summary>
    public abstract class XtraLocalizer<T>
    {
        readonly Dictionary<T, string> _strings = new Dictionary<T, string>();

        public static XtraLocalizer<T> Active { get; set; }

        protected XtraLocalizer()
        {
            PopulateStringTable();
        }

        protected abstract void PopulateStringTable();

        protected void AddString(T id, string value)
        {
            _strings[id] = value;
        }

        public string GetLocalizedString(T id)
        {
            return _strings.TryGetValue(id, out string value) ? value : id.ToString();
        }
    }
}
