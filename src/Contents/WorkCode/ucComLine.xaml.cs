/*
 * Lists production lines in a tree-list grid with a search box. The load waits 300 ms in a
 * BackgroundWorker while the loading panel shows. The completion handler, on the UI thread, then
 * runs the XPCLINE_GET query and binds the rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System.Threading;
using LANROTIX.LIB;
using LANROTIX.Entities;
using System.Collections.Generic;

namespace LANROTIX.Contents.WorkCode
{
    public partial class ucComLine : UserControl
    {
        private BackgroundWorker bw;

        public ucComLine()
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
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                XPCLINE _params = new XPCLINE();
                // The query is sent with LIN_Idx 0; the returned indexes are overwritten below.
                _params.LIN_Idx = 0;

                List<XPCLINE> result = XProc.GetProc<XPCLINE>(eSP.XPCLINE_GET, _params);

                if (result == null)
                {
                    _grid.ShowLoadingPanel = false;
                    return;
                }
                // Overwrites each LIN_Idx with the row's list position, so the first row gets 0,
                // the next 1.
                for (int i = 0; i < result.Count; i++)
                {
                    result[i].LIN_Idx = i;
                }

                _grid.ItemsSource = result;
                _grid.ShowLoadingPanel = false;
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                _grid.ShowLoadingPanel = false;
            }
        }
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(300);
        }

        /// <summary>
        /// Any edit to a cell ticks that row's node check box.
        /// </summary>
        private void _tv_CellValueChanging(object sender, TreeListCellValueChangedEventArgs e)
        {
            e.Node.IsChecked = true;
        }

        /// <summary>
        /// Filtering happens in the view through SearchString, so typing sends no new query.
        /// </summary>
        private void txtSearch_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            _tv.SearchString = txtSearch.Text;
        }

    }
}
