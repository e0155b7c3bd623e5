// Stands in for Plugin.FirebaseAuth's IUser: the signed-in Firebase user, kept as JSON in the
// device's storage folder, and its ID token.
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Plugin.FirebaseAuth
{
    public interface IUser
    {
        string Uid { get; }
        string Email { get; }
        string DisplayName { get; }
        string PhoneNumber { get; }
        Task UpdateProfileAsync(UserProfileChangeRequest request);
        Task<string> GetIdTokenAsync(bool forceRefresh);
    }

    public class UserProfileChangeRequest
    {
        public string DisplayName { get; set; }
    }

    class User : IUser
    {
        public string Uid { get; set; }
        public string Email { get; set; }
        public string DisplayName { get; set; }
        public string PhoneNumber { get; set; }

        internal static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "firebase-user.json");

        internal static User Load()
        {
            var path = FilePath;
            return File.Exists(path) ? JsonConvert.DeserializeObject<User>(File.ReadAllText(path)) : null;
        }

        internal void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this));
        }

        /// <summary>
        /// Changes the display name; it is stored while this user is still the signed-in one.
        /// </summary>
        public Task UpdateProfileAsync(UserProfileChangeRequest request)
        {
            DisplayName = request.DisplayName;
            if (Load()?.Uid == Uid)
                Save();
            return Task.CompletedTask;
        }

        /// <summary>
        /// "stub." + base64url (no padding) of the UTF-8 JSON {"uid","email","phone","name"}, always
        /// built from the user as it is now (the server stand-in decodes it to know the caller).
        /// </summary>
        public Task<string> GetIdTokenAsync(bool forceRefresh)
        {
            var json = JsonConvert.SerializeObject(new { uid = Uid, email = Email, phone = PhoneNumber, name = DisplayName });
            return Task.FromResult("stub." + Base64Url.Encode(json));
        }
    }
}
