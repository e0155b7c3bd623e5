using Xamarin.Forms;

namespace CommonXF.Controls
{
    /// <summary>
    /// A Frame whose corners are rounded one by one. CornerRadius hides Frame's single float radius;
    /// the Android CustomFrameRenderer reads it and sets each corner of the native background.
    /// </summary>
    public class CustomFrame : Frame
    {
        public static new readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(CustomFrame), default(CornerRadius));

        /// <summary>
        /// XAML gives it as "topLeft,topRight,bottomLeft,bottomRight", e.g. "0,0,10,10"; the
        /// CornerRadius type's own converter reads that text.
        /// </summary>
        public new CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
