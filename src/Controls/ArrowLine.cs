/*
 * A WPF Shape that draws a straight horizontal or vertical line, with open arrowheads at one end,
 * the other end or both. LineLength and LineDirection decide whether Width or Height carries the
 * length, and EndInit applies the same choice once XAML initialization completes. ArrangeOverride
 * stores the two end points in private fields. DefiningGeometry builds the line from those points
 * and OnRender adds the heads from the same points, so both are placed correctly only after
 * arrange has run.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    public class ArrowLine : Shape
    {
        /// <summary>
        /// Both ends start at the origin. ArrangeOverride sets only the coordinates used by the
        /// current direction, and the other coordinates keep their earlier values, which start at
        /// 0.
        /// </summary>
        private Point startPoint = new Point(0, 0);
        private Point endPoint = new Point(0, 0);

        public ArrowLine()
        {
            this.DefaultStyleKey = typeof(ArrowLine);
        }

        /// <summary>
        /// Points style lookup at ArrowLine's own type key; the instance constructor sets the same
        /// key.
        /// </summary>
        static ArrowLine()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ArrowLine), new FrameworkPropertyMetadata(typeof(ArrowLine)));
        }

        /// <summary>
        /// 设置线的长度。由于Shape类的Stretch不是有效的缩放，所以添加的此属性。
        /// </summary>
        public static readonly DependencyProperty LineLengthProperty =
             DependencyProperty.Register("LineLength", typeof(double), typeof(ArrowLine),
                 new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure,
                    (d, e) =>
                    {
                        // Only the dimension along the line follows the new length: Width for
                        // horizontal, Height for vertical. The other dimension is left as it is.
                        var line = d as ArrowLine;
                        if (line.LineDirection == Direction.Horizontal)
                            line.Width = (double)e.NewValue;
                        else
                            line.Height = (double)e.NewValue;
                    }));
        /// <summary>
        /// LengthConverter lets XAML give the value with units such as in, cm or pt, or Auto, which
        /// becomes NaN.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(LengthConverter))]
        public double LineLength
        {
            get { return (double)GetValue(LineLengthProperty); }
            set { SetValue(LineLengthProperty, value); }
        }

        /// <summary>
        /// 设置箭头的夹角。
        /// </summary>
        public static readonly DependencyProperty ArrowAngleProperty =
            DependencyProperty.Register("ArrowAngle", typeof(double), typeof(ArrowLine),
                new FrameworkPropertyMetadata(60.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        /// <summary>
        /// This is the full angle in degrees between the two barbs; each barb is turned half of it
        /// away from the line.
        /// </summary>
        public double ArrowAngle
        {
            get { return (double)GetValue(ArrowAngleProperty); }
            set { SetValue(ArrowAngleProperty, value); }
        }

        /// <summary>
        /// 设置箭头的长度。
        /// </summary>
        public static readonly DependencyProperty ArrowLengthProperty =
            DependencyProperty.Register("ArrowLength", typeof(double), typeof(ArrowLine),
                new FrameworkPropertyMetadata(8.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
        public double ArrowLength
        {
            get { return (double)GetValue(ArrowLengthProperty); }
            set { SetValue(ArrowLengthProperty, value); }
        }

        /// <summary>
        /// 指定是否有箭头。
        /// </summary>
        public static readonly DependencyProperty ArrowWeightProperty =
            DependencyProperty.Register("ArrowWeight", typeof(ArrowWeight), typeof(ArrowLine),
                new FrameworkPropertyMetadata(ArrowWeight.End, FrameworkPropertyMetadataOptions.AffectsRender));
        public ArrowWeight ArrowWeight
        {
            get { return (ArrowWeight)GetValue(ArrowWeightProperty); }
            set { SetValue(ArrowWeightProperty, value); }
        }

        /// <summary>
        /// 线的方向，水平或垂直。
        /// </summary>
        public static readonly DependencyProperty LineDirectionProperty =
            DependencyProperty.Register("LineDirection", typeof(Direction), typeof(ArrowLine),
                new FrameworkPropertyMetadata(Direction.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure,
                    (d, s) =>
                    {
                        // A direction change moves LineLength onto the matching dimension and sets
                        // the other to NaN, so that one sizes automatically instead of keeping an
                        // old length.
                        var line = d as ArrowLine;
                        if ((Direction)s.NewValue == Direction.Horizontal)
                        {
                            line.Width = line.LineLength;
                            line.Height = double.NaN;
                        }
                        else
                        {
                            line.Width = double.NaN;
                            line.Height = line.LineLength;
                        }
                    }));
        public Direction LineDirection
        {
            get { return (Direction)GetValue(LineDirectionProperty); }
            set { SetValue(LineDirectionProperty, value); }
        }

        /// <summary>
        /// Builds a new, open, unfilled figure from startPoint to endPoint on every read and
        /// freezes it; the arrowheads are not part of this geometry.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                var streamGeometry = new StreamGeometry();
                using (var context = streamGeometry.Open())
                {
                    context.BeginFigure(startPoint, false, false);
                    context.LineTo(endPoint, true, true);
                }
                streamGeometry.Freeze();

                return streamGeometry;
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (ArrowWeight == ArrowWeight.None) return;
            var streamGeometry = new StreamGeometry();
            using (var context = streamGeometry.Open())
            {
                // ArrowWeight is treated as flags, so Start and End can both be set. For Start the
                // points are swapped so the head sits at startPoint.
                if ((ArrowWeight & ArrowWeight.Start) == ArrowWeight.Start)
                    CalculateArrow(context, endPoint, startPoint);

                if ((ArrowWeight & ArrowWeight.End) == ArrowWeight.End)
                    CalculateArrow(context, startPoint, endPoint);
            }
            streamGeometry.Freeze();
            // Heads are stroked with a new pen built from Stroke and StrokeThickness and have no
            // fill, so each appears as an open V.
            drawingContext.DrawGeometry(null, new Pen(Stroke, StrokeThickness), streamGeometry);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The line runs through the middle of the cross axis: for a horizontal line with
            // finalSize 100×20, the end point becomes (100,10) and the start point's Y becomes 10.
            if (LineDirection == Direction.Horizontal)
            {
                startPoint.Y = finalSize.Height / 2;
                endPoint.X = finalSize.Width;
                endPoint.Y = finalSize.Height / 2;
            }
            else
            {
                startPoint.X = finalSize.Width / 2;
                endPoint.Y = finalSize.Height;
                endPoint.X = finalSize.Width / 2;
            }
            return base.ArrangeOverride(finalSize);
        }

        public override void EndInit()
        {
            base.EndInit();
            // After initialization, Stretch is set to Uniform and the cross axis is centred. The
            // length is then copied to Width or Height by direction, just as the two property
            // callbacks do.
            this.Stretch = Stretch.Uniform;
            if (LineDirection == Direction.Horizontal)
            {
                this.VerticalAlignment = VerticalAlignment.Center;
                Width = LineLength;
            }
            else
            {
                this.HorizontalAlignment = HorizontalAlignment.Center;
                Height = LineLength;
            }
        }

        /// <summary>
        /// Adds one arrowhead at pt2, pointing away from pt1. The vector from pt2 back toward pt1
        /// is scaled to ArrowLength and rotated first by plus and then by minus half the angle.
        /// With the defaults (length 8, angle 60) and an end head on a left-to-right line, the
        /// vector is (-8,0) and the barbs end at pt2 + (-6.93,-4) and pt2 + (-6.93,4).
        /// </summary>
        private void CalculateArrow(StreamGeometryContext context, Point pt1, Point pt2)
        {
            Matrix m = new Matrix();
            var x = pt1 - pt2;
            x.Normalize();
            x *= this.ArrowLength;

            m.Rotate(this.ArrowAngle / 2);
            context.BeginFigure(pt2 + x * m, false, false);
            context.LineTo(pt2, true, true);

            // The matrix already holds plus half the angle, so rotating by the full negative angle
            // leaves it at minus half, mirroring the first barb.
            m.Rotate(-this.ArrowAngle);
            context.LineTo(pt2 + x * m, true, true);
        }
    }
}
