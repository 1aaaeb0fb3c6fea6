/*
 * Shows production lines in one grid and, for a line picked with the mouse, that line's equipment
 * in a second grid, whose rows can be written back. The line load uses a BackgroundWorker whose
 * DoWork only waits 300 ms while the loading panel shows. The stored-procedure query itself runs
 * in the completion handler. The equipment query and the write both go through the FromMs instance
 * in _fms, and each write is followed by a fresh equipment query.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Threading;
using DevExpress.Xpf.Grid;
using System.Reflection;
using LANROTIX.LIB;
using LANROTIX.Entities;
using System.Collections.Generic;

namespace LANROTIX.Contents.WorkCode.Images
{
    public partial class ucComEquip : UserControl
    {
        /// <summary>
        /// Worker that only supplies the delay before the line query; GetData starts it once, from
        /// the constructor.
        /// </summary>
        private BackgroundWorker bw;
        FromMs _fms = new FromMs();

        public ucComEquip()
        {
            InitializeComponent();
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(Bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bw_RunWorkerCompleted);
            GetData();
        }
        private void GetData()
        {
            _grid.ItemsSource = null;
            _grid.ShowLoadingPanel = true;
            bw.RunWorkerAsync();
        }
        /// <summary>
        /// BackgroundWorker raises this on the UI thread that started it, so the grid is set
        /// directly. A null result only hides the loading panel and leaves the grid empty.
        /// </summary>
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                XPCLINE _params = new XPCLINE();
                _params.LIN_Idx = 0;
                List<XPCLINE> result = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, _params);

                if (result == null)
                {
                    _grid.ShowLoadingPanel = false;
                    return;
                }

                // Replaces each returned LIN_Idx with the row's list position, so three rows get
                // 0, 1 and 2.
                for (int i = 0; i < result.Count; i++)
                {
                    result[i].LIN_Idx = i;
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
            _tvLine.SearchString = txtSearch.Text;
        }

        /// <summary>
        /// Fills the equipment grid for the line selected in _grid, looked up by its LIN_Cd. No
        /// selection, or a null result, clears the grid.
        /// </summary>
        private void SearchFacility()
        {
            var line = _grid.SelectedItem as XPCLINE;
            if (line == null)
            {
                _gridEquip.ItemsSource = null;
                return;
            }
            List<XPCEQUIP> result = _fms.GetEquipInfo(line.LIN_Cd);
            if (result != null)
            {
                _gridEquip.ItemsSource = result;
            }
            else
            {
                _gridEquip.ItemsSource = null;
            }
        }

        private void _tvLine_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SearchFacility();
        }

        /// <summary>
        /// Sends each equipment row as a new XPCEQUIP with EQU_Idx 0 and seven copied fields. When
        /// no equipment list is bound, nothing is sent, but the grid is still re-queried.
        /// </summary>
        private void btnFacility_Click(object sender, EventArgs e)
        {
            var list = _gridEquip.ItemsSource as List<XPCEQUIP>;
            if (list != null)
            {
                foreach (var item in list)
                {
                    var param = new XPCEQUIP();
                    param.EQU_Idx = 0;
                    param.EQU_No   = item.EQU_No;
                    param.EQU_POP  = item.EQU_POP;
                    param.EQU_SPC  = item.EQU_SPC;
                    param.EQU_UseRemote    = item.EQU_UseRemote;
                    param.EQU_ValueRemote  = item.EQU_ValueRemote;
                    param.EQU_NgCnt        = item.EQU_NgCnt;
                    param.EQU_Sort         = item.EQU_Sort;
                    _fms.SetEquipUpdate(param);
                }
            }
            SearchFacility();
        }
    }
}
