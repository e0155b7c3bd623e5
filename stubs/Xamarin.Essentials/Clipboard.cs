// Stands in for Xamarin.Essentials.Clipboard: copying is a line on the screen log.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Console.WriteLine("[log] clipboard: " + text);
            return Task.CompletedTask;
        }
    }
}
