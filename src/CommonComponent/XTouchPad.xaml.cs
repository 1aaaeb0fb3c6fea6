/*
 * Turns SimpleButton clicks into edits of the text shown in lbValue, choosing the edit by the
 * button's caption. When ENT is pressed with a non-empty value, the value is stored in Tag and the
 * hosting window is closed, so the caller reads the entry from Tag afterwards.
 */
using DevExpress.Xpf.Core;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LANROTIX.CommonComponent
{
    /// <summary>
    /// XTouchPad.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class XTouchPad : UserControl
    {
        #region >> Event <<
       
        public XTouchPad()
        {
            InitializeComponent();
        }

        private void button_Click(object s, RoutedEventArgs e)
        {
            try
            {
                string content = (s as SimpleButton).Content.ToString();

                switch (content)
                {
                    case "←":
                        // Backspace drops the last character, and an empty label is left as it is.
                        if (lbValue.Content.ToString().Length > 0)
                            lbValue.Content = lbValue.Content.ToString().Substring(0, lbValue.Content.ToString().Length - 1);
                        break;

                    case "C":
                        lbValue.Content = "";
                        break;

                    case "ENT":
                        // Empty input is ignored, so the window closes only once Tag holds a
                        // value.
                        if (lbValue.Content != null && lbValue.Content.ToString() != "")
                        {
                            this.Tag = lbValue.Content.ToString();
                            Window.GetWindow(this).Close();
                        }
                        break;

                    case ".":
                        // At most one decimal point is allowed: "3.1" stays "3.1" when "." is
                        // pressed again.
                        if (!lbValue.Content.ToString().Contains('.'))
                            lbValue.Content = lbValue.Content + ".";

                        break;

                    default:
                        // Any other caption, such as a digit, is appended as text.
                        lbValue.Content += content;
                        break;
                }
            }
            catch (Exception)
            { 
            }

        }
        #endregion
    }
}
