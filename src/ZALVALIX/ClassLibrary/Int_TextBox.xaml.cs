using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// Int_TextBox.xaml 的交互逻辑
    /// </summary>
    public partial class Int_TextBox : TextBox
    {
        #region 方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public Int_TextBox()
        {
            InitializeComponent();

            #region 订阅事件
            this.KeyDown += kd;
            this.TextChanged += tc;
            this.LostFocus += lf;
            #endregion
        }

        /// <summary>
        /// 焦点丢失事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lf(object sender, RoutedEventArgs e)
        {
            int result;
            var tb = sender as TextBox;
            // Leaves unchanged any text that int.TryParse rejects, such as an empty box, "1.5" or
            // a value beyond the int range. Accepted text is rewritten in its canonical form, so
            // "007" becomes "7" and "+5" becomes "5".
            if (int.TryParse(tb.Text, out result))
            {
                tb.Text = result.ToString();
            }
        }

        /// <summary>
        /// 文本改变事件,文本改变时给文本属性赋值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tc(object sender, TextChangedEventArgs e)
        {
            var tb = sender as TextBox;
            // The changes are copied to an array so that the first change can be indexed. Only
            // that first change is examined.
            var changeArray = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(changeArray, 0);
            var offset = changeArray[0].Offset;
            if (changeArray[0].AddedLength > 0)
            {
                double num = 0.0;
                // The whole resulting text is checked as a double, not only the inserted
                // characters. If it fails, exactly the inserted span is removed and the caret is
                // put back at the insertion point. Setting Text here raises TextChanged again, but
                // that change only removes characters, so the AddedLength check ends the repeat.
                if ((tb != null) && !double.TryParse(tb.Text, out num))
                {
                    tb.Text = tb.Text.Remove(offset, changeArray[0].AddedLength);
                    tb.Select(offset, 0);
                }
            }
        }

        /// <summary>
        /// 键盘按下事件,只能输入数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void kd(object sender, KeyEventArgs e)
        {
            var tb = sender as TextBox;
            // Only number-pad digits and top-row digits pressed without Shift reach the box. The
            // number-pad decimal key and every other key but Tab are marked handled and
            // suppressed, so Tab still moves the focus on.
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal)
            {
                if ((tb != null) && (e.Key == Key.Decimal))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) && (e.KeyboardDevice.Modifiers != ModifierKeys.Shift))
            {
                if ((tb != null) && (e.Key == Key.OemPeriod))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = e.Key != Key.Tab;
            }
        }  
        #endregion
    }
}
