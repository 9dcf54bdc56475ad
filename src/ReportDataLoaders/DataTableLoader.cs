/*
 * Fills DataTable references supplied by the caller with the contents of fixed tables, using
 * SqlRunner.ExecuteSql. LoadReportTables runs seven queries one after another, each on its own
 * connection, and the other methods each load one whole table. Most table and field names come
 * from Define, but the step method and count queries name their tables and columns directly.
 */
using System;
using System.Linq;
using System.Data;
using DataAccess3;

namespace ReportDataLoaders
{
    class DataTableLoader
    {
        /// <summary>
        /// 获取每一步骤以及对应的执行方法步骤
        /// </summary>
        public static void LoadReportTables(ref DataTable mStep, ref DataTable mInClient, ref DataTable mOutClient, ref DataTable mWHproduct, ref DataTable mWH, ref DataTable mStepMethod, ref DataTable mWHcount)
        {
            // Rows are ordered by the field named in Define.Field_WHstepID, so the step table
            // comes back in that order.
            string strSql = string.Format(@"select * from {0} order by {1}", Define.Table_mStep, Define.Field_WHstepID);
            // Each ref is replaced as soon as its query returns, so if a later query throws, the
            // earlier arguments already hold new tables while the later ones keep what the caller
            // passed.
            mStep = SqlRunner.ExecuteSql(strSql);

            // The in and out client tables are filtered on that same field, with 'D' here and 'C'
            // below.
            strSql = string.Format(@"select * from {0} where {1}='D'", Define.Table_mInClient, Define.Field_WHstepID);
            mInClient = SqlRunner.ExecuteSql(strSql);

            strSql = string.Format(@"select * from " + Define.Table_mOutClient + " where " + Define.Field_WHstepID + "='C'");
            mOutClient = SqlRunner.ExecuteSql(strSql);

            strSql = @"select * from " + Define.Table_mWHproduct;
            mWHproduct = SqlRunner.ExecuteSql(strSql);

            strSql = string.Format(@"select * from " + Define.Table_mWH);
            mWH = SqlRunner.ExecuteSql(strSql);

            strSql = @"select [StepID],[StepName],[Method],[DelegateName] from mStepMethod";
            mStepMethod = SqlRunner.ExecuteSql(strSql);

            strSql = string.Format(@"select [WHstepID],[Direction],[Action],[New] from twHCount");
            mWHcount = SqlRunner.ExecuteSql(strSql);
        }

        /// <summary>
        /// 获取mGoods表数据
        /// </summary>
        /// <param name="mGoods"></param>
        public static void LoadSummaryTable(ref DataTable mGoods)
        {
            string strSql = string.Format(@"select * from " + Define.Table_mGoods);
            mGoods = SqlRunner.ExecuteSql(strSql);

        }

        /// <summary>
        /// 获取mUser表数据
        /// </summary>
        /// <param name="mUser"></param>
        public static void LoadDetailTable(ref DataTable mUser)
        {
            string strSql = string.Format(@"select * from " + Define.Table_mUser);
            mUser = SqlRunner.ExecuteSql(strSql);
        }

        /// <summary>
        /// 获取mDepartment表数据
        /// </summary>
        /// <param name="mDepartment"></param>
        public static void LoadLookupTable(ref DataTable mDepartment)
        {
            string strSql = string.Format(@"select * from " + Define.Table_mDepartment);
            mDepartment = SqlRunner.ExecuteSql(strSql);
        }

    }
}
