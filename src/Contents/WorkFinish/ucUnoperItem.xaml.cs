/*
 * Shows one non-operation entry: a combo of stop reasons from the common-code table, start and end
 * date editors both preset to the current minute, and a confirmed delete that collapses the entry
 * and sets bDeleted. CalcUnTime turns the two editors into a minute count.
 */
using LANROTIX.Entities;
using LANROTIX.LIB;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using LANROTIX.Controller;

namespace LANROTIX.Contents.WorkFinish
{
    /// <summary>
    /// ucUnoperItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucUnoperItem : UserControl
    {
        FromMs _fms = new FromMs();
        public bool bDeleted;
        public ucUnoperItem()
        {
            InitializeComponent();

            GetStopCode();
            // Both editors start on the same minute, so the span is 0 until one of them is
            // changed.
            deStartTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            deEndTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");


        }

        private void GetStopCode()
        {
            if(cbUnoperItems.Items.Count > 0)
            {
                cbUnoperItems.Items.Clear();
            }

            var list = _fms.GetCommonCd("cNonWork");
            foreach (var item in list)
            {
                var eachItem = new ComboBoxEditItem()
                {
                    Tag = item.COM_Code,
                    Content = item.COM_CodeName
                };

                cbUnoperItems.Items.Add(eachItem);
            }

            cbUnoperItems.SelectedIndex = 0;
        }

       


        /// <summary>
        /// The same confirm-then-hide pattern as the defect entry: bDeleted marks the entry and the
        /// control stays in place.
        /// </summary>
        private void btnClear_Click(object sender, MouseButtonEventArgs e)
        {
            if (DXMessageBox.Show("선택한 항목을 삭제하시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                bDeleted = true;
                this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Measures the whole minutes between start and end, for example 08:10 to 08:55 gives 45.
        /// An end before the start shows a warning.
        /// </summary>
        private int CalcUnTime()
        {
            // The cast truncates toward zero: 44 min 50 s gives 44, and an end 30 s before the
            // start gives -0.5, which becomes 0 and raises no warning.
            int iMinutes = (int)(this.deEndTime.DateTime - this.deStartTime.DateTime).TotalMinutes;
            if (iMinutes < 0)
            {
                DXMessageBox.Show("시작시간과 종료시간을 잘못기입하였습니다.?\n다시 넣어주시기 바랍니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            // A negative value is still returned after the warning, so the caller receives it as
            // well.
            return iMinutes;
        }

        private void deStartTime_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
        }

        private void deEndTime_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
        }
    }
}
