/*
 * Handles application-wide events. At startup it updates the DevExpress application theme name. A
 * navigation header click toggles that section through XNavControl. Hovering over navigation
 * labels changes their font weight.
 */
using DevExpress.Xpf.Core;
using LANROTIX.Controller;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LANROTIX
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application
    {
        private void OnAppStartup_UpdateThemeName(object sender, StartupEventArgs e)
        {
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }

        private void navHeader_Click(object s, MouseButtonEventArgs e)
        {
            // Opens the header if XNavControl reports it closed, and closes it otherwise, so each
            // click flips its state.
            Border header = s as Border;
            if (XNavControl.IsOpen(header))
            {
                XNavControl.Close(header);
                return;
            }
            XNavControl.Open(header);
        }

        private void navContent_MouseEnter(object sender, MouseEventArgs e)
        {
            // A Bold label keeps its weight; other labels go SemiBold on enter and back to Normal
            // on leave.
            if ((sender as Label).FontWeight != FontWeights.Bold)
            {
                (sender as Label).FontWeight = FontWeights.SemiBold;
            }
        }

        private void navContent_MouseLeave(object sender, MouseEventArgs e)
        {
            if ((sender as Label).FontWeight != FontWeights.Bold)
            {
                (sender as Label).FontWeight = FontWeights.Normal;
            }
        }
    }
}
