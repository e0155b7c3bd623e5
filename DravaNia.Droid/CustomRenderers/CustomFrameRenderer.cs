/*
 * Renders CustomFrame on Android with a separate radius for each corner, set on the frame's native
 * background drawable. OnElementChanged applies the radii once a new element and its native
 * control both exist. OnElementPropertyChanged reapplies them when the corner radius property
 * changes. Both paths go through UpdateCornerRadius.
 */
using Android.Content;
using Android.Graphics.Drawables;
using CommonXF.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomFrame), typeof(DravaNia.Droid.CustomRenderers.CustomFrameRenderer))]

namespace DravaNia.Droid.CustomRenderers
{
    public class CustomFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        public CustomFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            // UpdateCornerRadius reads Control.Background without a null check, so this guard
            // keeps the first update from running before the native control exists.
            if (e.NewElement != null && Control != null)
            {
                // Apply initial corner radius
                UpdateCornerRadius();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == nameof(CustomFrame.CornerRadius) || e.PropertyName == nameof(CustomFrame))
            {
                UpdateCornerRadius();
            }
        }

        private void UpdateCornerRadius()
        {
            // Only a GradientDrawable background takes per-corner radii; any other background is
            // left as it is.
            if (Control.Background is GradientDrawable nativeBackground)
            {
                var cornerRadius = (Element as CustomFrame)?.CornerRadius;
                if (cornerRadius == null)
                {
                    return;
                }

                // Converts device-independent units to pixels; for example, a radius of 10 at
                // display density 2 becomes 20 pixels.
                float topLeftCornerRadius = Context.ToPixels(cornerRadius.Value.TopLeft);
                float topRightCornerRadius = Context.ToPixels(cornerRadius.Value.TopRight);
                float bottomLeftCornerRadius = Context.ToPixels(cornerRadius.Value.BottomLeft);
                float bottomRightCornerRadius = Context.ToPixels(cornerRadius.Value.BottomRight);

                // SetCornerRadii takes four x/y pairs in the order top-left, top-right,
                // bottom-right, bottom-left. Each radius appears twice to make circular corners,
                // and the bottom corners come in reverse order from the lines above.
                float[] cornerRadii = { topLeftCornerRadius, topLeftCornerRadius, topRightCornerRadius,
                                        topRightCornerRadius, bottomRightCornerRadius, bottomRightCornerRadius,
                                        bottomLeftCornerRadius, bottomLeftCornerRadius };

                nativeBackground.SetCornerRadii(cornerRadii);
            }
        }
    }
}
