using System.Windows;

namespace ZALVALIX.views
{
    /// <summary>
    /// 连传出参数的委托
    /// 在log窗体传参,和确定按钮事件联合使用
    /// 在类的构造中事件形式调用
    /// </summary>
    /// <param name="strUserName">用户名</param>
    public delegate void LoginWindowPassValuesEventHandler(string strUserName);
}
