/*
 * Connects a quiz player to a SignalR game hub, turns the hub's messages into updates of a shared
 * SingleGame and CurrentPlayer, and re-raises them as plain .NET events for the UI. Construction
 * registers one handler per server message and then starts entering the matchmaking pool without
 * awaiting it. Server messages arrive in this order: MatchMade or GameResumed, then readiness,
 * questions, timer ticks, answers, scores and card results, and last EndGame. Outgoing calls
 * (answers, readiness, card use, forfeit) read Game and CurrentPlayer, so a match must have been
 * made before they are used. EndGame unsubscribes all listeners and disposes the connection, so an
 * instance serves a single match.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using LiveQuiz.Common.Game.CutomEventArgs;
using LiveQuiz.Common.Game.DTO;
using LiveQuiz.Common.Models;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace LiveQuiz.Common.Game
{
    /// <summary>
    /// Most handlers assume Game is already set by MatchMade or MatchResumed, because they read or
    /// write its members directly.
    /// </summary>
    public class GameHubClient : ICardsLogicClient
    {
        /// <summary>
        /// One connection per instance; EndGame stops and disposes it, and nothing in this class
        /// builds a new one.
        /// </summary>
        private HubConnection hubConnection;

        /// <summary>
        /// Hub URL used by the one-argument constructor; the two-argument constructor takes its URL
        /// from the caller instead.
        /// </summary>
        private string connectionstring = "http://203.0.113.10:5001/gamepoint";

        /// <summary>
        /// Current Values
        /// </summary>
        public Player CurrentPlayer { get; set; }
        /// <summary>
        /// Replaced wholesale by MatchMade and MatchResumed and then edited in place by the
        /// question, timer, score and readiness handlers.
        /// </summary>
        public SingleGame Game { get; set; }
        /// <summary>
        /// Set by Connect from the hub connection; it is null until a start succeeds.
        /// </summary>
        public string ConnectionId { get; private set; }

        Random random;

        /// <summary>
        /// Game Is Request to Start
        /// </summary>
        public event EventHandler EnteredPoolEvent;

        /// <summary>
        /// Most of these are raised with null or EventArgs.Empty as their arguments, so subscribers
        /// must read Game or CurrentPlayer for the data; the card events and MatchEndEvent carry
        /// their own EventArgs types.
        /// </summary>
        public event EventHandler MatchMadeEvent, MatchEndEvent, AllPlayerReadyEvent, CurrentAnswerUpdated, QuestionUpdated,
            MatchNotFoundEvent, MatchResumedEvent,
            DisconnectedEvent, ConnectedEvent, NotEnteredPoolEvent, GoldenCardUsedEvent, FiftyFiftyCardUsedEvent, NoMinusCardUsedEvent,
            CardNotUsedEvent, CardUsedEvent, MaxcardsUsedEvent, OppossitePlayerUsedCardEvent;

        /// <summary>
        /// Only UseNoMinusCard sets this, and only when the current player played the card; nothing
        /// in this class sets it back to false.
        /// </summary>
        public bool IsNoMinusEnabled { get; set; } = false;

        /// <summary>
        /// Builds the connection to the default hub URL, wires every server message to a private
        /// handler, and begins EnterPool in the background.
        /// </summary>
        public GameHubClient(Player player)
        {
            random = new Random();
            CurrentPlayer = player;
            hubConnection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(connectionstring)
                .Build();

            // Reconnecting and Closed share one handler, so DisconnectedEvent fires both when a
            // reconnect attempt starts and when the connection closes for good.
            hubConnection.Reconnected += HubConnection_Reconnected;
            hubConnection.Closed += HubConnection_Closed;
            hubConnection.Reconnecting += HubConnection_Closed;
            // A two-second keep-alive makes the server aware of a lost client sooner than the
            // SignalR default would.
            hubConnection.KeepAliveInterval = TimeSpan.FromSeconds(2);

            // The string given to On must match the method name the server sends; nameof keeps the
            // two aligned only while the local method is named like the server message.
            hubConnection.On<SingleGame>(nameof(MatchMade), async (game) =>
            {
                MatchMade(game);
            });

            // The server sends this message as "GameResumed", so a literal name is used here in
            // place of nameof.
            hubConnection.On<SingleGame>("GameResumed", async (game) =>
            {
                MatchResumed(game);
            });

            hubConnection.On<SingleGame>(nameof(EndGame), async (game) =>
            {
                EndGame(game);
            });

            hubConnection.On<SingleGame>(nameof(ScoreUpdate), async (game) =>
            {
                ScoreUpdate(game);
            });

            // "PlayerReady" is both the incoming message and the outgoing method IamReady invokes;
            // incoming, it marks one opponent ready in Game.Players.
            hubConnection.On<PlayerWithGameCID>("PlayerReady", async (c) =>
            {
                UpdateIsPlayerReady(c);
            });

            // EnteredPool is the only handler awaited here; the others are called synchronously
            // inside the lambda.
            hubConnection.On<Player>(nameof(EnteredPool), async (e) =>
            {
                await EnteredPool(e);
            });
            hubConnection.On<Player>(nameof(NotEnteredPool), (p) =>
           {
               NotEnteredPool(p);
           });

            hubConnection.On<Question>(nameof(UpdateQuestion), async (question) =>
            {
                UpdateQuestion(question);
            });

            hubConnection.On<int>(nameof(UpdateSecondsClient), async (seconds) =>
             {
                 UpdateSecondsClient(seconds);
             });

            hubConnection.On<bool>(nameof(UpdateLoading), (loading) =>
             {
                 UpdateLoading(loading);
             });

            hubConnection.On(nameof(AllPlayerReady), () =>
             {
                 AllPlayerReady();
             });

            hubConnection.On<string>(nameof(ShowCurrentAnswer), (answer) =>
            {
                ShowCurrentAnswer(answer);
            });

            hubConnection.On(nameof(MatchNotFound), () =>
            {
                MatchNotFound();
            });

            hubConnection.On<LifeLineCard, string>(nameof(CardUsed), (card, id) =>
             {
                 CardUsed(card, id);
             });

            hubConnection.On<LifeLineCard, string>(nameof(CardNotUsed), (card, id) =>
            {
                CardNotUsed(card, id);
            });

            hubConnection.On<string>(nameof(MaxCardsUsageReached), (id) =>
             {
                 MaxCardsUsageReached(id);
             });

            hubConnection.On<List<string>, string>(nameof(UseFiftyFiftyCard), (wrongAnswers, id) =>
             {
                 UseFiftyFiftyCard(wrongAnswers, id);
             });

            hubConnection.On<string, string>(nameof(UseGoldenCard), (answer, id) =>
             {
                 UseGoldenCard(answer, id);
             });

            hubConnection.On<string>(nameof(UseNoMinusCard), (id) =>
             {
                 UseNoMinusCard(id);
             });

            // A pool that can't be entered is told to the caller.
            EnterPool().ContinueWith(t => NotEnteredPool(CurrentPlayer), TaskContinuationOptions.OnlyOnFaulted);
        }


        /// <summary>
        /// Same wiring as the one-argument constructor, but connects to the caller-supplied URL;
        /// any change to the handler list must be made in both constructors.
        /// </summary>
        public GameHubClient(Player player, string constring)
        {
            random = new Random();
            CurrentPlayer = player;
            hubConnection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(constring)
                .Build();

            hubConnection.Reconnected += HubConnection_Reconnected;
            hubConnection.Closed += HubConnection_Closed;
            hubConnection.Reconnecting += HubConnection_Closed;
            hubConnection.KeepAliveInterval = TimeSpan.FromSeconds(2);

            hubConnection.On<SingleGame>(nameof(MatchMade), async (game) =>
            {
                MatchMade(game);
            });

            hubConnection.On<SingleGame>("GameResumed", async (game) =>
            {
                MatchResumed(game);
            });

            hubConnection.On<SingleGame>(nameof(EndGame), async (game) =>
            {
                EndGame(game);
            });

            hubConnection.On<SingleGame>(nameof(ScoreUpdate), async (game) =>
            {
                ScoreUpdate(game);
            });

            hubConnection.On<PlayerWithGameCID>("PlayerReady", async (c) =>
            {
                UpdateIsPlayerReady(c);
            });

            hubConnection.On<Player>(nameof(EnteredPool), async (e) =>
            {
                await EnteredPool(e);
            });
            hubConnection.On<Player>(nameof(NotEnteredPool), (p) =>
            {
                NotEnteredPool(p);
            });

            hubConnection.On<Question>(nameof(UpdateQuestion), async (question) =>
            {
                UpdateQuestion(question);
            });

            hubConnection.On<int>(nameof(UpdateSecondsClient), async (seconds) =>
            {
                UpdateSecondsClient(seconds);
            });

            hubConnection.On<bool>(nameof(UpdateLoading), (loading) =>
            {
                UpdateLoading(loading);
            });

            hubConnection.On(nameof(AllPlayerReady), () =>
            {
                AllPlayerReady();
            });

            hubConnection.On<string>(nameof(ShowCurrentAnswer), (answer) =>
            {
                ShowCurrentAnswer(answer);
            });

            hubConnection.On(nameof(MatchNotFound), () =>
            {
                MatchNotFound();
            });

            hubConnection.On<LifeLineCard, string>(nameof(CardUsed), (card, id) =>
            {
                CardUsed(card, id);
            });

            hubConnection.On<LifeLineCard, string>(nameof(CardNotUsed), (card, id) =>
            {
                CardNotUsed(card, id);
            });

            hubConnection.On<string>(nameof(MaxCardsUsageReached), (id) =>
            {
                MaxCardsUsageReached(id);
            });

            hubConnection.On<List<string>, string>(nameof(UseFiftyFiftyCard), (wrongAnswers, id) =>
            {
                UseFiftyFiftyCard(wrongAnswers, id);
            });

            hubConnection.On<string, string>(nameof(UseGoldenCard), (answer, id) =>
            {
                UseGoldenCard(answer, id);
            });

            hubConnection.On<string>(nameof(UseNoMinusCard), (id) =>
            {
                UseNoMinusCard(id);
            });

            // A pool that can't be entered is told to the caller.
            EnterPool().ContinueWith(t => NotEnteredPool(CurrentPlayer), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// The player argument is not read; subscribers learn of the failure only from the event
        /// itself.
        /// </summary>
        private void NotEnteredPool(Player player)
        {
            NotEnteredPoolEvent?.Invoke(this, null);

        }

        /// <summary>
        /// Lets other code raise DisconnectedEvent with its own sender, outside the connection
        /// callbacks.
        /// </summary>
        public void TriggerDisconnectedEvent(object sender)
        {
            DisconnectedEvent?.Invoke(sender, null);
        }

        private void MatchResumed(SingleGame game)
        {
            this.Game = game;
            // Clearing the subscribers means a later pool failure is not reported once a game has
            // resumed.
            NotEnteredPoolEvent = null;
            MatchResumedEvent?.Invoke(this, null);
        }

        private void MatchNotFound()
        {
            MatchNotFoundEvent?.Invoke(this, null);
            // Passing null runs the full teardown and disposal but skips MatchEndEvent, since
            // there is no game to report.
            EndGame(null);
        }

        /// <summary>
        /// Assumes Game and its CurrentQuestion are set; the answer is written onto the question
        /// before listeners are notified, so they read the new value.
        /// </summary>
        private void ShowCurrentAnswer(string answer)
        {
            Game.CurrentQuestion.Answer = answer;
            CurrentAnswerUpdated?.Invoke(this, null);
        }

        private void ScoreUpdate(SingleGame game)
        {
            // Only the player list is taken from the incoming game; other Game fields keep their
            // local values and no event is raised.
            Game.Players = game.Players;
            foreach (Player player in game.Players)
            {
                Console.WriteLine($"Score Update for {player.Name} : {player.Score}");
            }
        }

        public void UpdateLoading(bool loading)
        {
            Game.IsLoading = loading;
        }

        /// <summary>
        /// Clearing IsLoading here means a new question always ends any loading state set by
        /// UpdateLoading.
        /// </summary>
        private async void UpdateQuestion(Question question)
        {
            Game.CurrentQuestion = question;
            Game.IsLoading = false;
            Console.WriteLine(CurrentPlayer.Name + " Recieved Question:" + question.QuestionText);
            QuestionUpdated?.Invoke(this, null);
        }

        /// <summary>
        /// Marks the local player and every entry in Game.Players as ready before telling
        /// listeners, so they see a consistent state.
        /// </summary>
        private void AllPlayerReady()
        {
            CurrentPlayer.Ready = true;
            foreach (Player player in Game.Players)
            {
                player.Ready = true;
            }
            Console.WriteLine("All PLayer Ready from Client " + CurrentPlayer.Name);
            AllPlayerReadyEvent?.Invoke(this, null);
        }


        /// <summary>
        /// Called when the Client answer it's question
        /// </summary>
        /// <param name="answer"></param>
        public async void AnswerChoosed(string answer, bool isGolden)
        {
            // Game.CurrentQuestion is sent back so the server can match the answer to its
            // question; isGolden is true when it comes from the golden card.
            LiveAnswer liveAnswer = new LiveAnswer()
            {
                Question = Game.CurrentQuestion,
                ChoosenAnswer = answer,
                IsGolden = isGolden
            };

            // Game.ConnectionId names the game's group on the server and FirebaseUserId names the
            // player who answered.
            await hubConnection.InvokeAsync("PlayerAnswered", liveAnswer, Game.ConnectionId, CurrentPlayer.FirebaseUserId);
        }

        public async void AnswerSkipped()
        {
            // A skip is sent as an empty answer with Skipped set, over the same server method as a
            // real answer.
            LiveAnswer liveAnswer = new LiveAnswer()
            {
                Question = Game.CurrentQuestion,
                ChoosenAnswer = "",
                Skipped = true
            };

            await hubConnection.InvokeAsync("PlayerAnswered", liveAnswer, Game.ConnectionId, CurrentPlayer.FirebaseUserId);
        }

        public async void UpdateIsPlayerReady(PlayerWithGameCID player)
        {

            // Matches the readiness message to a local player by FirebaseUserId; the next line
            // assumes that player is present in Game.Players.
            var cPlayer = Game.Players.Where(prop => prop.FirebaseUserId == player.FirebaseUserId).FirstOrDefault();
            cPlayer.Ready = true;
            Console.WriteLine(cPlayer.Name + " is Ready - From " + CurrentPlayer.Name + "'s side");
        }

        public async void IamReady()
        {
            // The wrapper copies the current player and adds the game's connection id and game id,
            // which the server needs to find the game.
            PlayerWithGameCID player = new PlayerWithGameCID(CurrentPlayer);
            player.GameConnectionID = Game.ConnectionId;
            player.GameId = Game.GameId;

            await hubConnection.InvokeAsync("PlayerReady", player);
        }

        /// <summary>
        /// Stores the server's elapsed-seconds count and derives the countdown shown to the player
        /// from it.
        /// </summary>
        private async void UpdateSecondsClient(int seconds)
        {
            if (Game != null)
            {
                Game.TotalSeconds = seconds;

                Console.WriteLine(DateTime.Now.ToString());
                Console.WriteLine($"{CurrentPlayer.Name} - {seconds}");

                CalculateDisplayTime();
                Console.WriteLine($"{CurrentPlayer.Name} - {Game.DisplaySeconds}");

            }
            else
            {
                throw new Exception("Game is null");
            }
        }

        /// <summary>
        /// Two countdown windows: up to 15 seconds counts toward 15, then 16 to 20 counts toward
        /// 21. For example 10 gives 5 and 18 gives 3; at 21 or more DisplaySeconds keeps its last
        /// value.
        /// </summary>
        private void CalculateDisplayTime()
        {
            if (Game.TotalSeconds <= 15)
            {
                Game.DisplaySeconds = 15 - Game.TotalSeconds;
            }
            else if (Game.TotalSeconds > 15 && Game.TotalSeconds < 21)
            {
                Game.DisplaySeconds = 21 - Game.TotalSeconds;
            }
        }



        /// <summary>
        /// Entering the pool needs a live connection: if connected, it sends the player; otherwise
        /// it connects once and calls itself to send.
        /// </summary>
        private async Task EnterPool()
        {
            Console.WriteLine("GameHubCLient Entering Pool");
            if (hubConnection.State == HubConnectionState.Connected)
            {
                // The player object carries the current connection id so the server can address
                // this client.
                CurrentPlayer.ConnectionId = hubConnection.ConnectionId;
                await hubConnection.InvokeAsync("EnterGame", CurrentPlayer);
            }
            else if (await Connect())
            {
                // After a successful Connect the state is Connected, so this call takes the first
                // branch and does not recurse again.
                await EnterPool();
            }
            else
            {
                // The hub can't be reached: the player is told, and nothing is tried again.
                NotEnteredPool(CurrentPlayer);
            }
            Console.WriteLine("Enter pool called");
        }

        /// <summary>
        /// The server's copy of the player replaces the local one, so fields it fills, such as
        /// JoinedTime, become visible here.
        /// </summary>
        private async Task EnteredPool(Player player)
        {
            CurrentPlayer = player;
            Console.WriteLine($"{player.Name} Entered pool at {player.JoinedTime}");
            EnteredPoolEvent?.Invoke(this, null);

        }


        /// <summary>
        /// Sends the new connection id along with the player's id, so the server can tie the new
        /// connection to the same player.
        /// </summary>
        public async Task ClientReconnected()
        {
            await hubConnection.InvokeAsync("ClientReConnected", hubConnection.ConnectionId, CurrentPlayer.FirebaseUserId);
        }

        public async void ForfietGame()
        {
            await hubConnection.InvokeAsync("ForfietedGame", CurrentPlayer, Game.GameId);
            // The forfeit is sent before teardown, because EndGame stops and disposes the
            // connection.
            EndGame(null);
        }

        /// <summary>
        /// The field is passed by ref so that removing each delegate changes the event's backing
        /// field itself, not a local copy; a null field is left as it is.
        /// </summary>
        private void RemoveAllEvents(ref EventHandler eventHandler)
        {
            if (eventHandler != null)
            {
                foreach (var d in eventHandler.GetInvocationList())
                {
                    eventHandler -= (EventHandler)d;
                }
            }
        }

        /// <summary>
        /// Removes every listener except MatchEndEvent and NotEnteredPoolEvent, closes the
        /// connection, then raises MatchEndEvent with the final game if there is one.
        /// </summary>
        public async void EndGame(SingleGame game)
        {
            RemoveAllEvents(ref OppossitePlayerUsedCardEvent);
            RemoveAllEvents(ref EnteredPoolEvent);
            RemoveAllEvents(ref MatchMadeEvent);
            RemoveAllEvents(ref AllPlayerReadyEvent);
            RemoveAllEvents(ref CurrentAnswerUpdated);
            RemoveAllEvents(ref QuestionUpdated);
            RemoveAllEvents(ref MatchNotFoundEvent);
            RemoveAllEvents(ref MatchResumedEvent);
            RemoveAllEvents(ref DisconnectedEvent);
            RemoveAllEvents(ref ConnectedEvent);
            RemoveAllEvents(ref GoldenCardUsedEvent);
            RemoveAllEvents(ref FiftyFiftyCardUsedEvent);
            RemoveAllEvents(ref NoMinusCardUsedEvent);
            RemoveAllEvents(ref CardNotUsedEvent);
            RemoveAllEvents(ref CardUsedEvent);
            RemoveAllEvents(ref MaxcardsUsedEvent);

            // The connection is stopped before it is disposed, and it is not used again by this
            // instance.
            await hubConnection.StopAsync();
            await hubConnection.DisposeAsync();

            if (game != null)
            {
                MatchEndEvent?.Invoke(this, new MatchEndEventArgs(game));
            }
            // MatchEndEvent is cleared only after it has been raised, so its listeners get the
            // end-of-match notice exactly once.
            RemoveAllEvents(ref MatchEndEvent);
            Console.WriteLine("All events unregistered");
        }

        /// <summary>
        /// Returns true when the hub has given a connection id. StartAsync runs only from the
        /// Disconnected state, and any exception it throws becomes a false result.
        /// </summary>
        public async Task<bool> Connect()
        {
            try
            {
                if (hubConnection.State == HubConnectionState.Disconnected)
                {
                    Console.WriteLine("Client tring connection");
                    await hubConnection.StartAsync();
                }
                // ConnectionId is refreshed even when the connection was already started, so it
                // follows the hub's current id.
                ConnectionId = hubConnection.ConnectionId;
                if (ConnectionId != null)
                {
                    Console.WriteLine("Client succeed connection " + ConnectionId);
                    return true;
                }
                else
                {
                    Console.WriteLine("Client failed connection");

                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CLosed from connect : " + e?.Message);
            }
            return false;
        }

        /// <summary>
        /// Stops the connection only when it is Connected; errors are written to the console and
        /// not passed on.
        /// </summary>
        public async void Disconnect()
        {
            try
            {
                if (hubConnection.State == HubConnectionState.Connected)
                {
                    await hubConnection.StopAsync();
                }
                Console.WriteLine("CLosed from Disconnect");
            }
            catch (Exception e)
            {
                Console.WriteLine("CLosed from Disconnect : " + e?.Message);
            }
        }


        private async void MatchMade(SingleGame game)
        {
            // Game is set even when the server sends null; the event and card copy below happen
            // only for a real game.
            Game = game;
            Console.WriteLine("Game : " + JsonSerializer.Serialize(game));
            if (game != null)
            {
                // First requires the current player to be in the game's player list; the server's
                // card stock for that player becomes the local stock CanUseCard checks.
                CurrentPlayer.CardDetails = game.Players.Where(p => p.FirebaseUserId == CurrentPlayer.FirebaseUserId).First().CardDetails;
                MatchMadeEvent?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Serves both Closed and Reconnecting; the exception can be null on a normal close, hence
        /// the null-conditional.
        /// </summary>
        private Task HubConnection_Closed(Exception arg)
        {
            Console.WriteLine("CLosed : " + arg?.Message);
            DisconnectedEvent?.Invoke(this, null);
            return Task.CompletedTask;
        }
        
        private Task HubConnection_Reconnected(string arg)
        {
            ConnectedEvent?.Invoke(this, null);
            // Not awaited: the server is told the new connection id in the background while
            // ConnectedEvent listeners already run.
            ClientReconnected();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Card results are sent to every player in the game; a matching playerId gets the wrong
        /// options to hide, while the other side only learns which card was played.
        /// </summary>
        public void UseFiftyFiftyCard(List<string> wrongOptions, string playerId)
        {
            if (playerId == CurrentPlayer.FirebaseUserId)
            {
                FiftyFiftyCardUsedEvent?.Invoke(this, new FiftyFiftyEventArgs(wrongOptions));
            }
            else
            {
                OppossitePlayerUsedCardEvent?.Invoke(this, new OppossitePlayerUsedCardEventArgs("FiftyFity Card"));
            }
        }

        public void UseGoldenCard(string answer, string playerId)
        {
            if (playerId == CurrentPlayer.FirebaseUserId)
            {
                // The golden card's answer is submitted at once as a golden answer, before
                // listeners learn of the card.
                AnswerChoosed(answer, true);
                GoldenCardUsedEvent?.Invoke(this, new GoldenEventArgs(answer));
            }
            else
            {
                OppossitePlayerUsedCardEvent?.Invoke(this, new OppossitePlayerUsedCardEventArgs("Golden Card"));
            }
        }

        public void UseNoMinusCard(string playerId)
        {
            if (playerId == CurrentPlayer.FirebaseUserId)
            {
                // The flag stays set for the rest of the game, since no code here resets it.
                IsNoMinusEnabled = true;
                NoMinusCardUsedEvent?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OppossitePlayerUsedCardEvent?.Invoke(this, new OppossitePlayerUsedCardEventArgs("NoMinus Card"));
            }
        }

        /// <summary>
        /// Checks the local stock only: true needs the card in CardDetails, a MaxUsableCount above
        /// 0 and a card Count above 0. With MaxUsableCount 2 and Count 0 the result is false and no
        /// event fires from here.
        /// </summary>
        public bool CanUseCard(LifeLineCard card, string playerId)
        {
            var userCardDetail = CurrentPlayer.CardDetails;
            if (userCardDetail != null)
            {
                var cCard = userCardDetail.Cards.FirstOrDefault(c => c.DocId == card.DocId);
                if (cCard != null && userCardDetail.MaxUsableCount > 0)
                {
                    if (cCard.Count > 0)
                    {
                        return true;
                    }
                }
                else
                {
                    // Only an exhausted MaxUsableCount raises the max-usage event here; a card
                    // missing from the stock just returns false.
                    if (userCardDetail.MaxUsableCount <= 0)
                        MaxCardsUsageReached(playerId);
                }
            }

            return false;
        }

        /// <summary>
        /// Only the player named in the message hears about it, since the server may send this to
        /// all players.
        /// </summary>
        public void MaxCardsUsageReached(string playerId)
        {
            if (CurrentPlayer.FirebaseUserId.Equals(playerId))
            {
                MaxcardsUsedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public async void UseCard(LifeLineCard card, string playerId = "")
        {
            // The passed playerId is overwritten, so a card is always played as the current
            // player.
            playerId = CurrentPlayer.FirebaseUserId;
            // The server is asked only after the local check passes; it answers with CardUsed or
            // CardNotUsed.
            if (CanUseCard(card, playerId))
            {
                await hubConnection.InvokeAsync(nameof(UseCard), card, playerId, Game.GameId);
            }
            else
            {
                // A false check for any reason is reported to listeners as max usage reached.
                MaxCardsUsageReached(playerId);
            }
        }

        /// <summary>
        /// Reports a server refusal to the current player only; the local card stock is left as it
        /// was.
        /// </summary>
        public void CardNotUsed(LifeLineCard card, string playerId)
        {
            if (CurrentPlayer.FirebaseUserId.Equals(playerId))
            {
                CardNotUsedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public void CardUsed(LifeLineCard card, string playerId)
        {
            if (CurrentPlayer.FirebaseUserId.Equals(playerId))
            {
                // Updates the local stock to match the server: with Count 1 and MaxUsableCount 3,
                // a used card leaves 0 and 2.
                var cCard = CurrentPlayer.CardDetails.Cards.FirstOrDefault(c => c.DocId == card?.DocId);
                if (cCard != null)
                {
                    cCard.Count--;
                }

                // The overall limit is lowered even when the card is not found in the local stock.
                CurrentPlayer.CardDetails.MaxUsableCount--;
                CardUsedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
