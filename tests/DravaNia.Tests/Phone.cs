using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Xunit;

namespace DravaNia.Tests
{
    /// <summary>
    /// A job run as a user runs it: the server stand-in on a port of its own, and the launcher on a fresh device,
    /// driven by the launcher's commands while the test reads its screen.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        static readonly string Root = FindRoot();

        /// <summary>The server stand-in's seeded questions (stubs/Server/seed.json), whose answers the tests tap.</summary>
        public static readonly JsonElement[] SeededQuestions = ReadSeededQuestions();
        static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;

        readonly StringBuilder output = new StringBuilder();
        Process server, launcher;
        int mark;

        public string DeviceDir { get; } = Path.Combine(Path.GetTempPath(), "dravania-test-" + Guid.NewGuid().ToString("N"));
        public string ServerAddress { get; private set; }

        /// <summary>The outcome of the device's ads (DRAVANIA_ADS: completed, skipped or not-loaded) for a later Launch.</summary>
        public string Ads { get; set; }

        /// <summary>Starts the server stand-in (with settings as "--Settings:Key=value" arguments).</summary>
        public Phone(params string[] serverSettings)
        {
            int port;
            using (var listener = new TcpListener(System.Net.IPAddress.Loopback, 0))
            {
                listener.Start();
                port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            }
            ServerAddress = $"http://127.0.0.1:{port}/";
            server = Start(Program("stubs/Server", "DravaNia.Server"), string.Join(" ", serverSettings), null);
            for (int i = 0; i < 300; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("the server stand-in did not start");
        }

        /// <summary>The device starts with this Firebase user signed in (Asha, the server's seeded phone user, by default).</summary>
        public Phone SignedIn(string uid = "p-919876543210", string phone = "+919876543210", string name = "Asha", string email = null)
        {
            Directory.CreateDirectory(DeviceDir);
            File.WriteAllText(Path.Combine(DeviceDir, "firebase-user.json"),
                System.Text.Json.JsonSerializer.Serialize(new { Uid = uid, Email = email, DisplayName = name, PhoneNumber = phone }));
            return this;
        }

        /// <summary>Starts the app from the launcher, with a deep link when one is given.</summary>
        public Phone Launch(string link = null)
        {
            mark = output.Length;
            launcher = Start(Program("stubs/Launcher", "Launcher"), link, line => { lock (output) output.AppendLine(line); });
            return this;
        }

        /// <summary>Sends one launcher command.</summary>
        public Phone Do(string command)
        {
            // As a user waits for what to touch to show, a touch on what is not on screen yet is tried again.
            var until = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                int start;
                lock (output) start = mark = output.Length;
                launcher.StandardInput.WriteLine(command);
                launcher.StandardInput.Flush();
                if (!System.Text.RegularExpressions.Regex.IsMatch(command, "^((tap|type|pick|scroll) |scroll$|refresh$)"))
                    return this;
                string answer = null;
                while (DateTime.UtcNow < until && !launcher.HasExited)
                {
                    lock (output) answer = output.ToString(start, output.Length - start);
                    if (answer.Contains("== end =="))
                        break;
                    Thread.Sleep(50);
                }
                if (answer == null || !System.Text.RegularExpressions.Regex.IsMatch(answer, @"^! (nothing on screen|no (entry|picker|list)|the picker has no item)", System.Text.RegularExpressions.RegexOptions.Multiline)
                    || DateTime.UtcNow >= until)
                    return this;
                Thread.Sleep(300);
            }
        }

        /// <summary>Waits until the screen, since the last command, shows the text; returns what it showed.</summary>
        public string See(string text, int seconds = 30)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                lock (output)
                {
                    var since = output.ToString(mark, output.Length - mark);
                    if (since.Contains(text))
                        return since;
                }
                if (launcher.HasExited)
                    break;
                Thread.Sleep(100);
            }
            Assert.Fail($"The screen did not show \"{text}\". It showed:\n{Screen}");
            return null;
        }

        /// <summary>Once the commands sent so far have run, what the screen showed from the last time it showed the text.</summary>
        public string Last(string text)
        {
            Do("wait 0").See("> wait 0");
            var screen = Screen;
            return screen.Substring(screen.LastIndexOf(text));
        }

        /// <summary>All that the launcher printed.</summary>
        public string Screen { get { lock (output) return output.ToString(); } }

        /// <summary>Quits the app and waits for the launcher to end (a later Launch starts it again on the same device).</summary>
        public void Quit()
        {
            Do("quit");
            launcher.WaitForExit(20000);
        }

        static string Program(string folder, string name) => Path.Combine(Root, folder, "bin", Configuration, "net10.0", name + ".dll");

        Process Start(string dll, string arguments, Action<string> onLine)
        {
            var info = new ProcessStartInfo("dotnet", $"\"{dll}\" {arguments}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["DRAVANIA_SERVER"] = ServerAddress;
            info.Environment["DRAVANIA_DEVICE_DIR"] = DeviceDir;
            if (Ads != null)
                info.Environment["DRAVANIA_ADS"] = Ads;
            var process = new Process { StartInfo = info };
            process.OutputDataReceived += (s, e) => { if (e.Data != null) onLine?.Invoke(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) onLine?.Invoke("[stderr] " + e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        static JsonElement[] ReadSeededQuestions()
        {
            using var seed = JsonDocument.Parse(File.ReadAllText(Path.Combine(Root, "stubs", "Server", "seed.json")));
            return seed.RootElement.GetProperty("Questions").EnumerateArray().Select(q => q.Clone()).ToArray();
        }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "DravaNia.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>Stops the server stand-in: the device loses its server.</summary>
        public void StopServer()
        {
            server.Kill(true);
            server.WaitForExit();
            server.Dispose();
        }

        /// <summary>Starts the server stand-in again on the same address (seeded afresh, default settings).</summary>
        public void StartServer()
        {
            server = Start(Program("stubs/Server", "DravaNia.Server"), "", null);
            var port = new Uri(ServerAddress).Port;
            for (int i = 0; i < 300; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("the server stand-in did not start");
        }

        public void Dispose()
        {
            foreach (var process in new[] { launcher, server })
            {
                try { if (process != null && !process.HasExited) process.Kill(true); } catch (InvalidOperationException) { }
                process?.Dispose();
            }
            try { Directory.Delete(DeviceDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        /// <summary>A second device on the first one's server stand-in (the first one owns the server).</summary>
        public Phone(Phone first)
        {
            ServerAddress = first.ServerAddress;
        }
    }
}
