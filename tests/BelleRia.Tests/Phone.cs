using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelleRia.Tests
{
    /// <summary>
    /// Runs the app as the start command does: the backend stand-in, optionally the machine
    /// stand-in, and the phone reading a script of text-screen commands. Each run has its own
    /// preferences file, and the backend lives until Dispose.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        static readonly string Root = FindRoot();
        readonly Process backend;
        Process machine;
        readonly StringBuilder backendOutput = new StringBuilder();
        readonly int port = FreePort();
        readonly string preferences = Path.GetTempFileName();
        static readonly HttpClient http = new HttpClient();

        public Phone()
        {
            File.Delete(preferences);
            backend = Start("stubs/Backend/bin/Debug/net10.0/Backend.dll", backendOutput, port.ToString());
            WaitFor(backendOutput, "listening");
        }

        /// <summary>The phone's language; one the app does not offer leaves the language unpicked.</summary>
        public string Locale { get; set; } = "en";

        public string BackendOutput { get { lock (backendOutput) return backendOutput.ToString(); } }

        /// <summary>The app's preferences file as the phone keeps it.</summary>
        public string StoredPreferences => File.ReadAllText(preferences);

        /// <summary>Runs the phone on the script and returns what its screen printed.</summary>
        public string Run(params string[] commands)
        {
            var output = new StringBuilder();
            Process phone = Start("stubs/Phone/bin/Debug/net10.0/Phone.dll", output);
            foreach (string command in commands)
                phone.StandardInput.WriteLine(command);
            phone.StandardInput.WriteLine("quit");
            Assert.True(phone.WaitForExit(120000), "the phone did not quit");
            phone.WaitForExit();
            return output.ToString();
        }

        /// <summary>An ordinary call of the sign-in service, as the app's sign-up makes.</summary>
        public string CreateAccount(string email, string password)
        {
            string reply = Post("/v1/accounts:signUp?key=test", "{\"email\":\"" + email + "\",\"password\":\"" + password + "\"}");
            return (string)Newtonsoft.Json.Linq.JObject.Parse(reply)["localId"];
        }

        /// <summary>
        /// An account whose device was sold and registered, with a profile, as sign-up leaves
        /// it; returns the commands that log it in.
        /// </summary>
        public string[] Owner(string email = "owner@mail.com", string digicard = "11112222333344445555", string ppp = "7")
        {
            string uid = CreateAccount(email, "secret1");
            Write("digicards/" + digicard, "{\"Slots\":1,\"Users\":[\"" + email + "\"]}");
            Write("pppNumbers/" + ppp, "{\"Slots\":1,\"Users\":[\"" + email + "\"]}");
            Write("users/" + uid, "{\"EmailAddress\":\"" + email + "\",\"UserName\":\"Owner\",\"Country\":2,\"PppNumber\":\"" + ppp + "\",\"DigicardNumber\":\"" + digicard
                + "\",\"DateOfBirth\":\"1980-02-03T00:00:00\",\"Sex\":0,\"Height\":175,\"Weight\":70,\"UID\":\"" + uid + "\"}");
            return new[] { "pick PickerLanguages English", "type EmailEntry " + email, "type PasswordEntry secret1", "tap loginButton", "wait 2" };
        }

        /// <summary>An ordinary database write, as the seller's records of sold devices are kept.</summary>
        public void Write(string path, string json)
        {
            var request = new HttpRequestMessage(HttpMethod.Put, "http://127.0.0.1:" + port + "/db/" + path + ".json") { Content = new StringContent(json) };
            http.Send(request).EnsureSuccessStatusCode();
        }

        public string Read(string path)
        {
            return http.GetStringAsync("http://127.0.0.1:" + port + "/db/" + path + ".json").Result;
        }

        string Post(string path, string json)
        {
            HttpResponseMessage reply = http.PostAsync("http://127.0.0.1:" + port + path, new StringContent(json)).Result;
            reply.EnsureSuccessStatusCode();
            return reply.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Starts the machine stand-in, which runs until Dispose.</summary>
        public void StartMachine(StringBuilder output)
        {
            machine = Launch("stubs/Machine/bin/Debug/net10.0/Machine.dll", output, "", null);
            WaitFor(output, "listening");
        }

        Process Start(string dll, StringBuilder output, string argument = "")
        {
            string backendUrl = "http://127.0.0.1:" + port;
            return Launch(dll, output, argument, environment =>
            {
                environment["BELLERIA_PREFERENCES"] = preferences;
                environment["BELLERIA_AUTH_URL"] = backendUrl + "/v1";
                environment["BELLERIA_DATABASE_URL"] = backendUrl + "/db";
                environment["BELLERIA_CUSTOMER_API_URL"] = backendUrl + "/api/v1/app_customers";
                environment["BELLERIA_MAIL_API_URL"] = backendUrl + "/mail";
                environment["BELLERIA_MACHINE_ADDRESS"] = "127.0.0.1";
                environment["BELLERIA_LOCALE"] = Locale;
            });
        }

        static Process Launch(string dll, StringBuilder output, string argument, Action<IDictionary<string, string>> settings)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(Root, dll) + " " + argument)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            settings?.Invoke(info.Environment);
            var process = new Process { StartInfo = info };
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>
        /// What was printed from the first run of the command through the command after it,
        /// so that the alert of a tap that follows typing is found after the typing.
        /// </summary>
        public static string After(string output, string command)
        {
            int start = output.IndexOf("> " + command + Environment.NewLine, StringComparison.Ordinal);
            Assert.True(start >= 0, "the command \"" + command + "\" did not run: " + output);
            int next = output.IndexOf(Environment.NewLine + "> ", start + 2, StringComparison.Ordinal);
            int end = next < 0 ? -1 : output.IndexOf(Environment.NewLine + "> ", next + 2, StringComparison.Ordinal);
            return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
        }

        static void WaitFor(StringBuilder output, string text)
        {
            var clock = Stopwatch.StartNew();
            while (!output.ToString().Contains(text))
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(30), "no \"" + text + "\" in: " + output);
                System.Threading.Thread.Sleep(50);
            }
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "BelleRia.slnx")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public void Dispose()
        {
            foreach (Process process in new[] { backend, machine }.Where(p => p != null))
            {
                try { process.Kill(); } catch (InvalidOperationException) { }
            }
            foreach (string file in new[] { "", ".secure", ".keystore" })
                File.Delete(preferences + file);
        }
    }
}
