// Stand-in for the file-exchange REST service, which can't be had here: serves on 127.0.0.1 the
// calls that the client library in stubs/Dako.Api.FileExchange.Client makes (health, put
// containers, fetch containers), for the accounts given at start, keeping containers in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FileExchangeServer
{
    public class Program
    {
        public const string BasePath = "/FileExchange.rest/v2/";

        /// <summary>Usage: FileExchangeServer.exe PORT TOKEN:PASSWORD [TOKEN:PASSWORD ...]</summary>
        public static void Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: FileExchangeServer.exe PORT TOKEN:PASSWORD [TOKEN:PASSWORD ...]");
                Environment.ExitCode = 2;
                return;
            }
            var accounts = args.Skip(1).Select(a => a.Split(new[] { ':' }, 2)).ToDictionary(a => a[0], a => a.Length > 1 ? a[1] : "");
            using (var server = new Server(port, accounts))
            {
                Console.WriteLine("File-exchange stand-in listening on " + server.BaseAddress);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }

    public class Server : IDisposable
    {
        private class Container
        {
            public int Counter;
            public byte[] Data;
        }

        private static readonly Dictionary<int, string> extensions = new Dictionary<int, string>
        {
            { 1, ".dlc" }, { 2, ".ddd" }, { 3, ".c1b" }, { 5, ".tgd" }
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly IDictionary<string, string> accounts;
        private readonly Dictionary<string, List<Container>> containers = new Dictionary<string, List<Container>>();
        private int lastCounter;

        public string BaseAddress { get; }

        public Server(int port, IDictionary<string, string> accounts)
        {
            this.accounts = accounts;
            BaseAddress = "http://127.0.0.1:" + port + Program.BasePath;
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string path = request.Url.AbsolutePath.Substring(Program.BasePath.Length).TrimEnd('/');
            string user = SignedInUser(request.Headers["Authorization"]);
            Console.WriteLine(request.HttpMethod + " " + path + " (" + (user ?? "not signed in") + ")");

            string call = request.HttpMethod + " " + path;
            if (call != "GET health" && call != "PUT containers" && call != "POST containers/fetch")
            {
                context.Response.StatusCode = 404;
                return;
            }
            if (user == null)
            {
                context.Response.StatusCode = 401;
                return;
            }
            if (call == "GET health")
                return;

            JObject body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = JObject.Parse(reader.ReadToEnd());
            if ((string)body["CompanySelector"]?["Token"] != user)
            {
                context.Response.StatusCode = 403;
                return;
            }

            lock (containers)
            {
                if (!containers.TryGetValue(user, out var stored))
                    containers[user] = stored = new List<Container>();
                if (call == "PUT containers")
                {
                    foreach (var container in body["Containers"] ?? new JArray())
                        stored.Add(new Container { Counter = ++lastCounter, Data = (byte[])container["BinaryData"] });
                    return;
                }

                int counterBegin = (int?)body["ContainerFilter"]?["CounterBegin"] ?? 0;
                int limit = (int?)body["Limit"] ?? int.MaxValue;
                extensions.TryGetValue((int?)body["FileFormat"] ?? 2, out string extension);
                var newer = stored.Where(c => c.Counter > counterBegin).ToList();
                var page = newer.Take(limit).ToList();
                var answer = new
                {
                    Containers = page.Select(c => new { c.Counter, Filename = "container_" + c.Counter + (extension ?? ".ddd"), BinaryData = c.Data }),
                    LastContainerID = page.Count > 0 ? page.Last().Counter : counterBegin,
                    MoreContainersAvailable = newer.Count > page.Count
                };
                byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(json, 0, json.Length);
            }
        }

        /// <summary>The account whose Basic credentials match, or null.</summary>
        private string SignedInUser(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic "))
                return null;
            string[] credentials;
            try { credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(new[] { ':' }, 2); }
            catch (FormatException) { return null; }
            return credentials.Length == 2 && accounts.TryGetValue(credentials[0], out string password) && password == credentials[1] ? credentials[0] : null;
        }
    }
}
