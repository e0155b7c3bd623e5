using DravaNia.Models;
using DravaNia.Services;
using DravaNia.ViewModels;


using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DravaNia.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage :ContentPage
    {

        public HomePage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates MainCV.
            MainCV.ItemTemplate = CreateBannerTemplate();
        }

        private DataTemplate CreateBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Aspect = Aspect.AspectFill,
                    BackgroundColor = Color.White
                };
                image.SetBinding(Image.SourceProperty, nameof(Banner.Image));

                var frame = new Frame
                {
                    CornerRadius = 10f,
                    Content = image
                };
                // Each item's BindingContext is a Banner, so the command comes from HomeObject's
                // BindingContext while the banner's Url is passed as its parameter.
                frame.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.OpenSiteCommand", source: HomeObject));
                frame.SetBinding(TouchEffect.CommandParameterProperty, nameof(Banner.Url));
                // Pressed banners shrink to 98% of their size.
                frame.SetValue(TouchEffect.PressedScaleProperty, 0.98);
                frame.Effects.Add(new TouchEffect());

                return frame;
            });
        }

    }
}
