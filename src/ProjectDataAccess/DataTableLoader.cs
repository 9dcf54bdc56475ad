/*
 * Static loaders that run fixed SELECT statements through SqlRunner.ExecuteSql and store each
 * returned DataTable in a ref parameter, replacing whatever table the caller passed in. Where a
 * query has ORDER BY, callers can rely on row position: newest first for upgrades and notices, and
 * in the price data, size-index order within each type.
 */
using System.Data;
using DataAccess3;

namespace ProjectDataAccess
{
    class DataTableLoader
    {
        /// <summary>
        /// 获取升级表数据，最高版本在第一行
        /// </summary>
        /// <param name="upGrade"></param>
        public static void GetUpGradeTableAll(ref DataTable upGrade)
        {
            string strSql = @"select * from UpGrade order by Version desc";
            upGrade = SqlRunner.ExecuteSql(strSql);
        }

        /// <summary>
        /// 获取通知表数据，最新通知在第一行
        /// </summary>
        /// <param name="publicNotice"></param>
        public static void GetPublicNoticeTableAll(ref DataTable publicNotice)
        {
            string strSql = @"select * from PublicNotice order by ID desc";
            publicNotice = SqlRunner.ExecuteSql(strSql);
        }

        /// <summary>
        /// 获取收费表数据
        /// </summary>
        /// <param name="money"></param>
        public static void GetMoneyTableAll(ref DataTable money)
        {
            // No ORDER BY, so row order is whatever the database returns.
            string strSql = @"select * from Money";
            money = SqlRunner.ExecuteSql(strSql);
        }

        /// <summary>
        /// 获取预算价格表、管道口径表、当量长度表及各阀门参数表。
        /// 阀门参数表每种型号的行按口径序号排列，行号即管道口径序号。
        /// </summary>
        public static void NameWholePriceData(ref DataTable basePrice, ref DataTable pipeSpec, ref DataTable pipeResistance, ref DataTable fittingPrice, ref DataTable balanceValve, ref DataTable flowControlValve, ref DataTable diffPressureValve)
        {
            // Rows are grouped by 管材编号, and within each group they follow 口径序号.
            string strSql = @"select * from 基础价格 order by 管材编号, 口径序号";
            basePrice = SqlRunner.ExecuteSql(strSql);

            strSql = @"select * from pipe_size order by pipe_style, size_index";
            pipeSpec = SqlRunner.ExecuteSql(strSql);

            // equal_length is the only one of the seven tables loaded here that is left unsorted.
            strSql = @"select * from equal_length";
            pipeResistance = SqlRunner.ExecuteSql(strSql);

            strSql = @"select * from 管件价格 order by 管件, 口径序号";
            fittingPrice = SqlRunner.ExecuteSql(strSql);

            strSql = @"select * from 平衡阀参数 order by 阀门类型, 口径序号";
            balanceValve = SqlRunner.ExecuteSql(strSql);

            strSql = @"select * from 流量控制阀参数 order by 阀门类型, 口径序号";
            flowControlValve = SqlRunner.ExecuteSql(strSql);

            // This table is grouped by 选项型式 rather than 阀门类型 before 口径序号.
            strSql = @"select * from 压差控制阀参数 order by 选项型式, 口径序号";
            diffPressureValve = SqlRunner.ExecuteSql(strSql);
        }
    }
}
