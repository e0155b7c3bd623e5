// Stands in for the game's backend store: the server's state in memory, seeded once from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DravaNia.Server
{
    public class LiveSettings
    {
        // Length of one counted second of the live game; the client counts 0..15 per question and 16..20 for the answer.
        public int TickMilliseconds { get; set; } = 1000;
        public int Questions { get; set; } = 5;
        public int CountdownSeconds { get; set; } = 5;
        public int MatchTimeoutSeconds { get; set; } = 60;
        public int ReadyTimeoutSeconds { get; set; } = 30;
        public int MaxCardsPerGame { get; set; } = 2;
        public List<string> BotNames { get; set; } = new List<string>();
    }

    public class DialItem
    {
        public int Number { get; set; }
        public string Type { get; set; }
    }

    public class Settings
    {
        public List<string> AppVersions { get; set; } = new List<string>();
        public int LoginLimitPerDay { get; set; } = 4;
        public int PageSize { get; set; } = 10;
        public int QuestionsPerQuiz { get; set; } = 5;
        public int DiamondsPerRightAnswer { get; set; } = 2;
        public int PointsPerRightXPAnswer { get; set; } = 10;
        public int NewUserSaltCoin { get; set; }
        public int NewUserDiamond { get; set; }
        public int DirectReferralSaltCoin { get; set; }
        public int DirectReferralDiamond { get; set; }
        public int IndirectReferralSaltCoin { get; set; }
        public int IndirectReferralDiamond { get; set; }
        public int SpinCost { get; set; }
        public int SpinsPerDay { get; set; }
        public int SpinWaitSeconds { get; set; }
        public List<DialItem> DialData { get; set; } = new List<DialItem>();
        public string HelpUrl { get; set; }
        public string ReferralLinkBase { get; set; }
        public int AdTimeGap { get; set; }
        public string AdTypeInSurveys { get; set; }
        public string AdTypeInNormalQuiz { get; set; }
        public string DailyDrawSlotType { get; set; }
        public int LiveQuizOpenSeconds { get; set; }
        public int LiveQuizClosedSeconds { get; set; }
        public bool GoldenCardForWinner { get; set; }
        public string GoldenCardId { get; set; }
        public LiveSettings Live { get; set; } = new LiveSettings();
    }

    public class Reward
    {
        public string OfferId { get; set; }
        public string Coupon { get; set; }
        public string Pin { get; set; }
        public DateTime ClaimedAt { get; set; }
    }

    public class User
    {
        public string Uid { get; set; }
        public bool Registered { get; set; }
        public DateTime RegisteredOn { get; set; }
        // UserCred's own fields as the app sends them (both CountryCode and countryCode).
        public JsonObject Profile { get; set; } = new JsonObject();
        public int SaltCoin { get; set; }
        public int Diamond { get; set; }
        public int ExperiencePoints { get; set; }
        public string MyCode { get; set; }
        public string ReferredBy { get; set; }
        public Dictionary<string, int> Cards { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, DateTime> CardReadyAt { get; set; } = new Dictionary<string, DateTime>();
        public List<Reward> Rewards { get; set; } = new List<Reward>();
        public Dictionary<string, int> ZopVisits { get; set; } = new Dictionary<string, int>();
        // Counters of one day; Roll clears them when the day changes.
        public string Day { get; set; }
        public int LoginsToday { get; set; }
        public int SpinsToday { get; set; }
        public DateTime NextSpinAt { get; set; }
        public Dictionary<string, int> DrawEntries { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, DateTime> DrawNextAt { get; set; } = new Dictionary<string, DateTime>();
        public Dictionary<string, int> RoomEntries { get; set; } = new Dictionary<string, int>();

        public void Roll(DateTime now)
        {
            string today = now.ToString("yyyy-MM-dd");
            if (Day == today)
                return;
            Day = today;
            LoginsToday = 0;
            SpinsToday = 0;
            DrawEntries.Clear();
            DrawNextAt.Clear();
            RoomEntries.Clear();
        }

        public string P(string key) => Profile[key]?.GetValue<string>() ?? "";

        public int Balance(string type) => type == "Diamond" ? Diamond : SaltCoin;

        public void Add(string type, int amount)
        {
            if (type == "Diamond") Diamond += amount; else SaltCoin += amount;
        }
    }

    public class State { public string Name { get; set; } public string isoCode { get; set; } public List<string> Cities { get; set; } = new List<string>(); }
    public class CountryData { public string Name { get; set; } public string isoCode { get; set; } public string Code { get; set; } public List<State> States { get; set; } = new List<State>(); }

    public class CategoryData { public string DocId { get; set; } public string CategoryName { get; set; } public string Image { get; set; } public string Country { get; set; } }
    public class QuestionData { public string DocId { get; set; } public string CategoryId { get; set; } public string Question { get; set; } public List<string> Options { get; set; } public string Answer { get; set; } }

    public class SlotData { public string WinType { get; set; } public string WinString { get; set; } public string AdType { get; set; } }
    public class DrawData
    {
        public string SlotType { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public int SlotCost { get; set; }
        public string WinUpto { get; set; }
        public string Result { get; set; }
        public string AdType { get; set; }
        public bool ExperienceType { get; set; }
        public int SlotWaitSeconds { get; set; }
        public int SlotsPerDay { get; set; }
        public List<SlotData> Slots { get; set; } = new List<SlotData>();
        public JsonObject PopUpData { get; set; }
    }

    public class WinnerData { public string DocId { get; set; } public string Period { get; set; } public string Date { get; set; } public string Uid { get; set; } public string Name { get; set; } public string ImageUrl { get; set; } public string RewardCoins { get; set; } public string EarningType { get; set; } }
    public class RankData { public string Title { get; set; } public string ImageUrl { get; set; } public int MinPoints { get; set; } public int MaxPoints { get; set; } }

    public class SurveyData
    {
        public string SurveyId { get; set; }
        public string Title { get; set; }
        public string ImageUrl { get; set; }
        public string TabBorderColor { get; set; }
        public string ListDescription { get; set; }
        public string ListDescription1 { get; set; }
        public string Reward { get; set; }
        public string AdType { get; set; }
        public string UnityAdType { get; set; }
        public string AdImageUrl { get; set; }
        public string ClickUrl { get; set; }
        public bool CanDouble { get; set; }
        // Entries in today's daily draw that open the survey.
        public int RequiredDrawEntries { get; set; }
        public JsonObject PopUpData { get; set; }
        public List<QuestionData> Questions { get; set; } = new List<QuestionData>();
    }

    public class OfferData
    {
        public string DocId { get; set; }
        public string CountryId { get; set; }
        public string OfferName { get; set; }
        public string OfferSubTitle { get; set; }
        public string HeadingOne { get; set; }
        public string Image { get; set; }
        public int SaltCoins { get; set; }
        public string Date { get; set; }
        public string index { get; set; }
        public string CouponPrefix { get; set; }
        public JsonArray Conditions { get; set; }
    }

    public class RoomData
    {
        public string RoomId { get; set; }
        public string MatchableRoomId { get; set; }
        public string Type { get; set; }
        public int Value { get; set; }
        public int WinValue { get; set; }
        public string WinType { get; set; }
        public int DailyChances { get; set; }
        public bool MatchWithBot { get; set; }
        public double BotWinProbability { get; set; }
        public int MinimumWaitingTimeForBot { get; set; }
        public List<string> Instructions { get; set; } = new List<string>();
    }

    public class LiveQuizData
    {
        public string DocId { get; set; }
        public string Title { get; set; }
        public string Win { get; set; }
        public string Entry { get; set; }
        public string ImageUrl { get; set; }
        // The quiz is open for OpenSeconds, then closed for ClosedSeconds, over and over from midnight.
        public int OpenSeconds { get; set; }
        public int ClosedSeconds { get; set; }
        public List<RoomData> Rooms { get; set; } = new List<RoomData>();
    }

    public class CardData { public string DocId { get; set; } public string Name { get; set; } public string Kind { get; set; } public string Description { get; set; } public string Image { get; set; } public string Colour { get; set; } public int MaximumAllowed { get; set; } public int WaitingTime { get; set; } public int Priority { get; set; } }

    public class SeedData
    {
        public List<User> Users { get; set; } = new List<User>();
        public List<CountryData> Countries { get; set; } = new List<CountryData>();
        public List<CategoryData> Categories { get; set; } = new List<CategoryData>();
        public List<QuestionData> Questions { get; set; } = new List<QuestionData>();
        public List<DrawData> LuckyDraws { get; set; } = new List<DrawData>();
        public List<WinnerData> Winners { get; set; } = new List<WinnerData>();
        public List<RankData> Ranks { get; set; } = new List<RankData>();
        public List<SurveyData> Surveys { get; set; } = new List<SurveyData>();
        public List<OfferData> Offers { get; set; } = new List<OfferData>();
        public JsonArray Notifications { get; set; } = new JsonArray();
        public JsonArray Banners { get; set; } = new JsonArray();
        public JsonObject KnowMore { get; set; } = new JsonObject();
        public JsonObject Zop { get; set; } = new JsonObject();
        public List<LiveQuizData> LiveQuizzes { get; set; } = new List<LiveQuizData>();
        public List<CardData> Cards { get; set; } = new List<CardData>();
    }

    public class QuizSession
    {
        public string QuizId { get; set; }
        public string Uid { get; set; }
        public bool Xp { get; set; }
        public List<QuestionData> Questions { get; set; }
        public HashSet<string> Answered { get; } = new HashSet<string>();
        public int Earned { get; set; }
        public bool Doubled { get; set; }
    }

    /// <summary>The caller named by a bearer token "stub." + base64url JSON {uid,email,phone,name}.</summary>
    public class Caller
    {
        public string Uid, Email, Phone, Name;

        public static Caller FromToken(string token)
        {
            if (token == null || !token.StartsWith("stub."))
                return null;
            try
            {
                string b64 = token.Substring(5).Replace('-', '+').Replace('_', '/');
                b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
                var node = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(b64)));
                var caller = new Caller
                {
                    Uid = (string)node["uid"],
                    Email = (string)node["email"] ?? "",
                    Phone = (string)node["phone"] ?? "",
                    Name = (string)node["name"] ?? ""
                };
                return string.IsNullOrEmpty(caller.Uid) ? null : caller;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static Caller FromHeader(string header)
        {
            if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return null;
            return FromToken(header.Substring(7).Trim());
        }
    }

    public static class Store
    {
        // One lock for all state, REST and hub alike.
        public static readonly object Gate = new object();
        public static readonly Random Random = new Random();
        public static Settings Settings;
        public static SeedData Data;
        public static readonly Dictionary<string, QuizSession> Quizzes = new Dictionary<string, QuizSession>();
        // Live quiz results by game id, then by the uid of each human player.
        public static readonly Dictionary<string, Dictionary<string, JsonObject>> Results = new Dictionary<string, Dictionary<string, JsonObject>>();
        public static readonly Dictionary<string, string> LastGameOf = new Dictionary<string, string>();
        public static readonly HashSet<string> GoldenRedeemed = new HashSet<string>();
        static int counter;

        public static void Load(string path, Settings settings)
        {
            Settings = settings;
            var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip };
            Data = JsonSerializer.Deserialize<SeedData>(File.ReadAllText(path), options);
            foreach (var user in Data.Users)
                user.Roll(DateTime.Now);
        }

        public static string NewId(string prefix) => prefix + (++counter);

        public static User Find(string uid) => Data.Users.FirstOrDefault(u => u.Uid == uid);

        /// <summary>The caller's record; a first call from a new sign-in makes an unregistered one.</summary>
        public static User UserFor(Caller caller)
        {
            var user = Find(caller.Uid);
            if (user == null)
            {
                user = new User { Uid = caller.Uid };
                user.Profile["Name"] = caller.Name;
                user.Profile["EmailId"] = caller.Email;
                user.Profile["PhoneNumber"] = caller.Phone;
                Data.Users.Add(user);
            }
            user.Roll(DateTime.Now);
            return user;
        }

        public static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

        public static List<User> DirectOf(string uid) => Data.Users.Where(u => u.ReferredBy == uid).ToList();

        public static List<User> IndirectOf(string uid) => DirectOf(uid).SelectMany(u => DirectOf(u.Uid)).ToList();

        public static string RankTitle(int points) => Data.Ranks.FirstOrDefault(r => points >= r.MinPoints && points <= r.MaxPoints)?.Title ?? "";

        /// <summary>The items after the one whose id is <paramref name="after"/> ("" = from the start), one page long.</summary>
        public static List<T> Page<T>(IEnumerable<T> items, Func<T, string> id, string after)
        {
            var list = items.ToList();
            int start = 0;
            if (!string.IsNullOrEmpty(after))
            {
                int i = list.FindIndex(x => id(x) == after);
                if (i < 0)
                    return new List<T>();
                start = i + 1;
            }
            return list.Skip(start).Take(Settings.PageSize).ToList();
        }

        /// <summary>Whether a repeating open/closed window is open now, and the seconds to its next change.</summary>
        public static (bool open, int seconds) Window(int openSeconds, int closedSeconds, DateTime now)
        {
            int cycle = openSeconds + closedSeconds;
            if (closedSeconds <= 0)
                return (true, Math.Max(1, openSeconds - (int)(now.TimeOfDay.TotalSeconds % Math.Max(1, openSeconds))));
            int at = (int)(now.TimeOfDay.TotalSeconds % cycle);
            return at < openSeconds ? (true, openSeconds - at) : (false, cycle - at);
        }

        public static RoomData Room(string roomId) => Data.LiveQuizzes.SelectMany(q => q.Rooms).FirstOrDefault(r => r.RoomId == roomId);

        public static LiveQuizData QuizOfRoom(RoomData room) => Data.LiveQuizzes.First(q => q.Rooms.Contains(room));
    }
}
