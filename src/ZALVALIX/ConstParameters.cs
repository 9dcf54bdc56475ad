/*
 * Column names for rows of the balance-valve table, which DataTableLoader.NameWholePriceData loads
 * sorted by 阀门类型 and then 口径序号.
 */
namespace ZALVALIX
{
    /// <summary>
    /// 平衡阀参数表(平衡阀参数)的列名，与 src/Database/ZALVALIX.sql 一致
    /// </summary>
    static class ConstParameters
    {
        public static string BalanceValveTable_Kvs = "Kvs";
        public static string BalanceValveTable_MinKv = "最小Kv";
        public static string BalanceValveTable_Size = "尺寸";
    }
}
