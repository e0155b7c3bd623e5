// Stands in for Xamarin.Essentials.Email: the mail composer is a line on the screen log.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    /// <summary>
    /// Thrown by a service the device lacks; this device has them all, so nothing throws it.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var to = message.To == null ? "" : string.Join(", ", message.To);
            var text = "email to " + to + ": " + message.Subject;
            if (!string.IsNullOrEmpty(message.Body))
                text += ": " + message.Body;
            Console.WriteLine("[log] " + text);
            return Task.CompletedTask;
        }
    }
}
