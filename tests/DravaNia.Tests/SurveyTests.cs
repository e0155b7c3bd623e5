/*
 * Covers the survey list from the home page. An unlocked survey opens its question pickers, a
 * stopped server must not leave the list loading, and a locked survey's popup leads to the daily
 * draw or the profile. Last gives the latest dump of a page.
 */
using Xunit;

namespace DravaNia.Tests
{
    public class SurveyTests
    {
        [Fact]
        public void TheSurveyListOpensAnUnlockedSurveysQuestionsToAnswerAndBackReturnsToIt()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            var screen = phone.Do("tap Survey").See("label \"Learning online\"");
            Assert.Contains("label \"Earn 5 diamonds\"", screen);
            screen = phone.Do("tap Daily habits").See("label \"How often do you exercise?\"");
            Assert.Contains("label \"How many hours do you sleep?\"", screen);
            phone.Do("pick Choose an option 6 to 8").See("picker \"Choose an option\" = \"6 to 8\"");
            // Both questions' pickers have that title: the one with the item takes it.
            screen = phone.Do("pick Choose an option Weekly").See("picker \"Choose an option\" = \"Weekly\"");
            // The first picker keeps its value after the second is set, so a pick changes only the
            // picker that has the item.
            Assert.Contains("picker \"Choose an option\" = \"6 to 8\"", screen);
            phone.Do("back").See("label \"Daily habits\"");
        }

        [Fact]
        public void WithTheServerGoneTheSurveyListStopsLoading()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("label \"Survey\"");
            // Stopped before the tap so the list's request fails.
            phone.StopServer();
            phone.Do("tap Survey").See("== SurveyListingPage");
            phone.Do("wait 1");
            // Only the latest dump is checked, since earlier dumps may still show the loader.
            Assert.DoesNotContain("Loading.json", phone.Last("== SurveyListingPage"));
        }

        [Fact]
        public void ALockedSurveysPopupLeadsToTheDailyDrawOrTheProfile()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap Survey").See("label \"Learning online\"");
            var screen = phone.Do("tap Learning online").See("button \"Go to Profile page\"");
            Assert.Contains("label \"Enter 2 daily draw slots today to open it\"", screen);
            phone.Do("tap Enter Daily Draw tasks").See("popup InstructionsPopUp over DailyDrawPage");
            // Two backs close the instructions popup and then the draw page, returning to the
            // survey list.
            phone.Do("back").See("label \"Slot 1\"");
            phone.Do("back").See("label \"Learning online\"");
            phone.Do("tap Learning online").See("button \"Go to Profile page\"");
            phone.Do("tap Go to Profile page").See("== ProfileDetailPage");
        }
    }
}
