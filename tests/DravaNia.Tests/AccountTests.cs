/*
 * Drives the app's sign-up and sign-in flows end to end through a Phone. Each test launches it and
 * acts through text commands (tap, type, pick, scroll, wait), then checks the screen text that See
 * returns or that Screen holds. Every test owns its own Phone in a using, and calls SignedIn
 * before Launch when it needs a user already signed in. Constructor arguments set server options,
 * and ServerAddress lets one test change a profile over HTTP before the app starts.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace DravaNia.Tests
{
    public class AccountTests
    {
        [Fact]
        public void NewGoogleUserSignsUpFillsTheProfileAndReachesHome()
        {
            using var phone = new Phone();
            phone.Launch().See("== WelcomePage");
            phone.Do("tap Skip").See("== EmailSigninPage");
            phone.Do("tap Gmai").See("== LoginPage");
            // An unknown referral ID is rejected with a message, while a known one names its
            // owner, so both outcomes are checked before Continue.
            phone.Do("type Referal ID (if any) NOSUCH1").See("Refered user does not exist");
            phone.Do("type Referal ID (if any) ASHA100").See("The referral id belongs to: Asha Rao");
            phone.Do("tap Continue").See("== EditProfilePage");
            // Each Submit with a field left empty names that field and stays on the form.
            Refused(phone, "Please select country name");
            phone.Do("tap Select").See("label \"United States\"");
            phone.Do("tap United States").See("== EditProfilePage");
            Refused(phone, "Please enter postal code");
            phone.Do("type Enter your postal code 570001");
            Refused(phone, "Please choose DOB");
            // The date popup shows the picked value as 14/03/1995, but the form shows the
            // confirmed value in a different format, 14 Mar 1995.
            phone.Do("tap Select").See("== popup DatePicker");
            // The wheels turn as a finger turns them: day, month, year.
            phone.Do("scroll 14");
            phone.Do("scroll March");
            phone.Do("scroll 1995").See("label \"14/03/1995\"");
            phone.Do("tap Choose Date").See("label \"14 Mar 1995\"");
            Refused(phone, "Please choose education level");
            // Choosing this education level makes the Field of Study picker appear, which is why
            // its refusal is checked only after this pick.
            phone.Do("pick Education Master's or Equivalent Level").See("picker \"Field of Study\"");
            Refused(phone, "Please choose gender");
            phone.Do("pick Gender Female");
            Refused(phone, "Please choose field of study");
            phone.Do("pick Field of Study Services");
            // India also needs a state and a city, picked from the server's lists.
            phone.Do("tap United States").See("label \"India\"");
            // Typing "in" leaves a single row, India: the expected text ends row 1 and starts the
            // next line with ==, so no second row follows.
            phone.Do("type Search here... in").See("row 1\n  label \"India\"\n==");
            phone.Do("tap India").See("label \"State\"");
            Refused(phone, "Please select state name");
            phone.Do("tap Select").See("label \"Karnataka\"");
            phone.Do("tap Karnataka").See("label \"City\"");
            Assert.Contains("label \"Karnataka\"", phone.See("== EditProfilePage"));
            Refused(phone, "Please select city name");
            phone.Do("tap Select").See("label \"Mysuru\"");
            phone.Do("tap Mysuru").See("label \"Mysuru\"");
            phone.Do("tap Submit").See("== HomePage");

            // The next start finds the user signed in with a complete profile.
            phone.Quit();
            // The text returned on reaching HomePage must not mention WelcomePage.
            var start = phone.Launch().See("== HomePage");
            Assert.DoesNotContain("WelcomePage", start);
        }

        /// <summary>
        /// Taps Submit, expects the alert that names the missing field, dismisses it with OK and
        /// checks that the form is still open.
        /// </summary>
        static void Refused(Phone phone, string alert)
        {
            phone.Do("tap Submit").See(alert);
            phone.Do("tap OK").See("== EditProfilePage");
        }

        [Fact]
        public void ExistingUserSignsInByPhoneWithTheTextedCode()
        {
            using var phone = new Phone();
            phone.Launch().See("== WelcomePage");
            phone.Do("tap Skip").See("== EmailSigninPage");
            phone.Do("tap Login now").See("== OtpVerifyPage");
            phone.Do("tap Select").See("Choose Country");
            phone.Do("tap India").See("label \"India\"");
            phone.Do("type Enter your phone number 9876543210");
            var sent = phone.Do("tap Send OTP").See("entry \"Enter your otp\"");
            // With India chosen the number gets the +91 prefix, and the six-digit code is read
            // from the SMS line in the log. Groups[1].Value is empty when no such line exists,
            // which the NotEqual check catches.
            var code = Regex.Match(sent, @"sms to \+919876543210: (\d{6}) is your verification code").Groups[1].Value;
            Assert.NotEqual("", code);
            // The wrong code is the sent code plus one, wrapped to six digits: 123456 gives 123457
            // and 999999 gives 000000, so it never equals the sent code.
            phone.Do("type Enter your otp " + ((int.Parse(code) + 1) % 1000000).ToString("D6"));
            phone.Do("tap Continue").See("Incorrect OTP");
            phone.Do("tap OK").See("== OtpVerifyPage");
            phone.Do("type Enter your otp " + code);
            phone.Do("tap Continue").See("== HomePage");
        }

        [Fact]
        public void PhoneSignInRefusesWithoutCountryAndSendsUnknownNumbersToEmailSignIn()
        {
            using var phone = new Phone();
            phone.Launch().See("== WelcomePage");
            phone.Do("tap Skip").See("== EmailSigninPage");
            phone.Do("tap Login now").See("== OtpVerifyPage");
            phone.Do("type Enter your phone number 1112223334");
            // Without a country, Send OTP stops at an alert.
            phone.Do("tap Send OTP").See("Please select country");
            phone.Do("tap OK").See("== OtpVerifyPage");
            phone.Do("tap Select").See("Choose Country");
            phone.Do("tap India").See("label \"India\"");
            var refused = phone.Do("tap Send OTP").See("OTP login is not available for new users. Please use Email sign in.");
            // An unknown number gets no SMS line in the log, and after OK the app moves to email
            // sign-in.
            Assert.DoesNotContain("[log] sms", refused);
            phone.Do("tap OK").See("== EmailSigninPage");
        }

        [Fact]
        public void ReferralLinkFillsTheReferralCodeAtSignUp()
        {
            using var phone = new Phone();
            // The code at the end of the link's path fills the referral entry on the sign-up page
            // and is looked up like a typed one.
            phone.Launch("https://example.test/ref/RAVI200").See("== WelcomePage");
            phone.Do("tap Skip").See("== EmailSigninPage");
            var signUp = phone.Do("tap Gmai").See("The referral id belongs to: Ravi Kumar");
            Assert.Contains("entry \"Referal ID (if any)\" = \"RAVI200\"", signUp);
        }

        [Fact]
        public void SignedInStartShowsTheLoginLimitPopupWhenTheServerSaysSo()
        {
            // The argument sets the server's LoginLimitPerDay to -1, and with that value a
            // signed-in start shows the login limit popup.
            using var phone = new Phone("--Settings:LoginLimitPerDay=-1");
            phone.SignedIn().Launch().See("== popup LoginLimitPopup");
        }

        // The profile gate (MainShell.CheckLoginAndProfile): Asha's complete profile with the given fields changed on the server.
        [Theory]
        [InlineData("{\"Gender\":\"\"}", "EditProfilePage")]
        [InlineData("{\"City\":\"\"}", "EditProfilePage")]
        [InlineData("{\"FieldOfStudy\":\"\"}", "EditProfilePage")]
        [InlineData("{\"Country\":\"United Kingdom\",\"State\":\"\",\"City\":\"\"}", "HomePage")]
        [InlineData("{\"Education\":\"Upper Secondary Education\",\"FieldOfStudy\":\"\"}", "HomePage")]
        public void ProfileGateOpensTheEditPageOnlyForAMissingRequiredField(string change, string page)
        {
            // Blanking gender, city or field of study opens the edit page. A country other than
            // India with no state or city still reaches Home, as does a lower education level with
            // no field of study.
            using var phone = new Phone();
            // The bearer token has the form "stub." plus a JSON payload in Base64, made URL-safe
            // by dropping = padding and replacing + with - and / with _. Its uid and phone match
            // the number the phone sign-in test uses.
            var token = "stub." + Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"uid\":\"p-919876543210\",\"phone\":\"+919876543210\"}"))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');
            using (var http = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, phone.ServerAddress + "Profile/UpdateProfile")
                {
                    Content = new StringContent(change, Encoding.UTF8, "application/json")
                };
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                // The change must be stored before the app starts, so that the profile gate sees
                // it at launch.
                Assert.True(http.Send(request).IsSuccessStatusCode);
            }
            phone.SignedIn().Launch().See("== " + page);
            // After the wait the screen must not have moved on: a complete profile must not be
            // sent to the edit page later, and an incomplete one must not fall back to the login
            // page.
            phone.Do("wait 2");
            Assert.DoesNotContain(page == "HomePage" ? "EditProfilePage" : "LoginPage", phone.Screen);
        }
    }
}
