// Stands in for the game's backend: the live quiz's REST side (quizzes, rooms, balance check, results) and lifeline cards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static DravaNia.Server.Api;

namespace DravaNia.Server
{
    public static class LiveApi
    {
        static int CardWait(User u, CardData card, DateTime now)
        {
            var at = u.CardReadyAt.GetValueOrDefault(card.DocId);
            return at > now ? (int)Math.Ceiling((at - now).TotalSeconds) : 0;
        }

        public static void Map(WebApplication app)
        {
            // Flag true = the quiz starts later (RemainingTime = seconds to the start); false = open (seconds to the end).
            Post(app, "/LiveQuiz/ListLiveQuiz", c => Json(Store.Data.LiveQuizzes.Select(q =>
            {
                var (open, seconds) = Store.Window(q.OpenSeconds, q.ClosedSeconds, c.Now);
                return new { q.DocId, q.Title, q.Win, q.Entry, q.ImageUrl, RemainingTime = seconds, Flag = !open };
            })));

            Post(app, "/LiveQuiz/ListLiveQuizRooms", c =>
            {
                var quiz = Store.Data.LiveQuizzes.FirstOrDefault(q => q.DocId == c.Str("docId"));
                if (quiz == null)
                    return NotFound("No such live quiz");
                bool open = Store.Window(quiz.OpenSeconds, quiz.ClosedSeconds, c.Now).open;
                return Json(quiz.Rooms.Select(r =>
                {
                    int left = r.DailyChances - c.User.RoomEntries.GetValueOrDefault(r.RoomId);
                    return new
                    {
                        Value = r.Value.ToString(),
                        r.RoomId,
                        r.MatchableRoomId,
                        r.Type,
                        WinValue = r.WinValue.ToString(),
                        r.WinType,
                        DailyChanceLeft = left.ToString(),
                        CanEnter = open && left > 0,
                        r.MatchWithBot,
                        r.BotWinProbability,
                        r.MinimumWaitingTimeForBot
                    };
                }));
            });

            // The older list of live quiz types, one row per room.
            Post(app, "/Home/LiveQuizList", c => Json(Store.Data.LiveQuizzes.SelectMany(q => q.Rooms.Select(r => new
            {
                Name = q.Title,
                r.Type,
                Value = r.Value.ToString(),
                WinValue = r.WinValue.ToString(),
                ImgUrl = q.ImageUrl
            }))));

            // The live quiz window: RemainingTime as text, Flag "true" when it starts later.
            Post(app, "/Home/GetRemainingTimeForLiveQuiz", c =>
            {
                var (open, seconds) = Store.Window(Store.Settings.LiveQuizOpenSeconds, Store.Settings.LiveQuizClosedSeconds, c.Now);
                return Json(new { RemainingTime = Math.Min(seconds, short.MaxValue).ToString(), Flag = open ? "false" : "true" });
            });

            // 200 when the caller holds Value of Type (SaltCoin or Diamond), else 400.
            Post(app, "/Home/CheckBalance", c =>
                c.User.Balance(c.Str("Type")) >= c.Int("Value") ? Json(new { Balance = c.User.Balance(c.Str("Type")) }) : Bad("Not enough " + c.Str("Type")));

            Post(app, "/LiveQuiz/LiveQuizInstructions", c =>
            {
                var room = Store.Room(c.Str("RoomId"));
                string type = room?.Type ?? c.Str("Type");
                var lines = new[]
                {
                    $"Entry: {room?.Value.ToString() ?? c.Str("Value")} {type}, taken when you enter the pool.",
                    $"Win: {room?.WinValue.ToString() ?? c.Str("WinValue")} {room?.WinType ?? type} for the player with the higher score.",
                    $"{Store.Settings.Live.Questions} questions, 15 seconds each: a right answer scores 10 plus a bonus for time left, a wrong one loses 5.",
                    $"Up to {Store.Settings.Live.MaxCardsPerGame} lifeline cards can be used in a match."
                };
                return Json(lines.Concat(room?.Instructions ?? Enumerable.Empty<string>()).ToList());
            });

            // The caller's result of a finished game (gameId ""/unknown: the caller's last game).
            Post(app, "/LiveQuiz/GetLastLiveQuizData", c =>
            {
                string gameId = c.Str("gameId");
                if (!Store.Results.ContainsKey(gameId))
                    gameId = Store.LastGameOf.GetValueOrDefault(c.User.Uid) ?? "";
                if (!Store.Results.TryGetValue(gameId, out var byUser) || !byUser.TryGetValue(c.User.Uid, out var result))
                    return NotFound("No finished game");
                var copy = (JsonObject)result.DeepClone();
                copy["GetGoldenCard"] = (bool)copy["GetGoldenCard"] && !Store.GoldenRedeemed.Contains(gameId + "/" + c.User.Uid);
                return Json(copy);
            });

            // Limit false = the most allowed is held; Duration = seconds until the card can be claimed again.
            Post(app, "/UserCards/AvailableCards", c => Json(Store.Data.Cards.OrderBy(k => k.Priority).Select(k => new
            {
                k.Name,
                Duration = CardWait(c.User, k, c.Now),
                Limit = c.User.Cards.GetValueOrDefault(k.DocId) < k.MaximumAllowed,
                k.Description,
                k.Image,
                k.DocId,
                k.MaximumAllowed,
                Count = c.User.Cards.GetValueOrDefault(k.DocId),
                k.Colour
            })));

            Post(app, "/UserCards/IncrementCard", c =>
            {
                var card = Store.Data.Cards.FirstOrDefault(k => k.DocId == c.Str("param"));
                if (card == null)
                    return NotFound("No such card");
                int count = c.User.Cards.GetValueOrDefault(card.DocId);
                if (count >= card.MaximumAllowed)
                    return Bad("Max limit reached");
                if (CardWait(c.User, card, c.Now) > 0)
                    return Bad("The card is not active yet");
                c.User.Cards[card.DocId] = count + 1;
                c.User.CardReadyAt[card.DocId] = c.Now.AddSeconds(card.WaitingTime);
                return Json(new { card.DocId, Count = count + 1 });
            });

            // The winner's golden card, once per game and not past the card's MaximumAllowed: the body is "true" when given.
            Post(app, "/UserCards/RedeemGoldAfterLiveQuiz", c =>
            {
                string gameId = c.Str("gameId");
                string key = gameId + "/" + c.User.Uid;
                string card = Store.Settings.GoldenCardId;
                if (c.User.Cards.GetValueOrDefault(card) >= Store.Data.Cards.First(k => k.DocId == card).MaximumAllowed)
                    return Bad("Max limit reached");
                if (!Store.Results.TryGetValue(gameId, out var byUser) || !byUser.TryGetValue(c.User.Uid, out var result)
                    || !(bool)result["GetGoldenCard"] || !Store.GoldenRedeemed.Add(key))
                    return Json(false);
                c.User.Cards[card] = c.User.Cards.GetValueOrDefault(card) + 1;
                return Json(true);
            });
        }
    }
}
