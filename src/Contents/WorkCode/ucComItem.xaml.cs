/*
 * Shows the item list. A BackgroundWorker waits 300 ms while the grid's loading panel shows, then
 * the completion handler, on the UI thread, queries XPCITEM_GET and binds the rows. GetData runs
 * once, from the constructor.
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
    public partial class ucComItem : UserControl
    {
        private BackgroundWorker bw;

        public ucComItem()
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
                // The query is sent with ITM_Idx 0; the returned indexes are overwritten below.
                XPCITEM _params = new XPCITEM();
                _params.ITM_Idx = 0;
                List<XPCITEM> result = XProc.GetProc<XPCITEM>(eSP.XPCITEM_GET, _params);

                if (result == null)
                {
                    _grid.ShowLoadingPanel = false;
                    return;
                }
                // Each ITM_Idx becomes the row's list position, so rows are numbered 0, 1, 2 in
                // the order they came back.
                for (int i = 0; i < result.Count; i++)
                {
                    result[i].ITM_Idx = i;
                }
                _grid.ItemsSource = result;
                _grid.ShowLoadingPanel = false;
            }
            catch (Exception ex)
            {
                // A failed query shows the error text and hides the panel, leaving the grid empty
                // because GetData cleared it.
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\nERROR MSG: " + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                _grid.ShowLoadingPanel = false;
            }
        }
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(300);
        }

        private void _tv_CellValueChanging(object sender, TreeListCellValueChangedEventArgs e)
        {
        }

    }
}
