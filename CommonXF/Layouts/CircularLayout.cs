using System;
using Xamarin.Forms;

namespace CommonXF.Layouts
{
    /// <summary>
    /// Lays its children on a circle around its own centre. Child i (in stacking order) sits at
    /// InitialStartPositionAngle + i × Angle degrees, measured clockwise on the screen from the
    /// right (3 o'clock), its centre Radius away from the layout's centre. With Angle 36 and start 0,
    /// the spin wheel's segment i lies at 36 × i degrees, the angle its view model gives it.
    /// </summary>
    public class CircularLayout : Layout<View>
    {
        public static readonly BindableProperty AngleProperty =
            BindableProperty.Create(nameof(Angle), typeof(double), typeof(CircularLayout), 0d, propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty InitialStartPositionAngleProperty =
            BindableProperty.Create(nameof(InitialStartPositionAngle), typeof(double), typeof(CircularLayout), 0d, propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty RadiusProperty =
            BindableProperty.Create(nameof(Radius), typeof(double), typeof(CircularLayout), 0d, propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty ShouldRotateChildProperty =
            BindableProperty.Create(nameof(ShouldRotateChild), typeof(bool), typeof(CircularLayout), false, propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty ShouldStackFirstToLastProperty =
            BindableProperty.Create(nameof(ShouldStackFirstToLast), typeof(bool), typeof(CircularLayout), true, propertyChanged: OnLayoutPropertyChanged);

        /// <summary>Degrees between neighbouring children.</summary>
        public double Angle
        {
            get => (double)GetValue(AngleProperty);
            set => SetValue(AngleProperty, value);
        }

        /// <summary>Degrees at which the first child in stacking order sits.</summary>
        public double InitialStartPositionAngle
        {
            get => (double)GetValue(InitialStartPositionAngleProperty);
            set => SetValue(InitialStartPositionAngleProperty, value);
        }

        /// <summary>Distance from the layout's centre to each child's centre.</summary>
        public double Radius
        {
            get => (double)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }

        /// <summary>When true, each child is turned to the angle at which it sits.</summary>
        public bool ShouldRotateChild
        {
            get => (bool)GetValue(ShouldRotateChildProperty);
            set => SetValue(ShouldRotateChildProperty, value);
        }

        /// <summary>
        /// When true, the first child takes the start angle and the others follow; when false, the
        /// last child takes the start angle and the order runs backwards.
        /// </summary>
        public bool ShouldStackFirstToLast
        {
            get => (bool)GetValue(ShouldStackFirstToLastProperty);
            set => SetValue(ShouldStackFirstToLastProperty, value);
        }

        static void OnLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CircularLayout)bindable).InvalidateLayout();
        }

        /// <summary>
        /// Angle in degrees of the child at the given index among count children.
        /// </summary>
        double GetChildAngle(int index, int count)
        {
            int position = ShouldStackFirstToLast ? index : count - 1 - index;
            return InitialStartPositionAngle + position * Angle;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            double centerX = x + width / 2;
            double centerY = y + height / 2;
            int count = Children.Count;
            for (int i = 0; i < count; i++)
            {
                View child = Children[i];
                if (!child.IsVisible)
                {
                    continue;
                }
                double angle = GetChildAngle(i, count);
                double radians = angle * Math.PI / 180;
                SizeRequest request = child.Measure(double.PositiveInfinity, double.PositiveInfinity, MeasureFlags.IncludeMargins);
                double childWidth = request.Request.Width;
                double childHeight = request.Request.Height;
                double childX = centerX + Radius * Math.Cos(radians) - childWidth / 2;
                double childY = centerY + Radius * Math.Sin(radians) - childHeight / 2;
                if (ShouldRotateChild)
                {
                    child.Rotation = angle;
                }
                LayoutChildIntoBoundingRegion(child, new Rectangle(childX, childY, childWidth, childHeight));
            }
        }

        /// <summary>
        /// Asks for the smallest box, centred on the circle's centre, that holds every child.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            double halfWidth = 0;
            double halfHeight = 0;
            int count = Children.Count;
            for (int i = 0; i < count; i++)
            {
                View child = Children[i];
                if (!child.IsVisible)
                {
                    continue;
                }
                double radians = GetChildAngle(i, count) * Math.PI / 180;
                SizeRequest request = child.Measure(double.PositiveInfinity, double.PositiveInfinity, MeasureFlags.IncludeMargins);
                halfWidth = Math.Max(halfWidth, Math.Abs(Radius * Math.Cos(radians)) + request.Request.Width / 2);
                halfHeight = Math.Max(halfHeight, Math.Abs(Radius * Math.Sin(radians)) + request.Request.Height / 2);
            }
            var size = new Size(halfWidth * 2, halfHeight * 2);
            return new SizeRequest(size, size);
        }
    }
}
