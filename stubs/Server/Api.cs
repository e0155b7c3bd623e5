// Stands in for the game's backend: the common part of every REST path (caller from the bearer token, JSON body, JSON reply).
using System;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DravaNia.Server
{
    /// <summary>One request: the calling user, the JSON body and the time.</summary>
    public class Call
    {
        public User User;
        public JsonObject Body;
        public DateTime Now;

        /// <summary>A body member as text: the exact name first, then any case (anonymous bodies mix docid/docId).</summary>
        public string Str(string key)
        {
            JsonNode node = Body[key];
            if (node == null)
                node = Body.FirstOrDefault(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
            if (node == null)
                return "";
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }

        public bool Has(string key) => Body.Any(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));

        public int Int(string key) => int.TryParse(Str(key), out int v) ? v : 0;

        /// <summary>The one string a wrapper body carries (SingleItem&lt;string&gt;), whatever its member's name.</summary>
        public string Single()
        {
            var node = Body.Select(p => p.Value).FirstOrDefault(v => v != null && v.GetValueKind() == JsonValueKind.String);
            return node?.GetValue<string>() ?? "";
        }
    }

    public static class Api
    {
        // Property names as the app's models write them (UserCred has both CountryCode and countryCode).
        public static readonly JsonSerializerOptions Out = new JsonSerializerOptions { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static IResult Json(object value) => Results.Json(value, Out);

        public static IResult Bad(string message) => Results.Json(new { Message = message }, Out, statusCode: 400);

        public static IResult NotFound(string message) => Results.Json(new { Message = message }, Out, statusCode: 404);

        public static async Task<JsonObject> ReadBody(HttpRequest request)
        {
            string text = await new StreamReader(request.Body).ReadToEndAsync();
            if (string.IsNullOrWhiteSpace(text))
                return new JsonObject();
            try
            {
                var node = JsonNode.Parse(text);
                return node as JsonObject ?? new JsonObject { ["Value"] = node };
            }
            catch (JsonException)
            {
                return new JsonObject { ["Value"] = text };
            }
        }

        /// <summary>A POST path: 401 without a valid token, else the handler under the store's lock.</summary>
        public static void Post(WebApplication app, string path, Func<Call, IResult> handler, bool anonymous = false)
        {
            app.MapPost(path, async (HttpContext http) =>
            {
                var caller = Caller.FromHeader(http.Request.Headers.Authorization);
                if (caller == null && !anonymous)
                    return Results.Unauthorized();
                var body = await ReadBody(http.Request);
                lock (Store.Gate)
                {
                    var call = new Call { Body = body, Now = DateTime.Now };
                    if (caller != null)
                        call.User = Store.UserFor(caller);
                    return handler(call);
                }
            });
        }
    }
}
