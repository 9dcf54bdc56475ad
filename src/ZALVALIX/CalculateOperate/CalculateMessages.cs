/// <summary>
/// 计算前模型检查的提示信息
/// </summary>
static class StringTable
{
    /// <summary>
    /// The supply start node is a node with no incoming pipe; this message covers zero such nodes,
    /// and the next one covers more than one.
    /// </summary>
    public static string StrCalOpe_ExitMustNode = "管网中没有供水起始节点（没有进入管路的节点），请检查模型";
    public static string StrCalOpe_ExitShouldBeOnly = "管网中只能有一个供水起始节点（没有进入管路的节点），已高亮显示";
    /// <summary>
    /// The same pair of messages for the return end node, which has no outgoing pipe.
    /// </summary>
    public static string StrCalOpe_EntranceMustNode = "管网中没有回水终止节点（没有流出管路的节点），请检查模型";
    public static string StrCalOpe_EntranceShouldBeOnly = "管网中只能有一个回水终止节点（没有流出管路的节点），已高亮显示";
    public static string StrCalOpe_DoubleEntranceNodeError = "管网中存在两进两出的节点，已高亮显示";
    /// <summary>
    /// PipeError, PipeError02 and PipeError03 are separate messages for pipe length or load, pipe
    /// material, and a heat user's pipe size.
    /// </summary>
    public static string StrCalOpe_PipeError = "管路长度或热负荷不能为0，已高亮显示";
    public static string StrCalOpe_PipeError02 = "管材未设置，已高亮显示";
    public static string StrCalOpe_PipeError03 = "热用户的管径未设置，已高亮显示";
    public static string StrCalOpe_UnitError = "热用户的热负荷或压降不能为0，已高亮显示";
    public static string StrCalOpe_BalanceValveError = "平衡阀型号未设置，已高亮显示";
    public static string StrCalOpe_BalanceValveError02 = "压差控制阀型号未设置，已高亮显示";
    public static string StrCalOpe_BalanceValveError03 = "压差控制阀未设置取压管，已高亮显示";
    public static string StrCalOpe_FlowControlValveError = "流量控制阀型号未设置，已高亮显示";
    public static string StrCalOpe_LoopMustValue = "回路中没有压差控制阀，已高亮显示";
    public static string StrCalOpe_DiffPressureValve = "一个回路中只能有一个压差控制阀，已高亮显示";
    public static string StrCalOpe_BalanceValve = "一个回路中只能有一个平衡阀，已高亮显示";
    public static string StrCalOpe_LoopCheck = "回路中没有热用户，已高亮显示";
}

/// <summary>
/// 压差控制阀选型的提示信息，按DiffPressureValveSelect使用的下标排列
/// </summary>
static class LanguageOperate
{
    /// <summary>
    /// Only index 6 holds text; the array has seven entries, so any index above 6 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] calculateStrings =
    {
        "", "", "", "", "", "",
        "控制回路的阻力大于压差控制阀的最大控制压差，已高亮显示该回路"
    };

    /// <summary>
    /// Here the text sits at index 7, one position later than in calculateStrings.
    /// </summary>
    public static string[] diffPressureValveStrings =
    {
        "", "", "", "", "", "", "",
        "控制回路的阻力小于压差控制阀的控制压差，回路中需设置平衡阀，已高亮显示"
    };
}
