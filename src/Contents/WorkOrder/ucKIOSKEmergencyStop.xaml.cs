/*
 * Kiosk emergency-stop control. On construction it fetches SPC-type IOT records through a stored
 * procedure, and its close button asks for Yes/No confirmation before closing the hosting window.
 */
using LANROTIX.LIB;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;



namespace LANROTIX.Contents.WorkOrder
{
    /// <summary>
    /// ucKIOSKEmergencyStop.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucKIOSKEmergencyStop
    {
        public ucKIOSKEmergencyStop()
        {
            InitializeComponent();


            Entities.XPCIOT _params = new Entities.XPCIOT()
            {
                
                IOT_Type = "SPC"

            };

            // The procedure receives _params, in which only IOT_Type is set.
            System.Collections.Generic.List<Entities.XPCIOT> result = XProc.GetProc<Entities.XPCIOT>(LANROTIX.LIB.eSP.XPCIOT_GET, _params);  // SP
        }




        private void btnClose_Click(object sender, MouseButtonEventArgs e)
        {

            if (DXMessageBox.Show("창을 닫으시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // This assumes the control sits inside a Window, because GetWindow returns null
                // otherwise.
                Window.GetWindow(this).Close();
            }
        }


    }
}
