/*
 * Plays the category quiz through the Phone double, using command-line settings overrides to
 * shorten the quiz or change the ad type and the diamonds per right answer. Question reads the
 * screen dump to find which seeded question is showing, so tests can answer it without hard-coding
 * options. QuizOf brings a phone to the quiz page. Marks come from the colours on button lines,
 * and ads and sounds from log entries.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace DravaNia.Tests
{
    /// <summary>
    /// The category quiz (C-home J4-J6): categories by country, the timed questions checked by the server, the
    /// result with its opening ad, and doubling the diamonds by a rewarded ad. Asha starts with 120 diamonds.
    /// </summary>
    public class QuizTests
    {
        /// <summary>
        /// Colours the dump writes after a button's text once an answer is marked: Right on the
        /// correct option, Wrong on a wrongly chosen one.
        /// </summary>
        const string Right = "#FF00D7AD", Wrong = "#FFFB715E";

        /// <summary>Waits for the quiz's question of that number to be ready for an answer; returns its right answer and a wrong option.</summary>
        static (string right, string wrong) Question(Phone phone, int number)
        {
            // Matches a label ending in '?' followed by exactly four buttons, the Next Question
            // button and the end of a dump. A question therefore counts as ready only when it and
            // all its options are the last thing drawn.
            var ready = new Regex("label \"(.*\\?)\"\n(?:button .*\n){4}button \"Next Question\"\n== end ==");
            // Polls up to 200 times, 100 ms apart, so it waits about 20 seconds before failing.
            for (int i = 0; i < 200; i++)
            {
                // Screen holds earlier dumps too, so Distinct keeps each question once in
                // first-seen order. For example, number 2 needs two different questions to have
                // appeared, and shown[1] is then the second one.
                var shown = ready.Matches(phone.Screen).Select(m => m.Groups[1].Value).Distinct().ToList();
                if (shown.Count >= number)
                {
                    var question = Phone.SeededQuestions.First(q => q.GetProperty("Question").GetString() == shown[number - 1]);
                    var right = question.GetProperty("Answer").GetString();
                    // The wrong option is the first option that differs from the answer.
                    return (right, question.GetProperty("Options").EnumerateArray().Select(o => o.GetString()).First(o => o != right));
                }
                System.Threading.Thread.Sleep(100);
            }
            Assert.Fail($"Question {number} did not show. The screen showed:\n{phone.Screen}");
            // Never reached because Assert.Fail throws; the method still needs a value on every
            // path.
            return default;
        }

        /// <summary>Opens a category's quiz from the home tile (option texts that are small numbers would name the labels).</summary>
        static Phone QuizOf(Phone phone, string category, string country = "India")
        {
            phone.SignedIn().Launch().See("label \"Quiz\"");
            phone.Do("tap Quiz").See("label \"Science\"");
            // The list opens on India, so the picker is used only for other countries. The wait
            // for the category label confirms the list reloaded.
            if (country != "India")
                phone.Do("pick CountryPicker " + country).See("label \"" + category + "\"");
            phone.Do("tap " + category).See("== QuizPage");
            return phone;
        }

        [Fact]
        public void CategoriesLoadByCountryAndPageAndATapPlaysAnAdThenOpensTheQuiz()
        {
            // A page size of 2 keeps Cricket off the first page, so it appears only after
            // scrolling loads the next page.
            using var phone = new Phone("--Settings:PageSize=2");
            phone.SignedIn().Launch().See("label \"Quiz\"");
            var first = phone.Do("tap Quiz").See("label \"Science\"");
            Assert.DoesNotContain("Cricket", first);
            phone.Do("scroll").See("label \"Cricket\"");
            phone.Do("pick CountryPicker International").See("label \"World Geography\"");
            var opened = phone.Do("tap World Geography").See("label \"Que.\"");
            // The ad entry must come before the quiz page header in the text, showing the
            // interstitial played before the quiz opened.
            Assert.Contains("[log] ad shown: interstitial", opened.Substring(0, opened.IndexOf("== QuizPage")));
            phone.See("[log] ad shown: banner");
        }

        [Fact]
        public void AnAnswerIsCheckedByTheServerAndMarkedAndAQuestionLeftToTimeOutMovesOn()
        {
            using var phone = QuizOf(new Phone("--Settings:QuestionsPerQuiz=2"), "World Geography", "International");
            var (right, wrong) = Question(phone, 1);
            var marked = phone.Do("tap " + wrong).See($"button \"{right}\" {Right}");
            Assert.Contains($"button \"{wrong}\" {Wrong}", marked);
            Assert.Contains("[log] sound: wronganswer.wav", marked);
            phone.Do("tap Next Question");
            Question(phone, 2);
            // Question 2 is left unanswered: the last-five-seconds sound plays, then the timeout
            // moves on to the result.
            phone.See("[log] sound: quizlastfiveseconds.wav", 20);
            phone.See("== QuizResultPage", 10);
            phone.See("label \"Try Again\"");
        }

        [Fact]
        public void TheResultShowsAfterItsAdAndDoublingAddsTheQuizsDiamondsOnceMore()
        {
            using var phone = QuizOf(new Phone("--Settings:QuestionsPerQuiz=1"), "Science");
            var (right, _) = Question(phone, 1);
            phone.Do("tap " + right).See($"button \"{right}\" {Right}");
            var result = phone.Do("tap Next Question").See("label \"CONGRATS\"");
            Assert.Contains("[log] ad shown: interstitial", result.Substring(0, result.IndexOf("== QuizResultPage")));
            // One right answer shows 2 diamonds with the default settings.
            Assert.Matches("label \"You won\"\nlabel \"2\"", result);
            var doubled = phone.Do("tap Watch ad, get 2x diamonds").See("label \"You won\"\nlabel \"4\"");
            Assert.Contains("[log] ad shown: rewarded", doubled);
            // Doubling adds the quiz's 2 once more: the result shows 4 and the balance 120 + 2 + 2
            // = 124.
            phone.See("label \"124\"");
            phone.Do("tap Play Again").See("== CategoryListPage");
        }

        [Fact]
        public void ADoublingAdClosedBeforeItsEndDoublesNothing()
        {
            // Ads set to skipped makes the rewarded ad close before its end.
            using var phone = QuizOf(new Phone("--Settings:QuestionsPerQuiz=1") { Ads = "skipped" }, "Science");
            var (right, _) = Question(phone, 1);
            phone.Do("tap " + right).See($"button \"{right}\" {Right}");
            phone.Do("tap Next Question").See("label \"CONGRATS\"");
            phone.Do("tap Watch ad, get 2x diamonds").See("[log] ad shown: rewarded Rewarded_Android (skipped)");
            phone.Do("wait 2");
            // Last returns the latest dump of the result page. It still shows 2, and the balance
            // stays 120 + 2 = 122.
            Assert.Matches("label \"You won\"\nlabel \"2\"", phone.Last("== QuizResultPage"));
            phone.See("label \"122\"");
        }

        // The server is gone when the answer is given: the question waits for an answer again.
        [Fact]
        public void AnAnswerTheServerCouldNotCheckCanBeGivenAgain()
        {
            using var phone = QuizOf(new Phone("--Settings:QuestionsPerQuiz=1"), "Science");
            var (right, _) = Question(phone, 1);
            // Stopping the server before the tap makes the answer check fail.
            phone.StopServer();
            phone.Do("tap " + right).See("animation Loading.json");
            phone.Do("wait 1");
            Assert.DoesNotContain("Loading.json", phone.Last("== QuizPage"));
            // The timer still counting, seen at 13, shows the question is open for another answer
            // once the loader is gone.
            phone.See("label \"13\"\nlabel \"Time\"", 5);
        }

        [Fact]
        public void ScoreSumsTheServersDiamondsForRightAnswersOnlyAndTheRewardedAdTypeOpensTheResult()
        {
            using var phone = QuizOf(new Phone("--Settings:QuestionsPerQuiz=2", "--Settings:DiamondsPerRightAnswer=3",
                "--Settings:AdTypeInNormalQuiz=Rewarded"), "General Knowledge");
            var (right, _) = Question(phone, 1);
            // With 3 diamonds per right answer, the score shows 3 after the first answer.
            phone.Do("tap " + right).See("label \"3\"\nlabel \"Score\"");
            phone.Do("tap Next Question");
            var (_, wrong) = Question(phone, 2);
            phone.Do("tap " + wrong).See($"button \"{wrong}\" {Wrong}");
            var result = phone.Do("tap Next Question").See("label \"CONGRATS\"");
            Assert.Contains("[log] ad shown: rewarded", result.Substring(0, result.IndexOf("== QuizResultPage")));
            Assert.Matches("label \"You won\"\nlabel \"3\"", result);
            // The wrong second answer adds nothing: the result is 3 and the balance is 120 + 3 =
            // 123.
            phone.See("label \"123\"");
            phone.Do("tap Enter Lucky Draw").See("== LuckyDrawPage");
        }

        [Fact]
        public void WithNoAdToLoadTheQuizOpensWithoutItAndTheResultSaysSo()
        {
            // With ads set to not-loaded, no ad can play, so the result is reached through a popup
            // instead of an ad.
            using var phone = QuizOf(new Phone("--Settings:QuestionsPerQuiz=1") { Ads = "not-loaded" }, "Science");
            var (_, wrong) = Question(phone, 1);
            phone.Do("tap " + wrong).See($"button \"{wrong}\" {Wrong}");
            phone.Do("tap Next Question").See("== popup CouldntLoadAdPopup");
            phone.See("Failed to load Ad. Try again later.");
            phone.Do("back").See("label \"Try Again\"");
            Assert.DoesNotContain("[log] ad shown", phone.Screen);
        }
    }
}
