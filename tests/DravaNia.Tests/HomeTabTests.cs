using System.Text.RegularExpressions;
using Xunit;

namespace DravaNia.Tests
{
    /// <summary>The Home tab (banners, tiles, retry, update check), the Notifications tab and the balance bar.</summary>
    public class HomeTabTests
    {
        [Fact]
        public void BannersMoveOnEveryThreeSecondsAndOpenTheirLinks()
        {
            // Disposing the Phone kills the launcher and the server and deletes the device
            // directory.
            using var phone = new Phone();
            phone.SignedIn().Launch().See("carousel 1/2");
            // A wait is not a tap, so Do returns at once and See watches what the app prints after
            // it. Three seconds move the carousel to its second of two banners.
            phone.Do("wait 3").See("carousel 2/2");
            phone.Do("tap refer.png").See("[log] browser: https://dravania.example/refer");
            // After the last banner the carousel wraps back to the first.
            phone.Do("wait 3").See("carousel 1/2");
        }

        [Fact]
        public void TilesOpenTheirPagesAndAnAcceptedVersionShowsNoUpdate()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("Sorry popups");
            phone.Do("tap Quiz").See("== CategoryListPage");
            phone.Do("back").See("== HomePage");
            phone.Do("tap Live Quiz").See("== MQuizTypesListPage");
            phone.Do("back").See("== HomePage");
            phone.Do("tap Lucky Draw").See("== LuckyDrawPage");
            phone.Do("back").See("== HomePage");
            phone.Do("tap Survey").See("== SurveyListingPage");
            phone.Do("back").See("== HomePage");
            phone.Do("tap Spin and Win").See("== popup SpinnerTestPage");
            // Screen holds everything printed since launch, so the update popup never showed with
            // the server's default version list.
            Assert.DoesNotContain("UpdatePopup", phone.Screen);
        }

        [Fact]
        public void RetryReloadsTheHomeDataOnceTheServerIsBack()
        {
            using var phone = new Phone();
            // The server is killed before launch, so the home data cannot load and the Retry
            // button is shown instead.
            phone.StopServer();
            phone.SignedIn().Launch().See("button \"Retry\"");
            // The server comes back on the same address, seeded afresh with default settings.
            phone.StartServer();
            phone.Do("tap Retry").See("Sorry popups");
        }

        [Fact]
        public void AVersionTheServerDoesNotListAsksForTheUpdate()
        {
            // The server's accepted versions are replaced by these two entries, which brings up
            // the update popup at launch.
            using var phone = new Phone("--Settings:AppVersions:0=2.0", "--Settings:AppVersions:1=2.0.0");
            phone.SignedIn().Launch().See("== popup UpdatePopup");
            phone.Do("tap Update").See("[log] store: https://play.google.com/store/apps/details?id=com.dravania.app");
            // Back does not dismiss the update popup; it is shown again.
            phone.Do("back").See("== popup UpdatePopup");
        }

        [Fact]
        public void NotificationsShowNewestFirstAndLoadMoreOnScroll()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            // Only the first page of notifications shows, so the oldest one is missing until a
            // scroll.
            var screen = phone.Do("tap Notifications").See("Spin the wheel for free diamonds.");
            Assert.DoesNotContain("Welcome to DravaNia!", screen);
            Assert.True(screen.IndexOf("Double your diamonds after a quiz.") < screen.IndexOf("Try the XP Challenge."));
            phone.Do("scroll").See("Welcome to DravaNia!");
        }

        [Fact]
        public void BalanceBarShowsTheBalanceAndItsPopupsOpenTheirPages()
        {
            using var phone = new Phone();
            // The two labels are the balance bar's diamonds (120) and coins (500) for the seeded
            // user.
            var screen = phone.SignedIn().Launch().See("label \"120\"");
            Assert.Contains("label \"500\"", screen);
            phone.Do("tap coin.png").See("== popup AddCoinPopup");
            phone.Do("tap Enter Lucky Draw").See("== LuckyDrawPage");
            phone.Do("back").See("== HomePage");
            phone.Do("tap coin.png").See("== popup AddCoinPopup");
            phone.Do("tap Spin and Win").See("== popup SpinnerTestPage");
            phone.Do("back").See("== HomePage");
            phone.Do("tap diamond.png").See("== popup AddDiamondPopup");
            phone.Do("tap Play Quiz").See("== CategoryListPage");
            phone.Do("back").See("== HomePage");
            phone.Do("tap diamond.png").See("== popup AddDiamondPopup");
            // The diamond popup's Live Quiz opens MultiplayerQuizTypesPage, not the
            // MQuizTypesListPage that the home tile opens.
            phone.Do("tap Live Quiz").See("== MultiplayerQuizTypesPage");
        }

        [Fact]
        public void LiveQuizFromTheCoinPopupWaitsWhileTheQuizIsClosed()
        {
            // The live quiz is open for one second and then closed for 100000 seconds.
            using var phone = new Phone("--Settings:LiveQuizOpenSeconds=1", "--Settings:LiveQuizClosedSeconds=100000");
            phone.SignedIn().Launch().See("Sorry popups");
            // Waiting one second lets the open window pass before the popup is tapped.
            phone.Do("wait 1").Do("tap coin.png").See("== popup AddCoinPopup");
            var shown = phone.Do("tap Live Quiz").See("Quiz Starts in: ");
            Assert.DoesNotContain("== MultiplayerQuizTypesPage", phone.Screen);
            // Hours away (the server's 32767 seconds at most): the minutes count the hours too.
            Assert.True(int.Parse(Regex.Match(shown, "Quiz Starts in: (\\d+):\\d\\d").Groups[1].Value) >= 60, shown);
        }

        [Fact]
        public void TestButtonsOpenTheirPopups()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("Sorry popups");
            phone.Do("tap Sorry popups").See("== popup SorryDiamondPopup");
            // The diamond popup sits over the coin popup; back shows the coin one, and a second
            // back reaches home.
            phone.Do("back").See("== popup SorryCoinPopup");
            phone.Do("back").See("== HomePage");
            phone.Do("tap Congrats offer").See("You have unlocked the offer");
            phone.Do("back").See("== HomePage");
            // The coins congrats popup shows an amount of 5.
            phone.Do("tap Congrats coins").See("label \"5\"");
            phone.Do("back").See("== HomePage");
            phone.Do("tap Congrats diamonds").See("image Diamond.png");
        }
    }
}
