// Stands in for Xamarin.Forms.Platform.Android's renderer classes that the head derives from (ViewRenderer,
// AppCompat.FrameRenderer), ElementChangedEventArgs and ContextExtensions. The platform creates a renderer for each
// shown element whose type the head registered with [assembly: ExportRenderer]; the renderer follows the element
// (OnElementChanged, then OnElementPropertyChanged on each change).
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Graphics.Drawables;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>Registers a renderer (handler) for an element type; Forms.Init finds these in the loaded assemblies.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// These args carry only the new element; the library's ElementChangedEventArgs also carries
    /// OldElement, so a renderer here cannot read the element it left.
    /// </summary>
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement newElement)
        {
            NewElement = newElement;
        }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.View, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// This stub only stores the control; the library's SetNativeControl also adds it to the
        /// renderer as a child view, so here the control never joins the renderer's view tree.
        /// </summary>
        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }

    public static class ContextExtensions
    {
        /// <summary>Device-independent units to pixels at the screen's density.</summary>
        public static float ToPixels(this global::Android.Content.Context self, double dp) => (float)Math.Round(dp * Device.Info.ScalingFactor);

        /// <summary>
        /// This stub gives an activity only for a context that is itself an Activity and null for
        /// any other; the library's GetActivity also unwraps ContextWrapper base contexts to find
        /// one.
        /// </summary>
        public static global::Android.App.Activity GetActivity(this global::Android.Content.Context self) => self as global::Android.App.Activity;
    }

    /// <summary>The renderers of the shown elements, created on first show.</summary>
    static class Renderers
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> created = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static void Ensure(VisualElement element)
        {
            if (created.TryGetValue(element, out _))
                return;
            var type = Registrar.Registered.GetHandlerTypeForObject(element);
            IVisualElementRenderer renderer = null;
            if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
                renderer = (IVisualElementRenderer)Activator.CreateInstance(type, Forms.Context);
            created.Add(element, renderer);
            renderer?.SetElement(element);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>A Frame drawn as a card whose background is a rounded GradientDrawable.</summary>
    public class FrameRenderer : global::Android.Views.View, IVisualElementRenderer
    {
        public FrameRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public Frame Element { get; private set; }

        protected global::Android.Views.View Control => this;

        VisualElement IVisualElementRenderer.Element => Element;

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnElementPropertyChanged;
            Element = (Frame)element;
            if (Element != null)
                Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<Frame>(Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            if (e.NewElement != null && Background == null)
                Background = new GradientDrawable();
            UpdateCornerRadius();
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Frame.CornerRadiusProperty.PropertyName)
                UpdateCornerRadius();
        }

        void UpdateCornerRadius()
        {
            if (Element == null || !(Background is GradientDrawable drawable))
                return;
            float r = Context.ToPixels(Element.CornerRadius < 0 ? 5 : Element.CornerRadius);
            drawable.SetCornerRadii(new[] { r, r, r, r, r, r, r, r });
        }
    }
}
