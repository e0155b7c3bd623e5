// Stands in for Xamarin.Essentials.Share: the share sheet is a line on the screen log.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("[log] share: " + request.Title + ": " + request.Text);
            return Task.CompletedTask;
        }
    }
}
