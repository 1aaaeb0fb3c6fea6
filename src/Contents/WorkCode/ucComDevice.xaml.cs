/*
 * Edits the device list in a tree-list grid: rows come from a stored-procedure query, blank rows
 * are added locally, and Save replaces the stored list with every row in the view. GetData fills
 * the equipment lookup in EQU_No at once, then starts a BackgroundWorker that only waits 300 ms.
 * The device query runs in the completion handler. Save and Delete each call GetData in a finally
 * block, so the grid reloads whether the write worked or threw.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.ComponentModel;
using System.Threading;
using System.Reflection;
using LANROTIX.Entities;
using System.Collections.Generic;
using LANROTIX.LIB;

namespace LANROTIX.Contents.WorkCode
{
    public partial class ucComDevice : UserControl
    {
        private BackgroundWorker bw;
        FromMs _fms = new FromMs();

        public ucComDevice()
        {
            InitializeComponent();
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(Bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bw_RunWorkerCompleted);
            GetData();
        }
        /// <summary>
        /// While a load is still running (a second search within the 300 ms wait), that load
        /// stands: it reads the rows when it completes.
        /// </summary>
        private void GetData()
        {
            if (bw.IsBusy) { return; }
            _grid.ItemsSource = null;
            _grid.ShowLoadingPanel = true;
            // The equipment lookup is queried on the UI thread before the wait starts, so every
            // reload that is not skipped refreshes it.
            EQU_No.ItemsSource = XProc.GetProc<XPCIOT>(eSP.XPCEQUIP_GET, new XPCIOT());
            bw.RunWorkerAsync();
        }
        /// <summary>
        /// Raised on the UI thread. A null result leaves the grid empty and only hides the loading
        /// panel.
        /// </summary>
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                _grid.ItemsSource = null;
                XPCIOT _params = new XPCIOT();
                List<XPCIOT> result = XProc.GetProc<XPCIOT>(eSP.XPCIOT_GET, _params);

                if (result == null)
                {
                    _grid.ShowLoadingPanel = false;
                    return;
                }
                _grid.ItemsSource = result;
                _grid.ShowLoadingPanel = false;
            }
            catch (Exception ex)
            {
                _grid.ShowLoadingPanel = false;
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(300);
        }

        private void txtSearch_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            _tv.SearchString = txtSearch.Text;
        }
        private void btnSearch_Click(object sender, EventArgs e)
        {
            GetData();
        }
        /// <summary>
        /// Works as delete-all, then insert. With three nodes, it sends one XPCIOT_DEL with an
        /// empty XPCIOT, then three XPCIOT_SET calls. With no nodes, nothing is sent and the grid
        /// just reloads.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Moves focus to the first and last rows, then one cell forward and back, so any
                // cell still being edited loses focus before the nodes are read.
                _tv.MoveFirstRow();
                _tv.MoveLastRow();
                _tv.MoveNextCell();
                _tv.MovePrevCell();

                if (_tv.Nodes.Count > 0)
                {
                    XPCIOT _params = new XPCIOT();
                    XProc.SetProc(eSP.XPCIOT_DEL, _params);
                }

                for (int i = 0; i < _tv.Nodes.Count; i++)
                {
                    // Each node's Content goes to XPCIOT_SET as it is, including blank rows added
                    // by btnAdd_Click.
                    XPCIOT _params = _tv.Nodes[i].Content as XPCIOT;
                    int result = XProc.SetProc(eSP.XPCIOT_SET, _params);
                    // A result of 0 counts as failure; the later rows are still sent, since every
                    // stored row was deleted above.
                    if (result == 0)
                    {
                        DXMessageBox.Show("데이터 저장에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally { GetData(); }

        }
        /// <summary>
        /// Adds a blank XPCIOT node to the view only; nothing is stored until Save sends it.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            _tv.Nodes.Add(new TreeListNode(new XPCIOT()));
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                var _params = _grid.SelectedItem as XPCIOT;
                // XPCIOT_DEL without a code deletes every device: a row that is not stored (or no
                // row) only goes with the reload.
                if (_params?.IOT_Code == null) { return; }
                // Deletes only the selected row, by its IOT_Code. A 0 result shows the failure
                // message and returns before the success message, and the reload in finally still
                // runs.
                int result = XProc.SetProc(eSP.XPCIOT_DEL, _params);
                if (result == 0)
                {
                    DXMessageBox.Show("데이터 삭제에 실패했습니다.\n다시 시도하세요.\n문제가 지속되면 관리자에게 문의하세요.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                DXMessageBox.Show("정상적으로 삭제 되었습니다!", "삭제", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally { GetData(); }
        }
    }
}
