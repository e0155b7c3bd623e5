// Stands in for Plugin.FirebaseAuth's GoogleAuthProvider and PhoneAuthProvider: credentials from a
// Google sign-in, and phone verification that sends a 6-digit code by "SMS" (the screen log).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Plugin.FirebaseAuth
{
    public interface IAuthCredential
    {
    }

    public interface IPhoneAuthCredential : IAuthCredential
    {
    }

    public interface IGoogleAuthProvider
    {
        IAuthCredential GetCredential(string idToken, string accessToken);
    }

    public interface IPhoneAuthProvider
    {
        Task<PhoneNumberVerificationResult> VerifyPhoneNumberAsync(string phoneNumber);
        IPhoneAuthCredential GetCredential(string verificationId, string verificationCode);
    }

    public class PhoneNumberVerificationResult
    {
        /// <summary>Set only when the number is verified without a code; never on this device.</summary>
        public IPhoneAuthCredential Credential { get; set; }
        public string VerificationId { get; set; }
    }

    class GoogleCredential : IAuthCredential
    {
        public string IdToken { get; set; }
        public string AccessToken { get; set; }

        /// <summary>
        /// The account named by the Plugin.GoogleClient stand-in's ID token:
        /// "google." + base64url of {"email":"…","name":"…"}.
        /// </summary>
        public (string email, string name) ReadAccount()
        {
            const string prefix = "google.";
            if (IdToken == null || !IdToken.StartsWith(prefix))
                throw new Exception("The supplied auth credential is malformed or has expired.");
            var account = JsonConvert.DeserializeAnonymousType(Base64Url.Decode(IdToken.Substring(prefix.Length)), new { email = "", name = "" });
            return (account.email, account.name);
        }
    }

    class PhoneCredential : IPhoneAuthCredential
    {
        public string VerificationId { get; set; }
        public string SmsCode { get; set; }
    }

    class GoogleAuthProvider : IGoogleAuthProvider
    {
        public IAuthCredential GetCredential(string idToken, string accessToken)
        {
            return new GoogleCredential { IdToken = idToken, AccessToken = accessToken };
        }
    }

    class PhoneAuthProvider : IPhoneAuthProvider
    {
        // Codes sent and not yet used: verification id → (phone digits, code).
        static readonly Dictionary<string, (string digits, string code)> pending = new Dictionary<string, (string, string)>();
        static readonly Random random = new Random();

        /// <summary>
        /// Sends a new random 6-digit code to the number (its digits, as "+digits") and returns the
        /// verification id for it; a code must be typed, so Credential stays null.
        /// </summary>
        public Task<PhoneNumberVerificationResult> VerifyPhoneNumberAsync(string phoneNumber)
        {
            var digits = new string(phoneNumber.Where(char.IsDigit).ToArray());
            var verificationId = Guid.NewGuid().ToString("N");
            string code;
            lock (pending)
            {
                code = random.Next(0, 1000000).ToString("D6");
                pending[verificationId] = (digits, code);
            }
            Console.WriteLine("[log] sms to +" + digits + ": " + code + " is your verification code");
            return Task.FromResult(new PhoneNumberVerificationResult { VerificationId = verificationId });
        }

        public IPhoneAuthCredential GetCredential(string verificationId, string verificationCode)
        {
            return new PhoneCredential { VerificationId = verificationId, SmsCode = verificationCode };
        }

        /// <summary>
        /// The phone digits the code was sent to, when the code is the one sent; the code is then used up.
        /// </summary>
        internal static string CheckCode(string verificationId, string code)
        {
            lock (pending)
            {
                if (verificationId == null || !pending.TryGetValue(verificationId, out var sent))
                    throw new Exception("The verification ID used to create the phone auth credential is invalid.");
                if (sent.code != code)
                    throw new Exception("The sms verification code used to create the phone auth credential is invalid. Please resend the verification code sms and be sure use the verification code provided by the user.");
                pending.Remove(verificationId);
                return sent.digits;
            }
        }
    }
}
