/*
 * Implements a login dialog that checks an account and password against a MySQL users table,
 * applies a per-user machine-count check backed by a SQL Server table, and on success records the
 * login and raises LoginWindowPassValues with the user name. The constructor pre-fills the fields
 * from the same appSettings keys (UserName, PassWord, IsRemind) that UpdateAppSetting rewrites. A
 * saved password is therefore already a 32-character hash. OK_Click relies on that: input of
 * exactly 32 characters is sent as is, and anything else is hashed with MD5 and passed through
 * strChange. GetMacAddress supplies the MAC that gates the login and is written to the user row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZALVALIX.views;
using System.Data;
using System.Configuration;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using System.Management;
using System.Text.RegularExpressions;

namespace ZALVALIX.views
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Raised once, at the end of a successful OK_Click, with the trimmed user name. The call
        /// is made directly, so a handler must be attached before a login can succeed.
        /// </summary>
        public event LoginWindowPassValuesEventHandler LoginWindowPassValues;

         
        public string _strUserName { get; set; }
        public string _strPassWord { get; set; }
        public string _isRemind { get; set; }



        public LoginWindow()
        {
            
            InitializeComponent();
            textBox_UserName.Focus();
            // Opens the settings file of the running executable. Each of the three keys is indexed
            // directly, so all must exist in appSettings, or reading .Value fails and the
            // constructor throws.
            Configuration cfa = ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath);

            string userName = cfa.AppSettings.Settings["UserName"].Value;
            string passWord = cfa.AppSettings.Settings["PassWord"].Value;
            string isRemind = cfa.AppSettings.Settings["IsRemind"].Value;
            // The fields are filled only when a user name was saved. The password box receives the
            // stored hash, and the checkbox is ticked only for the exact marker "是" after
            // trimming.
            if (!string.IsNullOrEmpty(userName))
            {
                textBox_UserName.Text = userName;
                textBox_PassWord.Password = passWord;
                IsRemind_CheckBox.IsChecked =isRemind.Trim()=="是"?true:false;
            }
          
        }
        private void GotoInternetExplorer_Click(object sender, RoutedEventArgs e)
        {
            // Only Yes opens the download; No and Cancel both do nothing.
            MessageBoxResult result = MessageBox.Show("请下载最新ie11控件进行安装升级后重试。是否去微软官网下载？", "提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Information);
            if (result == MessageBoxResult.Yes)
            {
                string str = @"http://download.microsoft.com/download/E/2/B/E2B5E3CB-064E-48BF-8F57-87DC8B1035E3/IE11-Windows6.1-x86-zh-cn.exe";
                try
                {
                    // Process.Start with a URL hands it to the shell's default handler. Any
                    // failure is shown as its message instead of propagating.
                    System.Diagnostics.Process.Start(str);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        #region 系统登录验证登录事件
        /// <summary>
        /// 系统登录验证登录事件
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Both checks use trimmed text, so input of only spaces counts as empty. The user name
            // is then kept trimmed, but the password is hashed untrimmed.
            if (textBox_UserName.Text.Trim() == "")
            {
                MessageBox.Show("请输入用户名！");
                return;
            }
            else if (textBox_PassWord.Password.Trim() == "")
            {
                MessageBox.Show("请输入密码！");
                return;
            }
            _strUserName = textBox_UserName.Text.Trim();
            string passwrod = "";
            string password;
            string pwd = textBox_PassWord.Password;
            // A 32-character entry is taken as an already-computed hash, which is what the
            // constructor loads from the config, so a remembered password is not hashed twice. Any
            // other length is MD5-hashed into 32 uppercase hex digits and then run through
            // strChange.
            if (pwd.Length != 32)
            {
                 passwrod = MD5(pwd);
                 password = strChange(passwrod);
            }
            else
            {
                password = pwd;
            }
            
            #region  判断系统登录
            int tag1;
            // The MAC is written to the user row once the login succeeds. "unknown" is
            // GetMacAddress's failure value. An empty string, returned when no adapter is
            // IP-enabled, is not rejected here.
            string mac = GetMacAddress();
            if (mac == "unknown")
            {
                MessageBox.Show("本地MAC地址验证失败，无法获得正确的本机MAC地址！");
                return;
            }
            string strSql1;
            DataTable dtb1;
            try
            {
                // Two lookups give separate messages: the first detects a missing account, and the
                // second matches the hashed password. Any database exception in either ends the
                // attempt with a generic server message.
                strSql1 = "select * from bellatra_users where user_account=@userName";
                dtb1 = MySqlDataAccess.MySqlHelper.ExecuteDataTable(strSql1, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) });
                if (dtb1.Rows.Count == 0)
                {
                    MessageBox.Show("系统不存在此用户名,请检查用户名输入是否有误！");
                    return;
                }
                strSql1 = "select * from bellatra_users where user_account=@userName and password=@password";
                dtb1 = MySqlDataAccess.MySqlHelper.ExecuteDataTable(strSql1, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName), new MySqlParameter("@password", password) });
                if (dtb1.Rows.Count == 0)
                {
                    MessageBox.Show("密码不正确，请检查密码是否输入正确！");
                    return;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("连接服务器出现问题,请联系管理员。");
                return;
            }
            
            // flage decides whether the login is recorded. count receives the scalar from
            // T_MACMANAGE; if that query throws, the message is shown and count stays 0.
            // listMacCount collects every MACLICENSENO in the table.
            bool flage = false;
            int count=0;            
            List<int> listMacCount=new List<int>();
        
            #region  判断本地连接的数据库是否运行成功
            try
            {
                string strSql = string.Format("select MACLICENSENO from T_MACMANAGE where MAC1='{0}' or MAC2='{0}' or MAC3='{0}' or MAC4='{0}' or MAC5='{0}' or MAC6='{0}' or MAC7='{0}' or MAC8='{0}' or MAC9='{0}' or MAC10='{0}' or MAC11='{0}' or MAC12='{0}' ",new object[]{});
                count = (int)DataAccess3.SqlRunner.ExecuteScalarQuery(strSql, CommandType.Text, new SqlParameter[0]);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            #endregion

            // Only a result of exactly 1 leads to the per-user machine-count rules. Any other
            // value, including 0 after a failed query, sets flage directly and lets the login
            // through.
            if (count == 1)
            {
                #region  读取已登记的MAC授权编号
      
                try
                {
                    string strSql = string.Format("select * from T_MACMANAGE", new object[] { });
                    DataTable dt = DataAccess3.SqlRunner.ExecuteQueryTable(strSql, CommandType.Text, new SqlParameter[0]);
                    foreach (DataRow dr in dt.Rows)
                    {
                        // An error here, such as converting a DBNull value, leaves the list partly
                        // or wholly filled. A short list steers the flow into the adjustment
                        // branch below.
                        listMacCount.Add(Convert.ToInt32(dr["MACLICENSENO"]));
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                #endregion
               
                #region  查询该用户MAC数量用tag2变量接收
                
                // The default of 10 survives only when the MacNo lookup throws.
                int tag2 = 10;
                try
                {
                    string strSql = "select MacNo from bellatra_users where user_account=@userName";
                    tag2 = Convert.ToInt32(MySqlDataAccess.MySqlHelper.ExecuteScalar2(strSql, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) }));
                  
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                #endregion

                // The user's MacNo is accepted when it equals any registered licence number; for
                // example, MacNo 2 against numbers {1,2,3} passes.
                if (listMacCount.Contains(tag2))
                {
                    flage = true;
                    try
                    {
                        string meg = string.Format("验证成功！", new object[] { });
                        MessageBox.Show(meg);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                
                else
                {               
                    #region 判断数据库返回数据是否符合条件
                    try
                    {
                        // tag1 becomes the total row count of T_MACMANAGE and tag2 is read again.
                        // Both values are shown before asking whether to adjust the limit.
                        string strSql = string.Format("select COUNT(*) from T_MACMANAGE", new object[] { });
                        tag1 = Convert.ToInt32(DataAccess3.SqlRunner.ExecuteScalarQuery(strSql, CommandType.Text, new SqlParameter[0]));
                        strSql1 = "select MacNo from bellatra_users where user_account=@userName";
                        tag2 = Convert.ToInt32(MySqlDataAccess.MySqlHelper.ExecuteScalar2(strSql1, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) }));
                        string meg = string.Format("不符合数据返回的条件,返回用户数量是{0},允许的用户MAC地址数量是{1}。是否自动改变MAC数量的限制?。", tag1, tag2);
                        MessageBoxResult result = MessageBox.Show(meg, "提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
                        if (result == MessageBoxResult.Yes)
                        {
                            // With consent and a MacNo not below the row count, MacNo is first
                            // lowered by the difference, which makes it equal tag1, then read back
                            // and raised by one. Example: tag2 = 5 and tag1 = 3 give MacNo 3, then
                            // 4. A smaller MacNo ends the attempt. No or Cancel leaves flage
                            // false, so nothing is recorded and the window stays open.
                            if (tag2 >= tag1)
                            {                               
                                strSql1 = string.Format("update bellatra_users set MacNo=(MacNo-{0}) where user_account=@userName", tag2 - tag1);
                                MySqlDataAccess.MySqlHelper.ExecuteNonQuery2(strSql1, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) });

                                strSql1 = "select MacNo from bellatra_users where user_account=@userName";
                                int newTag2 = Convert.ToInt32(MySqlDataAccess.MySqlHelper.ExecuteScalar2(strSql1, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) }));                               
                                strSql1 = string.Format("update bellatra_users set MacNo={0} where user_account=@userName", newTag2 + 1);
                                MySqlDataAccess.MySqlHelper.ExecuteNonQuery2(strSql1, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) });

                                flage = true;
                            }
                            else
                            {
                              
                                MessageBox.Show("此用户已超过3台机器登录！请联系管理员。");
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    } 
                    #endregion
                 }
            }
            else
            {
                flage = true;
            }

            // Recording increments MacNo again, sets IsLogin to 1 and stores this machine's MAC.
            // On the adjustment path MacNo thus ends two above tag1, e.g. 3 → 4 → 5. These run as
            // separate statements, so a failure midway leaves the earlier updates applied.
            if (flage)
            {
                try
                {
                    string strSql = "select MacNo from bellatra_users where user_account=@userName";
                    tag1 = Convert.ToInt32(MySqlDataAccess.MySqlHelper.ExecuteScalar2(strSql, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) }));
                    strSql = string.Format("update bellatra_users set MacNo={0} where user_account=@userName", tag1 + 1);
                    MySqlDataAccess.MySqlHelper.ExecuteNonQuery2(strSql, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) });
                    strSql = string.Format("update bellatra_users set IsLogin={0} where user_account=@userName", 1);
                    MySqlDataAccess.MySqlHelper.ExecuteNonQuery2(strSql, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@userName", _strUserName) });
                    strSql = "update bellatra_users set MAC=@mac where user_account=@userName";
                    MySqlDataAccess.MySqlHelper.ExecuteNonQuery2(strSql, CommandType.Text, new MySqlParameter[] { new MySqlParameter("@mac", mac), new MySqlParameter("@userName", _strUserName) });
                }
                catch (Exception)
                {
                    MessageBox.Show("连接服务器出现问题,请联系管理员。");
                    return;
                }
           
                // Valid only when the window was opened with ShowDialog, where it closes the
                // dialog with a true result. The statements that follow still run.
                DialogResult = true;
                #endregion

                try
                {
                    // Remember-me stores the user name and the hashed password, not the typed
                    // text, together with the marker value. Unticking blanks all three values, so
                    // the constructor skips pre-filling next time. A config write error is
                    // reported but does not block the login.
                    if (IsRemind_CheckBox.IsChecked == true && IsRemind_CheckBox.IsChecked != null)
                    {
                        UpdateAppSetting(_strUserName, password, "是");
                    }
                    else
                    {
                        UpdateAppSetting(_strUserName, "", "");
                    }
                }
                catch
                {
                    MessageBox.Show("记住密码时出现了问题！");
                }
                LoginWindowPassValues(_strUserName);
                this.Close();
            }
        }
        #endregion
           
#region  加密方法
        // 这是一个md5
        public static string MD5(string encryptString)
        {
            // Encoding.Default follows the system code page, so the same non-ASCII password can
            // hash differently on machines with different settings. BitConverter renders the 16
            // hash bytes as dash-separated pairs, and removing the dashes leaves 32 uppercase hex
            // characters.
            byte[] src = System.Text.Encoding.Default.GetBytes(encryptString);
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] encryptionResultBytes = md5.ComputeHash(src);
            string result = BitConverter.ToString(encryptionResultBytes).Replace("-", "");
            return result;    //大写32位
        }

        // MD5加密判断方法
        public string strChange(string strs)
        {
            string str1 = "";
            string strs1 = strs;
            char[] c1 = strs1.ToCharArray();
            // Characters matching lowercase ASCII letters or digits are lowercased, and every
            // other character is uppercased. For MD5's uppercase hex output this changes nothing;
            // for example, "A1F0" stays "A1F0".
            Regex S2 = new Regex("[a-z0-9]");
            foreach (char c2 in c1)
            {
                if (S2.IsMatch(c2.ToString()))
                {
                    str1 += c2.ToString().ToLower();
                }
                else
                {
                    str1 += c2.ToString().ToUpper();
                }
            }
            return str1;
        }
#endregion

        #region 获取MAC地址

        /// <summary>
        /// 获取MAC地址    
        /// </summary>
        /// <returns>返回MAC地址</returns>
        public static string GetMacAddress()
        {
            try
            {
                string macAddress = string.Empty;
                ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = managementClass.GetInstances();
                // Each IP-enabled adapter overwrites macAddress, so the result is the last one
                // enumerated, in the form WMI reports. With none enabled, the result stays empty.
                // Any WMI failure returns "unknown", which OK_Click rejects.
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"])
                    {
                        macAddress = mo["MacAddress"].ToString();
                    }
                }
                moc = null;
                managementClass = null;
                return macAddress;
            }
            catch
            {
                return "unknown";
            }
        }
        #endregion


        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false, and
        /// LoginWindowPassValues is not raised.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region 记住用户名密码事件
        /// <summary>
        /// 记住用户名密码事件
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="passWord">密码</param>
        /// <param name="isRemind">是否记住密码</param>
        public static void UpdateAppSetting(string userName, string passWord, string isRemind)
        {
            // Remove followed by Add replaces each key even when it was absent, so all three keys
            // exist afterward, as the constructor's direct indexing requires. RefreshSection makes
            // later ConfigurationManager.AppSettings reads see the new values instead of cached
            // ones.
            System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(System.Windows.Forms.Application.ExecutablePath);
            cfa.AppSettings.Settings.Remove("UserName");
            cfa.AppSettings.Settings.Remove("PassWord");
            cfa.AppSettings.Settings.Remove("IsRemind");
            cfa.AppSettings.Settings.Add("UserName", userName);
            cfa.AppSettings.Settings.Add("PassWord", passWord);
            cfa.AppSettings.Settings.Add("IsRemind", isRemind);
            cfa.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
        #endregion
       

       
    }
}
