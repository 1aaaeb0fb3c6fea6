/*
 * Shows one defect entry: a combo of defect codes loaded from the common-code table, a count
 * entered through a touch pad, and a confirmed delete. Deleting hides the entry and sets a flag
 * rather than removing the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using LANROTIX.LIB;
using LANROTIX.Entities;
using LANROTIX.Controller;

namespace LANROTIX.Contents.WorkFinish
{
    /// <summary>
    /// ucBadItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucBadItem : UserControl
    {
        FromMs _fms = new FromMs();
        /// <summary>
        /// Set to true only after the user confirms deletion; the control is collapsed but stays in
        /// its parent, so this flag is what marks the entry as deleted.
        /// </summary>
        public bool bDeleted;
        public ucBadItem()
        {
            InitializeComponent();

            GetBadCode();
           
        }

        private void GetBadCode()
        {
            // Clearing first makes a repeated call replace the list instead of appending to it.
            if (cbBadItems.Items.Count > 0)
            {
                cbBadItems.Items.Clear();
            }


            var list = _fms.GetCommonCd("cBadCode");
            foreach (var x in list)
            {
                // Tag carries the defect code, Content only its display name.
                var eachItem = new ComboBoxEditItem()
                {
                    Tag = x.COM_Code,
                    Content = x.COM_CodeName
                };

                cbBadItems.Items.Add(eachItem);
            }

            cbBadItems.SelectedIndex = 0;
        }

        private void btnClear_Delete(object sender, MouseButtonEventArgs e)
        {
            if (DXMessageBox.Show("선택한 항목을 삭제하시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                bDeleted = true;
                this.Visibility = Visibility.Collapsed;
            }

        }

        private void btnShowTouchPad_Click(object sender, RoutedEventArgs e)
        {
            // The label text is whatever value the touch pad returns, turned to a string.
            this.lbBadCount.Content = TouchPadControl.GetValue().ToString();
        }
    }
}
