namespace ReadAutoCAD
{
    /// <summary>
    /// 夹点数据（ExGripDataCollection的元素）
    /// </summary>
    public class ExGripData
    {
    }
}
