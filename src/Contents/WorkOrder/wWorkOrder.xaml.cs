/*
 * A kiosk window that searches work orders by date range, line and day/night shift and acts on the
 * selected row. The two combos are filled at construction, each led by an all-items entry whose
 * Tag is an empty string, and every search reads those Tags plus the date editors. A one-second
 * dispatcher timer drives the clock and moves the range to a new day. Start and cancel re-run the
 * search whenever they finish; finish re-runs it only on a status mismatch or when its panel
 * unloads with a Tag set.
 */
using DevExpress.Xpf.Core;
using LANROTIX.LIB;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LANROTIX.Contents.WorkOrder
{
    /// <summary>
    /// wWorkOrder.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class wWorkOrder : DXWindow
    {
        /// <summary>
        /// Used only for the combo lists; work-order queries and updates each create a fresh FMyTMs
        /// instead.
        /// </summary>
        Entities.FromMs _lDb = new Entities.FromMs();
        /// <summary>
        /// Created in SetTimer, which the constructor calls before the Closed handler can ever run.
        /// </summary>
        System.Windows.Threading.DispatcherTimer t;
        /// <summary>
        /// Both combos are filled before any search can run; every search reads SelectedItem.Tag
        /// from them, and a combo left empty (its list failed to load) searches all.
        /// </summary>
        public wWorkOrder()
        {
            InitializeComponent();
            AddComboBoxJuya();
            AddComboBoxLine();
            SetTimer();
            // Stops the clock when the window closes; btnClose_Click only hides the window, so the
            // timer keeps ticking while hidden.
            Closed += (s, e) =>
            {
                if (t.IsEnabled)
                {
                    t.Stop();
                }
            };

            // Both ends default to today, so the first search covers a single day.
            deStart.DateTime = DateTime.Now;
            deEnd.DateTime = DateTime.Now;
        }

        private void AddComboBoxJuya()
        {
            try
            {
                if(cbJuya.Items.Count > 0)
                {
                    cbJuya.Items.Clear();
                }

                var list = _lDb.GetCommonCd("cDayNight");
                // A null list leaves the combo empty and shows an error; an empty list still gets
                // the all-items entry on its own.
                if (list != null)
                {
                    // Index 0 is the all-items entry; its empty Tag is what the search passes as
                    // the shift filter.
                    cbJuya.Items.Add(new DevExpress.Xpf.Editors.ComboBoxEditItem()
                    {
                        Content = "- 전체보기 -",
                        Tag = ""
                    });
                    foreach (var item in list)
                    {
                        cbJuya.Items.Add(new DevExpress.Xpf.Editors.ComboBoxEditItem()
                        {
                            Content = item.COM_CodeName,
                            Tag = item.COM_Code
                        });
                    }

                    cbJuya.SelectedIndex = 0;
                }
                else
                {
                    DXMessageBox.Show("주야 정보가 존재하지 않습니다.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception x)
            {
                // The method name is put in front of the message so the failing loader can be told
                // apart.
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void AddComboBoxLine()
        {
            try
            {
                if (cbLine.Items.Count > 0)
                { 
                    cbLine.Items.Clear(); 
                }

                var list = _lDb.GetLineInfo();
                if(list != null)
                {
                    cbLine.Items.Add(new DevExpress.Xpf.Editors.ComboBoxEditItem()
                    {
                        Content = "- 전체보기 -",
                        Tag = ""
                    });
                    foreach(var item in list)
                    {

                        // Tag holds the line code sent to GetWorkOrder; Content is only the
                        // display name.
                        cbLine.Items.Add(new DevExpress.Xpf.Editors.ComboBoxEditItem()
                        {
                            Content = item.LIN_Name,
                            Tag = item.LIN_Cd
                        });
                    }

                    cbLine.SelectedIndex = 0;
                   
                }
                else
                {
                    DXMessageBox.Show("라인 정보가 존재하지 않습니다.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception x)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SetTimer()
        {
            t = new System.Windows.Threading.DispatcherTimer();
            // One second, which keeps the HH:mm:ss readout in lbTime current.
            t.Interval = new TimeSpan(0, 0, 1);
            t.Tick += (s, e) =>
            {
                try
                {
                    // Read once per tick, so the date check and both labels use the same instant.
                    var now = DateTime.Now;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // The search range is reset to the new day on its first tick, however late:
                        // lbDate still shows the day of the tick before.
                        if(!now.ToString("yyyy-MM-dd").Equals(lbDate.Content))
                        {
                            deStart.DateTime = now;
                            deEnd.DateTime = now;
                        }
                        lbDate.Content = now.ToString("yyyy-MM-dd");
                        lbTime.Content = now.ToString("HH:mm:ss");

                    }));
                }
                catch (Exception)
                {
                    // A failing tick restarts the timer, so the clock carries on from the next
                    // interval instead of stopping.
                    t.Stop();
                    t.Start();
                }
            };

            t.Start();
        }


        private void btnSearch_Click(object sender, MouseButtonEventArgs e)
        {
            // Dates are cut to yyyy-MM-dd, so any time part in the editors is ignored; a combo
            // with no selected item yields an empty string through the ?. and ?? chain, the same
            // as the all-items entry.
            GetWorkOrder(deStart.DateTime.ToString("yyyy-MM-dd"), deEnd.DateTime.ToString("yyyy-MM-dd"),
                         (cbLine.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "", (cbJuya.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "");

        }

        private void GetWorkOrder(string strStartDate, string strEndDate, string strLine, string strJuya)
        {
            try
            {
                var fmt = new Entities.FMyTMs();
                // Filtered by the factory code from EnvCode.fac_cd together with line, shift and
                // the two dates.
                var list = fmt.GetWorkOrder(EnvCode.fac_cd, strLine, strJuya, strStartDate, strEndDate);
                // Null and empty results are treated alike: the grid is cleared so rows from the
                // previous search do not linger.
                if (list != null && list.Count > 0)
                {
                    _grid.ItemsSource = list;
                }
                else
                {
                    _grid.ItemsSource = null;
                    DXMessageBox.Show("해당 조건의 작업지시 내역이 존재하지 않습니다. 관리자에게 문의하세요", "알림", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch (Exception x)
            {
                // The grid is cleared on failure too, so the rows shown never belong to a search
                // that threw.
                _grid.ItemsSource = null;
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        private void btnWorkStart_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a row of type XMESWORKORDER counts as a selection; anything else, including
                // no selection, reaches the last message.
                if (_grid.SelectedItem is Entities.XMESWORKORDER item)
                {
                    // Only status "100" may be started, and SetWorkStart receives just the order
                    // number.
                    if (item.stat_bc == "100")
                    {
                        var fmt = new Entities.FMyTMs();
                        fmt.SetWorkStart(item.wo_no);
                    }
                    else
                    {
                        DXMessageBox.Show("작업지시 중인 항목만 선택할 수 있습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    DXMessageBox.Show("작업지시 를 먼저 조회해 주세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception x)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs after every outcome, including an exception or a rejected row, so the grid
                // shows the status the database now holds.
                GetWorkOrder(deStart.DateTime.ToString("yyyy-MM-dd"), deEnd.DateTime.ToString("yyyy-MM-dd"), 
                             (cbLine.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "", (cbJuya.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "");
            }
        }

        private void btnWorkFinish_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(_grid.SelectedItem is Entities.XMESWORKORDER item)
                {
                    // The grid row may be stale, so after this local check GetAlreadyWork reads
                    // the status again before the finish panel opens.
                    if(item.stat_bc == "200")
                    {
                        var fmt = new Entities.FMyTMs();
                        string strStat = fmt.GetAlreadyWork(item.wo_no);
                        // "200" opens the finish panel modally, "300" warns and reloads the grid,
                        // and any other returned value does nothing.
                        if(strStat == "200")
                        {
                            var work = new WorkFinish.ucWorkFinish(item);
                            // The panel's Unloaded event is the only path by which a finish
                            // refreshes the grid, through Src_Unloaded.
                            work.Unloaded += Src_Unloaded;
                            var dxWin = new DXWindow()
                            {
                                Width = 1200,
                                Height = 800,
                                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                Content = work
                            };
                            // ShowDialog blocks until the finish window closes.
                            dxWin.ShowDialog();
                        }
                        else if(strStat == "300")
                        {
                            DXMessageBox.Show("이미 종료된 항목입니다. 다시 조회합니다.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Warning);
                            GetWorkOrder(deStart.DateTime.ToString("yyyy-MM-dd"), deEnd.DateTime.ToString("yyyy-MM-dd"),
                                         (cbLine.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "", (cbJuya.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "");
                        }
                    }
                    else
                    {
                        DXMessageBox.Show("생산중인 항목만 선택하세요!", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    DXMessageBox.Show("생산중인 작업지시서를 선택하세요", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch (Exception x)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnWorkCancel_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(_grid.SelectedItem is Entities.XMESWORKORDER item)
                {
                    // Cancelling needs status "200" and passes both the order number and sPwNo.
                    if(item.stat_bc == "200")
                    {
                        var fmt = new Entities.FMyTMs();
                        fmt.SetWorkCancel(item.wo_no, item.sPwNo);
                    }
                    else
                    {
                        DXMessageBox.Show("생산중인 항목만 선택하세요!", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    DXMessageBox.Show("작업지시 조회를 먼저 하세요!", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception x)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                GetWorkOrder(deStart.Text, deEnd.Text,
                             (cbLine.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "", (cbJuya.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "");
            }
        }

        private void btnRecordBad_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(_grid.SelectedItem is Entities.XMESWORKORDER item)
                {
                    // Recording defects is allowed only for status "200"; the row itself is handed
                    // to the borderless record panel.
                    if(item.stat_bc == "200")
                    {
                        var eachWindow = new DXWindow()
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            WindowStyle = WindowStyle.None,
                            Width = 1200,
                            Height = 900,
                            Content = new ucKIOSKRecordBad(item)
                        };

                        // No refresh follows this dialog, so the grid keeps the rows it had before
                        // it opened.
                        eachWindow.ShowDialog();
                    }
                    else
                    {
                        DXMessageBox.Show("생산중인 작업지시를 선택해야 합니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                    }
                }
                else
                {
                    DXMessageBox.Show("생산중인 작업지시를 선택해야 합니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch (Exception x)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnRecordStop_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(_grid.SelectedItem is Entities.XMESWORKORDER item)
                {
                    if(item.stat_bc == "200")
                    {
                        // The same checks as defect recording, with the stop panel instead, and
                        // likewise no refresh after the dialog.
                        var eachWindow = new DXWindow()
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            WindowStyle = WindowStyle.None,
                            Width = 1200,
                            Height = 900,
                            Content = new ucKIOSKRecordStop(item)
                        };

                        eachWindow.ShowDialog();
                    }
                    else
                    {
                        DXMessageBox.Show("생산중인 작업지시를 선택해야 합니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                    }
                }
                else
                {
                    DXMessageBox.Show("생산중인 작업지시를 선택해야 합니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch (Exception x)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The emergency-stop panel opens in a borderless modal window, like the record windows,
        /// and closes it itself.
        /// </summary>
        private void btnEmergencyStop_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Needs no selected row: the panel is built without a work order.
                var eachWindow = new DXWindow()
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowStyle = WindowStyle.None,
                    Width = 1200,
                    Height = 900,
                    Content = new ucKIOSKEmergencyStop()
                };

                eachWindow.ShowDialog();
            }
            catch (Exception x)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + x.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnClose_Click(object sender, MouseButtonEventArgs e)
        {
            if (DXMessageBox.Show("창을 닫으시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Hide rather than Close keeps this window object, its grid and its timer alive.
                this.Hide();
            }


        }


        private void Src_Unloaded(object sender, RoutedEventArgs e)
        {
            // Attached only to ucWorkFinish in btnWorkFinish_Click; a non-null Tag on unload
            // triggers the refresh, and a null Tag leaves the grid as it was.
            if ((sender as WorkFinish.ucWorkFinish).Tag != null)
            {
                GetWorkOrder(deStart.DateTime.ToString("yyyy-MM-dd"), deEnd.DateTime.ToString("yyyy-MM-dd"),
                             (cbLine.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "", (cbJuya.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem)?.Tag.ToString() ?? "");
            }

        }

        /// <summary>
        /// Hover sets the darker blue (60,130,230) and MouseLeave the lighter one (74,156,255);
        /// both handlers expect the sender to be a Border.
        /// </summary>
        private void btnMenu_MouseEnter(object s, System.Windows.Input.MouseEventArgs e) => (s as System.Windows.Controls.Border).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(60, 130, 230));
        private void btnMenu_MouseLeave(object s, System.Windows.Input.MouseEventArgs e) => (s as System.Windows.Controls.Border).Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(74, 156, 255));

    }
}
