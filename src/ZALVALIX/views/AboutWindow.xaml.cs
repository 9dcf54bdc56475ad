/*
 * A window whose content is declared entirely in its XAML markup.
 */
using System.Windows;

namespace AboutHost
{
    /// <summary>
    /// 帮助 > 关于：软件说明窗口
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            // Loads the XAML content; without this call the window shows empty.
            InitializeComponent();
        }
    }
}
