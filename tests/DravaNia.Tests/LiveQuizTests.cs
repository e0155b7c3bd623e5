using System.Linq;
using Xunit;

namespace DravaNia.Tests
{
    /// <summary>
    /// The live 1v1 quiz, from the home tile through the rooms and the hub's pool to a match and its result.
    /// </summary>
    public class LiveQuizTests
    {
        // The first live quiz's rooms: r1 (10 Diamond, a bot after 5 s) and r2 (50 SaltCoin, players only).
        static void OpenRooms(Phone phone, string r2Chances = "Chances left : 3")
        {
            phone.See("== HomePage");
            phone.Do("tap MQuizImage").See("General Knowledge Live");
            phone.Do("tap General Knowledge Live").See(r2Chances);
        }

        static void EnterRoom(Phone phone, string room)
        {
            phone.Do("tap " + room).See("== popup MultiQuizInstructionPopup");
            phone.Do("tap Enter").See("[log] ad shown: rewarded");
            phone.See("== QuizMatchingPage");
        }

        /// <summary>Asha (on the given phone) and Ravi (on a second phone) enter the same room and are paired.</summary>
        static Phone Pair(Phone asha)
        {
            var ravi = new Phone(asha);
            try
            {
                asha.SignedIn().Launch();
                ravi.SignedIn("g-ravi@example.test", null, "Ravi", "ravi@example.test").Launch();
                OpenRooms(asha);
                OpenRooms(ravi);
                EnterRoom(asha, "50");
                EnterRoom(ravi, "50");
                return ravi;
            }
            catch
            {
                ravi.Dispose();
                throw;
            }
        }

        // Short matches: one question, a tick of 300 ms, a countdown of 2.
        static readonly string[] Quick = { "--Settings:Live:TickMilliseconds=300", "--Settings:Live:Questions=1", "--Settings:Live:CountdownSeconds=2" };

        /// <summary>Waits for the question and taps its right option, or a wrong one (the answers are in the server's seed).</summary>
        static void Answer(Phone phone, bool right) => phone.Do("tap " + Option(phone.See("Recieved Question:"), right));

        /// <summary>The right option, or a wrong one, of the last question in what the screen showed.</summary>
        static string Option(string shown, bool right)
        {
            string text = shown.Split('\n').Last(l => l.Contains("Recieved Question:")).Split("Recieved Question:")[1].Trim();
            var question = Phone.SeededQuestions.First(q => q.GetProperty("Question").GetString() == text);
            string answer = question.GetProperty("Answer").GetString();
            return right ? answer : question.GetProperty("Options").EnumerateArray().Select(o => o.GetString()).First(o => o != answer);
        }

        [Fact]
        public void NoMatchInTimeShowsSorryAndExitGoesHome()
        {
            using var phone = new Phone("--Settings:Live:MatchTimeoutSeconds=2");
            phone.SignedIn().Launch();
            OpenRooms(phone);
            EnterRoom(phone, "50");
            phone.See("Sorry a match can't be found", 15);
            phone.Do("tap Exit").See("== HomePage");
        }

        [Fact]
        public void EnteringTwiceAtOnceIsRefused()
        {
            using var first = new Phone();
            using var second = new Phone(first);
            first.SignedIn().Launch();
            OpenRooms(first);
            EnterRoom(first, "50");
            first.See("Searching...");
            second.SignedIn().Launch();
            OpenRooms(second, "Chances left : 2");
            EnterRoom(second, "50");
            second.See("Could not enter the pool");
        }

        [Fact]
        public void LeavingWhileMatchingAsksFirstAndGivesTheEntryBack()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch();
            OpenRooms(phone);
            EnterRoom(phone, "50");
            phone.Do("tap Cancel").See("Do you want to exit?");
            phone.Do("tap No").See("Searching...");
            phone.Do("back").See("Do you want to exit?");
            phone.Do("tap Yes").See("== HomePage");
            // The searching sound, due some seconds after the page opened, stays off once it is left.
            phone.Do("wait 4");
            Assert.DoesNotContain("sound: liveusersearchloop", phone.Last("> tap Yes"));
            // The day's chances of the room count the entry only when it is kept.
            OpenRooms(phone);
        }

        [Fact]
        public void AWholeMatchAgainstTheBotEndsWithTheResultAndTheWin()
        {
            using var phone = new Phone(Quick);
            phone.SignedIn().Launch();
            OpenRooms(phone);
            EnterRoom(phone, "10");
            phone.See("== MultiplayerQuizPage", 20);
            Answer(phone, true);
            phone.See("You win!", 30);
            phone.Do("tap Game Info").See("== popup MultiplayerResultInfoPopup");
            phone.See("No. Of Cards Used");
            phone.Do("tap Close").See("== MultiplayerResultPage");
            // Asha holds the golden card's most (1): the claim is refused.
            phone.Do("tap Claim Now").See("[log] ad shown: rewarded");
            // 120 diamonds, 10 for the entry, 18 won.
            phone.Do("tap Home").See("== HomePage");
            phone.See("label \"128\"");
            phone.Do("tap MQuizImage").See("Lifelines");
            phone.Do("tap Lifelines").See("Claimed Cards : 1 (max 1)");
        }

        [Fact]
        public void ALifelineCardIsUsedInAMatch()
        {
            using var phone = new Phone("--Settings:Live:TickMilliseconds=1000", "--Settings:Live:Questions=1", "--Settings:Live:CountdownSeconds=2");
            phone.SignedIn().Launch();
            OpenRooms(phone);
            EnterRoom(phone, "10");
            phone.See("Recieved Question:", 20);
            phone.Do("tap Lifelines").See("Remaining usable count : 2");
            string shown = phone.Do("tap 50-50").See("== MultiplayerQuizPage");
            Assert.Equal(2, shown.Substring(shown.LastIndexOf("== MultiplayerQuizPage")).Split('\n').Count(l => l.StartsWith("button") && !l.Contains("Lifelines")));
            phone.Do("tap Lifelines").See("Remaining usable count : 1");
        }

        [Fact]
        public void ADroppedConnectionReconnectsAndTheMatchGoesOn()
        {
            using var phone = new Phone("--Settings:Live:TickMilliseconds=600", "--Settings:Live:Questions=1", "--Settings:Live:CountdownSeconds=2");
            phone.SignedIn().Launch();
            OpenRooms(phone);
            EnterRoom(phone, "10");
            phone.See("Recieved Question:", 20);
            // The server stand-in's test-only path cuts Asha's hub connection, as a network drop would.
            using (var http = new System.Net.Http.HttpClient())
                Assert.True(http.PostAsync(phone.ServerAddress + "Test/DropConnection",
                    new System.Net.Http.StringContent("{\"Uid\":\"p-919876543210\"}", System.Text.Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);
            phone.See("== popup ReconnectingPopup");
            // An option is tapped only once the popup is gone; the answer scored shows the match went on over the new connection.
            Answer(phone, true);
            phone.See("label \"Asha Rao\"\nlabel \"10.", 20);
        }

        [Fact]
        public void GoldenAndNoMinusCardsWorkTheOtherPlayerSeesThemAndNoUsesLeftIsRefused()
        {
            using var asha = new Phone("--Settings:Live:TickMilliseconds=600", "--Settings:Live:Questions=2", "--Settings:Live:CountdownSeconds=2");
            using var ravi = Pair(asha);
            asha.See("Recieved Question:", 20);
            // The golden card answers right for a flat 10.
            asha.Do("tap Lifelines").See("Remaining usable count : 2");
            asha.Do("tap Golden Card");
            ravi.See("Asha Rao used Golden Card");
            asha.See("label \"Asha Rao\"\nlabel \"10.00\"", 20);
            asha.Do("wait 0");
            ravi.Do("wait 0");
            string wrong = Option(asha.See("Recieved Question:", 20), false);
            asha.Do("tap Lifelines").See("Remaining usable count : 1");
            asha.Do("tap No Minus").See("No Minus Card: a wrong answer costs you no points");
            ravi.See("Asha Rao used NoMinus Card");
            asha.Do("tap Lifelines").See("Remaining usable count : 0");
            asha.Do("tap 50-50").See("no more cards left in this match");
            asha.Do("tap ok");
            // Both answer wrong: only Ravi loses 5.
            asha.Do("tap " + wrong);
            Answer(ravi, false);
            string shown = asha.See("label \"Ravi Kumar\"\nlabel \"-5.00\"", 20);
            shown = shown.Substring(shown.LastIndexOf("== MultiplayerQuizPage"));
            Assert.Contains("label \"Asha Rao\"\nlabel \"10.00\"", shown);
            // Asha wins, and as her golden card is used she can claim one again.
            asha.See("You win!", 30);
            asha.Do("tap Claim Now").See("Card Claimed");
        }

        [Fact]
        public void TheLoserOfAMatchIsNotToldTheyWin()
        {
            using var asha = new Phone(Quick);
            using var ravi = Pair(asha);
            Answer(asha, false);
            Answer(ravi, true);
            ravi.See("You win!", 30);
            string shown = asha.See("Better luck next time!", 30);
            Assert.DoesNotContain("label \"You win\"", shown.Substring(shown.LastIndexOf("== MultiplayerResultPage")));
        }

        [Fact]
        public void AForfeitGivesTheMatchToTheOtherPlayer()
        {
            using var asha = new Phone(Quick);
            using var ravi = Pair(asha);
            asha.See("== MultiplayerQuizPage", 20);
            asha.Do("back").See("Do you want to exit?");
            asha.Do("tap Yes").See("== HomePage");
            ravi.See("Asha Rao left the match. You win!", 30);
        }

        [Fact]
        public void TheOlderListOpensTheRulesOfTheTappedQuizAndReachesAMatch()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap plus").See("== popup AddCoinPopup");
            // The button waits for the live quiz's timing, asked of the server on first use.
            phone.Do("wait 2");
            phone.Do("tap Live Quiz").See("Watch Ad and use Coin/Diamond to enter");
            phone.Do("tap Cricket Live").See("[log] ad shown: rewarded");
            phone.See("Entry: 5 Diamond, taken when you enter the pool.");
            // Its rows carry no room id: the hub finds the room by Type and Value.
            phone.Do("tap Enter").See("== QuizMatchingPage");
            phone.See("== popup MultiplayerCountdownPopup", 15);
        }

        [Fact]
        public void ALifelineCardIsClaimedAfterAnAd()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap MQuizImage").See("Lifelines");
            phone.Do("tap Lifelines").See("Claimed Cards : 2 (max 3)");
            phone.Do("tap Claim Now").See("[log] ad shown: rewarded");
            phone.See("Claimed Cards : 3 (max 3)");
        }

        [Fact]
        public void WithTheServerGoneTheLifelineCardsStopLoading()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap MQuizImage").See("Lifelines");
            phone.StopServer();
            phone.Do("tap Lifelines").See("== LifeLineCardsPage");
            phone.Do("wait 1");
            Assert.DoesNotContain("Loading.json", phone.Last("== LifeLineCardsPage"));
        }

        [Fact]
        public void WithTheServerGoneThePoolIsNotEnteredAndNotTriedAgain()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch();
            OpenRooms(phone);
            phone.Do("tap 50").See("Entry: 50 SaltCoin");
            phone.StopServer();
            phone.Do("tap Enter").See("Could not enter the pool");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(phone.Screen, "Client tring connection"));
        }

        [Fact]
        public void AnAdSkippedBeforeItsEndClaimsNoCard()
        {
            using var phone = new Phone { Ads = "skipped" };
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap MQuizImage").See("Lifelines");
            phone.Do("tap Lifelines").See("Claimed Cards : 2 (max 3)");
            phone.Do("tap Claim Now").See("== popup InCompleteAdPopUp");
            phone.See("Watch Ad completely to claim");
            phone.Do("tap OK").See("Claimed Cards : 2 (max 3)");
        }
    }
}
