// Stands in for the game's backend: the SignalR hub /gamepoint of the live 1v1 quiz (pool, matches, bot, questions, cards, results).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using LiveQuiz.Common;
using LiveQuiz.Common.Game;
using LiveQuiz.Common.Game.DTO;
using LiveQuiz.Common.Models;
using Microsoft.AspNetCore.SignalR;

namespace DravaNia.Server
{
    /// <summary>A player in the pool or in a game, with what only the server knows.</summary>
    public class LivePlayer
    {
        public Player Player;
        public string Uid;
        public RoomData Room;
        public bool IsBot;
        public bool Ready;
        public bool NoMinusPending;
        public int GoldenQuestion = -1;
        // The answer to the open question, added to Player.LiveAnswers when the question closes.
        public LiveAnswer Pending;
        public double BotAnswerAt;
    }

    public class LiveGame
    {
        public SingleGame Game;
        public RoomData Room;
        public List<LivePlayer> Players;
        public List<QuestionData> Questions;
        public int Index = -1;
        public DateTime QuestionStart;
        public bool Answering;
        public bool Ended;
        public readonly CancellationTokenSource Stop = new CancellationTokenSource();
    }

    public class GameHub : Hub
    {
        readonly Matchmaker matchmaker;

        public GameHub(Matchmaker matchmaker) { this.matchmaker = matchmaker; }

        public Task EnterGame(Player player)
        {
            DropApi.Connections[player.FirebaseUserId ?? ""] = Context;
            return matchmaker.Enter(Context.ConnectionId, player);
        }

        public Task PlayerReady(PlayerWithGameCID player) => matchmaker.Ready(player);

        public void PlayerAnswered(LiveAnswer answer, string gameConnectionId, string uid) => matchmaker.Answered(answer, gameConnectionId, uid);

        public Task UseCard(LifeLineCard card, string playerId, string gameId) => matchmaker.UseCard(Context.ConnectionId, card, playerId, gameId);

        public Task ForfietedGame(Player player, string gameId) => matchmaker.Forfeit(player, gameId);

        public Task ClientReConnected(string connectionId, string uid)
        {
            DropApi.Connections[uid ?? ""] = Context;
            return matchmaker.Reconnected(Context.ConnectionId, uid);
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            matchmaker.Left(Context.ConnectionId);
            return base.OnDisconnectedAsync(exception);
        }
    }

    public class Matchmaker
    {
        readonly IHubContext<GameHub> hub;
        readonly List<LivePlayer> pool = new List<LivePlayer>();
        readonly Dictionary<string, LiveGame> games = new Dictionary<string, LiveGame>();

        public Matchmaker(IHubContext<GameHub> hub) { this.hub = hub; }

        static LiveSettings Live => Store.Settings.Live;

        IClientProxy Group(LiveGame g) => hub.Clients.Group(g.Game.ConnectionId);

        /// <summary>A copy of the game as it stands, made under the lock so sending never meets a change.</summary>
        static SingleGame Snapshot(LiveGame g) => JsonSerializer.Deserialize<SingleGame>(JsonSerializer.Serialize(g.Game));

        LiveGame GameOf(string gameId) => gameId != null && games.TryGetValue(gameId, out var g) ? g : games.Values.FirstOrDefault(x => x.Game.ConnectionId == gameId);

        public async Task Enter(string connectionId, Player player)
        {
            string refused;
            lock (Store.Gate)
            {
                refused = TakeEntry(connectionId, player);
            }
            await hub.Clients.Client(connectionId).SendAsync(refused == null ? "EnteredPool" : "NotEnteredPool", player);
            if (refused != null)
                Console.WriteLine($"[hub] {player.FirebaseUserId} not entered: {refused}");
            Pair();
        }

        /// <summary>Checks the token, the room (by Type and Value when no RoomId comes, as from the older list), today's chances and the balance, then takes the entry fee; null when entered.</summary>
        string TakeEntry(string connectionId, Player player)
        {
            var caller = Caller.FromToken(player.Token);
            if (caller == null || caller.Uid != player.FirebaseUserId)
                return "bad token";
            var user = Store.Find(caller.Uid);
            var room = player.RoomId != null ? Store.Room(player.RoomId)
                : Store.Data.LiveQuizzes.SelectMany(q => q.Rooms).FirstOrDefault(r => r.Type == player.CoinType && r.Value == player.CoinCount);
            if (user == null || !user.Registered || room == null)
                return "unknown user or room";
            user.Roll(DateTime.Now);
            if (user.RoomEntries.GetValueOrDefault(room.RoomId) >= room.DailyChances)
                return "no chances left today";
            if (pool.Any(p => p.Uid == user.Uid) || games.Values.Any(g => !g.Ended && g.Players.Any(p => p.Uid == user.Uid)))
                return "already playing";
            if (user.Balance(room.Type) < room.Value)
                return "balance short";
            user.Add(room.Type, -room.Value);
            user.RoomEntries[room.RoomId] = user.RoomEntries.GetValueOrDefault(room.RoomId) + 1;
            player.CoinType = room.Type;
            player.CoinCount = room.Value;
            player.MatchableRoomId = room.MatchableRoomId;
            player.MatchWithBot = room.MatchWithBot;
            player.BotWinProbability = room.BotWinProbability;
            player.MinimumWaitingTimeForBot = room.MinimumWaitingTimeForBot;
            player.ConnectionId = connectionId;
            player.JoinedTime = DateTime.Now;
            pool.Add(new LivePlayer { Player = player, Uid = user.Uid, Room = room });
            return null;
        }

        /// <summary>Gives back a pooled player's entry (no match, or left before one).</summary>
        static void Refund(LivePlayer p)
        {
            var user = Store.Find(p.Uid);
            user.Add(p.Room.Type, p.Room.Value);
            user.RoomEntries[p.Room.RoomId] = Math.Max(0, user.RoomEntries.GetValueOrDefault(p.Room.RoomId) - 1);
        }

        public void Start()
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    await Task.Delay(100);
                    try { Pair(); } catch (Exception e) { Console.WriteLine("[hub] " + e); }
                }
            });
        }

        /// <summary>Pairs two players of one matchable room; gives a bot to one who waited long enough; ends the wait of one who waited too long.</summary>
        void Pair()
        {
            var made = new List<LiveGame>();
            var notFound = new List<string>();
            lock (Store.Gate)
            {
                foreach (var group in pool.GroupBy(p => p.Room.MatchableRoomId).ToList())
                {
                    var waiting = group.OrderBy(p => p.Player.JoinedTime).ToList();
                    while (waiting.Count >= 2)
                    {
                        made.Add(NewGame(waiting[0], waiting[1]));
                        waiting.RemoveRange(0, 2);
                    }
                }
                foreach (var p in pool.ToList())
                {
                    double waited = (DateTime.Now - p.Player.JoinedTime).TotalSeconds;
                    if (p.Room.MatchWithBot && waited >= p.Room.MinimumWaitingTimeForBot)
                        made.Add(NewGame(p, Bot(p)));
                    else if (waited >= Live.MatchTimeoutSeconds)
                    {
                        pool.Remove(p);
                        Refund(p);
                        notFound.Add(p.Player.ConnectionId);
                    }
                }
            }
            foreach (string id in notFound)
                hub.Clients.Client(id).SendAsync("MatchNotFound");
            foreach (var g in made)
                Task.Run(() => Run(g));
        }

        LivePlayer Bot(LivePlayer against)
        {
            string name = Live.BotNames.Count > 0 ? Live.BotNames[Store.Random.Next(Live.BotNames.Count)] : "Bot";
            var bot = new Player
            {
                Name = name,
                FirebaseUserId = Store.NewId("bot-"),
                IsBot = true,
                CoinType = against.Room.Type,
                CoinCount = against.Room.Value,
                RoomId = against.Room.RoomId,
                MatchableRoomId = against.Room.MatchableRoomId,
                BotWinProbability = against.Room.BotWinProbability,
                JoinedTime = DateTime.Now,
                ImageUrl = "",
                CardDetails = new UserCardDetail()
            };
            return new LivePlayer { Player = bot, Uid = bot.FirebaseUserId, Room = against.Room, IsBot = true };
        }

        static UserCardDetail CardsOf(string uid)
        {
            var user = Store.Find(uid);
            return new UserCardDetail
            {
                Cards = Store.Data.Cards.OrderBy(k => k.Priority).Select(k => new LifeLineCard
                {
                    DocId = k.DocId,
                    Name = k.Name,
                    Description = k.Description,
                    Image = k.Image,
                    Colour = k.Colour,
                    MaximumAllowed = k.MaximumAllowed,
                    WaitingTime = k.WaitingTime,
                    Priority = k.Priority,
                    Duration = k.WaitingTime,
                    Limit = true,
                    Count = user.Cards.GetValueOrDefault(k.DocId)
                }).ToList(),
                MaxUsableCount = Live.MaxCardsPerGame
            };
        }

        LiveGame NewGame(LivePlayer a, LivePlayer b)
        {
            pool.Remove(a);
            pool.Remove(b);
            string id = Guid.NewGuid().ToString("N");
            foreach (var p in new[] { a, b }.Where(p => !p.IsBot))
            {
                // The game's copy of a human: no token (the other side sees it), the user's lifeline cards.
                var copy = new Player(p.Player) { Token = null, IsPlaying = true, PlayersCount = 2, CardDetails = CardsOf(p.Uid) };
                copy.MatchWithBot = p.Player.MatchWithBot;
                p.Player = copy;
            }
            b.Player.IsPlaying = true;
            var g = new LiveGame
            {
                Room = a.Room,
                Players = new List<LivePlayer> { a, b },
                Questions = Store.Data.Questions.OrderBy(q => Store.Random.Next()).Take(Live.Questions).ToList(),
                Game = new SingleGame(new ObservableCollection<Player> { a.Player, b.Player }) { GameId = id, ConnectionId = "game-" + id, PlayersCount = 2 }
            };
            games[id] = g;
            return g;
        }

        async Task Delay(LiveGame g, double ticks) => await Task.Delay(TimeSpan.FromMilliseconds(Live.TickMilliseconds * ticks), g.Stop.Token);

        /// <summary>Sends the seconds and keeps them in the game, so a resumed game shows the timer as it stands.</summary>
        async Task Seconds(LiveGame g, int t)
        {
            lock (Store.Gate)
            {
                g.Game.TotalSeconds = t;
                g.Game.DisplaySeconds = t <= 15 ? 15 - t : 21 - t;
            }
            await Group(g).SendAsync("UpdateSecondsClient", t);
        }

        async Task Run(LiveGame g)
        {
            try
            {
                SingleGame snapshot;
                List<PlayerWithGameCID> bots;
                lock (Store.Gate)
                {
                    snapshot = Snapshot(g);
                    bots = g.Players.Where(p => p.IsBot).Select(p => { p.Ready = true; p.Player.Ready = true; return WithGame(p, g); }).ToList();
                }
                foreach (var p in g.Players.Where(p => !p.IsBot))
                    await hub.Groups.AddToGroupAsync(p.Player.ConnectionId, g.Game.ConnectionId);
                Console.WriteLine($"[hub] match {g.Game.GameId}: {string.Join(" vs ", g.Players.Select(p => p.Player.Name))}");
                await Group(g).SendAsync("MatchMade", snapshot);
                foreach (var bot in bots)
                    await Group(g).SendAsync("PlayerReady", bot);

                // The countdown shows CountdownSeconds..0 (the client shows 15 - t).
                for (int t = 15 - Live.CountdownSeconds; t <= 15; t++)
                {
                    await Seconds(g, t);
                    await Delay(g, 1);
                }
                var readyBy = DateTime.Now.AddSeconds(Live.ReadyTimeoutSeconds);
                while (DateTime.Now < readyBy && g.Players.Any(p => !p.Ready))
                    await Task.Delay(100, g.Stop.Token);
                await Group(g).SendAsync("AllPlayerReady");

                for (int i = 0; i < g.Questions.Count; i++)
                {
                    await Group(g).SendAsync("UpdateLoading", true);
                    await Delay(g, 1);
                    Question shown;
                    lock (Store.Gate)
                    {
                        var q = g.Questions[i];
                        shown = new Question { QuestionText = q.Question, Options = q.Options.ToList() };
                        g.Game.CurrentQuestion = shown;
                        g.Index = i;
                        g.QuestionStart = DateTime.Now;
                        g.Answering = true;
                        foreach (var p in g.Players)
                        {
                            p.Pending = null;
                            p.BotAnswerAt = 1 + Store.Random.NextDouble() * 12;
                        }
                    }
                    // The answer stays on the server until the question closes.
                    await Group(g).SendAsync("UpdateQuestion", new Question { QuestionText = shown.QuestionText, Options = shown.Options });
                    for (int t = 0; t < 15; t++)
                    {
                        await Seconds(g, t);
                        await Delay(g, 1);
                        lock (Store.Gate)
                        {
                            foreach (var bot in g.Players.Where(p => p.IsBot && p.Pending == null && p.BotAnswerAt <= t + 1))
                                bot.Pending = BotAnswer(g, bot);
                        }
                    }
                    lock (Store.Gate)
                    {
                        CloseQuestion(g);
                        snapshot = Snapshot(g);
                    }
                    await Seconds(g, 15);
                    await Group(g).SendAsync("ShowCurrentAnswer", g.Questions[i].Answer);
                    await Group(g).SendAsync("ScoreUpdate", snapshot);
                    for (int t = 16; t <= 20; t++)
                    {
                        await Delay(g, 1);
                        await Seconds(g, t);
                    }
                }
                await Finish(g, null);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Console.WriteLine("[hub] game " + g.Game.GameId + ": " + e);
                lock (Store.Gate)
                    g.Ended = true;
            }
        }

        static PlayerWithGameCID WithGame(LivePlayer p, LiveGame g) =>
            new PlayerWithGameCID(p.Player) { GameConnectionID = g.Game.ConnectionId, GameId = g.Game.GameId, Ready = true };

        static TimeSpan TimeLeft(LiveGame g) =>
            TimeSpan.FromSeconds(Math.Max(0, 15 - (DateTime.Now - g.QuestionStart).TotalMilliseconds / Live.TickMilliseconds));

        static LiveAnswer BotAnswer(LiveGame g, LivePlayer bot)
        {
            var q = g.Questions[g.Index];
            bool right = Store.Random.NextDouble() < bot.Room.BotWinProbability;
            var wrong = q.Options.Where(o => o != q.Answer).ToList();
            string choice = right || wrong.Count == 0 ? q.Answer : wrong[Store.Random.Next(wrong.Count)];
            return new LiveAnswer { Question = g.Game.CurrentQuestion, ChoosenAnswer = choice, IsCorrect = choice == q.Answer, TimeLeft = TimeLeft(g), AnsweredTime = DateTime.Now };
        }

        /// <summary>Adds each player's answer (or a skip) to their list and scores them.</summary>
        static void CloseQuestion(LiveGame g)
        {
            g.Answering = false;
            g.Game.CurrentQuestion.Answer = g.Questions[g.Index].Answer;
            foreach (var p in g.Players)
            {
                p.Player.LiveAnswers.Add(p.Pending ?? new LiveAnswer { Question = g.Game.CurrentQuestion, ChoosenAnswer = "", Skipped = true, AnsweredTime = DateTime.Now });
                p.Pending = null;
                p.Player.CalculateScore();
            }
        }

        public void Answered(LiveAnswer answer, string gameConnectionId, string uid)
        {
            lock (Store.Gate)
            {
                var g = GameOf(gameConnectionId);
                var p = g?.Players.FirstOrDefault(x => x.Uid == uid && !x.IsBot);
                if (g == null || p == null || !g.Answering || p.Pending != null || answer == null)
                    return;
                var q = g.Questions[g.Index];
                var la = new LiveAnswer
                {
                    Question = g.Game.CurrentQuestion,
                    ChoosenAnswer = answer.ChoosenAnswer ?? "",
                    Skipped = answer.Skipped,
                    IsGolden = answer.IsGolden && p.GoldenQuestion == g.Index,
                    TimeLeft = TimeLeft(g),
                    AnsweredTime = DateTime.Now
                };
                la.IsCorrect = !la.Skipped && la.ChoosenAnswer == q.Answer;
                if (!la.IsCorrect && la.ChoosenAnswer != "" && p.NoMinusPending)
                {
                    la.NoMinus = true;
                    p.NoMinusPending = false;
                }
                p.Pending = la;
            }
        }

        public async Task Ready(PlayerWithGameCID player)
        {
            LiveGame g;
            PlayerWithGameCID echo;
            lock (Store.Gate)
            {
                g = GameOf(player?.GameId) ?? GameOf(player?.GameConnectionID);
                var p = g?.Players.FirstOrDefault(x => x.Uid == player.FirebaseUserId);
                if (p == null)
                    return;
                p.Ready = true;
                p.Player.Ready = true;
                echo = WithGame(p, g);
            }
            await Group(g).SendAsync("PlayerReady", echo);
        }

        public async Task UseCard(string connectionId, LifeLineCard card, string playerId, string gameId)
        {
            var caller = hub.Clients.Client(connectionId);
            LiveGame g;
            string effect;
            object[] args;
            lock (Store.Gate)
            {
                g = GameOf(gameId);
                var p = g?.Players.FirstOrDefault(x => x.Uid == playerId && !x.IsBot);
                var details = p?.Player.CardDetails;
                if (details != null && details.MaxUsableCount <= 0)
                {
                    caller.SendAsync("MaxCardsUsageReached", playerId);
                    return;
                }
                var held = details?.Cards.FirstOrDefault(c => c.DocId == card?.DocId);
                var kind = Store.Data.Cards.FirstOrDefault(c => c.DocId == card?.DocId)?.Kind;
                if (held == null || held.Count <= 0 || !g.Answering || p.Pending != null || kind == null)
                {
                    caller.SendAsync("CardNotUsed", card, playerId);
                    return;
                }
                held.Count--;
                details.MaxUsableCount--;
                details.UsedCount++;
                var user = Store.Find(p.Uid);
                user.Cards[held.DocId] = Math.Max(0, user.Cards.GetValueOrDefault(held.DocId) - 1);
                var q = g.Questions[g.Index];
                switch (kind)
                {
                    case "FiftyFifty":
                        effect = "UseFiftyFiftyCard";
                        args = new object[] { q.Options.Where(o => o != q.Answer).OrderBy(o => Store.Random.Next()).Take(2).ToList(), playerId };
                        break;
                    case "Golden":
                        p.GoldenQuestion = g.Index;
                        effect = "UseGoldenCard";
                        args = new object[] { q.Answer, playerId };
                        break;
                    default:
                        p.NoMinusPending = true;
                        effect = "UseNoMinusCard";
                        args = new object[] { playerId };
                        break;
                }
            }
            await caller.SendAsync("CardUsed", card, playerId);
            await Group(g).SendCoreAsync(effect, args);
        }

        public async Task Forfeit(Player player, string gameId)
        {
            LiveGame g;
            LivePlayer p;
            lock (Store.Gate)
            {
                g = GameOf(gameId);
                p = g?.Players.FirstOrDefault(x => x.Uid == player?.FirebaseUserId && !x.IsBot);
                if (p == null || g.Ended)
                    return;
                p.Player.Forfieted = true;
            }
            await Finish(g, p);
        }

        /// <summary>Ends a game: the other side wins a forfeit, else the higher score; the winner gets the room's win, a tie gets the entries back.</summary>
        async Task Finish(LiveGame g, LivePlayer forfeiter)
        {
            SingleGame snapshot;
            lock (Store.Gate)
            {
                if (g.Ended)
                    return;
                g.Ended = true;
                g.Answering = false;
                foreach (var p in g.Players)
                {
                    p.Player.CalculateScore();
                    p.Player.IsPlaying = false;
                }
                LivePlayer winner = forfeiter != null ? g.Players.First(p => p != forfeiter)
                    : g.Players[0].Player.Score > g.Players[1].Player.Score ? g.Players[0]
                    : g.Players[1].Player.Score > g.Players[0].Player.Score ? g.Players[1] : null;
                var room = g.Room;
                var byUser = new Dictionary<string, JsonObject>();
                foreach (var p in g.Players.Where(p => !p.IsBot))
                {
                    var user = Store.Find(p.Uid);
                    if (winner == p)
                        user.Add(room.WinType, room.WinValue);
                    else if (winner == null)
                        user.Add(room.Type, room.Value);
                    byUser[p.Uid] = Result(g, p, winner);
                    Store.LastGameOf[p.Uid] = g.Game.GameId;
                }
                Store.Results[g.Game.GameId] = byUser;
                GameEndCounter.GamesEnded++;
                snapshot = Snapshot(g);
                Console.WriteLine($"[hub] end {g.Game.GameId}: " + string.Join(", ", g.Players.Select(p => $"{p.Player.Name} {p.Player.Score:0.###}")) + (winner == null ? ", tie" : ", won by " + winner.Player.Name));
            }
            g.Stop.Cancel();
            await Group(g).SendAsync("EndGame", snapshot);
        }

        /// <summary>MultiplayerResult as one player reads it, with a PlayerInfo row per player.</summary>
        static JsonObject Result(LiveGame g, LivePlayer me, LivePlayer winner)
        {
            var room = g.Room;
            bool won = winner == me, tie = winner == null;
            var rows = new JsonArray();
            foreach (var p in g.Players)
            {
                var row = JsonSerializer.SerializeToNode(p.Player, Api.Out).AsObject();
                row.Remove("LiveAnswers");
                row.Remove("Token");
                row["WinValue"] = (p == winner ? room.WinValue : tie ? room.Value : 0).ToString();
                row["WinType"] = p == winner ? room.WinType : room.Type;
                rows.Add(row);
            }
            var other = g.Players.First(p => p != me);
            return new JsonObject
            {
                ["Type"] = won ? room.WinType : room.Type,
                ["Value"] = (won ? room.WinValue : tie ? room.Value : 0).ToString(),
                ["Message"] = won ? (other.Player.Forfieted ? other.Player.Name + " left the match. You win!" : "You win!")
                    : tie ? "It's a tie. Your entry is returned." : me.Player.Forfieted ? "You left the match." : "Better luck next time!",
                ["Loser"] = !won && !tie,
                ["GetGoldenCard"] = won && Store.Settings.GoldenCardForWinner,
                ["Players"] = rows
            };
        }

        public async Task Reconnected(string connectionId, string uid)
        {
            SingleGame snapshot = null;
            string group = null;
            lock (Store.Gate)
            {
                var g = games.Values.FirstOrDefault(x => !x.Ended && x.Players.Any(p => p.Uid == uid && !p.IsBot));
                if (g != null)
                {
                    g.Players.First(p => p.Uid == uid).Player.ConnectionId = connectionId;
                    snapshot = Snapshot(g);
                    group = g.Game.ConnectionId;
                }
                var pooled = pool.FirstOrDefault(p => p.Uid == uid);
                if (pooled != null)
                    pooled.Player.ConnectionId = connectionId;
            }
            if (snapshot == null)
                return;
            await hub.Groups.AddToGroupAsync(connectionId, group);
            await hub.Clients.Client(connectionId).SendAsync("GameResumed", snapshot);
        }

        /// <summary>A connection that closes while waiting in the pool leaves it and gets its entry back.</summary>
        public void Left(string connectionId)
        {
            lock (Store.Gate)
            {
                foreach (var p in pool.Where(p => p.Player.ConnectionId == connectionId).ToList())
                {
                    pool.Remove(p);
                    Refund(p);
                }
            }
        }
    }
}
