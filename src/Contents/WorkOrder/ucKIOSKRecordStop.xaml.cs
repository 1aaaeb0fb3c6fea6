/*
 * Loads the stored stoppage rows of the order's work sequence into ucUnoperItem rows and lets the
 * user add more. On save it checks every row, deletes the stored rows, and writes each row not
 * marked deleted. Rows are appended at the bottom, so their numbers match the order on screen. The
 * screen is reloaded from the database after the save, whether the save succeeded or raised an
 * error.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using LANROTIX.Contents.WorkFinish;
using LANROTIX.Entities;
using LANROTIX.LIB;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LANROTIX.Contents.WorkOrder
{
    /// <summary>
    /// Records the stoppages of the running order in wWorkOrder's borderless window, by the rules of
    /// ucWorkFinish's stoppage page: saving replaces the order's stored rows with the rows on screen,
    /// and an end before its start is refused.
    /// </summary>
    public partial class ucKIOSKRecordStop : UserControl
    {
        private XMESWORKORDER _resOrder;
        private List<ucUnoperItem> unoperList = new List<ucUnoperItem>();
        private FromMs _fms = new FromMs();
        private tmdUtil _util = new tmdUtil();

        public ucKIOSKRecordStop(XMESWORKORDER resOrder)
        {
            InitializeComponent();

            _resOrder = resOrder;
            lbOrderNum.Content = resOrder.wo_no;
            lbItmName.Content = resOrder.sItmName;
            GetStopInfo();
        }

        private void GetStopInfo()
        {
            unoperList.Clear();
            _spUnoper.Children.Clear();

            List<XPCUNOPER> uo = _fms.GetStop(new XPCUNOPER() { UOP_WoNo = _resOrder.wo_no, UOP_PwNo = _resOrder.sPwNo });
            if (uo != null)
            {
                foreach (XPCUNOPER s in uo)
                {
                    ucUnoperItem uui = AddUnoperItem();
                    uui.cbUnoperItems.Text = s.UOP_StopCdName;
                    // Stored times come back as text and are shown only to the minute, so any
                    // seconds are dropped from the editors and from a later save.
                    uui.deStartTime.Text = Convert.ToDateTime(s.UOP_StartDt).ToString("yyyy-MM-dd HH:mm");
                    uui.deEndTime.Text = Convert.ToDateTime(s.UOP_EndDt).ToString("yyyy-MM-dd HH:mm");
                }
            }
        }

        private ucUnoperItem AddUnoperItem()
        {
            ucUnoperItem uui = new ucUnoperItem() { Height = 50 };
            uui.lbNo.Content = (unoperList.Count + 1).ToString();
            _spUnoper.Children.Add(uui);
            unoperList.Add(uui);
            return uui;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddUnoperItem();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The count includes rows marked deleted, so a list holding only deleted rows passes
            // on to the save and clears the stored rows.
            if (unoperList.Count == 0)
            {
                DXMessageBox.Show("추가할 항목이 없습니다.\n비가동내역을 추가후 저장을 누르세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                return;
            }

            // Every row is checked before the stored rows are replaced.
            foreach (ucUnoperItem s in unoperList)
            {
                // Minutes are truncated toward zero. An end 30 seconds before its start gives
                // -0.5, which casts to 0 and passes, while an end one minute or more earlier is
                // refused. On each row the time check runs before the selection check.
                if (!s.bDeleted && (int)(s.deEndTime.DateTime - s.deStartTime.DateTime).TotalMinutes < 0)
                {
                    DXMessageBox.Show("시작시간과 종료시간을 잘못기입하였습니다.\n다시 넣어주시기 바랍니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (!s.bDeleted && s.cbUnoperItems.SelectedItem == null)
                {
                    DXMessageBox.Show("비가동 항목을 선택하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }

            try
            {
                // Deleting first means a failure in a later SetStop leaves only the rows written
                // before it, which the reload then shows.
                _fms.DelStop(_resOrder.wo_no, _resOrder.sPwNo);

                foreach (ucUnoperItem s in unoperList)
                {
                    if (!s.bDeleted)
                    {
                        ComboBoxEditItem code = s.cbUnoperItems.SelectedItem as ComboBoxEditItem;
                        // StopMin is the same truncated difference, so 10:00 to 10:45 gives 45.
                        // StopDt is today's date, not the start's, and the combo item's Content
                        // and Tag supply the name and the code.
                        _fms.SetStop(new XPCUNOPER()
                        {
                            UOP_StartDt = _util.tmdDateTime(s.deStartTime.DateTime),
                            UOP_EndDt = _util.tmdDateTime(s.deEndTime.DateTime),
                            UOP_StopMin = (int)(s.deEndTime.DateTime - s.deStartTime.DateTime).TotalMinutes,
                            UOP_StopCdName = code.Content.ToString(),
                            UOP_StopCd = code.Tag.ToString(),
                            UOP_WcCd = _resOrder.wc_cd,
                            UOP_FacCd = _resOrder.fac_cd,
                            UOP_DnBc = _resOrder.dn_bc,
                            UOP_WoNo = _resOrder.wo_no,
                            UOP_StopDt = _util.tmdDate(DateTime.Now),
                            UOP_PwNo = _resOrder.sPwNo,
                            UOP_RegID = UserInfo.ID
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Rebuilding here renumbers the rows and drops those marked deleted.
            GetStopInfo();
        }

        private void btnClose_Click(object sender, MouseButtonEventArgs e)
        {
            if (DXMessageBox.Show("창을 닫으시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Closes whichever window hosts this control, after the user confirms.
                Window.GetWindow(this).Close();
            }
        }
    }
}
