/*
 * Fills ten text boxes from EnvCode. After the user confirms a save, it copies the boxes back to
 * EnvCode and rebuilds the DBMySQL and DBMsSQL connect strings from the stored values.
 */
using DevExpress.Xpf.Core;
using LANROTIX.LIB;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace LANROTIX.Contents
{
    /// <summary>
    /// Shows the MES_DB and POP_DB entries of Env.ini; saving writes them back and applies them to
    /// both connections at once.
    /// </summary>
    public partial class ucSettingDatabase : UserControl
    {
        public ucSettingDatabase()
        {
            InitializeComponent();

            txtMesIP.Text = EnvCode.mes_ip;
            txtMesPort.Text = EnvCode.mes_port;
            txtMesID.Text = EnvCode.mes_id;
            txtMesPwd.Text = EnvCode.mes_pwd;
            txtMesName.Text = EnvCode.mes_name;
            txtPopIP.Text = EnvCode.pop_ip;
            txtPopPort.Text = EnvCode.pop_port;
            txtPopID.Text = EnvCode.pop_id;
            txtPopPwd.Text = EnvCode.pop_pwd;
            txtPopName.Text = EnvCode.pop_name;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Declining returns before any EnvCode value changes.
                if (DXMessageBox.Show("저장하시겠습니까?", "알림", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                // Values are stored as typed, and nothing checks that a port is a number or that a
                // field is filled.
                EnvCode.mes_ip = txtMesIP.Text;
                EnvCode.mes_port = txtMesPort.Text;
                EnvCode.mes_id = txtMesID.Text;
                EnvCode.mes_pwd = txtMesPwd.Text;
                EnvCode.mes_name = txtMesName.Text;
                EnvCode.pop_ip = txtPopIP.Text;
                EnvCode.pop_port = txtPopPort.Text;
                EnvCode.pop_id = txtPopID.Text;
                EnvCode.pop_pwd = txtPopPwd.Text;
                EnvCode.pop_name = txtPopName.Text;

                // The MES entries go to DBMySQL and the POP entries go to DBMsSQL, read back from
                // EnvCode rather than from the boxes.
                DBMySQL.setConnectString(EnvCode.mes_ip, EnvCode.mes_port, EnvCode.mes_id, EnvCode.mes_pwd, EnvCode.mes_name);
                DBMsSQL.setConnectString(EnvCode.pop_ip, EnvCode.pop_port, EnvCode.pop_id, EnvCode.pop_pwd, EnvCode.pop_name);

                DXMessageBox.Show("저장되었습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // A failure stops the remaining steps but keeps the values already assigned, and
                // the success notice is not shown.
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
