/*
 * A text box that accepts only a decimal number, filtered in three stages. KeyDown lets through
 * only digits, a single decimal point and Tab. TextChanged undoes any insertion, such as a paste,
 * that leaves text which cannot parse. LostFocus rewrites the text in the standard form of a
 * double.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZALVALIX.ClassLibrary
{
    /// <summary>
    /// Double_TextBox.xaml 的交互逻辑
    /// </summary>
    public partial class Double_TextBox : TextBox
    {
        public Double_TextBox()
        {
            InitializeComponent();
            // All three handlers are attached here, so each instance filters its own input without
            // wiring in XAML.
            this.KeyDown += new KeyEventHandler(Double_TextBox_KeyDown);
            this.TextChanged += new TextChangedEventHandler(Double_TextBox_TextChanged);
            this.LostFocus += new RoutedEventHandler(Double_TextBox_LostFocus);
        }

        void Double_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txb = sender as TextBox;

            double num;
            // Text that fails to parse, such as an empty box, is left as is; otherwise "1.50"
            // becomes "1.5" and "007" becomes "7".
            if (double.TryParse(txb.Text, out num))
                txb.Text = num.ToString();
        }

        void Double_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txb = sender as TextBox;

            TextChange[] changes = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(changes, 0);

            // Only the first change is examined, which covers ordinary typing and a single paste.
            int offset = changes[0].Offset;
            if (changes[0].AddedLength > 0)
            {

                double num = 0;
                // Example: pasting "ab" at offset 2 into "12" gives "12ab", which fails to parse,
                // so the two added characters are removed.
                if (txb != null && !Double.TryParse(txb.Text, out num))
                {
                    // Assigning Text raises TextChanged again, but that change only removes
                    // characters, so AddedLength is 0 and the second call does nothing.
                    txb.Text = txb.Text.Remove(offset, changes[0].AddedLength);
                    // Puts the caret back at the point where the rejected text was inserted.
                    txb.Select(offset, 0);
                }
            }
        }
        
        void Double_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txb = sender as TextBox;

            //小数点上方数字。小数点“。”
            //这种方案如果中文输入法时，输入框会不起作用
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal)
            {
                // A second point is refused because text such as "1.2.3" cannot parse.
                if (txb != null && txb.Text.Contains(".") && e.Key == Key.Decimal)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }

            //大键盘排除Shift组合键输入
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) || e.Key == Key.OemPeriod)
            {
                // Shift with a main-keyboard digit produces symbols, so it is blocked; only an
                // exact Shift match counts, so Ctrl+Shift combinations fall through to the digit
                // rule.
                if (e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
                {
                    if (txb != null && txb.Text.Contains(".") && e.Key == Key.OemPeriod)
                    {
                        e.Handled = true;
                    }
                    else
                        e.Handled = false;
                }
                else
                    e.Handled = true;
            }
            else
                e.Handled = e.Key != Key.Tab;
        }
    }
}
