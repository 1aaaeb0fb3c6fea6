using LANROTIX.Entities;
using LANROTIX.LIB;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace LANROTIX.Contents.Monitoring
{
    /// <summary>
    /// ucMonitorItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucMonitorItem : UserControl
    {
        XMESREAL _item;

        public ucMonitorItem(XMESREAL item)
        {
            InitializeComponent();

            _item = item;

            lbLine.Content = item.wc_nm.ToString();
            lbItem.Content = item.sName.ToString();
            lbOCount.Content = String.Format("{0:#,##0}", (item.wo_qty));
            lbPCount.Content = String.Format("{0:#,##0}", (item.prd_qty));
            // The rate divides produced by ordered, as Refresh does; with wo_qty 0 this gives
            // Infinity or NaN, not an exception, so the label shows that text.
            lbPRate.Content = Math.Round((Convert.ToDouble(item.prd_qty) / Convert.ToDouble(item.wo_qty)) * 100, 1) + " %";

            Refresh();
        }

        public void Refresh()
        {
            try
            {
                XPCCOUNT args = new XPCCOUNT();
                args.DAT_IP = "1";
                args.IOT_Code = _item.wc_cd;
                // DateTime.Parse throws on an unparseable start_dt; the empty catch below then
                // leaves the constructor's values showing.
                args.DAT_StartDT = DateTime.Parse(_item.start_dt);

                List<XPCCOUNT> list = XProc.GetProc<XPCCOUNT>(eSP.XPCDATA_GET, args);
                // With no stored counts the labels keep their earlier values rather than being
                // cleared.
                if (list == null || list.Count == 0) return;

                lbPCount.Content = String.Format("{0:#,##0}", (list[0].count));
                // After a refresh the rate uses wo_qty, not rem_qty: 450 of 600 ordered gives 75
                // %.
                lbPRate.Content = Math.Round((Convert.ToDouble(list[0].count) / Convert.ToDouble(_item.wo_qty)) * 100, 1) + " %";
            }
            catch { }
        }
    }
}
