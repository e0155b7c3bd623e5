/*
 * These tests cover the Lucky Draw page: its listed draws, the paid spin wheel and its daily
 * limit, and the daily, paid (Coin Rush) and XP Challenge slots. Balances are checked against the
 * seeded user's 120 diamonds and 500 coins. OnLuckyDraw launches and opens the page but leaves
 * sign-in to the caller, so a different user can be used. RightAnswer finds the question on screen
 * in the server's seed and returns its answer to tap.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace DravaNia.Tests
{
    public class LuckyDrawTests
    {
        /// <summary>
        /// The caller chains SignedIn first. Waiting for the slots label confirms that the page's
        /// data has arrived before the test goes on.
        /// </summary>
        static Phone OnLuckyDraw(Phone phone)
        {
            phone.Launch().See("== HomePage");
            phone.Do("tap Lucky Draw").See("XP Challenge slots remaining");
            return phone;
        }

        [Fact]
        public void LuckyDrawPageListsTheDrawsAndTheDailySpin()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            // With default settings both the XP Challenge slots and the spins start at 10.
            var screen = phone.Do("tap Lucky Draw").See("XP Challenge slots remaining : 10");
            Assert.Contains("label \"Spins remaining : 10\"", screen);
            Assert.Contains("label \"Coin Rush\"", screen);
            Assert.Contains("label \"5000 SaltCoin\"", screen);
            Assert.Contains("label \"Result : Results on Sunday\"", screen);
        }

        // The wheel stops on the dial segment of the server's Number and Type: the popup's count and icon are
        // what the balance gained.
        [Fact]
        public void SpinTakesTheCostAndGivesTheServersSegment()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap Spin and Win").See("button \"Spin Using 5 Diamonds\"");
            var screen = phone.Do("tap Spin Using 5 Diamonds").See("label \"Congratulations!\"", 15);
            // Only the last CongratsPopup is searched. The regex takes the prize icon and its
            // count across the line break; for example, "image coin.png" followed by "label
            // \"20\"" gives 20 coins.
            var won = Regex.Match(screen.Substring(screen.LastIndexOf("popup CongratsPopup")), "image (Diamond|coin).png\\s+label \"(\\d+)\"");
            Assert.True(won.Success, screen);
            int prize = int.Parse(won.Groups[2].Value);
            bool diamond = won.Groups[1].Value == "Diamond";
            // Back from the congrats popup returns to the wheel with one spin fewer.
            phone.Do("back").See("label \"Number of spins remaining: 9\"");
            screen = phone.Do("tap Close").See("== HomePage");
            // AppendLine writes the platform newline, so "\r" is removed before matching "\n".
            // With a 20-coin prize the bar shows 520 coins and 115 diamonds, which is 120 minus
            // the 5-diamond spin.
            Assert.Contains($"image coin.png\nlabel \"{500 + (diamond ? 0 : prize)}\"", screen.Replace("\r", ""));
            Assert.Contains($"image diamond.png\nlabel \"{115 + (diamond ? prize : 0)}\"", screen.Replace("\r", ""));
        }

        [Fact]
        public void NextSpinCountsDownThenTheDailyLimitClosesTheWheel()
        {
            // Two spins a day with five seconds between them keep the test short.
            using var phone = new Phone("--Settings:SpinsPerDay=2", "--Settings:SpinWaitSeconds=5");
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap Spin and Win").See("button \"Spin Using 5 Diamonds\"");
            phone.Do("tap Spin Using 5 Diamonds").See("label \"Congratulations!\"", 15);
            phone.Do("back").See("button \"Close\"");
            phone.Do("tap Close").See("== HomePage");
            // Reopening the wheel within the five-second wait shows the countdown instead of the
            // spin button.
            phone.Do("tap Spin and Win").See("label \"Please wait..\"");
            phone.See("label \"0:01\"", 8);
            // When the countdown ends a rewarded ad is logged, and the wheel offers the second
            // spin.
            phone.See("[log] ad shown: rewarded", 5);
            phone.See("label \"Number of spins remaining: 1\"");
            phone.Do("tap Spin Using 5 Diamonds").See("label \"Congratulations!\"", 15);
            phone.Do("back").See("button \"Close\"");
            phone.Do("tap Close").See("== HomePage");
            // After the second spin the wheel refuses with the daily-limit message.
            phone.Do("tap Spin and Win").See("10 spins reached. Please try again tomorrow");
        }

        // A slot is entered after its ad; the next one counts down from the server's seconds and refuses entry until
        // then; a second visit shows the entered slot from the server and no instructions.
        [Fact]
        public void DailyDrawSlotIsEnteredAfterItsAdAndTheNextCountsDown()
        {
            using var phone = new Phone();
            OnLuckyDraw(phone.SignedIn());
            // The first visit shows the "How it works" instructions.
            phone.Do("tap Daily Draw").See("label \"How it works\"");
            phone.Do("tap Continue").See("label \"Watch Ad to Enter\"");
            // Slot 1 is entered after a rewarded ad, which the assertion finds anywhere in the
            // run's output.
            phone.Do("tap Slot 1").See("label \"Your entry is confirmed\"");
            Assert.Contains("[log] ad shown: rewarded", phone.Screen);
            // "0:5" matches any countdown from 0:50 to 0:59 for the next slot.
            phone.Do("back").See("label \"0:5");
            // Slot 2 is refused while its countdown runs.
            phone.Do("tap Slot 2").See("label \"Activating new slot.\"");
            phone.Do("back").See("== DailyDrawPage");
            phone.Do("back").See("== LuckyDrawPage");
            var screen = phone.Do("tap Daily Draw").See("label \"0:5");
            // The row for Slot 1 carries a tick image once it is entered.
            Assert.Matches("row 1\\s+label \"Slot 1\"\\s+image tick.png", screen);
            Assert.DoesNotContain("InstructionsPopUp", screen);
        }

        [Fact]
        public void AnAdSkippedBeforeItsEndEntersNoSlot()
        {
            // Ads is read when the launcher starts, so it must be set before Launch; "skipped"
            // makes every ad end early.
            using var phone = new Phone { Ads = "skipped" };
            OnLuckyDraw(phone.SignedIn());
            phone.Do("tap Daily Draw").See("label \"How it works\"");
            phone.Do("tap Continue").See("label \"Watch Ad to Enter\"");
            phone.Do("tap Slot 1").See("(skipped)");
            // After the skipped ad the slot still offers "Watch Ad to Enter".
            phone.Do("wait 1").See("label \"Watch Ad to Enter\"");
            Assert.DoesNotContain("Your entry is confirmed", phone.Screen);
        }

        [Fact]
        public void PaidSlotTakesItsDiamondsAndAShortBalanceEntersNothing()
        {
            // Each using block starts its own server, so the second user is unaffected by the
            // first block's entry.
            using (var phone = new Phone())
            {
                OnLuckyDraw(phone.SignedIn());
                phone.Do("tap Coin Rush").See("label \"Watch Ad to Enter\"");
                // A paid slot shows an interstitial ad, not a rewarded one.
                phone.Do("tap Slot 1").See("label \"Your entry is confirmed\"");
                Assert.Contains("[log] ad shown: interstitial", phone.Screen);
                // The next Coin Rush slot counts down from 1:5x, and 110 is the 120 diamonds less
                // the 10-diamond entry.
                var screen = phone.Do("back").See("label \"1:5");
                Assert.Contains("label \"110\"", screen);
            }
            using (var phone = new Phone())
            {
                OnLuckyDraw(phone.SignedIn("p-14155550123", "+14155550123", "Sam"));
                phone.Do("tap Coin Rush").See("label \"Watch Ad to Enter\"");
                // Sam's interstitial ad still plays, but no entry is confirmed.
                phone.Do("tap Slot 1").See("[log] ad shown: interstitial");
                phone.Do("wait 2").See("label \"Watch Ad to Enter\"");
                Assert.DoesNotContain("Your entry is confirmed", phone.Screen);
                phone.Do("back").See("== LuckyDrawPage");
                phone.Do("tap Spin Now").See("button \"Spin Using 5 Diamonds\"");
                // A spin Sam cannot afford returns to the Lucky Draw page with no congrats popup.
                phone.Do("tap Spin Using 5 Diamonds").See("== LuckyDrawPage", 10);
                phone.Do("wait 1");
                Assert.DoesNotContain("Congratulations!", phone.Screen);
                // Only the last Lucky Draw page shown is checked, and it must still carry the
                // label "2".
                Assert.Contains("label \"2\"", phone.Screen.Substring(phone.Screen.LastIndexOf("== LuckyDrawPage")));
            }
        }

        // The XP quiz takes the slot's place of the ad: its questions enter the slot, each is answered before the next,
        // the points go to the result page, and the next XP slot opens at once (no countdown is shown for it).
        [Fact]
        public void XpSlotPlaysTheQuizAndShowsItsPoints()
        {
            // Two questions per quiz: the first shows Next Question and the second shows Finish.
            using var phone = new Phone("--Settings:QuestionsPerQuiz=2");
            OnLuckyDraw(phone.SignedIn());
            phone.Do("tap XP Challenge").See("label \"Book Now\"");
            var screen = phone.Do("tap Slot 1").See("button \"Next Question\"");
            phone.Do("tap " + RightAnswer(screen)).See("[log] sound: correctanswerfinal.wav");
            screen = phone.Do("tap Next Question").See("button \"Finish\"");
            // Finish stays disabled until the question is answered; See gives it five seconds.
            phone.Do("tap Finish").See("! \"Finish\" is disabled", 5);
            // The screen from the Next Question step holds the second question, so its answer is
            // looked up there.
            phone.Do("tap " + RightAnswer(screen)).See("[log] sound: correctanswerfinal.wav");
            phone.Do("tap Finish").See("== ExperiencePointsQuizResultPage");
            screen = phone.See("label \"your score\"");
            // Two right answers give a score of 20.
            Assert.Matches("label \"your score\"\\s+label \"20\"", screen);
            phone.Do("tap Back").See("label \"Your entry is confirmed\"");
            screen = phone.Do("back").See("== DailyDrawPage");
            Assert.Matches("row 1\\s+label \"Slot 1\"\\s+image tick.png", screen);
            // Slot 2 opens at once on the first of its two questions, with no countdown.
            phone.Do("tap Slot 2").See("label \"1/2\"");
        }

        /// <summary>
        /// The pattern takes each label whose text ends in "?", and the last match is the question
        /// shown most recently. Both Last and First throw when nothing matches, which fails the
        /// test.
        /// </summary>
        static string RightAnswer(string screen)
        {
            var question = Regex.Matches(screen, "label \"([^\"]*\\?)\"").Last().Groups[1].Value;
            return Phone.SeededQuestions.First(q => q.GetProperty("Question").GetString() == question).GetProperty("Answer").GetString();
        }
    }
}
