// Stands in for Plugin.GoogleClient's CrossGoogleClient / GoogleClientManager: signs in the Google
// account on the device (the DRAVANIA_GOOGLE_ACCOUNT setting, read only here).
// IdToken is "google." + base64url (no padding) of the UTF-8 JSON {"email":"…","name":"…"}; the
// Plugin.FirebaseAuth stand-in reads the account back from it. AccessToken is "google-access." +
// base64url of the e-mail.
using System;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.GoogleClient.Shared;

namespace Plugin.GoogleClient
{
    public interface IGoogleClientManager
    {
        string IdToken { get; }
        string AccessToken { get; }
        Task<GoogleResponse<GoogleUser>> LoginAsync();
        void Logout();
    }

    public static class CrossGoogleClient
    {
        static readonly IGoogleClientManager current = new GoogleClientManager();

        public static IGoogleClientManager Current => current;
    }

    public class GoogleClientManager : IGoogleClientManager
    {
        public string IdToken { get; private set; }
        public string AccessToken { get; private set; }

        /// <summary>
        /// The device's account: "email;Display Name", default "player@example.test;Test Player".
        /// </summary>
        public Task<GoogleResponse<GoogleUser>> LoginAsync()
        {
            var account = Environment.GetEnvironmentVariable("DRAVANIA_GOOGLE_ACCOUNT");
            if (string.IsNullOrEmpty(account))
                account = "player@example.test;Test Player";
            int split = account.IndexOf(';');
            var user = new GoogleUser
            {
                Email = (split < 0 ? account : account.Substring(0, split)).Trim(),
                Name = split < 0 ? "" : account.Substring(split + 1).Trim()
            };

            var json = JsonConvert.SerializeObject(new { email = user.Email, name = user.Name });
            IdToken = "google." + Base64Url(json);
            AccessToken = "google-access." + Base64Url(user.Email);
            return Task.FromResult(new GoogleResponse<GoogleUser>(user));
        }

        public void Logout()
        {
            IdToken = null;
            AccessToken = null;
        }

        static string Base64Url(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
