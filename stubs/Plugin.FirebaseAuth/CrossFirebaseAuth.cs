// Stands in for Plugin.FirebaseAuth's CrossFirebaseAuth and its Auth instance: signs users in with a
// Google or phone credential and keeps the signed-in user in the device's storage folder
// (FileSystem.AppDataDirectory/firebase-user.json), so a later start finds the user still signed in.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Plugin.FirebaseAuth
{
    public interface IFirebaseAuth
    {
        IAuth Instance { get; }
        IGoogleAuthProvider GoogleAuthProvider { get; }
        IPhoneAuthProvider PhoneAuthProvider { get; }
    }

    public interface IAuth
    {
        /// <summary>The signed-in user, or null.</summary>
        IUser CurrentUser { get; }
        Task<IAuthResult> SignInWithCredentialAsync(IAuthCredential credential);
        void SignOut();
    }

    public interface IAuthResult
    {
        IUser User { get; }
    }

    public static class CrossFirebaseAuth
    {
        static readonly IFirebaseAuth current = new FirebaseAuthImplementation();

        public static IFirebaseAuth Current => current;
    }

    class FirebaseAuthImplementation : IFirebaseAuth
    {
        public IAuth Instance { get; } = new Auth();
        public IGoogleAuthProvider GoogleAuthProvider { get; } = new GoogleAuthProvider();
        public IPhoneAuthProvider PhoneAuthProvider { get; } = new PhoneAuthProvider();
    }

    class AuthResult : IAuthResult
    {
        public IUser User { get; set; }
    }

    class Auth : IAuth
    {
        public IUser CurrentUser => User.Load();

        /// <summary>
        /// Google: the user "g-" + the account's e-mail (lower case), named as the Google account.
        /// Phone: the code must match the one sent for that verification; the user is "p-" + the
        /// number's digits, with no display name.
        /// </summary>
        public Task<IAuthResult> SignInWithCredentialAsync(IAuthCredential credential)
        {
            User user;
            if (credential is GoogleCredential google)
            {
                var account = google.ReadAccount();
                var email = account.email.ToLowerInvariant();
                user = new User { Uid = "g-" + email, Email = email, DisplayName = account.name };
            }
            else if (credential is PhoneCredential phone)
            {
                var digits = PhoneAuthProvider.CheckCode(phone.VerificationId, phone.SmsCode);
                user = new User { Uid = "p-" + digits, PhoneNumber = "+" + digits };
            }
            else
            {
                throw new ArgumentException("Unknown credential", nameof(credential));
            }
            user.Save();
            return Task.FromResult<IAuthResult>(new AuthResult { User = user });
        }

        public void SignOut()
        {
            File.Delete(User.FilePath);
        }
    }

    static class Base64Url
    {
        public static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static string Decode(string text)
        {
            var b64 = text.Replace('-', '+').Replace('_', '/');
            b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(b64));
        }
    }
}
