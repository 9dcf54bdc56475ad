/*
 * Holds the report tables' names and one field name as static strings; the fields are not
 * readonly, so any code can reassign them at run time.
 */
namespace ReportDataLoaders
{
    /// <summary>
    /// 报表数据表名及字段名
    /// </summary>
    static class Define
    {
        public static string Table_mStep = "mStep";
        public static string Table_mInClient = "mInClient";
        public static string Table_mOutClient = "mOutClient";
        public static string Table_mWHproduct = "mWHproduct";
        public static string Table_mWH = "mWH";
        public static string Table_mGoods = "mGoods";
        public static string Table_mUser = "mUser";
        public static string Table_mDepartment = "mDepartment";
        public static string Field_WHstepID = "WHstepID";
    }
}
