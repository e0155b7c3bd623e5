// Stands in for Xamarin.CommunityToolkit's TouchEffect. Setting the attached Command on a view gives
// the view a TapGestureRecognizer (added once) that runs Command with CommandParameter: that is what a
// tap does, and the device stand-in taps through gesture recognizers. PressedScale is kept as set.
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public class TouchEffect : RoutingEffect
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null,
                propertyChanged: (b, o, n) => AddTap(b));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null);

        public static readonly BindableProperty PressedScaleProperty =
            BindableProperty.CreateAttached("PressedScale", typeof(double), typeof(TouchEffect), 1d);

        static readonly BindableProperty TapProperty =
            BindableProperty.CreateAttached("Tap", typeof(TapGestureRecognizer), typeof(TouchEffect), null);

        public TouchEffect()
            : base("Xamarin.CommunityToolkit.TouchEffect")
        {
        }

        public static ICommand GetCommand(BindableObject b) => (ICommand)b.GetValue(CommandProperty);

        public static void SetCommand(BindableObject b, ICommand value) => b.SetValue(CommandProperty, value);

        public static object GetCommandParameter(BindableObject b) => b.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(BindableObject b, object value) => b.SetValue(CommandParameterProperty, value);

        public static double GetPressedScale(BindableObject b) => (double)b.GetValue(PressedScaleProperty);

        public static void SetPressedScale(BindableObject b, double value) => b.SetValue(PressedScaleProperty, value);

        static void AddTap(BindableObject b)
        {
            if (!(b is View view) || view.GetValue(TapProperty) != null)
                return;
            var tap = new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    var command = GetCommand(view);
                    var parameter = GetCommandParameter(view);
                    if (command != null && command.CanExecute(parameter))
                        command.Execute(parameter);
                })
            };
            view.SetValue(TapProperty, tap);
            view.GestureRecognizers.Add(tap);
        }
    }
}
