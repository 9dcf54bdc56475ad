/*
 * Runs SQL text or stored procedures against one connection string that is read once when the type
 * loads, and returns either a filled DataTable or a single scalar. ExecuteSql and
 * ExecuteStoredProcedureTable only pick the CommandType and pass through to ExecuteQueryTable.
 * Every call opens and disposes its own connection, so no connection or transaction is shared
 * between calls.
 */
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace DataAccess3
{
    /// <summary>
    /// 数据库访问基础类
    /// </summary>
    class SqlRunner
    {
        #region 变量与常量定义
        /// <summary>
        /// 连接字符串
        /// </summary>
        private static string connString;
        #endregion

        /// <summary>
        /// Runs once, before the first member is used; if the provider throws here, the type cannot
        /// be initialized and every later call fails.
        /// </summary>
        static SqlRunner()
        {
            connString = ConnectionStringProvider.GetFendafenConnectionString();
        }

        #region 执行SQL语句
        /// <summary>
        /// 执行T-SQL语句
        /// </summary>
        /// <param name="sql">执行的SQL语句</param>
        /// <param name="param">传入参数列表</param>
        public static DataTable ExecuteSql(string sql, params SqlParameter[] param)
        {
            return ExecuteQueryTable(sql, CommandType.Text, param);
        }

        /// <summary>
        /// 执行通用存储过程
        /// </summary>
        /// <param name="proc">存储过程名称</param>
        /// <param name="param">传入参数列表</param>
        public static DataTable ExecuteStoredProcedureTable(string proc, params SqlParameter[] param)
        {
            return ExecuteQueryTable(proc, CommandType.StoredProcedure, param);
        }

        /// <summary>
        /// 执行SQL语句或存储过程
        /// </summary>
        /// <param name="sql">T-SQL语句或存储过程名</param>
        /// <param name="type">执行类型</param>
        /// <param name="param">传参</param>
        public static DataTable ExecuteQueryTable(string sql, CommandType type, params SqlParameter[] param)
        {
            using (SqlConnection conn = new SqlConnection(connString))
            {
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = type;
                    // When a caller passes no parameters, param is an empty array and nothing is
                    // added.
                    cmd.Parameters.AddRange(param);

                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        DataTable t = new DataTable();
                        // Fill opens the closed connection itself and closes it again, which is
                        // why no Open call appears here.
                        adapter.Fill(t);
                        return t;
                    }
                }
            }
        }

        /// <summary>
        /// 执行T-SQL语句，并获取返回值
        /// </summary>
        public static object ExecuteScalarQuery(string sql, CommandType ct, params SqlParameter[] param)
        {
            using (SqlConnection conn = new SqlConnection(connString))
            {
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = ct;
                    cmd.Parameters.AddRange(param);
                    // Unlike Fill, ExecuteScalar needs an open connection; it returns the first
                    // column of the first row, or null when no row comes back.
                    conn.Open();
                    return cmd.ExecuteScalar();
                }
            }
        }

        #endregion
    }
}
