/*
 * Drives the profile tab end to end through the Phone double, reading each screen's text dump for
 * labels, popups and logged side effects such as clipboard, browser, sound and push-topic entries.
 * OnProfileTab is the shared first step: it takes a signed-in phone to a loaded profile. The
 * reward test first prepares server state by posting a claim over HTTP, then calls that step. Two
 * tests quit and relaunch the same Phone to check what lasts past a restart.
 */
using System;
using System.Net.Http;
using System.Text;
using Xunit;

namespace DravaNia.Tests
{
    public class ProfileTabTests
    {
        /// <summary>
        /// Launches signed in, waits for the home page, then opens the profile tab and waits for
        /// the user's name. Callers therefore start from a loaded profile. It returns the same
        /// phone so the call can sit in a using declaration.
        /// </summary>
        static Phone OnProfileTab(Phone phone)
        {
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap Profile").See("Asha Rao");
            return phone;
        }

        [Fact]
        public void ProfileShowsTheUserAndKnowMoreListsTheRanks()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            // See returns the screen text it matched, so the asserts below check other lines of
            // that same profile screen.
            var screen = phone.Do("tap Profile").See("Points : 250");
            Assert.Contains("label \"Rank : Explorer\"", screen);
            Assert.Contains("label \"500\"", screen);
            phone.Do("tap Know more..").See("\"Scholar\"");
        }

        [Fact]
        public void ReferralRowsOpenTheirTabsAndKnowMoreShowsBothLanguages()
        {
            using var phone = OnProfileTab(new Phone());
            phone.Do("tap Total IR").See("Meera Iyer");
            phone.Do("back").See("== ProfileDetailPage");
            phone.Do("tap Total DR").See("Ravi Kumar");
            phone.Do("tap Know more").See("label \"Direct referrals\"");
            phone.Do("tap Hindi").See("सीधे रेफ़रल");
            phone.Do("back").Do("back").See("== ProfileDetailPage");
            phone.Do("tap Details").See("label \"Indirect referrals\"");
        }

        [Fact]
        public void ReferAFriendSharesTheCodeAndLink()
        {
            using var phone = OnProfileTab(new Phone());
            phone.Do("tap Refer a friend").See("== popup ReferralWarningPopup");
            phone.Do("tap Share Referral Link").See("code : ASHA100 https://dravania.example/r/ASHA100");
        }

        [Fact]
        public void RewardCopiesCodeAndPinThenAvailableOffersOpensTheOffersTab()
        {
            using var phone = new Phone();
            using (var http = new HttpClient())
            {
                // Encodes a JSON payload as base64url without padding ('=' trimmed, '+' and '/'
                // swapped), which is then sent as a bearer token behind a "stub." prefix.
                var token = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"uid\":\"p-919876543210\",\"email\":\"\",\"phone\":\"+919876543210\",\"name\":\"Asha\"}"))
                    .TrimEnd('=').Replace('+', '-').Replace('/', '_');
                var claim = new HttpRequestMessage(HttpMethod.Post, phone.ServerAddress + "Offer/ClaimOffer")
                {
                    Content = new StringContent("{\"docId\":\"o1\"}", Encoding.UTF8, "application/json")
                };
                claim.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", "stub." + token);
                // The claim must succeed before the app launches, so the rewards list loaded from
                // the profile tab already holds the claimed offer.
                Assert.True(http.Send(claim).IsSuccessStatusCode);
            }
            OnProfileTab(phone);
            phone.Do("tap Rewards").See("Shopping voucher");
            phone.Do("tap Shopping voucher").See("== OfferDetailPage");
            phone.Do("tap CopyCouponButton").See("[log] clipboard: SHOP");
            phone.Do("tap CopyPinButton").See("snackbar \"Code Copied");
            phone.Do("back").See("== RewardsListPage");
            phone.Do("tap Available offers").See("== OffersPage");
        }

        [Fact]
        public void EditedNameShowsOnTheProfileTab()
        {
            using var phone = OnProfileTab(new Phone());
            phone.Do("tap Edit Account Details").See("entry \"Enter your name\" = \"Asha Rao\"");
            phone.Do("type Enter your name Asha Verma");
            phone.Do("tap Submit").See("== ProfileDetailPage");
            phone.See("label \"Asha Verma\"");
        }

        [Fact]
        public void AboutAndHelpOpenTheBrowserAndMusicOffStaysSilentUntilTheNextStart()
        {
            using var phone = OnProfileTab(new Phone());
            phone.Do("tap About").See("== AboutPage");
            phone.Do("tap Terms of Service").See("[log] browser: https://quizapp.example/privacy");
            phone.Do("back").See("== ProfileDetailPage");
            phone.Do("tap Help").See("[log] browser: https://help.dravania.example/");
            // Turns music off. The spin below must then log no sound.
            phone.Do("tap switch").See("switch off");
            phone.Do("tap Home").Do("tap Spin and Win").See("Spin Using 5 Diamonds");
            phone.Do("tap Spin Using 5 Diamonds").See("== popup CongratsPopup", 15);
            Assert.DoesNotContain("[log] sound:", phone.Screen);
            // Quit then Launch restarts the app on the same Phone. The switch reading on again
            // shows the music-off choice lasted only for that run.
            phone.Quit();
            phone.Launch().See("== HomePage");
            phone.Do("tap Profile").See("switch on");
        }

        [Fact]
        public void LogoutSignsOutAndTheNextStartShowsTheWelcomeCarousel()
        {
            using var phone = OnProfileTab(new Phone());
            // Push topics are logged at sign-in. After logout the log reads none, so both
            // subscriptions end with the session.
            Assert.Contains("[log] push topics: pushNotifications, p-919876543210", phone.Screen);
            phone.Do("tap logout.png").See("Only 4 logouts are available in a day.");
            phone.Do("tap yes").See("== EmailSigninPage");
            Assert.Contains("[log] push topics: (none)", phone.Screen);
            phone.Quit();
            // After logout the next start falls back to the welcome carousel, as for a new user.
            phone.Launch().See("== WelcomePage");
        }

        [Fact]
        public void SignInAfterLogoutInTheSameRunCallsTheServerAsTheNewUser()
        {
            using var phone = OnProfileTab(new Phone());
            phone.Do("tap logout.png").See("== alert");
            phone.Do("tap yes").See("== EmailSigninPage");
            // The device's Google account is a new user: the server's answer sends it to sign-up.
            phone.Do("tap Gmai.png").See("== LoginPage");
        }
    }
}
