// Stand-in for DevExpress's WPF editors (DevExpress.Xpf.Editors): each is the nearest plain WPF
// control with only the members that src/ uses, raising EditValueChanged when its value changes.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangedEventArgs : RoutedEventArgs { }

    public class TextEdit : TextBox
    {
        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

        public TextEdit()
        {
            TextChanged += (s, e) => { if (HasEditValue) EditValueChanged?.Invoke(this, new EditValueChangedEventArgs()); };
        }

        protected virtual bool HasEditValue { get { return true; } }
    }

    /// <summary>WPF's PasswordBox is sealed, so this one holds it.</summary>
    public class PasswordBoxEdit : UserControl
    {
        readonly PasswordBox _box = new PasswordBox();

        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

        public PasswordBoxEdit()
        {
            Content = _box;
            _box.PasswordChanged += (s, e) => EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }

        public string Password { get { return _box.Password; } set { if (_box.Password != value) _box.Password = value; } }

        public string Text { get { return Password; } set { Password = value; } }
    }

    public class CheckEdit : CheckBox { }

    public class ComboBoxEditItem : ComboBoxItem { }

    public class ComboBoxEdit : ComboBox
    {
        public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

        public ComboBoxEdit()
        {
            SelectionChanged += (s, e) => EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }

        /// <summary>The selected item's content; setting it selects the item of that content.</summary>
        public new string Text
        {
            get { return (SelectedItem as ComboBoxItem)?.Content?.ToString() ?? ""; }
            set { SelectedItem = Items.OfType<ComboBoxItem>().FirstOrDefault(i => Equals(i.Content?.ToString(), value)); }
        }

        public IList SelectedItems { get { return SelectedItem == null ? new object[0] : new[] { SelectedItem }; } }
    }

    /// <summary>A text editor whose value is the date its text holds, written in Mask.</summary>
    public class DateEdit : TextEdit
    {
        protected override bool HasEditValue { get { return DateTime.TryParse(Text, out DateTime value); } }

        public string Mask { get; set; } = "yyyy-MM-dd";

        public DateTime DateTime
        {
            get { return DateTime.TryParse(Text, out DateTime value) ? value : DateTime.MinValue; }
            set { Text = value.ToString(Mask); }
        }
    }

    /// <summary>The combo that a grid column edits its cells with.</summary>
    public class ComboBoxEditSettings : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }
}
