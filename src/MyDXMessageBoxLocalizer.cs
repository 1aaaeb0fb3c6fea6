/*
 * Supplies Korean captions for the message box's OK, Cancel, Yes and No buttons, adding one string
 * per button id to the localizer's table.
 */
using DevExpress.Utils.Localization;
using DevExpress.Xpf.Core;

namespace LANROTIX
{
    /// <summary>
    /// Korean captions for the message box buttons.
    /// </summary>
    public class MyDXMessageBoxLocalizer : XtraLocalizer<DXMessageBoxStringId>
    {
        protected override void PopulateStringTable()
        {
            AddString(DXMessageBoxStringId.Ok, "확인");
            AddString(DXMessageBoxStringId.Cancel, "취소");
            AddString(DXMessageBoxStringId.Yes, "예");
            AddString(DXMessageBoxStringId.No, "아니오");
        }
    }
}
