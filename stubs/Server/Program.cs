// Stands in for the game's backend: the REST paths the app calls and the SignalR hub /gamepoint,
// on the address in DRAVANIA_SERVER (default http://127.0.0.1:5080/), seeded from seed.json.
using System;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace DravaNia.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = Environment.GetEnvironmentVariable("DRAVANIA_SERVER");
            if (string.IsNullOrEmpty(address))
                address = "http://127.0.0.1:5080/";
            string seedPath = Path.Combine(AppContext.BaseDirectory, "seed.json");

            var builder = WebApplication.CreateBuilder(args);
            // The data file's "Settings" section, which a command-line "--Settings:Key=value" overrides.
            var settingsJson = new JsonObject { ["Settings"] = JsonNode.Parse(File.ReadAllText(seedPath))["Settings"]?.DeepClone() };
            builder.Configuration.AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(settingsJson.ToJsonString()))).AddCommandLine(args);
            builder.WebHost.UseUrls(new Uri(address).GetLeftPart(UriPartial.Authority));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSignalR();
            builder.Services.AddSingleton<Matchmaker>();

            var settings = builder.Configuration.GetSection("Settings").Get<Settings>() ?? new Settings();
            Store.Load(seedPath, settings);

            var app = builder.Build();
            // "//Profile/X" (base address ending in "/" plus a path starting with "/") is the same path as "/Profile/X".
            app.Use((context, next) =>
            {
                string path = context.Request.Path.Value ?? "/";
                while (path.Contains("//"))
                    path = path.Replace("//", "/");
                context.Request.Path = new PathString(path);
                return next(context);
            });
            app.UseRouting();

            ProfileApi.Map(app);
            HomeApi.Map(app);
            LiveApi.Map(app);
            DropApi.Map(app);
            app.MapHub<GameHub>("/gamepoint");
            app.Services.GetRequiredService<Matchmaker>().Start();

            Console.WriteLine("DravaNia server stand-in listening on " + address);
            app.Run();
        }
    }
}
