/*
 * Draws a circular gauge for a CirclePathView on Android as three arcs. When the renderer is
 * attached it sets the view's CurrentProgressChanged callback and clears it on the view it
 * replaces, so each progress change calls Invalidate and leads to a new Draw pass. Draw turns the
 * view's values into fractions of MaxValue minus MinValue and those fractions into degrees.
 */
using Android.Content;
using Android.Graphics;
using SmartCharger.Droid.Renderers;
using SmartCharger.Views;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CirclePathView), typeof(CirclePathRenderer))]

namespace SmartCharger.Droid.Renderers
{
    public class CirclePathRenderer : ViewRenderer
    {
        public CirclePathRenderer(Context context) : base(context)
        {
            // Android skips Draw for view groups by default; without this the arcs would never be
            // painted.
            SetWillNotDraw(false);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement is CirclePathView newView)
            {
                newView.CurrentProgressChanged = OnCurrentProgressChanged;
            }

            if (e.OldElement is CirclePathView oldView)
            {
                oldView.CurrentProgressChanged = null;
            }
        }

        private void OnCurrentProgressChanged()
        {
            try
            {
                Invalidate();
            }
            catch
            {
            }
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            var paint = new Paint();
            paint.SetStyle(Paint.Style.Stroke);

            var view = Element as CirclePathView;
            var range = view.MaxValue - view.MinValue;
            // Values are divided by the range without subtracting MinValue: with Min 0, Max 100
            // and CurrentProgress 25, progress is 0.25, which is a 90 degree sweep.
            var progress = view.CurrentProgress / range;
            var startpos = view.StartValue / range;
            var stoppos = view.StopValue / range;

            // background
            paint.Color = new Color(0, 0, 0);
            var stroke = this.Context.ToPixels(5);
            paint.StrokeWidth = stroke;
            // Each arc is inset by its stroke width so the line stays inside the canvas. Android
            // arcs start at three o'clock and run clockwise.
            canvas.DrawArc(stroke, stroke, canvas.Width - stroke, canvas.Height - stroke, 0, (float)(360 * startpos), false, paint);

            // red line
            paint.Color = new Color(255, 0, 0);
            stroke = this.Context.ToPixels(15);
            paint.StrokeWidth = stroke;
            // Runs from StopValue to the end of the circle: StopValue 80 of 100 starts at 288
            // degrees and sweeps 72.
            canvas.DrawArc(stroke, stroke, canvas.Width - stroke, canvas.Height - stroke, (float)(360 * stoppos), (float)(360 - (360 * stoppos)), false, paint);

            // line
            stroke = this.Context.ToPixels(10);
            paint.StrokeWidth = stroke;
            paint.Color = view.LineColor.ToAndroid();
            // Drawn last, so the progress arc lies on top of the other two.
            canvas.DrawArc(stroke, stroke, canvas.Width - stroke, canvas.Height - stroke, 0, (float)(360 * progress), false, paint);
        }
    }
}
