namespace ReadAutoCAD
{
    /// <summary>
    /// 夹点拖动数据（ExGripDragCollection的元素）
    /// </summary>
    public class ExGripDrag
    {
    }
}
