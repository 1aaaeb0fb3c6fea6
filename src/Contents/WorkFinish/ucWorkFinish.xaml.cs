/*
 * A dialog control that closes out one work order's production. The constructor fills the header
 * labels from the order and reads the collected production count. It then loads the worker list
 * and the stored bad and stop rows, and computes good and bad quantities into the lbReg* labels.
 * Bad rows and stop rows are each saved by deleting the stored rows for the order and work number,
 * inserting every row that is not deleted, and reloading. A normal or forced finish builds a
 * result from the lbReg* labels, writes it and its follow-up updates, sets Tag to "Saved", and
 * closes the host window.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using LANROTIX.Controller;
using LANROTIX.CommonComponent;
using LANROTIX.Entities;
using LANROTIX.LIB;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LANROTIX.Contents.WorkFinish
{
    /// <summary>
    /// ucWorkFinish.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucWorkFinish : UserControl
    {
        #region | Variables |

        /// <summary>
        /// Set only by the order-taking constructor; with the parameterless one it stays null, and
        /// most methods below read it.
        /// </summary>
        private XMESWORKORDER _resOrder;

        /// <summary>
        /// Rows are kept in the order they were added, while the panel shows each new bad row at
        /// the top, so lbNo follows list position, not screen position.
        /// </summary>
        List<ucBadItem> badList = new List<ucBadItem>();
        /// <summary>
        /// Stop rows loaded by GetStopInfo go to the top of the panel, but rows added by hand go to
        /// the bottom; lbNo always follows list position.
        /// </summary>
        List<ucUnoperItem> unoperList = new List<ucUnoperItem>();

        /// <summary>
        /// Reads and writes the stored bad and stop rows (GetBadInfo, GetStop, SetBad, DelBad,
        /// SetStop, DelStop) and the employee list.
        /// </summary>
        FromMs _fms = new FromMs();
        /// <summary>
        /// Writes the production result and its follow-up records (result, bad and stop completion,
        /// remaining quantity, order state, end of work).
        /// </summary>
        FMyTMs _fmt = new FMyTMs();
        /// <summary>
        /// Formats the dates and times stored on stop rows.
        /// </summary>
        tmdUtil _util = new tmdUtil();

        /// <summary>
        /// Recomputed from scratch on each CalcCount call, so these hold only the latest
        /// calculation.
        /// </summary>
        int g_BadCnt = 0;
        int g_OkCnt = 0;
        /// <summary>
        /// Set only when the worker selection changes, and then shown in lbRegWorkCnt.
        /// </summary>
        int g_ProdCnt = 0;
        #endregion
        #region | Constructor |

        /// <summary>
        /// Leaves the order unset and the labels at their XAML values.
        /// </summary>
        public ucWorkFinish()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The steps run in a fixed order. GetCount fills lbUpdateCount, and GetInitInfo fills
        /// badList, before CalcCount reads both. For example, a count of 120 and stored bad rows of
        /// 3 and 2 give bad 5 and good 115.
        /// </summary>
        public ucWorkFinish(XMESWORKORDER resOrder)
        {
            this.InitializeComponent();

            this._resOrder = resOrder;
            this.lbOrderNum.Content = this._resOrder.wo_no.ToString();
            this.lbItmCode.Content = this._resOrder.sItmCode.ToString();
            this.lbItmName.Content = this._resOrder.sItmName.ToString();
            this.lbGoalQty.Content = this._resOrder.wo_qty.ToString();
            deRegDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            this.lbRegWorkId.Content = UserInfo.ID;
            // GetCount returns "0" on any failure, so the counts start from zero rather than
            // failing the constructor.
            lbGatheringCount.Content = GetCount();
            lbUpdateCount.Content = lbGatheringCount.Content;
            lbOkqty.Content = lbGatheringCount.Content;
            GetInitInfo();
            CalcCount();
            // Copies the date, user and item code that the save methods later read from the lbReg*
            // labels.
            lbRegDate.Content = deRegDate.Text; 
            lbRegId.Content = UserInfo.ID ;                 
            lbRegItemCd.Content = _resOrder.itm_id.ToString();                
        }

        #endregion
        #region | Method |
        /// <summary>
        /// Queries the XPCDATA_GET procedure with the order's work center code and its start time
        /// parsed from sSDt. Returns the first row's count as text, or "0" when there are no rows
        /// or any step throws, including an unparsable sSDt.
        /// </summary>
        private string GetCount()
        {
            try
            {
                XPCCOUNT t = new XPCCOUNT();
                // The IP filter is sent empty; only the code and start time narrow the query.
                t.DAT_IP = "";
                t.IOT_Code = this._resOrder.wc_cd;
                t.DAT_StartDT = DateTime.Parse(this._resOrder.sSDt);

                var temp = XProc.GetProc<XPCCOUNT>(eSP.XPCDATA_GET, t);
                if (temp == null || temp.Count == 0)
                {
                    return "0";
                }
                return temp[0].count.ToString();
            }
            catch 
            {
                return "0";
            }
        }

        /// <summary>
        /// Rebuilds the stop rows from the store. Each fetched row is numbered by its arrival
        /// position but inserted at the top, so the first row fetched ends up at the bottom with No
        /// 1. Exceptions are swallowed, which can leave a partly filled list.
        /// </summary>
        private void GetStopInfo()
        {
            try
            {
                // The list and the panel are cleared together so they stay in step before
                // reloading.
                if (unoperList.Count > 0)
                {
                    unoperList.Clear();
                    _spUnoper.Children.Clear();
                }
                XPCUNOPER updata = new XPCUNOPER()
                {
                    UOP_WoNo = lbOrderNum.Content.ToString(),
                    UOP_PwNo = this._resOrder.sPwNo
                };

                // The lookup is keyed by the order number shown in the label and the order's work
                // number.
                var uo = this._fms.GetStop(updata);

                if (uo != null)
                {
                    foreach (XPCUNOPER s in uo)
                    {
                        ucUnoperItem uui = new ucUnoperItem();
                        uui.lbNo.Content = (unoperList.Count + 1).ToString();
                        uui.cbUnoperItems.Text = s.UOP_StopCdName.ToString();
                        uui.deStartTime.Text = Convert.ToDateTime(s.UOP_StartDt).ToString("yyyy-MM-dd HH:mm");
                        uui.deEndTime.Text = Convert.ToDateTime(s.UOP_EndDt).ToString("yyyy-MM-dd HH:mm");
                        this._spUnoper.Children.Insert(0, uui);

                        unoperList.Add(uui);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same reload pattern as GetStopInfo, but without a try block, so exceptions reach the
        /// caller; GetInitInfo and btnBadSave catch them.
        /// </summary>
        private void GetBadInfo()
        {
            if (badList.Count > 0)
            {
                badList.Clear();
                this._spBad.Children.Clear();
            }

            var updata = new XPCBAD()
            {
                XBD_WoNo = lbOrderNum.Content.ToString(),
                XBD_PwNo = this._resOrder.sPwNo
            };

            var ub = _fms.GetBadInfo(updata);
            if (ub != null)
            {
                foreach (XPCBAD s in ub)
                {
                    ucBadItem bad = new ucBadItem();
                    bad.lbNo.Content = (badList.Count + 1).ToString();
                    bad.cbBadItems.Text = s.XBD_Name;
                    // CalcCount later parses these labels as integers to total the bad quantity.
                    bad.lbBadCount.Content = s.XBD_Qty.ToString();
                    _spBad.Children.Insert(0, bad);
                    badList.Add(bad);
                }
            }
        }

        /// <summary>
        /// Fills the worker combo with each name as Content and each code as Tag. The bad and stop
        /// rows load only when the employee list is not null; any exception leaves the rest
        /// unloaded without a message.
        /// </summary>
        void GetInitInfo()
        {
            try
            {
                // Clearing first keeps repeated calls from duplicating workers.
                if (this.cbProdPerson.Items.Count > 0)
                    this.cbProdPerson.Items.Clear();

                List<XPCEMPLOYEE> uc = this._fms.GetProdPerson();

                if (uc != null)
                {
                    foreach (XPCEMPLOYEE s in uc)
                    {
                        this.cbProdPerson.Items.Add(new ComboBoxEditItem()
                        {
                            Content = s.XEP_Name,
                            Tag = s.XEP_Cd
                        });
                    }
                    this.GetBadInfo();
                    this.GetStopInfo();
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// 수불 - 저장
        /// </summary>
        private void SubulSave()
        {
            // Normal finish. After a Yes, it writes the result; only if that write returns true do
            // the completion steps run, in order, and the window close.
            try
            {
                if (DXMessageBox.Show("저장하시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // All quantities and the worker come from labels that CalcCount and the worker
                    // selection keep current. lbRegWorkCnt must parse as an integer or the save
                    // stops in the catch.
                    XMESPRODUCTRESULT pr = new XMESPRODUCTRESULT()
                    {
                        p_pw_no = this._resOrder.sPwNo,
                        p_pw_grp_no = "",
                        p_wrk_dt = DateTime.Now.ToString("yyyy-MM-dd"),
                        p_wo_no = lbOrderNum.Content.ToString(),
                        p_itm_id = lbRegItemCd.Content.ToString(),
                        p_ok_qty = lbRegOkCnt.Content.ToString(),
                        p_bad_qty = lbRegBadCnt.Content.ToString(),
                        p_worker_id = lbRegWorkId.Content.ToString(),
                        p_worker_cnt = Convert.ToInt32(lbRegWorkCnt.Content.ToString()),
                        rl_wc_cd = _resOrder.wc_cd,
                        p_reg_id = lbRegWorkId.Content.ToString()
                    };
                    //1.작업 실적 업데이트
                    if (this._fmt.SetProductResult(pr))
                    {
                        // State stays "100" unless the good quantity covers the remaining
                        // quantity. For example, rem_qty 50 with 50 good gives "300"; with 40 good
                        // it stays "100".
                        string state = "100";

                        if (this._resOrder.rem_qty <= Convert.ToInt32(pr.p_ok_qty))
                        {
                            state = "300";
                        }

                        // Bad and stop rows are completed before SetProductResultUpdate, which the
                        // comments say applies them to the result. The results of these later
                        // calls are not checked.
                        CompleteBad(pr); //2.불량 / 비가동 수량 완료 업데이트 완료
                        CompleteUnoper(pr);
                        this._fmt.SetProductResultUpdate(pr);//3.불량/ 비가동이 반영된 작업 실적 업데이트
                        this._fmt.SetWorkRemQty(pr); //4.지시잔량 업데이트
                        this._fmt.SetWorkComplete(pr.p_wo_no, state); //5.지시상태 업데이트
                        this._fmt.SetEndWork(pr.p_pw_no); //6. 작업순번 종료
                        // Tag becomes "Saved" only here and in SubulSaveAll; a plain close leaves
                        // it unchanged.
                        this.Tag = "Saved";
                        Window.GetWindow(this).Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Writes made before an exception are not undone; only the message is shown.
                MessageBox.Show("[수불에러1] " + ex.Message);
            }
        }
        /// <summary>
        /// 수불 - 강제 완료
        /// </summary>
        private void SubulSaveAll()
        {
            // Forced finish. It follows the same steps as SubulSave, but it does not compare
            // against rem_qty and uses SetWorkCompleteAll. It also takes p_reg_id from lbRegId,
            // the logged-in user, rather than the selected worker.
            try
            {
                if (DXMessageBox.Show("강제완료 처리 하시겠습니까?\n완료 후에는 재작업 할 수 없습니다.", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    XMESPRODUCTRESULT pr = new XMESPRODUCTRESULT()
                    {
                        p_pw_no = this._resOrder.sPwNo,
                        p_pw_grp_no = "",
                        p_wrk_dt = DateTime.Now.ToString("yyyy-MM-dd"),
                        p_wo_no = lbOrderNum.Content.ToString(),
                        p_itm_id = lbRegItemCd.Content.ToString(),
                        p_ok_qty = lbRegOkCnt.Content.ToString(),
                        p_bad_qty = lbRegBadCnt.Content.ToString(),
                        p_worker_id = lbRegWorkId.Content.ToString(),
                        p_worker_cnt = Convert.ToInt32(lbRegWorkCnt.Content.ToString()),
                        rl_wc_cd = _resOrder.wc_cd,
                        p_reg_id = lbRegId.Content.ToString()
                    };
                    if (this._fmt.SetProductResult(pr))
                    {
                        CompleteBad(pr); //불량 / 비가동 수량 완료 업데이트 완료
                        CompleteUnoper(pr);
                        this._fmt.SetProductResultUpdate(pr);//불량/ 비가동이 반영된 작업 실적 업데이트
                        this._fmt.SetWorkRemQty(pr); //지시잔량 업데이트
                        this._fmt.SetWorkCompleteAll(pr.p_wo_no); //지시상태 강제 업데이트  300 완료
                        this._fmt.SetEndWork(pr.p_pw_no); //작업순번 종료
                        this.Tag = "Saved";
                        Window.GetWindow(this).Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("[수불에러2] " + ex.Message);
            }
        }


        /// <summary>
        /// 수불내역 불량 업데이트
        /// </summary>
        private void CompleteBad(XMESPRODUCTRESULT _pr)
        {
            var updata = new XPCBAD()
            {
                XBD_WoNo = lbOrderNum.Content.ToString(),
                XBD_PwNo = _pr.p_pw_no
            };

            var ub = _fms.GetBadInfo(updata);
            if (ub != null)
            {
                int nSeq = 0;

                foreach (XPCBAD s in ub)
                {
                    nSeq++;

                    var resCd = _fmt.SetResultBad(_pr.p_pw_no, nSeq, s.XBD_Bc, s.XBD_Qty);

                    // An empty code means that row is not written back.
                    if (resCd != "")
                    {
                        _fms.SetBadResult(_pr.p_wo_no, s.XBD_Bc, resCd, _pr.p_pw_no);
                    }
                }
            }
        }

        /// <summary>
        /// 수불내역 비가동 업데이트
        /// </summary>
        private void CompleteUnoper(XMESPRODUCTRESULT _pr)
        {
            // Same pattern as CompleteBad for stored stop rows. Each row's start and end are
            // reformatted to "yyyy-MM-dd HH:mm" and sent with its stop code and stored minutes. A
            // non-empty returned code is written back by sequence code.
            var updata = new XPCUNOPER()
            {
                UOP_WoNo = lbOrderNum.Content.ToString(),
                UOP_PwNo = _pr.p_pw_no
            };

            var us = _fms.GetStop(updata);

            if (us != null)
            {
                int nSeq = 0;
                string stTime, edTime, stDt;

                foreach (XPCUNOPER s in us)
                {
                    nSeq++;
                    stTime = Convert.ToDateTime(s.UOP_StartDt).ToString("yyyy-MM-dd HH:mm");
                    edTime = Convert.ToDateTime(s.UOP_EndDt).ToString("yyyy-MM-dd HH:mm");
                    stDt = Convert.ToDateTime(s.UOP_StopDt).ToString("yyyy-MM-dd HH:mm");
                    var resCd = _fmt.SetResultStop(_pr.p_pw_no, nSeq, s.UOP_StopCd, s.UOP_StopMin, stTime, edTime);

                    if (resCd != "")
                    {
                        _fms.SetStopResult(s.UOP_SeqCd, resCd, _pr.p_pw_no, s.UOP_StopCd);
                    }
                }
            }
        }


        #endregion

        #region | Event |

        /// <summary>
        /// Normalises the picked date into lbRegDate; text that Convert.ToDateTime cannot parse
        /// throws here uncaught.
        /// </summary>
        private void deRegDate_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            System.DateTime date = Convert.ToDateTime(deRegDate.Text);
            lbRegDate.Content = date.ToString("yyyy-MM-dd");

        }

        /// <summary>
        /// The touch pad value replaces the production count, and CalcCount then derives good and
        /// bad again from it.
        /// </summary>
        private void btnShowTouchPad_Click(object sender, RoutedEventArgs e)
        {
            this.lbUpdateCount.Content = TouchPadControl.GetValue().ToString();
            CalcCount();
        }

        private void cbProdPerson_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The worker count is the number of selected people, but lbRegWorkId takes only the
            // Tag of SelectedItem, a single code even when several are selected; with none
            // selected it goes back to the logged-in user, as at the start.
            g_ProdCnt = cbProdPerson.SelectedItems.Count;
            lbRegWorkCnt.Content = g_ProdCnt.ToString();
            lbRegWorkId.Content = (cbProdPerson.SelectedItem as ComboBoxEditItem)?.Tag.ToString() ?? UserInfo.ID;
        }

        /// <summary>
        /// Adds an empty bad row at the top of the panel and the end of the list. Its clear button
        /// hides the row, which keeps its space in the panel, removes it from the list, and
        /// renumbers the remaining rows 1..n by list position.
        /// </summary>
        private void btnAddBadItems_Click(object s, MouseButtonEventArgs e)
        {
            ucBadItem bad = new ucBadItem()
            {
                Margin = new Thickness(0, 0, 0, 0),
                Height = 60
            };
            bad.btnClear.MouseLeftButtonUp += (ss, ee) =>
            {
                if (DXMessageBox.Show("선택한 항목을 삭제하시겠습니까? 삭제 후에는 복구할 수 없습니다.", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    bad.Visibility = Visibility.Hidden;
                    // Once removed from the list, the row is no longer counted by CalcCount or
                    // saved by btnBadSave, though it stays a child of the panel.
                    this.badList.Remove(bad);

                    for (int index = 0; index < this.badList.Count; ++index)
                    {
                        this.badList[index].lbNo.Content = (index + 1).ToString();
                    }
                }
            };

            bad.lbNo.Content = (this.badList.Count + 1).ToString();
            this._spBad.Children.Insert(0, bad);
            this.badList.Add(bad);
        }

        /// <summary>
        /// Good equals the production count minus the sum of the bad row counts. For example, 120
        /// with rows 3 and 2 gives bad 5 and good 115. Both the display labels and the lbReg*
        /// labels used by the saves are updated.
        /// </summary>
        private void CalcCount()
        {
            g_OkCnt = Convert.ToInt32(lbUpdateCount.Content);
            g_BadCnt = 0;

            foreach (ucBadItem bad in this.badList)
            {
                g_BadCnt += Convert.ToInt32(bad.lbBadCount.Content.ToString());
            }

            lbBadqty.Content = g_BadCnt.ToString();

            g_OkCnt = g_OkCnt - g_BadCnt;
            lbOkqty.Content = g_OkCnt.ToString();
            lbRegOkCnt.Content = g_OkCnt.ToString();
            lbRegBadCnt.Content = g_BadCnt.ToString();

            //양품 -, 마이너스 일때 경고
            if (g_OkCnt < 0)
            {
                DXMessageBox.Show("수량을 잘못 기입하였습니다. \n생산수량보다 불량수량이 많습니다", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// Stored stop rows are deleted before any row is checked. Each row is then checked and
        /// saved in turn, so a row with its end before its start stops the loop and leaves only the
        /// rows saved before it. The finally block always reloads from the store.
        /// </summary>
        private void btnStopSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (unoperList.Count > 0)
                {
                    this._fms.DelStop(_resOrder.wo_no, _resOrder.sPwNo);

                    foreach (ucUnoperItem s in unoperList)
                    {
                        if (!s.bDeleted)
                        {
                            // The cast truncates toward zero, so a gap just under one minute
                            // backwards, such as -0.5, becomes 0 and passes.
                            double av = (s.deEndTime.DateTime - s.deStartTime.DateTime).TotalMinutes;

                            if((int)av < 0)
                            {
                                DXMessageBox.Show("시작시간과 종료시간을 잘못기입하였습니다.?\n다시 넣어주시기 바랍니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Stop);
                                return;
                            }

                            XPCUNOPER newData = new XPCUNOPER()
                            {
                                UOP_StopCd = "",
                                UOP_StopCdName = s.cbUnoperItems.Text,
                                UOP_StartDt = _util.tmdDateTime(s.deStartTime.DateTime),
                                UOP_EndDt = _util.tmdDateTime(s.deEndTime.DateTime)
                            };
                            newData.UOP_WcCd = _resOrder.wc_cd;
                            newData.UOP_FacCd = _resOrder.fac_cd;
                            newData.UOP_DnBc = _resOrder.dn_bc;
                            newData.UOP_WoNo = _resOrder.wo_no;
                            newData.UOP_StopDt = _util.tmdDate(DateTime.Now.ToString());
                            newData.UOP_RegID = UserInfo.ID;

                            this._fms.SetStop(newData);
                        }
                    }                    
                }
                else
                {
                    DXMessageBox.Show("추가할 항목이 없습니다.?\n불량내역을 추가후 저장을 누르세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch
            {            
                // Returning here still runs the finally block, so the panel is reloaded even after
                // a failure.
                return;
            }
            finally
            {
                GetStopInfo();
            }
        }

        //비가동 추가
        private void btnAddUnoperItems_Click(object sender, MouseButtonEventArgs e)
        {
            // Hand-added stop rows go to the bottom of the panel, unlike bad rows. The clear
            // handler hides and renumbers them the same way.
            ucUnoperItem ucUnoper = new ucUnoperItem();
            ucUnoper.Margin = new Thickness(0,0,0,0);
            ucUnoper.Height = 50;
            ucUnoper.btnClear.MouseLeftButtonUp += (ss, ee) =>
            {
                if (DXMessageBox.Show("선택한 항목을 삭제하시겠습니까? 삭제 후에는 복구할 수 없습니다.", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    ucUnoper.Visibility = Visibility.Hidden;
                    this.unoperList.Remove(ucUnoper);

                    for (int index = 0; index < this.unoperList.Count; ++index)
                    {
                        this.unoperList[index].lbNo.Content = (index + 1).ToString();
                    }
                }
            };
            ucUnoper.lbNo.Content = (this.unoperList.Count + 1).ToString();
            this._spUnoper.Children.Add(ucUnoper);
            this.unoperList.Add(ucUnoper);
        }

        /// <summary>
        /// Closing here does not set Tag, unlike the two finish paths.
        /// </summary>
        private void btnWorkFinishClose_Click(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// Checks every remaining row, then replaces the stored bad rows with the on-screen ones,
        /// dated today and named and coded from the selected combo item. It then reloads and
        /// recomputes the counts, so the lbReg* labels reflect what was stored. Exceptions are
        /// swallowed.
        /// </summary>
        private void btnBadSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.badList.Count > 0)
                {
                    // Every row is checked before the stored rows are deleted.
                    foreach (ucBadItem s in this.badList)
                    {
                        if (!s.bDeleted && s.cbBadItems.SelectedItem == null)
                        {
                            DXMessageBox.Show("불량 항목을 선택하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                    }

                    // Deletion uses the order number label, and insertion uses wo_no; both hold
                    // the same value, since the constructor sets the label from wo_no.
                    _fms.DelBad(lbOrderNum.Content.ToString(), _resOrder.sPwNo);

                    foreach (ucBadItem s in this.badList)
                    {
                        if (!s.bDeleted)
                        {
                            this._fms.SetBad(_resOrder.wo_no,
                                DateTime.Now.ToString("yyyy-MM-dd"),
                                (s.cbBadItems.SelectedItem as ComboBoxEditItem).Content.ToString(),
                                (s.cbBadItems.SelectedItem as ComboBoxEditItem).Tag.ToString(),
                                Convert.ToInt32(s.lbBadCount.Content.ToString())
                                , _resOrder.fac_cd
                                , _resOrder.wc_cd
                                , _resOrder.sPwNo
                                );
                        }
                    }
                    // Reloading replaces the edited rows with the stored ones, so the on-screen
                    // list matches the store before counting.
                    this.GetBadInfo();
                    CalcCount();
                }
                else
                {
                    DXMessageBox.Show("추가할 항목이 없습니다.?\n불량내역을 추가후 저장을 누르세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch
            {
            }
        }

        private void btnStopSave_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            try
            {
                if (unoperList.Count > 0)
                {
                    // Every row is checked before the stored rows are deleted.
                    foreach (ucUnoperItem s in unoperList)
                    {
                        // Checked before bDeleted, so a deleted row with reversed times still
                        // stops the save.
                        if ((int)(s.deEndTime.DateTime - s.deStartTime.DateTime).TotalMinutes < 0)
                        {
                            DXMessageBox.Show("시작시간과 종료시간을 잘못기입하였습니다.?\n다시 넣어주시기 바랍니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                        if (!s.bDeleted && s.cbUnoperItems.SelectedItem == null)
                        {
                            DXMessageBox.Show("비가동 항목을 선택하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                    }

                    // Deletion happens only after all rows pass the checks above, so a failed
                    // check leaves the stored rows untouched.
                    this._fms.DelStop(_resOrder.wo_no, _resOrder.sPwNo);

                    foreach (ucUnoperItem s in unoperList)
                    {
                        TimeSpan av = (s.deEndTime.DateTime - s.deStartTime.DateTime);
                        // m is stored as UOP_StopMin, e.g. 09:00 to 09:45 gives 45.
                        int m = (int)av.TotalMinutes;

                        // The minutes are computed for every row but stored only for rows not
                        // marked deleted.
                        if (!s.bDeleted)
                        {
                            XPCUNOPER ucn = new XPCUNOPER();

                            ucn.UOP_StartDt = _util.tmdDateTime(s.deStartTime.DateTime);
                            ucn.UOP_EndDt = _util.tmdDateTime(s.deEndTime.DateTime);
                            ucn.UOP_StopMin = m;
                            // The checks above guarantee a selected item for each non-deleted row,
                            // so these casts have an item to read.
                            ucn.UOP_StopCdName = (s.cbUnoperItems.SelectedItem as ComboBoxEditItem).Content.ToString();
                            ucn.UOP_StopCd = (s.cbUnoperItems.SelectedItem as ComboBoxEditItem).Tag.ToString();
                            ucn.UOP_WcCd = _resOrder.wc_cd;
                            ucn.UOP_FacCd = _resOrder.fac_cd;
                            ucn.UOP_DnBc = _resOrder.dn_bc;
                            ucn.UOP_WoNo = _resOrder.wo_no;
                            ucn.UOP_StopDt = _util.tmdDate(DateTime.Now.ToString());
                            ucn.UOP_PwNo = _resOrder.sPwNo;
                            ucn.UOP_RegID = UserInfo.ID;

                            this._fms.SetStop(ucn);
                        }
                    }                                        
                }
                else
                {
                    DXMessageBox.Show("추가할 항목이 없습니다.?\n불량내역을 추가후 저장을 누르세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
            catch
            {
            }
            finally
            {
                // Always reloads, so the panel shows the stored rows whether the save succeeded,
                // was refused or failed.
                GetStopInfo();
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation, writing and closing are all handled inside SubulSave.
            SubulSave();
        }

        private void btnSaveAll_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation, forced completion and closing are all handled inside SubulSaveAll.
            SubulSaveAll();
        }
        #endregion
    }
}
