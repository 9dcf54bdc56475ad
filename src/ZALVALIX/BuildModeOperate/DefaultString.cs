/*
 * The node table's name and column names are kept as static, non-readonly strings. The same
 * literals name the columns of SaveDataSet's 节点表 table, so a value changed here no longer matches
 * that schema. That table also has three label columns with no constant here.
 */
namespace ZALVALIX.BuildModeOperate
{
    /// <summary>
    /// 节点表的表名和列名，与ForSaveDataSetOperate.FillNodeTable写入的名称一致
    /// </summary>
    static class DefaultString
    {
        public static string defaultNode_ForSaveinf = "节点表";
        public static string defaultColumnName_NodeNumber = "节点编号";
        public static string defaultColumnName_IntNodeNumber = "整数编号";
        /// <summary>
        /// A column name that contains a dot; in the DataTable it is a plain name, not a property
        /// path.
        /// </summary>
        public static string defaultColumnName_Left = "Canvas.Left";
        public static string defaultColumnName_Top = "Canvas.Top";
        public static string defaultColumnName_ColorIndex = "颜色索引";
        public static string defaultColumnName_EnterNumber = "入管数量";
        public static string defaultColumnName_ExitNumber = "出管数量";
        public static string defaultColumnName_EnterPipeNumber = "入管编号";
        public static string defaultColumnName_ExitPipeNumber = "出管编号";
        public static string defaultColumnName_EnterHouseNumber = "入户表编号";
        public static string defaultColumnName_ExitHouseNumber = "出户表编号";
    }
}
