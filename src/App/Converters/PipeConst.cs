namespace App.Converters
{
    /// <summary>
    /// 管道编号：管路表中的列名，以及PipeNumberBinder绑定到Pipe和PipeNumberShow上的属性路径
    /// </summary>
    static class PipeConst
    {
        //--管路表(PipeTable)中管道编号的位置和文字--//
        public static string DATASET_ColumnName_TYPE_SHOW_POSITION = "Show_DeltaX";
        public static string DATASET_ColumnName_TYPE_SHOW_TYPE = "Show_PipeNumber";

        //--绑定路径--//
        // Left = this + ActualWidth × DeltaX, and the rotation centre X is the pipe's value minus
        // the label's, so this is the Canvas.Left of the pipe and of the label.
        public static string PIPENUMBERSHOW_ActualHeight = "(Canvas.Left)";
        public static string PIPENUMBERSHOW_ActualWidth = "ActualWidth";
        public static string PIPENUMBERSHOW_ActualTop = "(Canvas.Top)";
        public static string PIPENUMBERSHOW_DELTAX = "DeltaX";
        public static string PIPENUMBERSHOW_ANGLE = "Angle";
    }
}
