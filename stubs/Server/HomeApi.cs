// Stands in for the game's backend: home data, notifications, the spin dial, quizzes, lucky draws, winners, ranks and surveys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static DravaNia.Server.Api;

namespace DravaNia.Server
{
    public static class HomeApi
    {
        static object Questions(QuizSession quiz) => new
        {
            quiz.QuizId,
            Quiz = quiz.Questions.Select((q, i) => new
            {
                q.DocId,
                q.Question,
                q.Options,
                TotalNoOfQuestions = quiz.Questions.Count,
                QuestionNumber = i + 1
            })
        };

        static QuizSession NewQuiz(User user, IEnumerable<QuestionData> bank, bool xp)
        {
            var quiz = new QuizSession
            {
                QuizId = Store.NewId(xp ? "xp" : "quiz"),
                Uid = user.Uid,
                Xp = xp,
                Questions = bank.OrderBy(q => Store.Random.Next()).Take(Store.Settings.QuestionsPerQuiz).ToList()
            };
            Store.Quizzes[quiz.QuizId] = quiz;
            return quiz;
        }

        /// <summary>Checks one answer of the caller's quiz once; a right one adds diamonds (normal quiz) or points (XP quiz).</summary>
        static IResult Answer(Call c, bool xp)
        {
            if (!Store.Quizzes.TryGetValue(c.Str("QuizId"), out var quiz) || quiz.Uid != c.User.Uid || quiz.Xp != xp)
                return NotFound("No such quiz");
            var question = quiz.Questions.FirstOrDefault(q => q.DocId == c.Str("DocId"));
            if (question == null)
                return NotFound("No such question in this quiz");
            if (!quiz.Answered.Add(question.DocId))
                return Bad("Question already answered");
            bool right = c.Str("Answer") == question.Answer;
            int points = right ? (xp ? Store.Settings.PointsPerRightXPAnswer : Store.Settings.DiamondsPerRightAnswer) : 0;
            quiz.Earned += points;
            if (xp)
                c.User.ExperiencePoints += points;
            else
                c.User.Diamond += points;
            return Json(new { Result = right, question.Answer, PointsAccumulated = points });
        }

        static object DrawItem(DrawData d, User u, DateTime now) => new
        {
            d.SlotType,
            SlotCost = d.SlotCost.ToString(),
            d.Name,
            SlotWinUpto = d.WinUpto,
            d.ExperienceType,
            d.AdType,
            d.WinUpto,
            d.ImageUrl,
            d.Result,
            Date = now.ToString("dd MMM yyyy"),
            RemainingSlots = (d.SlotsPerDay - u.DrawEntries.GetValueOrDefault(d.SlotType)).ToString()
        };

        static int SecondsToNextSlot(User u, DrawData d, DateTime now)
        {
            var at = u.DrawNextAt.GetValueOrDefault(d.SlotType);
            return at > now ? (int)Math.Ceiling((at - now).TotalSeconds) : 0;
        }

        /// <summary>Enters the caller's next slot of a draw when its countdown is over; returns the seconds until the slot after it.</summary>
        static string EnterSlot(User u, DrawData d, DateTime now, out int wait)
        {
            wait = 0;
            int used = u.DrawEntries.GetValueOrDefault(d.SlotType);
            if (used >= d.SlotsPerDay)
                return "All slots of today are entered";
            if (SecondsToNextSlot(u, d, now) > 0)
                return "The next slot is not open yet";
            if (u.Diamond < d.SlotCost)
                return "Not enough diamonds";
            u.Diamond -= d.SlotCost;
            u.DrawEntries[d.SlotType] = used + 1;
            wait = used + 1 < d.SlotsPerDay ? d.SlotWaitSeconds : 0;
            u.DrawNextAt[d.SlotType] = now.AddSeconds(wait);
            return null;
        }

        static DrawData Draw(string slotType) => Store.Data.LuckyDraws.FirstOrDefault(d => d.SlotType == slotType);

        static bool Unlocked(SurveyData s, User u) => u.DrawEntries.GetValueOrDefault(Store.Settings.DailyDrawSlotType) >= s.RequiredDrawEntries;

        static List<User> Friends(User u)
        {
            var friends = Store.DirectOf(u.Uid).Concat(Store.IndirectOf(u.Uid)).ToList();
            var referrer = Store.Find(u.ReferredBy ?? "");
            if (referrer != null)
                friends.Add(referrer);
            return friends;
        }

        public static void Map(WebApplication app)
        {
            Post(app, "/Home/GetHomePageData", c => Json(new
            {
                SurveyNumber = Store.Data.Surveys.Count(s => Unlocked(s, c.User)),
                CardNumber = c.User.Cards.Values.Sum(),
                Store.Settings.AdTimeGap,
                NewUser = !c.User.Registered || c.User.RegisteredOn.Date == c.Now.Date,
                Store.Settings.AdTypeInSurveys,
                Store.Settings.AdTypeInNormalQuiz
            }));

            // Newest first; docid = the last one already shown.
            Post(app, "/Home/ReadNotifications", c =>
            {
                var list = Store.Data.Notifications.OrderByDescending(n => int.Parse((string)n["Index"])).ToList();
                return Json(Store.Page(list, n => (string)n["DocId"], c.Str("docid")));
            });

            // RemainingTime: seconds until the next spin, or -1 when a spin is open now.
            Post(app, "/Home/SpinDialData", c =>
            {
                var u = c.User;
                int left = Store.Settings.SpinsPerDay - u.SpinsToday;
                return Json(new
                {
                    Store.Settings.DialData,
                    SlotCost = (double)Store.Settings.SpinCost,
                    CanSpin = left > 0,
                    PendingSpins = left.ToString(),
                    RemainingTime = u.NextSpinAt > c.Now ? (int)Math.Ceiling((u.NextSpinAt - c.Now).TotalSeconds) : -1
                });
            });

            // Takes the spin's diamonds and gives a prize from the dial.
            Post(app, "/Home/EnterASpin", c =>
            {
                var u = c.User;
                if (u.SpinsToday >= Store.Settings.SpinsPerDay)
                    return Bad("No spins left today");
                if (u.NextSpinAt > c.Now)
                    return Bad("The next spin is not open yet");
                if (u.Diamond < Store.Settings.SpinCost)
                    return Bad("Not enough diamonds");
                u.Diamond -= Store.Settings.SpinCost;
                u.SpinsToday++;
                u.NextSpinAt = c.Now.AddSeconds(Store.Settings.SpinWaitSeconds);
                var prize = Store.Settings.DialData[Store.Random.Next(Store.Settings.DialData.Count)];
                u.Add(prize.Type, prize.Number);
                return Json(new { prize.Number, prize.Type });
            });

            // index = "India" or "International"; docId = the last category already shown.
            Post(app, "/NormalQuiz/ReadCategories", c =>
            {
                var list = Store.Data.Categories.Where(x => string.Equals(x.Country, c.Str("index"), StringComparison.OrdinalIgnoreCase));
                return Json(Store.Page(list, x => x.DocId, c.Str("docId")).Select(x => new { x.DocId, x.CategoryName, x.Image }));
            });

            Post(app, "/NormalQuiz/GetQuestionsForNormalQuiz", c =>
            {
                var bank = Store.Data.Questions.Where(q => q.CategoryId == c.Str("DocId")).ToList();
                if (bank.Count == 0)
                    return NotFound("No questions in this category");
                return Json(Questions(NewQuiz(c.User, bank, false)));
            });

            Post(app, "/NormalQuiz/CheckNormalQuizAnswerAndAddDiamonds", c => Answer(c, false));

            // Adds a quiz's diamonds once more (after a rewarded ad).
            Post(app, "/NormalQuiz/DoubleDiamonds", c =>
            {
                if (!Store.Quizzes.TryGetValue(c.Single(), out var quiz) || quiz.Uid != c.User.Uid || quiz.Xp)
                    return NotFound("No such quiz");
                if (quiz.Doubled)
                    return Bad("Already doubled");
                quiz.Doubled = true;
                c.User.Diamond += quiz.Earned;
                return Json(new { quiz.QuizId, Diamonds = quiz.Earned * 2 });
            });

            Post(app, "/ExperiencePoints/ListRanks", c => Json(Store.Data.Ranks.Select(r => new
            {
                r.Title,
                r.ImageUrl,
                PointsRangeString = $"{r.MinPoints} - {r.MaxPoints}"
            })));

            // The XP quiz takes the place of the ad: handing it out enters the caller's next slot of that draw.
            Post(app, "/ExperiencePoints/GetQuestionsForXPQuiz", c =>
            {
                var draw = Draw(c.Str("slotType"));
                if (draw == null || !draw.ExperienceType)
                    return NotFound("No such experience draw");
                string refused = EnterSlot(c.User, draw, c.Now, out _);
                if (refused != null)
                    return Bad(refused);
                return Json(Questions(NewQuiz(c.User, Store.Data.Questions, true)));
            });

            Post(app, "/ExperiencePoints/CheckXPQuizAnswerAndAddPoints", c => Answer(c, true));

            Post(app, "/LuckyDraw/GetLuckyDrawData_V2", c => Json(Store.Data.LuckyDraws.Select(d => DrawItem(d, c.User, c.Now))));

            Post(app, "/LuckyDraw/GetLuckyDrawDataForDailyDraw", c =>
            {
                var draw = Draw(Store.Settings.DailyDrawSlotType);
                return draw == null ? NotFound("No daily draw") : Json(DrawItem(draw, c.User, c.Now));
            });

            Post(app, "/LuckyDraw/ListSlotData", c =>
            {
                var draw = Draw(c.Str("slotType"));
                if (draw == null)
                    return NotFound("No such draw");
                int used = c.User.DrawEntries.GetValueOrDefault(draw.SlotType);
                return Json(new
                {
                    UsedSlotLength = used,
                    draw.SlotCost,
                    Date = c.Now.ToString("dd MMM yyyy"),
                    RemainingTime = SecondsToNextSlot(c.User, draw, c.Now),
                    draw.PopUpData,
                    ShowPopUp = used == 0 && draw.PopUpData != null,
                    SlotData = Enumerable.Range(0, draw.SlotsPerDay).Select(i => draw.Slots[i % draw.Slots.Count]),
                    draw.Result
                });
            });

            // The reply body is the number of seconds until the next slot opens.
            Post(app, "/LuckyDraw/EntryInALuckyDraw", c =>
            {
                var draw = Draw(c.Str("slotType"));
                if (draw == null)
                    return NotFound("No such draw");
                string refused = EnterSlot(c.User, draw, c.Now, out int wait);
                return refused != null ? Bad(refused) : Json(wait);
            });

            // Dates ascending (the app selects the last).
            Post(app, "/Winners/DatesInWinners", c => Json(Store.Data.Winners
                .Where(w => string.Equals(w.Period, c.Str("DateModel"), StringComparison.OrdinalIgnoreCase))
                .Select(w => w.Date).Distinct().OrderBy(d => d)));

            // IsFriend: only winners among the caller's referrals and referrer.
            Post(app, "/Winners/ListWinners", c =>
            {
                var list = Store.Data.Winners.Where(w => string.Equals(w.Period, c.Str("DateModel"), StringComparison.OrdinalIgnoreCase) && w.Date == c.Str("SelectedDate"));
                if (c.Str("IsFriend") == "true")
                {
                    var friends = Friends(c.User).Select(u => u.Uid).ToHashSet();
                    list = list.Where(w => friends.Contains(w.Uid));
                }
                return Json(Store.Page(list, w => w.DocId, c.Str("indexDocId")).Select(w => new { w.Name, w.RewardCoins, w.DocId, w.EarningType, w.ImageUrl }));
            });

            Post(app, "/Survey/ListActiveSurveys", c => Json(Store.Data.Surveys.Select(s => new
            {
                Unlocked = Unlocked(s, c.User),
                s.Title,
                s.ImageUrl,
                s.TabBorderColor,
                s.ListDescription,
                s.ListDescription1,
                s.Reward,
                s.AdType,
                s.AdImageUrl,
                s.ClickUrl,
                s.CanDouble,
                s.UnityAdType,
                s.SurveyId,
                s.PopUpData
            })));

            Post(app, "/Survey/GetQuestionsInSurvey", c =>
            {
                var survey = Store.Data.Surveys.FirstOrDefault(s => s.SurveyId == c.Str("SurveyId"));
                if (survey == null)
                    return NotFound("No such survey");
                if (!Unlocked(survey, c.User))
                    return Results.Json(new { Message = "Survey locked" }, Out, statusCode: 403);
                return Json(survey.Questions.Select(q => new { q.DocId, q.Question, q.Options }));
            });
        }
    }
}
