namespace ZALVALIX
{
    /// <summary>
    /// 画布视图样式的资源键
    /// </summary>
    static class CanvasStyle
    {
        // 导出JPG时画布视图使用的样式：只显示画布内容，不带视图的装饰
        public static string CanvasScreenTwoDisplayCopyStyle = "CanvasScreenTwoDisplayCopyStyle";
    }
}
