/*
 * Builds one tile per row of FMyTMs.GetRealList into _ug, then refreshes every tile on a timer
 * until the window closes. The tiles are made only once, so a line that starts an order after the
 * window opens gets no tile until the window is reopened.
 */
using LANROTIX.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace LANROTIX.Contents.Monitoring
{
    /// <summary>
    /// One ucMonitorItem per line running an order today, each refreshed from the IoT counts every
    /// ten seconds.
    /// </summary>
    public partial class ucMonitoring : Window
    {
        FMyTMs _fmt = new FMyTMs();
        /// <summary>
        /// DispatcherTimer ticks on the UI thread, so Refresh can update the tiles directly.
        /// </summary>
        DispatcherTimer t = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 10) };

        public ucMonitoring()
        {
            InitializeComponent();

            List<XMESREAL> list = _fmt.GetRealList();
            if (list != null)
            {
                foreach (XMESREAL item in list)
                {
                    _ug.Children.Add(new ucMonitorItem(item) { Margin = new Thickness(5), Background = System.Windows.Media.Brushes.White });
                }
            }

            t.Tick += (s, e) =>
            {
                foreach (ucMonitorItem item in _ug.Children)
                {
                    item.Refresh();
                }
            };
            t.Start();
            // Without this the timer keeps ticking for a window that is closed.
            Closed += (s, e) => t.Stop();
        }
    }
}
