/*
 * Builds connection strings for three databases: the two MySQL ones come from a byte buffer that
 * MainWindow fills and that is then decoded as ASCII, and the Fendafen one is read from the
 * application configuration.
 */
using System;
using System.Configuration;
using System.Text;
using System.Windows;
using ZALVALIX;

namespace DataAccess
{
    class ConnectionStringProvider
    {
        public static string GetLoginConnectionString()
        {
            string s = "server=127.0.0.1;userid=root;password=<dbpassword>;database=logindatabase";

            // Only the literal's length is used. It sizes the buffer, so the result always has
            // exactly that many characters, and any byte left unfilled decodes to a NUL character.
            int length = s.Length;

            byte[] dd = new byte[length];
            try
            {
                MainWindow.GetLoginConnectionStrings(dd);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                // The error is shown and then rethrown, so callers still see the failure.
                throw;
            }
            s = Encoding.ASCII.GetString(dd);
            return s;
        }

        public static string GetHchdConnectionString()
        {
            string s = "server=127.0.0.1;userid=root;password=<dbpassword>;database=hchddatabase";

            int length = s.Length;

            byte[] dd = new byte[length];
            try
            {
                MainWindow.GetHchdConnectionStrings(dd);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                throw;
            }
            s = Encoding.ASCII.GetString(dd);
            return s;
        }

        /// <summary>
        /// 工程数据库(SQL Server)的连接字符串，取自程序配置文件 connectionStrings 中的 Fendafen 项。
        /// </summary>
        public static string GetFendafenConnectionString()
        {
            // If there is no Fendafen entry, the indexer returns null and this line throws
            // NullReferenceException.
            return ConfigurationManager.ConnectionStrings["Fendafen"].ConnectionString;
        }
    }
}
