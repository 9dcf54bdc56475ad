/*
 * Each DragDelta adds the pointer's offset to the templated parent's Canvas.Left and Canvas.Top,
 * so the view follows the drag on its outer canvas.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace App.Canvases
{
    /// <summary>
    /// 平移：拖动时移动所在视图（ResizingDecorator样式的ContentControl）在外层画布上的位置。
    /// 只有内层画布不接受鼠标（平移模式）时，拖动才落到这里。
    /// </summary>
    public class MoveThumb : Thumb
    {
        public MoveThumb()
        {
            DragDelta += OnDragDelta;
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            ContentControl view = TemplatedParent as ContentControl;
            Canvas.SetLeft(view, Canvas.GetLeft(view) + e.HorizontalChange);
            Canvas.SetTop(view, Canvas.GetTop(view) + e.VerticalChange);
        }
    }
}
