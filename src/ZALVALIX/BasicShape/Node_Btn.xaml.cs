/*
 * The constructor only calls InitializeComponent, which builds the control from its XAML.
 */
using System.Windows.Controls;

namespace ZALVALIX.BasicShape
{
    /// <summary>
    /// 节点的图形：绿色为普通节点，灰色为已连接热用户的节点（ColorIndex 2）
    /// </summary>
    public partial class Node_Btn : UserControl
    {
        public Node_Btn()
        {
            InitializeComponent();
        }
    }
}
