/*
 * Checks Player.CalculateScore on hand-built answer lists. A right answer scores 10 plus a bonus
 * from the time left, for example a hundredth per whole second. A golden answer scores a flat 10,
 * a wrong one -5 unless NoMinus, and a skipped one nothing. The trailing 6 in each Assert.Equal
 * compares to six decimal places.
 */
using System;
using System.Collections.Generic;
using LiveQuiz.Common.Game;
using LiveQuiz.Common.Models;
using Xunit;

namespace DravaNia.Tests
{
    public class ScoreTests
    {
        /// <summary>
        /// Builds one answer with the time left given in seconds, defaulting to 0, and every flag
        /// off unless named.
        /// </summary>
        static LiveAnswer Answer(string chosen, bool correct, double secondsLeft = 0, bool golden = false, bool noMinus = false, bool skipped = false) =>
            new LiveAnswer { ChoosenAnswer = chosen, IsCorrect = correct, TimeLeft = TimeSpan.FromSeconds(secondsLeft), IsGolden = golden, NoMinus = noMinus, Skipped = skipped };

        static Player Scored(params LiveAnswer[] answers)
        {
            var player = new Player { LiveAnswers = new List<LiveAnswer>(answers) };
            player.CalculateScore();
            return player;
        }

        [Fact]
        public void CorrectAnswerScoresTenPlusTheTimeLeft()
        {
            Assert.Equal(10.095, Scored(Answer("A", true, 7.25)).Score, 6);
        }

        [Fact]
        public void GoldenAnswerScoresAFlatTen()
        {
            // The golden flag ignores the 9.5 seconds left.
            Assert.Equal(10, Scored(Answer("A", true, 9.5, golden: true)).Score, 6);
        }

        [Fact]
        public void WrongAnswerCostsFiveUnlessNoMinus()
        {
            // A wrong answer costs 5 whatever the time left.
            Assert.Equal(-5, Scored(Answer("B", false, 3)).Score, 6);
            Assert.Equal(0, Scored(Answer("B", false, 3, noMinus: true)).Score, 6);
        }

        [Fact]
        public void SkippedAnswerScoresNothingAndLeavesTheAverage()
        {
            var player = Scored(Answer("A", true, 4), Answer("", false, 0, skipped: true), Answer("A", true, 8));
            // 10 + 4/100 plus 10 + 8/100 gives 20.12. The skipped answer adds nothing and stays
            // out of the average, (4 + 8) / 2 = 6 seconds.
            Assert.Equal(20.12, player.Score, 6);
            Assert.Equal(TimeSpan.FromSeconds(6), player.AverageResponseTime);
        }

        [Fact]
        public void ScoringTwiceDoesNotDoubleCount()
        {
            var player = Scored(Answer("A", true, 5));
            // A second call recomputes from the answers rather than adding to the old score, so it
            // stays 10 + 5/100 = 10.05.
            player.CalculateScore();
            Assert.Equal(10.05, player.Score, 6);
        }
    }
}
