// Stands in for the game's backend: profile, sign-up, referrals, locations, offers and rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static DravaNia.Server.Api;

namespace DravaNia.Server
{
    public static class ProfileApi
    {
        // UserCred members a profile form may change; balances, points and codes stay the server's.
        static readonly string[] Editable = { "Name", "EmailId", "Pincode", "CountryCode", "countryCode", "isoCode", "Country", "State", "City", "DOB", "Education", "Gender", "FieldOfStudy", "ImageUrl" };

        public static JsonObject UserCred(User u)
        {
            var o = (JsonObject)u.Profile.DeepClone();
            o["UserId"] = u.Uid;
            o["DocId"] = u.Uid;
            o["RegStatus"] = u.Registered;
            o["SaltCoin"] = u.SaltCoin.ToString();
            o["Diamond"] = u.Diamond.ToString();
            o["ExperiencePoints"] = u.ExperiencePoints;
            o["RankTitle"] = Store.RankTitle(u.ExperiencePoints);
            o["MyCode"] = u.MyCode ?? "";
            o["MyLink"] = u.MyCode == null ? "" : Store.Settings.ReferralLinkBase + u.MyCode;
            o["ReferralCode"] = Store.Find(u.ReferredBy ?? "")?.MyCode ?? "";
            o["Url"] = Store.Settings.HelpUrl;
            o["DirectReferralsCount"] = Store.DirectOf(u.Uid).Count;
            o["InDirectReferralsCount"] = Store.IndirectOf(u.Uid).Count;
            return o;
        }

        static void CopyProfile(Call c)
        {
            foreach (string key in Editable)
            {
                // CountryCode and countryCode differ only by case, so those two are taken by their exact names.
                JsonNode node = c.Body[key];
                if (node == null && key != "CountryCode" && key != "countryCode" && c.Has(key))
                    node = JsonValue.Create(c.Str(key));
                if (node != null && node.GetValueKind() == System.Text.Json.JsonValueKind.String)
                    c.User.Profile[key] = node.GetValue<string>();
            }
        }

        static User ByCode(string code) =>
            string.IsNullOrEmpty(code) ? null : Store.Data.Users.FirstOrDefault(u => string.Equals(u.MyCode, code, StringComparison.OrdinalIgnoreCase));

        static string NewCode(string name)
        {
            string letters = new string((name ?? "").Where(char.IsLetter).Take(4).ToArray()).ToUpperInvariant();
            if (letters == "")
                letters = "USER";
            string code;
            do code = letters + Store.Random.Next(100, 1000); while (ByCode(code) != null);
            return code;
        }

        static object ReferralRow(User u, int coin, int diamond) => new
        {
            DocId = u.Uid,
            Name = u.P("Name"),
            ImageUrl = u.P("ImageUrl"),
            SaltCoin = coin.ToString(),
            Diamond = diamond.ToString()
        };

        static object OfferOut(OfferData o, User u, Reward r) => new
        {
            o.DocId,
            Date = r != null ? r.ClaimedAt.ToString("dd MMM yyyy") : o.Date,
            ClaimStatus = r != null || u.Rewards.Any(x => x.OfferId == o.DocId),
            o.CountryId,
            o.HeadingOne,
            o.Conditions,
            o.Image,
            o.OfferName,
            o.OfferSubTitle,
            SaltCoins = o.SaltCoins.ToString(),
            o.index,
            Coupon = r?.Coupon,
            Pin = r?.Pin
        };

        static bool CountryMatches(OfferData o, string country) =>
            string.IsNullOrEmpty(country) || string.Equals(o.CountryId, country, StringComparison.OrdinalIgnoreCase);

        public static void Map(WebApplication app)
        {
            Post(app, "/Profile/ReadProfile", c => Json(UserCred(c.User)));

            Post(app, "/Profile/CheckAndReadProfile", c => Json(new { UserData = UserCred(c.User), CheckAlreadyLoggedIn = c.User.Registered }));

            // {Login=false} asks; {LoginComplete=true} counts a sign-in. Flag is the text "false" once today's limit is passed.
            Post(app, "/Profile/LoginLimiting", c =>
            {
                if (c.Str("LoginComplete") == "true")
                    c.User.LoginsToday++;
                bool over = c.User.LoginsToday > Store.Settings.LoginLimitPerDay;
                return Json(new
                {
                    Flag = over ? "false" : "true",
                    Message = over ? "You've attained your maximum login limit for today." : $"{c.User.LoginsToday} of {Store.Settings.LoginLimitPerDay} logins used today."
                });
            });

            // Asked before sign-in, so no token is needed: whether a user has this phone number.
            Post(app, "/Home/CheckUserExist", c =>
            {
                string digits = Store.Digits(c.Str("PhoneNumber"));
                return Json(digits != "" && Store.Data.Users.Any(u => u.Registered && Store.Digits(u.P("PhoneNumber")) == digits));
            }, anonymous: true);

            // The referrer's name, or "" for an unknown code.
            Post(app, "/Profile/CheckReferral", c =>
            {
                var owner = ByCode(c.Single());
                return Json(owner == null || owner == c.User ? "" : owner.P("Name"));
            });

            Post(app, "/Profile/CreateProfile", c =>
            {
                var u = c.User;
                if (u.Registered)
                {
                    CopyProfile(c);
                    return Json(UserCred(u));
                }
                string code = c.Str("ReferralCode");
                var referrer = ByCode(code);
                if (code != "" && (referrer == null || referrer == u))
                    return Bad("Refered user does not exist");
                CopyProfile(c);
                if (u.P("Name") == "")
                    return Bad("Name is required");
                u.Registered = true;
                u.RegisteredOn = c.Now;
                u.MyCode = NewCode(u.P("Name"));
                u.SaltCoin += Store.Settings.NewUserSaltCoin;
                u.Diamond += Store.Settings.NewUserDiamond;
                if (referrer != null)
                {
                    u.ReferredBy = referrer.Uid;
                    referrer.SaltCoin += Store.Settings.DirectReferralSaltCoin;
                    referrer.Diamond += Store.Settings.DirectReferralDiamond;
                    var second = Store.Find(referrer.ReferredBy ?? "");
                    if (second != null)
                    {
                        second.SaltCoin += Store.Settings.IndirectReferralSaltCoin;
                        second.Diamond += Store.Settings.IndirectReferralDiamond;
                    }
                }
                return Json(UserCred(u));
            });

            Post(app, "/Profile/UpdateProfile", c =>
            {
                CopyProfile(c);
                return Json(UserCred(c.User));
            });

            // The one GET: the app versions still accepted.
            app.MapGet("/Profile/Verision", (HttpContext http) =>
                Caller.FromHeader(http.Request.Headers.Authorization) == null ? Results.Unauthorized() : Json(Store.Settings.AppVersions));

            Post(app, "/Profile/ReadBanners", c => Json(Store.Data.Banners.Where(b => (bool?)b["Active"] == true).ToList()));

            Post(app, "/Location/Countries", c => Json(Store.Data.Countries.Select(x => new { x.Name, x.isoCode, x.Code })));

            Post(app, "/Location/States", c =>
            {
                string param = c.Str("param");
                var country = Store.Data.Countries.FirstOrDefault(x => string.Equals(x.isoCode, param, StringComparison.OrdinalIgnoreCase) || string.Equals(x.Name, param, StringComparison.OrdinalIgnoreCase));
                if (country == null)
                    return Json(new object[0]);
                return Json(country.States.Select(s => new { s.Name, countryCode = country.isoCode, s.isoCode }));
            });

            Post(app, "/Location/City", c =>
            {
                var country = Store.Data.Countries.FirstOrDefault(x => string.Equals(x.isoCode, c.Str("param1"), StringComparison.OrdinalIgnoreCase));
                var state = country?.States.FirstOrDefault(s => string.Equals(s.isoCode, c.Str("param2"), StringComparison.OrdinalIgnoreCase));
                if (state == null)
                    return Json(new object[0]);
                return Json(state.Cities.Select(n => new { Name = n, countryCode = country.isoCode, state.isoCode }));
            });

            // People who signed up with the caller's code, and people who signed up with theirs; each row shows what the caller earned.
            Post(app, "/HomePage/GetDirectReferrals", c => Json(Store.Page(Store.DirectOf(c.User.Uid), u => u.Uid, c.Str("docid"))
                .Select(u => ReferralRow(u, Store.Settings.DirectReferralSaltCoin, Store.Settings.DirectReferralDiamond))));

            Post(app, "/HomePage/GetInDirectReferrals", c => Json(Store.Page(Store.IndirectOf(c.User.Uid), u => u.Uid, c.Str("docid"))
                .Select(u => ReferralRow(u, Store.Settings.IndirectReferralSaltCoin, Store.Settings.IndirectReferralDiamond))));

            Post(app, "/HomePage/KnowMoreReferralInfo", c => Json(Store.Data.KnowMore));

            Post(app, "/HomePage/ListLeaderBoard", c =>
            {
                bool coins = string.Equals(c.Str("param"), "SaltCoins", StringComparison.OrdinalIgnoreCase);
                var rows = Store.Data.Users.Where(u => u.Registered)
                    .OrderByDescending(u => coins ? u.SaltCoin : u.ExperiencePoints)
                    .Take(50)
                    .Select((u, i) => new
                    {
                        Name = u.P("Name"),
                        RankNumber = i + 1,
                        Points = (coins ? u.SaltCoin : u.ExperiencePoints).ToString(),
                        Type = coins ? "SaltCoins" : "Points",
                        ImageUrl = u.P("ImageUrl")
                    });
                return Json(rows);
            });

            Post(app, "/HomePage/GetGamezopOrQuizzopData", c =>
            {
                var zop = Store.Data.Zop[c.Str("param")];
                return zop == null ? NotFound("No such partner") : Json(zop);
            });

            // The path each partner's ZopData.API names: the app calls it when the partner's link opens.
            foreach (var zop in Store.Data.Zop)
            {
                string name = zop.Key;
                Post(app, (string)zop.Value["ZopData"]["API"], c =>
                {
                    c.User.ZopVisits[name] = c.User.ZopVisits.GetValueOrDefault(name) + 1;
                    return Json(new { Partner = name, Visits = c.User.ZopVisits[name] });
                });
            }

            // index = the offers' country ("India" or "International"); docid = the last offer already shown.
            Post(app, "/Offer/ReadOffers", c =>
            {
                var offers = Store.Data.Offers.Where(o => CountryMatches(o, c.Str("index")));
                return Json(Store.Page(offers, o => o.DocId, c.Str("docid")).Select(o => OfferOut(o, c.User, null)));
            });

            // Takes the offer's coins and gives a reward with a coupon code and a pin; 400 when the coins are short.
            Post(app, "/Offer/ClaimOffer", c =>
            {
                var offer = Store.Data.Offers.FirstOrDefault(o => o.DocId == c.Str("docId"));
                if (offer == null)
                    return NotFound("No such offer");
                if (c.User.Rewards.Any(r => r.OfferId == offer.DocId))
                    return Bad("Offer already claimed");
                if (c.User.SaltCoin < offer.SaltCoins)
                    return Bad("Not enough coins");
                c.User.SaltCoin -= offer.SaltCoins;
                var reward = new Reward
                {
                    OfferId = offer.DocId,
                    Coupon = (offer.CouponPrefix ?? "DRV") + Store.Random.Next(100000, 1000000),
                    Pin = Store.Random.Next(1000, 10000).ToString(),
                    ClaimedAt = c.Now
                };
                c.User.Rewards.Add(reward);
                return Json(OfferOut(offer, c.User, reward));
            });

            Post(app, "/Offer/ReadRewards", c =>
            {
                var rewards = c.User.Rewards.OrderByDescending(r => r.ClaimedAt).ToList();
                return Json(Store.Page(rewards, r => r.OfferId, c.Str("docid"))
                    .Select(r => OfferOut(Store.Data.Offers.First(o => o.DocId == r.OfferId), c.User, r)));
            });
        }
    }
}
