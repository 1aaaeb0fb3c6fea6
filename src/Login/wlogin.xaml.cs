/*
 * Login window that sets up database connections, restores saved login settings and opens
 * DXMainWindow once the credentials are accepted. The constructor runs mFirstLogin, which sets
 * both connection strings through GetDBConnectInfo. When EnvCode.isFirstLogin is not "1", it also
 * loads system users, sets the flag and prefills the admin ID. mLoaded runs later and restores the
 * auto-login fields and the monitor checkbox from EnvCode. mTryLogin accepts either the admin pair
 * stored in EnvCode or a user whose SYS_Cd matches the typed password. It then fills UserInfo,
 * saves the auto-login choice, closes this window and shows the main one.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using DevExpress.Xpf.Core; //Library Open

using LANROTIX.Entities;
using LANROTIX.LIB;

using DevExpress.Xpf.Editors;

using System.Reflection;


namespace LANROTIX.Login
{
    /// <summary>
    /// ucLoginPage_Main.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucLoginPage_Main : DXWindow
    {
        #region - [ 로그인 페이지 ] -

        /// <summary>
        /// Used only on the path where isFirstLogin is not yet "1", to read the system user table.
        /// </summary>
        private FMyTMs _fmt = new FMyTMs();

        // flag
        private bool isFirst = false;
        /// <summary>
        /// Becomes true once txtPassword2 is the visible editor and false when txtPassword is
        /// visible again.
        /// </summary>
        private bool isShowPassword = false;
        /// <summary>
        /// Set by mTryLogin when a returned user record's SYS_Cd equals the typed password.
        /// </summary>
        private bool bLogin = false;        

        public ucLoginPage_Main()
        {
            InitializeComponent();

            // Loaded fires after mFirstLogin has already run here, so saved auto-login values
            // overwrite the admin ID that mFirstLogin may have put in txtID.
            Loaded += mLoaded;
            
            mFirstLogin();
        }

        private void mLoaded(object sender, RoutedEventArgs e) // 자동로그인 체크 변경
        {
            // AutoLogin
            if (EnvCode.isAutoLogin == "1")
            {
                txtID.Text = EnvCode.isAutoLoginID;
                // Both password editors get the saved password, so whichever one is visible shows
                // it.
                txtPassword.Text = EnvCode.isAutoLoginPWD;
                txtPassword2.Text = EnvCode.isAutoLoginPWD;
                cbAutoLogin.IsChecked = true;
            }

            // Monitor
            if (EnvCode.isMonitor == "1")
            {
                cbMonitor.IsChecked = true;
            }
            else
            {
                cbMonitor.IsChecked = false;
            }
        }

        private void mFirstLogin() // Init 함수
        {
            // isFirstLogin
            try
            {
                // Both branches set the connection strings and leave isFirst false. Only the else
                // branch reads system users and sets the flag to "1", so later starts take the
                // first branch.
                if (EnvCode.isFirstLogin == "1")
                {
                    GetDBConnectInfo();

                    isFirst = false;
                }
                else
                {
                    isFirst = false;

                    GetDBConnectInfo();
                    _fmt.GetSystemUser(); // systemUser Table

                    EnvCode.isFirstLogin = "1";
                    txtID.Text = EnvCode.admin_id;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("( " + ex.Message);
            }
        }

        /// <summary>
        /// Chooses the icon from the flag's current value. The click handler reads it before
        /// toggling, so with the flag false txtPassword2 is shown with pwd_unvisible and the flag
        /// then turns true.
        /// </summary>
        private ImageSource imgSource // mShowPassword
        {
            get
            {
                if (isShowPassword == true)
                    return new BitmapImage(new Uri("pack://application:,,,/Login/Icons/pwd_visible.png"));
                else
                    return new BitmapImage(new Uri("pack://application:,,,/Login/Icons/pwd_unvisible.png"));
            }
        }

        private void btnShowPassword_Click(object sender, System.Windows.Input.MouseButtonEventArgs e) // 비밀번호 보는 버튼 클릭
        {
            if (isShowPassword == true)
            {
                txtPassword.Visibility = Visibility.Visible;
                txtPassword2.Visibility = Visibility.Hidden;
            }
            else
            {
                txtPassword.Visibility = Visibility.Hidden;
                txtPassword2.Visibility = Visibility.Visible;
            }

            btnShowPassword.Source = imgSource;
            isShowPassword = !isShowPassword;
        }

        private void txtUserPassword_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The two handlers mirror each other so both editors always hold the same password,
            // whichever one is visible.
            txtPassword2.Text = txtPassword.Text;
        }
        private void txtUserPassword2_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            txtPassword.Text = txtPassword2.Text;
        }

        private void GetDBConnectInfo()
        {
            // The mes_ settings go to the MySQL helper and the pop_ settings to DBMsSQL. If every
            // pop_ part is empty, DBMsSQL keeps its default string.
            DBMySQL.setConnectString(EnvCode.mes_ip, EnvCode.mes_port, EnvCode.mes_id, EnvCode.mes_pwd, EnvCode.mes_name);
            DBMsSQL.setConnectString(EnvCode.pop_ip, EnvCode.pop_port, EnvCode.pop_id, EnvCode.pop_pwd, EnvCode.pop_name);
        }

        #endregion

        private void btnLogin_Click(object sender, System.Windows.Input.MouseButtonEventArgs e) // 로그인 버튼 클릭
        {
            mTryLogin();
        }
        private void btnLogin_Enter(object sender, System.Windows.Input.KeyEventArgs e) // 로그인 ENTER
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                mTryLogin();
            }
        }

        private void mTryLogin()
        {
            #region - [ 로그인 ] -

            try
            {
                // Checkbox states are copied into EnvCode before the credentials are checked, so
                // they are kept even when login fails.
                if (cbMonitor.IsChecked == true)
                {
                    EnvCode.isMonitor = "1";
                }
                else
                {
                    EnvCode.isMonitor = "0";
                }

                if (cbIsUpdate.IsChecked == true)
                {
                    // Checked sets isUpdate to a single space; unchecked leaves its earlier value
                    // unchanged.
                    EnvCode.isUpdate = " ";
                }

                if (cbFirstLogin.IsChecked == true)
                {
                    isFirst = false;
                }

                // The admin pair is checked against EnvCode values alone, with no database query.
                if (txtID.Text == EnvCode.admin_id && txtPassword.Password == EnvCode.admin_pwd)
                {
                    // The main window is created before this one closes and is shown afterwards.
                    DXMainWindow fap = new DXMainWindow(isFirst);
                    Entities.UserInfo.Idx = 0;
                    Entities.UserInfo.ID = txtID.Text;
                    Entities.UserInfo.PWD = txtPassword.Password;
                    Entities.UserInfo.Auth = 1;

                    if (cbAutoLogin.IsChecked == true)
                    {
                        EnvCode.isAutoLogin = "1";
                        EnvCode.isAutoLoginID = txtID.Text;
                        EnvCode.isAutoLoginPWD = txtPassword.Text;
                    }
                    else
                    {
                        EnvCode.isAutoLogin = "0";
                        // Clearing auto-login removes only the saved password; the saved ID stays
                        // in EnvCode.
                        EnvCode.isAutoLoginPWD = "";
                    }

                    Close();
                    fap.Show();
                }

                else if (txtID.Text != "") // Administrator 제외
                {
                    // This branch is reached only with a non-empty ID that is not the admin pair;
                    // an empty ID does nothing.
                    var fms = new FromMs();
                    var userPwd = fms.GetSysUserInfo(txtID.Text);

                    // A non-null empty list matches neither this branch nor the null branch below,
                    // so no message appears.
                    if (userPwd != null && userPwd.Count > 0)
                    {
                        // Any returned record can match. For example, with records holding "1234"
                        // and "abcd", typing "abcd" sets bLogin through the second record.
                        foreach (XPCSYSTEMUSER Value in userPwd)
                        {
                            if (txtPassword.Text == Value.SYS_Cd)
                            {
                                bLogin = true;
                            }
                        }

                        if (bLogin)
                        {
                            Entities.UserInfo.ID = txtID.Text;
                            Entities.UserInfo.PWD = txtPassword.Text;
                            Entities.UserInfo.Auth = 1;

                            // DXmainWindow
                            DXMainWindow fap = new DXMainWindow(isFirst);

                            if (cbAutoLogin.IsChecked == true)
                            {
                                EnvCode.isAutoLogin = "1";
                                EnvCode.isAutoLoginID = txtID.Text;
                                EnvCode.isAutoLoginPWD = txtPassword.Text;
                            }
                            else
                            {
                                EnvCode.isAutoLogin = "0";
                                EnvCode.isAutoLoginPWD = "";
                            }

                            Close();
                            fap.Show();
                        }
                        else
                        {
                            // Shown when user records came back but none had a SYS_Cd equal to the
                            // typed password.
                            DXMessageBox.Show("데이터베이스 정보가 입력되어있지 않거나 네트워크 상태가 원활하지 않습니다.\n관리자에게 문의하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else if (userPwd == null)
                    {
                        DXMessageBox.Show("데이터베이스 정보가 입력되어있지 않거나 네트워크 상태가 원활하지 않습니다.\n관리자에게 문의하세요.", "알림", MessageBoxButton.OK, MessageBoxImage.Hand);
                        // After a failed lookup the ID box goes back to the admin ID.
                        txtID.Text = EnvCode.admin_id;
                    }
                }
            }
            catch (Exception ex)
            {
                // The message starts with the current method's name, followed by the exception
                // text.
                DXMessageBox.Show(MethodBase.GetCurrentMethod().Name + ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            #endregion
        }

        
    }
}
