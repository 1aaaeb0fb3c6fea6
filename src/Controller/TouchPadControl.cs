using DevExpress.Xpf.Core;
using LANROTIX.CommonComponent;
using System.Windows;

namespace LANROTIX.Controller
{
    public static class TouchPadControl
    {
        /// <summary>
        /// Shows the touch pad in a modal window and returns the number entered, whole part only;
        /// 0 when the window is closed without ENT.
        /// </summary>
        public static int GetValue()
        {
            XTouchPad pad = new XTouchPad();
            DXWindow win = new DXWindow()
            {
                Title = "수량 입력",
                Width = 400,
                Height = 500,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = pad
            };
            win.ShowDialog();

            decimal value;
            return decimal.TryParse(pad.Tag as string, out value) ? (int)value : 0;
        }
    }
}
