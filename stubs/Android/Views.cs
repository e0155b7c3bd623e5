// Stands in for Mono.Android's Android.Views (View, Window, WindowManagerFlags) and Android.Graphics
// (Color, drawables): what the head's renderers and ad helpers touch.
using System;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Drawable Background { get; set; }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Secure = 0x2000,
    }

    public class Window
    {
        /// <summary>The window's flags; Secure keeps the window out of screenshots and screen recordings.</summary>
        public WindowManagerFlags Flags { get; private set; }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }
    }
}

namespace Android.Graphics
{
    public static class Color
    {
        /// <summary>"#RRGGBB" or "#AARRGGBB" to an ARGB colour int.</summary>
        public static int ParseColor(string colorString)
        {
            if (colorString == null || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color");
            uint value = Convert.ToUInt32(colorString.Substring(1), 16);
            if (colorString.Length == 7)
                value |= 0xFF000000;
            return unchecked((int)value);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }

    public class GradientDrawable : Drawable
    {
        /// <summary>x and y radius pairs for top-left, top-right, bottom-right, bottom-left, in pixels.</summary>
        public float[] CornerRadii { get; private set; }

        public void SetCornerRadii(float[] radii)
        {
            if (radii != null && radii.Length < 8)
                throw new ArgumentException("radii[] needs 8 values");
            CornerRadii = radii;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            if (uriString == null)
                throw new ArgumentNullException(nameof(uriString));
            return new Uri(uriString);
        }

        public override string ToString() => text;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// On the device this renumbers library resource ids at load; the stand-in's resources keep the
        /// ids the designers were generated with, so there is nothing to renumber.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
