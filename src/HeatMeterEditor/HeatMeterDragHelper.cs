/*
 * Attaches heat meters to pipes on a canvas and lets the user drag them along the pipe.
 * AttachHeatMeter creates a meter and binds its position, rotation and scale to the host pipe, so
 * the meter follows the pipe; its place along the pipe is stored as a fraction of the pipe width
 * in DeltaX_Times. The three mouse handlers share the static drag flag and start point.
 * Button-down starts a drag, each move shifts and clamps the fraction, and button-up applies the
 * last delta and ends the drag. Other methods toggle movability or hit testing for every meter on
 * the selected tab's canvas, or find and remove meters.
 */
using App.Canvases;
using App.Converters;
using ZALVALIX.BuildModeOperate;
using ZALVALIX.ClassLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace HeatMeterEditor
{
	internal class HeatMeterDragHelper
	{
		/// <summary>
		/// Looks up the host pipe before removing the meter from the canvas, so the pipe's
		/// HasHeatMeter flag is cleared while the meter is still a child there.
		/// </summary>
		public static void RemoveHeatMeter(HeatMeter b)
		{
			Canvas canvas = b.Parent as Canvas;
			Pipe item = PipeOperate.FindFatherPipeOfHeatMeter(canvas, b);
			if (item != null)
			{
				item.HasHeatMeter = false;
			}
			canvas.Children.Remove(b);
		}

		/// <summary>
		/// Static, so it is shared by every heat meter, which means only one drag can be tracked at
		/// a time.
		/// </summary>
		public static bool IsDragging
		{
			get
			{
				return HeatMeterDragHelper.isDragging;
			}
			set
			{
				HeatMeterDragHelper.isDragging = value;
			}
		}

		/// <summary>
		/// Canvas point of the last mouse-down or move, used as the base for the next horizontal
		/// delta.
		/// </summary>
		public static Point DragStartPoint
		{
			get
			{
				return HeatMeterDragHelper.dragStartPoint;
			}
			set
			{
				HeatMeterDragHelper.dragStartPoint = value;
			}
		}

		/// <summary>
		/// The binding paths come from the string table; the meter's Left is computed by
		/// DiffLeftConverter from two pipe values and the meter's own value, and its Top follows
		/// one pipe value.
		/// </summary>
		internal static void AttachHeatMeter(Pipe b, Point e)
		{
			Canvas canvas = b.Parent as Canvas;
			b.TranslatePoint(e, canvas);
			HeatMeter heatMeter = new HeatMeter();
			// The offset is 10 units less than the given X, stored as a fraction of the pipe
			// width. For example, X = 110 on a pipe 200 wide gives 0.5.
			heatMeter.DeltaX_Times = (e.X - 10.0) / b.ActualWidth;
			Binding binding = new Binding();
			binding.Source = b;
			binding.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6816));

			heatMeter.SetBinding(Canvas.TopProperty, binding);
			Binding binding2 = new Binding();
			binding2.Source = b;
			binding2.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));

			Binding binding3 = new Binding();
			binding3.Source = b;
			binding3.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6874));

			Binding binding4 = new Binding();
			binding4.Source = heatMeter;
			binding4.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6888));

			MultiBinding multiBinding = new MultiBinding();
			multiBinding.Bindings.Add(binding2);
			multiBinding.Bindings.Add(binding3);
			multiBinding.Bindings.Add(binding4);
			multiBinding.Converter = new DiffPressureValveOperate.DiffLeftConverter();
			heatMeter.SetBinding(Canvas.LeftProperty, multiBinding);
			canvas.Children.Add(heatMeter);
			TransformGroup transformGroup = new TransformGroup();
			ScaleTransform scaleTransform = new ScaleTransform();
			transformGroup.Children.Add(scaleTransform);
			RotateTransform rotateTransform = new RotateTransform();
			transformGroup.Children.Add(rotateTransform);
			heatMeter.RenderTransform = transformGroup;
			Binding binding5 = new Binding();
			binding5.Source = heatMeter;
			binding5.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6844));

			MultiBinding multiBinding2 = new MultiBinding();
			multiBinding2.Bindings.Add(binding2);
			multiBinding2.Bindings.Add(binding5);
			multiBinding2.Converter = new DiffPressureValveOperate.RotateCenterX_Converter();
			// The rotation centre X comes from a pipe value and a meter value through the
			// converter. Centre Y is fixed at 15 and the angle follows a pipe value, so the meter
			// turns with the pipe.
			BindingOperations.SetBinding(rotateTransform, RotateTransform.CenterXProperty, multiBinding2);
			rotateTransform.CenterY = 15.0;
			Binding binding6 = new Binding();
			binding6.Source = b;
			binding6.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6916));

			BindingOperations.SetBinding(rotateTransform, RotateTransform.AngleProperty, binding6);
			scaleTransform.CenterX = 12.5;
			scaleTransform.CenterY = 15.0;
			Binding binding7 = new Binding();
			binding7.Source = b;
			binding7.Path = new PropertyPath(StringResources.StringTable.x6auxyJ34o(6916));

			// The same converted value drives both ScaleX and ScaleY around the point (12.5, 15).
			binding7.Converter = new PipeNumberBinder.AngleDirectionConverter();
			BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleYProperty, binding7);
			BindingOperations.SetBinding(scaleTransform, ScaleTransform.ScaleXProperty, binding7);
			// The shared PipeNumber is how FindHeatMeter later matches the meter to this pipe.
			heatMeter.PipeNumber = b.PipeNumber;
			b.HasHeatMeter = true;
			// Passing true for handledEventsToo lets these handlers run even when a child element
			// has already marked the event handled.
			heatMeter.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnHeatMeterMouseLeftButtonDown), true);
			heatMeter.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(OnHeatMeterMouseMove), true);
			heatMeter.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnHeatMeterMouseLeftButtonUp), true);
		}

		private static void OnHeatMeterMouseLeftButtonUp(object b, MouseButtonEventArgs e)
		{
			if (IsDragging)
			{
				HeatMeter heatMeter = b as HeatMeter;
				Canvas canvas = heatMeter.Parent as Canvas;
				Pipe pipe = PipeOperate.FindFatherPipeOfHeatMeter(canvas, heatMeter);
				double num;
				// For angles in [-90, 90] or [270, 360] the horizontal mouse delta is used as it
				// is; for any other angle it is negated, so the meter moves along the pipe's
				// reversed direction.
				if ((pipe.Angle >= 0.0 && pipe.Angle <= 90.0) || (pipe.Angle <= 0.0 && pipe.Angle >= -90.0) || (pipe.Angle >= 270.0 && pipe.Angle <= 360.0))
				{
					Point position = e.GetPosition(canvas);
					num = position.X - DragStartPoint.X + (double)pipe.GetValue(Canvas.LeftProperty) + heatMeter.DeltaX_Times * pipe.ActualWidth;
				}
				else
				{
					Point position = e.GetPosition(canvas);
					num = -(position.X - DragStartPoint.X) + (double)pipe.GetValue(Canvas.LeftProperty) + heatMeter.DeltaX_Times * pipe.ActualWidth;
				}
				// Only the movement since the last MouseMove is added here, and the result is not
				// clamped to the pipe. Afterwards the drag ends and mouse capture is released.
				heatMeter.DeltaX_Times = (num - Canvas.GetLeft(pipe)) / pipe.ActualWidth;
				IsDragging = false;
				heatMeter.ReleaseMouseCapture();
			}
		}

		/// <summary>
		/// The pipe lookup runs on every move, even when no drag is in progress.
		/// </summary>
		private static void OnHeatMeterMouseMove(object b, MouseEventArgs e)
		{
			HeatMeter heatMeter = b as HeatMeter;
			Canvas canvas = heatMeter.Parent as Canvas;
			Pipe pipe = PipeOperate.FindFatherPipeOfHeatMeter(canvas, heatMeter);
			if (IsDragging)
			{
				double num;
				if ((pipe.Angle >= 0.0 && pipe.Angle <= 90.0) || (pipe.Angle <= 0.0 && pipe.Angle >= -90.0) || (pipe.Angle >= 270.0 && pipe.Angle <= 360.0))
				{
					Point position = e.GetPosition(canvas);
					// Worked example: pipe Left 100, width 200, fraction 0.25, mouse moved +30
					// gives 30 + 100 + 50 = 180. That lies within [100, 260], so the new fraction
					// is (180 − 100) / 200 = 0.4.
					num = position.X - DragStartPoint.X + (double)pipe.GetValue(Canvas.LeftProperty) + heatMeter.DeltaX_Times * pipe.ActualWidth;
					if (num <= Canvas.GetLeft(pipe))
					{
						num = Canvas.GetLeft(pipe);
					}
					// The upper clamp stops 40 units before the pipe's right end.
					if (num >= Canvas.GetLeft(pipe) + pipe.ActualWidth - 40.0)
					{
						num = Canvas.GetLeft(pipe) + pipe.ActualWidth - 40.0;
					}
				}
				else
				{
					Point position = e.GetPosition(canvas);
					num = -(position.X - DragStartPoint.X) + (double)pipe.GetValue(Canvas.LeftProperty) + heatMeter.DeltaX_Times * pipe.ActualWidth;
					if (num <= Canvas.GetLeft(pipe))
					{
						num = Canvas.GetLeft(pipe);
					}
					if (num >= Canvas.GetLeft(pipe) + pipe.ActualWidth - 40.0)
					{
						num = Canvas.GetLeft(pipe) + pipe.ActualWidth - 40.0;
					}
				}
				heatMeter.DeltaX_Times = (num - Canvas.GetLeft(pipe)) / pipe.ActualWidth;
				// Resetting the start point makes each move add only the delta since the previous
				// move, not since the press.
				DragStartPoint = e.GetPosition(canvas);
			}
		}

		/// <summary>
		/// A drag starts only when IsCanMove is set. Capturing the mouse keeps MouseMove and
		/// MouseLeftButtonUp arriving even when the pointer leaves the meter.
		/// </summary>
		private static void OnHeatMeterMouseLeftButtonDown(object b, MouseButtonEventArgs e)
		{
			HeatMeter heatMeter = b as HeatMeter;
			Canvas canvas = heatMeter.Parent as Canvas;
			if (heatMeter.IsCanMove)
			{
				IsDragging = true;
				DragStartPoint = e.GetPosition(canvas);
				heatMeter.CaptureMouse();
				heatMeter.Cursor = Cursors.Hand;
			}
		}

		internal static void EnableHeatMeterMove(TabControl b)
		{
			Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
			foreach (object obj in canvas.Children)
			{
				// The exact type comparison skips any subclasses of HeatMeter.
				if (obj.GetType() == typeof(HeatMeter))
				{
					HeatMeter heatMeter = obj as HeatMeter;
					heatMeter.IsCanMove = true;
					// Setting the button to Press mode lets it act on mouse-down while movement is
					// enabled; disabling moves it back to Release mode and makes meters ignore hit
					// testing.
					heatMeter.ShowBtn.ClickMode = ClickMode.Press;
					heatMeter.IsHitTestVisible = true;
				}
			}
		}

		internal static void DisableHeatMeterMove(TabControl b)
		{
			Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
			foreach (object obj in canvas.Children)
			{
				if (obj.GetType() == typeof(HeatMeter))
				{
					HeatMeter heatMeter = obj as HeatMeter;
					heatMeter.IsCanMove = false;
					heatMeter.ShowBtn.ClickMode = ClickMode.Release;
					heatMeter.IsHitTestVisible = false;
				}
			}
		}

		internal static void EnableHeatMeterHitTest(TabControl b)
		{
			Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
			foreach (object obj in canvas.Children)
			{
				if (obj.GetType() == typeof(HeatMeter))
				{
					HeatMeter heatMeter = obj as HeatMeter;
					heatMeter.IsHitTestVisible = true;
				}
			}
		}

		internal static void DisableHeatMeterHitTest(TabControl b)
		{
			Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(b);
			foreach (object obj in canvas.Children)
			{
				if (obj.GetType() == typeof(HeatMeter))
				{
					HeatMeter heatMeter = obj as HeatMeter;
					heatMeter.IsHitTestVisible = false;
				}
			}
		}

		public static HeatMeter FindHeatMeter(Pipe b)
		{
			// If no meter on the canvas has the pipe's number, a new HeatMeter with no parent is
			// returned instead.
			HeatMeter result = new HeatMeter();
			Canvas canvas = b.Parent as Canvas;
			foreach (object obj in canvas.Children)
			{
				if (obj.GetType() == typeof(HeatMeter))
				{
					HeatMeter heatMeter = obj as HeatMeter;
					if (heatMeter.PipeNumber == b.PipeNumber)
					{
						result = heatMeter;
						break;
					}
				}
			}
			return result;
		}

		public static void RemoveFocusedHeatMeter(object b)
		{
			TabControl tabControl = b as TabControl;
			Canvas canvas = CanvasTabHelper.GetSelectedTabInnerCanvas(tabControl);
			foreach (object obj in canvas.Children)
			{
				if (obj.GetType() == typeof(HeatMeter))
				{
					HeatMeter heatMeter = obj as HeatMeter;
					if (heatMeter.ShowBtn.IsFocused)
					{
						RemoveHeatMeter(heatMeter);
						// RemoveHeatMeter changes canvas.Children, so the enumeration has to stop
						// here; continuing the foreach would throw InvalidOperationException.
						break;
					}
				}
			}
		}

		private static bool isDragging;

		private static Point dragStartPoint;
	}
}
