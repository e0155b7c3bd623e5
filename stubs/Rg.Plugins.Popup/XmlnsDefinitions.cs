// Stands in for Rg.Plugins.Popup: the XAML namespace the app's popups declare (xmlns:pages="http://rotorgames.com").
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]
[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Animations")]
