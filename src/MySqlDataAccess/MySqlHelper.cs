/*
 * Runs parameterized MySQL commands against the login database. The connection string is fetched
 * once per process, and each call opens, uses and disposes its own connection, so nothing is
 * shared between calls except that string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using DataAccess;
namespace MySqlDataAccess
{
    internal class MySqlHelper
    {
        /// <summary>
        /// This is evaluated once, when the type is first used. If the provider throws, every later
        /// use of MySqlHelper fails with TypeInitializationException for the life of the process.
        /// </summary>
        private static string connStr = ConnectionStringProvider.GetLoginConnectionString();

        public static int ExecuteNonQuery2(String sql, CommandType type, params MySqlParameter[] param) 
        {          
            using (MySqlConnection conn=new MySqlConnection(connStr))
            {
                using (MySqlCommand cmd=new MySqlCommand(sql,conn))
                {
                    cmd.CommandType = type;
                    // With no parameters, params passes an empty array, so AddRange adds nothing.
                    cmd.Parameters.AddRange(param);
                    conn.Open();
                    // Returns the affected-row count reported by the server.
                    return cmd.ExecuteNonQuery();
                }              
            }
        }

        public static Object ExecuteScalar2(String sql, CommandType type, params MySqlParameter[] param)
        {
            using (MySqlConnection conn = new MySqlConnection(connStr))
            {
                using (MySqlCommand cmd = new MySqlCommand(sql, conn))
                {
                    cmd.CommandType = type;
                    cmd.Parameters.AddRange(param);
                    conn.Open();
                    // Returns the first column of the first row, or null when the result has no
                    // rows.
                    return cmd.ExecuteScalar();
                }
            }
        }

        public static DataTable ExecuteDataTable(String sql, params MySqlParameter[] param)
        {
            // This is shorthand for the CommandType.Text overload.
            return ExecuteDataTable(sql, CommandType.Text, param);
        }

        internal static DataTable ExecuteDataTable(String sql, CommandType type, params MySqlParameter[] param)
        {
            using (MySqlConnection conn = new MySqlConnection(connStr))
            {
                using (MySqlCommand cmd = new MySqlCommand(sql, conn))
                {
                    cmd.CommandType = type;
                    cmd.Parameters.AddRange(param);
                    // The connection is never opened here because Fill opens a closed connection
                    // itself and closes it again afterwards.
                    using (MySqlDataAdapter adpt=new MySqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        adpt.Fill(dt);
                        return dt;
                    }                    
                }
            }
        }
    }
}
