/*
 * Holds the main window's user-facing strings and a few values compared in code: status-bar
 * prompts for each insert mode, pipe style tags, heat-user connection modes, dialog texts, title
 * pieces, paths and column names. All are public static fields that are not readonly, so a
 * reassignment anywhere changes the value for every reader. The desktop path and the help file
 * path are computed once, when the class is first initialized. The small classes at the end hold
 * single strings in the same way.
 */
using System;

namespace ZALVALIX
{
    /// <summary>
    /// 主窗口使用的提示信息、标题、文件过滤器、路径和数据列名
    /// </summary>
    static class CommandMessage
    {
        //--状态栏提示--//
        public static string ChangOperateModeMsg = "选择模式：单击选中阀门或管件";
        public static string ChangeNodeModelMsg = "插入节点：在画布上单击放置节点";
        /// <summary>
        /// Both pipe modes ask for a start node and then an end node; ChangePipeSelfSecondMsg
        /// carries the wording for that second click.
        /// </summary>
        public static string ChangePipeModelMsg = "插入供水管：单击起始节点，再单击终点";
        public static string ChangeReturnPipeModelMsg = "插入回水管：单击起始节点，再单击终点";
        public static string ChangePipeSelfSecondMsg = "请单击管路的终点";
        public static string ChangeDiffPressureValveModelMsg = "插入压差控制阀：单击供水管";
        public static string ChangeFlowControlValveModelMsg = "插入流量控制阀：单击管路";
        public static string ChangeBalanceValveModelMsg = "插入平衡阀：单击回水管";
        public static string ChangeYStrainerModelMsg = "插入Y型过滤器：单击管路";
        public static string ChangeBellowsCompModelMsg = "插入波纹补偿器：单击管路";
        public static string ChangeSleeveCompModelMsg = "插入套筒补偿器：单击管路";

        //--管路类型，与PipeOperate.TryAddPipe比较的值--//
        public static string ReturnPipeStyle = "returnpipe";

        //--平衡阀默认型号--//
        public static string ChangeBalanceValveModelSuccessMsg = "静态平衡阀";

        //--热用户接管方式，与插入热用户菜单和ComboBox_HouseTakeOver的项一致--//
        public static string ChangeUserHeat1SucessMsg = "左侧上进下出";
        /// <summary>
        /// Each side appears twice: odd-numbered entries flow top-to-bottom or left-to-right, and
        /// even-numbered ones flow the reverse way.
        /// </summary>
        public static string ChangeUserHeat2SucessMsg = "左侧下进上出";
        public static string ChangeUserHeat3SucessMsg = "右侧上进下出";
        public static string ChangeUserHeat4SucessMsg = "右侧下进上出";
        public static string ChangeUserHeat5SucessMsg = "下侧左进右出";
        public static string ChangeUserHeat6SucessMsg = "下侧右进左出";
        public static string ChangeUserHeat7SucessMsg = "上侧左进右出";
        public static string ChangeUserHeat8SucessMsg = "上侧右进左出";

        //--对话框--//
        public static string NoticeMsg = "提示";
        public static string AffirmDeleteMsg = "确定删除选中的对象吗？";
        public static string SaveBeforeNewMsg = "是否保存当前管网模型？";
        public static string SaveOnCurrentFileMsg = "管网模型将保存到当前文件";
        public static string SelectWhetherToKeepTheCurrentNetWorkModelMsg = "是否保存当前管网模型？选择“否”将不保存而直接导入";
        public static string NetWorkErrorInfor = "网络连接失败，请检查网络后重新登录";
        public static string ChangedMacAddress = "本机MAC地址与注册信息不符，软件功能已停用";
        public static string SaveOrOpenWindowFilter = "管网模型文件";

        //--窗口标题--//
        public static string ContextMenuOperateMsg = "ZALVALIX";
        /// <summary>
        /// When placed before and after a name, these give titles of the form ZALVALIX - [name].
        /// </summary>
        public static string BuildModelOperateMsg = "ZALVALIX - [";
        public static string OperateFileTitle = "]";

        //--路径--//
        public static string initDesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        public static string ExitSaveFilePath = "d:\\";
        // {0} 保存目录，{1} 工程名
        public static string putOutUDrivePicFileInformMsg = "{0}\\{1}.jpg";
        // 帮助文件，构建时复制到 ZALVALIX.exe 所在的目录
        public static string helpCommandInformMsg = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZALVALIX.html");
        // 主页地址：未知，需由产品方填写
        public static string HomePage = "about:blank";

        //--数据库列名和取值--//
        public static string strVersion = "Version";
        /// <summary>
        /// strVersion matches the Version column by which DataTableLoader sorts UpGrade; strAffirm
        /// further down is a value, not a column name.
        /// </summary>
        public static string strFilePath = "FilePath";
        public static string strNarrative = "Narrative";
        public static string strIsNeedCheck = "IsNeedCheck";
        public static string strContent = "Content";
        public static string strAffirm = "是";
        // {0} 用户名
        public static string GetMacAddressFromTable = "select MAC from bellatra_users where user_account='{0}'";
    }

    /// <summary>
    /// 插入热用户时的提示
    /// </summary>
    static class ComBoxStrMessage
    {
        public static string ChangeHouseSucessMsg = "插入热用户：单击供水管末端节点";
    }

    /// <summary>
    /// 放置热用户第二步的提示
    /// </summary>
    static class ChangeHouseModel
    {
        /// <summary>
        /// This is the second click after ComBoxStrMessage's first prompt: the supply end node
        /// first, then the return start node.
        /// </summary>
        public static string ChangeHouseSelfStrSecondCursorStr = "请单击回水管起始节点";
    }

    /// <summary>
    /// 管路类型，与PipeOperate.TryAddPipe比较的值
    /// </summary>
    static class PipeStyles
    {
        /// <summary>
        /// The supply counterpart of CommandMessage.ReturnPipeStyle; the two tags differ only in
        /// their prefix.
        /// </summary>
        public static string EnthalpyPipeStyle = "supplypipe";
    }
}
