/*
 * A reusable save button: a left-button release on the control is passed to the host through its
 * Click event, while four mouse handlers recolor the inner thisButton element with hover, pressed
 * and idle shades.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LANROTIX.CommonComponent
{
    public partial class XButton_Save : UserControl
    {
        // 이벤트 선언
        public event EventHandler Click;

        #region ▶ 생성자
        public XButton_Save()
        {
            InitializeComponent();

            // The relay is attached to the whole control, so a release anywhere inside it raises
            // Click with this control as sender.
            this.MouseLeftButtonUp += new MouseButtonEventHandler(Button_MouseLeftButtonUp);
        }

        // 내 버튼에서 이벤트가 발생할때 상위 뷰로 이벤트를 중계해 준다.
        private void Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no subscriber the release is simply ignored instead of throwing.
            if (Click != null)
            {
                Click(sender, e);
            }
        }
        #endregion

        #region ▶ 기타 이벤트
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            this.thisButton.Background = new SolidColorBrush(Color.FromRgb(54, 136, 252));
        }

        /// <summary>
        /// The pressed shade 34,116,232 sits 20 below the hover shade 54,136,252 on each channel;
        /// releasing restores hover.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.thisButton.Background = new SolidColorBrush(Color.FromRgb(34, 116, 232));
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.thisButton.Background = new SolidColorBrush(Color.FromRgb(54, 136, 252));
        }

        /// <summary>
        /// Leaving sets the idle shade 74,156,255, where blue stops at the byte maximum of 255
        /// while red and green rise by 20.
        /// </summary>
        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            this.thisButton.Background = new SolidColorBrush(Color.FromRgb(74, 156, 255));
        }
        #endregion
    }
}
