/*
 * Loads the stored defect rows of the order's work sequence into ucBadItem rows and lets the user
 * add more. On save it deletes every stored row, then writes each row not marked deleted. After
 * any save that passes the checks, the screen is rebuilt from the database, so it shows what was
 * actually stored. The wo_no and sPwNo of _resOrder key every read, delete and write.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using LANROTIX.Contents.WorkFinish;
using LANROTIX.Entities;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LANROTIX.Contents.WorkOrder
{
    /// <summary>
    /// Records the defects of the running order in wWorkOrder's borderless window, by the rules of
    /// ucWorkFinish's defect page: saving replaces the order's stored rows with the rows on screen.
    /// </summary>
    public partial class ucKIOSKRecordBad : UserControl
    {
        private XMESWORKORDER _resOrder;
        /// <summary>
        /// Kept in creation order, while _spBad shows the newest row first.
        /// </summary>
        private List<ucBadItem> badList = new List<ucBadItem>();
        private FromMs _fms = new FromMs();

        public ucKIOSKRecordBad(XMESWORKORDER resOrder)
        {
            InitializeComponent();

            _resOrder = resOrder;
            lbOrderNum.Content = resOrder.wo_no;
            lbItmName.Content = resOrder.sItmName;
            GetBadInfo();
        }

        private void GetBadInfo()
        {
            // Both are cleared so that a reload after saving does not add the stored rows a second
            // time.
            badList.Clear();
            _spBad.Children.Clear();

            List<XPCBAD> ub = _fms.GetBadInfo(new XPCBAD() { XBD_WoNo = _resOrder.wo_no, XBD_PwNo = _resOrder.sPwNo });
            if (ub != null)
            {
                foreach (XPCBAD s in ub)
                {
                    ucBadItem bad = AddBadItem();
                    bad.cbBadItems.Text = s.XBD_Name;
                    bad.lbBadCount.Content = s.XBD_Qty.ToString();
                }
            }
        }

        private ucBadItem AddBadItem()
        {
            ucBadItem bad = new ucBadItem() { Height = 60 };
            // Numbers follow creation order, but rows are inserted at the top: with two rows
            // shown, a third is labelled 3 and appears first.
            bad.lbNo.Content = (badList.Count + 1).ToString();
            _spBad.Children.Insert(0, bad);
            badList.Add(bad);
            return bad;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddBadItem();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (badList.Count == 0)
            {
                DXMessageBox.Show("추가할 항목이 없습니다.\n불량내역을 추가후 저장을 누르세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                return;
            }

            // Every row is checked before the stored rows are replaced.
            foreach (ucBadItem s in badList)
            {
                // Rows marked deleted are skipped here and again when writing.
                if (!s.bDeleted && s.cbBadItems.SelectedItem == null)
                {
                    DXMessageBox.Show("불량 항목을 선택하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }

            try
            {
                // The delete runs first, so a write that fails part-way leaves only the rows
                // written before it, and the reload below then shows that.
                _fms.DelBad(_resOrder.wo_no, _resOrder.sPwNo);

                foreach (ucBadItem s in badList)
                {
                    if (!s.bDeleted)
                    {
                        ComboBoxEditItem code = s.cbBadItems.SelectedItem as ComboBoxEditItem;
                        // The date is today's, not the order's. The selected item's Content gives
                        // the name and its Tag gives the code.
                        _fms.SetBad(_resOrder.wo_no, DateTime.Now.ToString("yyyy-MM-dd"), code.Content.ToString(), code.Tag.ToString(),
                                    Convert.ToInt32(s.lbBadCount.Content.ToString()), _resOrder.fac_cd, _resOrder.wc_cd, _resOrder.sPwNo);
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            GetBadInfo();
        }

        private void btnClose_Click(object sender, MouseButtonEventArgs e)
        {
            if (DXMessageBox.Show("창을 닫으시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Window.GetWindow(this).Close();
            }
        }
    }
}
