/*
 * Holds one quiz participant's identity, room, wager, bot-matching settings and answer history,
 * and turns that history into a score and response times. The class is an MVVM Toolkit observable
 * object: fields marked ObservableProperty become generated properties that raise change
 * notifications, while the plain auto-properties do not. A player is built either from explicit
 * values or by copying another player, and the copy starts with an empty answer list and not
 * ready. CalculateScore reads LiveAnswers and overwrites Score, ResponseTime and
 * AverageResponseTime each time it runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using LiveQuiz.Common.Game;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace LiveQuiz.Common.Models
{
    [ObservableObject]
    public partial class Player
    {
        [ObservableProperty]
        private string name;

        

        public bool MatchWithBot { get; set; } = false;
        public bool IsBot { get; set; }
        public int MinimumWaitingTimeForBot { get; set; }

        public double BotWinProbability { get; set; } = 1;

        /// <summary>
        /// Holds DateTime.MaxValue until assigned.
        /// </summary>
        public DateTime BotMatchTime { get; set; } = DateTime.MaxValue;

        public int PlayersCount { get; set; } = 2;
        public int CoinCount { get; set; } = 10;
        public string CoinType { get; set; } = "Diamond";


        /// <summary>
        /// Copies identity, room, wager, score, progress and bot settings, but starts with a fresh
        /// empty answer list and Ready false. PlayersCount, IsBot, IsPlaying, CardDetails and the
        /// timing fields are not copied, so PlayersCount returns to its default of 2.
        /// </summary>
        public Player(Player player)
        {
            LiveAnswers = new List<LiveAnswer>();
            Ready = false;
            Name = player.Name;
            FirebaseUserId = player.FirebaseUserId;
            
            ConnectionId = player.ConnectionId;
            Score = player.Score;
            JoinedTime = player.JoinedTime;
            CurrentQuestionIndex = player.CurrentQuestionIndex;
            CoinCount = player.CoinCount;
            CoinType = player.CoinType;
            Token = player.Token;
            Forfieted = player.Forfieted;
            ImageUrl = player.ImageUrl;
            RoomId = player.RoomId;
            MatchableRoomId = player.MatchableRoomId;
            BotMatchTime = player.BotMatchTime;
            MinimumWaitingTimeForBot = player.MinimumWaitingTimeForBot;
            BotWinProbability = player.BotWinProbability;
            MatchWithBot = player.MatchWithBot;
        }
        public string Token { get; set; }
        public string RoomId { get; set; }
        public string MatchableRoomId { get; set; }

        public bool IsPlaying { get; set; }
        public string FirebaseUserId { get; set; }

        public string ConnectionId { get; set; }
        public UserCardDetail CardDetails { get; set; }

        public bool Forfieted { get; set; }
        public DateTime JoinedTime { get; set; }

        public List<LiveAnswer> LiveAnswers { get; set; }


      

        /// <summary>
        /// Creates the answer list so that CalculateScore has a list to iterate.
        /// </summary>
        public Player()
        {
            LiveAnswers = new List<LiveAnswer>();
        }

        public Player(string firebaseUserId, string name, int coinCount, string coinType, string token, string imageUrl, string roomId, string matchableRoomId, double botWinProbability, bool matchWithBot, int botWaitTime, int playersCount = 2)
        {
            MatchWithBot = matchWithBot;
            BotWinProbability = botWinProbability;
            MinimumWaitingTimeForBot= botWaitTime;
            Token = token;
            FirebaseUserId = firebaseUserId;
            Name = name;
            PlayersCount = playersCount;
            CoinCount = coinCount;
            ImageUrl = imageUrl;
            CoinType = coinType;
            RoomId= roomId;
            MatchableRoomId= matchableRoomId;
           
        }
        
       
        public int CurrentQuestionIndex { get; set; }
        



        /// <summary>
        /// Recomputes everything from scratch on each call. Each correct answer earns 10; a
        /// non-golden correct answer also earns a bonus from TimeLeft, so 7.250 s left gives 10 +
        /// 7/100 + 250/10000 = 10.095. A wrong answer costs 5 only when a choice was made and
        /// NoMinus is false, so an empty choice scores 0.
        /// </summary>
        public void CalculateScore()
        {
            try
            {
            int TotalAsked = LiveAnswers.Count;
            Score = 0;
            AverageResponseTime = TimeSpan.FromSeconds(0);
            foreach (LiveAnswer answer in LiveAnswers)
            {
               
                // A skipped answer is removed from the divisor and adds no time, but it still
                // updates ResponseTime below.
                if (answer.Skipped)
                {
                    TotalAsked--;
                    
                }
                else if (answer.IsCorrect)
                {
                        if (answer.IsGolden)
                        {
                            Score += 10;
                        }
                        else
                        {
                            Score += 10 + ((double)answer.TimeLeft.Seconds / 100) + ((double)answer.TimeLeft.Milliseconds / 10000);
                        }
                }
                else if(answer.ChoosenAnswer != "" && !answer.NoMinus)
                {
                 
                    Score -= 5;
                }

                if (!answer.Skipped)
                {
                    // Sums the time left rather than the time taken, so the average is of
                    // remaining time.
                    AverageResponseTime += answer.TimeLeft;
                }
                    // Overwritten on every pass, so it ends as the last answer's TimeLeft.
                    ResponseTime = answer.TimeLeft;

                
            }
            // With no answers, or only skipped ones, the divisor is zero and the division throws;
            // the catch keeps the score already summed and an average of zero.
            AverageResponseTime /= TotalAsked;
          }catch (Exception ex)
                {
                Console.WriteLine("Error at CalulateScore" + ex.Message);
                }
            
        }

        [ObservableProperty] private string imageUrl;

        [ObservableProperty] 
        private bool ready;

        [ObservableProperty] 
        private double score;

        [ObservableProperty] 
        private TimeSpan responseTime;

        [ObservableProperty] 
        private TimeSpan averageResponseTime;

        [ObservableProperty] 
        private int secondsLeft;
    }
}
