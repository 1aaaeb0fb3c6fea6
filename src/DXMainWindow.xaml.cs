/*
 * Hosts the main shell. The constructor sets up the loading panel, the message-box localizer and
 * the top menu buttons, and adds a hidden placeholder panel to the shared document group. It then
 * starts a background load of line, code, employee, facility, work, factory and user data through
 * _fmm. Each menu button passes an authority check, which also repaints the buttons, before
 * building a MenuControl into the navigation area. Closing the main window also closes any open
 * work-order window.
 */
using LANROTIX.Controller;
using LANROTIX.Contents;
using LANROTIX.Contents.Monitoring;
using LANROTIX.Contents.WorkCode;
using LANROTIX.Contents.WorkCode.Images;
using LANROTIX.Entities;
using LANROTIX.LIB;
using LANROTIX.Menu;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Docking;
using LANROTIX.Contents.WorkOrder;

namespace LANROTIX
{
    /// <summary>
    /// DXMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DXMainWindow : DXWindow
    {
        /// <summary>
        /// These are the hover and selection brushes. The selected state is found by reference
        /// equality with _clickColor, so a selected button must get this exact instance, as
        /// ResetMenu does.
        /// </summary>
        private SolidColorBrush _enterColor = new SolidColorBrush(Color.FromRgb(40, 40, 40));
        private SolidColorBrush _leaveColor = new SolidColorBrush(Color.FromRgb(55, 55, 55));
        private SolidColorBrush _clickColor = new SolidColorBrush(Color.FromRgb(30, 30, 30));
        /// <summary>
        /// Only these buttons are repainted to the idle color when another menu is chosen.
        /// </summary>
        private List<Border> _menuButtonList;
        FMyTMs _fmm = new FMyTMs();
        public static DocumentGroup _documentGroup = new DocumentGroup();
        public static Grid _loadingPanel;
        private bool g_isFirst;
        private bool isUpdate;
        private wWorkOrder _wWorkOrder;
        public DXMainWindow(bool isFirst = false)
        {
            InitializeComponent();

            _loadingPanel = loadingPanel;
            XNavControl.SetBackgroundWorker();
            BackgroundWorker bw = new BackgroundWorker();
            XtraLocalizer<DXMessageBoxStringId>.Active = new MyDXMessageBoxLocalizer();
            _menuButtonList = new List<Border>() { btnCode, btnSetting };

            DocumentPanel doc = new DocumentPanel() {Visibility = Visibility.Collapsed};
            _documentGroup.Add(doc);
            _layoutGroup.Items.Add(_documentGroup);
            // Both flags must be set before RunWorkerAsync below, because the worker reads them to
            // decide whether to load data.
            g_isFirst = isFirst;
            IsUpdate();

            bw.DoWork += BackgroundWorker_DoWork;
            bw.RunWorkerAsync();
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Data is reloaded unless the window was opened with isFirst true and the stored
            // update date is already today. For example, isFirst false always loads, and isFirst
            // true with EnvCode.isUpdate holding yesterday also loads.
            if (!g_isFirst || !isUpdate)
            {
                _fmm.GetLineInfo(EnvCode.fac_cd);
                _fmm.GetCommonCode();
                _fmm.GetEmployeeInfo();
                _fmm.GetFacilityInfo();
                _fmm.GetNWorkInfo();
                _fmm.GetFactoryInfo();
                _fmm.GetSystemUser();
            }
            
        }
        /// <summary>
        /// Compares the stored date string with today in yyyy-MM-dd form. On a mismatch it stores
        /// today, so a second call on the same day returns true.
        /// </summary>
        private bool IsUpdate()
        {
            if (EnvCode.isUpdate == DateTime.Now.ToString("yyyy-MM-dd"))
            {
                isUpdate = true;
            }
            else
            {
                EnvCode.isUpdate = DateTime.Now.ToString("yyyy-MM-dd");
                isUpdate = false;
            }

            return isUpdate;
        }

        private void btnWorkOrder_Click(object s, MouseButtonEventArgs e)
        {
            try
            {
                // Keeps a single work-order window. A later click shows the same instance again
                // instead of creating another one; once it is closed, a new one opens.
                if (_wWorkOrder == null)
                {
                    _wWorkOrder = new wWorkOrder();
                    _wWorkOrder.Closed += (cs, ce) => _wWorkOrder = null;
                    _wWorkOrder.Show();
                }
                else if (!_wWorkOrder.IsActive)
                {
                    _wWorkOrder.Show();
                }
            }
            catch (Exception error)
            {
                MessageBox.Show("btnWorkOrder_Click" + error.Message);
            }
        }

        private void btnCode_Click(object s, MouseButtonEventArgs e)
        {
            // A false result means no permission or the close button, and the menu is then left as
            // it is.
            if (AuthCheck(true, UserInfo.Auth, s as Border) == false)
                return;

            MenuControl menu = new MenuControl("코드 관리", "Code");
            menu.AddMenu("기준 정보 관리");
            menu.AddSubMenu("라인 정보", new ucComLine());
            menu.AddSubMenu("설비 정보", new ucComEquip());
            menu.AddSubMenu("IOT 장비 정보", new ucComDevice());
            menu.AddSubMenu("품목 정보", new ucComItem());

            // Replaces whatever menu was shown before, so the navigation area holds one
            // MenuControl at a time.
            _Navigation.Children.Clear();
            _Navigation.Children.Add(menu);
        }


        private void btnSetting_Click(object s, MouseButtonEventArgs e)
        {
            if (AuthCheck(true, UserInfo.Auth, s as Border) == false)
                return;

            MenuControl menu = new MenuControl("관리자", "Setting");
            menu.AddMenu("시스템 관리");
            menu.AddSubMenu("데이터베이스 관리", new ucSettingDatabase());
            
            _Navigation.Children.Clear();
            _Navigation.Children.Add(menu);
        }
        #region [Mouse Event Function]
        private void btnMenu_MouseEnter(object s, MouseEventArgs e)
        {
            if ((s as Border).Background != _clickColor)
            {
                (s as Border).Background = _enterColor;
            }
        }
        private void btnMenu_MouseLeave(object s, MouseEventArgs e)
        {
            if ((s as Border).Background != _clickColor)
            {
                (s as Border).Background = _leaveColor;
            }
        }
        #endregion

        /// <summary>
        /// With isCheck false, the authority is skipped and the button is just highlighted. With
        /// isCheck true, auth 0 shows an error and returns false. The close button returns false
        /// without repainting, and any other border is highlighted and returns true.
        /// </summary>
        private bool AuthCheck(bool isCheck, int auth, Border bd)
        {
            if (isCheck == true)
            {
                if (auth == 0)
                {
                    DXMessageBox.Show("접근 권한이 없습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                else
                {
                    if (bd == btnClose)
                        return false;
                    else
                    {
                        ResetMenu(bd);
                        return true;
                    }
                }
            }
            else
            {
                ResetMenu(bd);
                return true;
            }
        }

        private void ResetMenu(Border bd)
        {
            foreach (Border item in _menuButtonList)
            {
                item.Background = _leaveColor;
            }
            // bd is painted even when it is not in _menuButtonList.
            bd.Background = _clickColor;
        }


        private void MainClose()
        {
            
            // Close is called only when a work-order window exists; that window's Closed handler
            // sets the field back to null.
            if(_wWorkOrder != null)
                _wWorkOrder.Close();

            this.Close();
        }

        private void btnClose_Click(object s, MouseButtonEventArgs e)
        {
            MainClose();
        }

        private void ShowMonitor()
        {
            // Each call opens a new maximized monitoring window, and earlier ones are not reused.
            Window monitor = new ucMonitoring();
            monitor.WindowState = WindowState.Maximized;
            monitor.Show();
        }
        private void btnMonitor_Click(object sender, MouseButtonEventArgs e)
        {
            ShowMonitor();
        }

        private void frmMain_Closed(object sender, EventArgs e)
        {
            MainClose();
        }

        private void frmMain_Loaded(object sender, RoutedEventArgs e)
        {
            // The monitor opens on load only when the environment setting isMonitor is the string
            // "1".
            if (EnvCode.isMonitor == "1")
                ShowMonitor();
        }
    }
}
