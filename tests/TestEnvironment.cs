/*
 * Shared setup for the tests: a temp folder, a settings file path, and the app config that the
 * redirected domain setup makes TachoSync read. The static constructor runs on first use of any
 * member. It clears the folder and aims ApiBasePath at a port where nothing listens. StartServer
 * later rewrites the config to aim at a live Server, and SetApiBasePath(NothingListening()) aims
 * it away again. The remaining helpers build settings XML, seed containers on a server, create
 * unique folders and poll for a condition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Dako.Api.FileExchange.Client.Api;
using Dako.Api.FileExchange.Client.Client;
using Dako.Api.FileExchange.Client.Model;
using FileExchangeServer;
using Xunit;

namespace MelreLix.Tests
{
    /// <summary>
    /// The app config that TachoSync reads (AppSettings.GetAppConfValue) is the test host's; this
    /// points the test domain at a config file of the tests' own instead (through Mono's
    /// AppDomain setup), with ConfigFile in a temp folder and ApiBasePath set per test.
    /// </summary>
    internal static class TestEnvironment
    {
        /// <summary>
        /// Every test file lives under one fixed temp folder, which is deleted and recreated once
        /// per test process.
        /// </summary>
        static readonly string folder = Path.Combine(Path.GetTempPath(), "TachoSyncTests");
        static readonly string appConfig = Path.Combine(folder, "TachoSync.Tests.config");
        public static readonly string SettingsFile = Path.Combine(folder, "settings.xml");

        /// <summary>
        /// Runs once, before the first member is used; deleting the folder first removes files from
        /// any earlier run.
        /// </summary>
        static TestEnvironment()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            // The config has to exist before anything reads it; starting with a dead address keeps
            // tests that start no server from reaching one.
            SetApiBasePath(NothingListening());
            // The current domain's setup object is fetched through a non-public property by
            // reflection, then its ConfigurationFile is pointed at appConfig.
            var setup = (AppDomainSetup)typeof(AppDomain)
                .GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(AppDomain.CurrentDomain);
            setup.ConfigurationFile = appConfig;
        }

        public static void SetApiBasePath(string basePath)
        {
            // Rewrites the whole config on every call, so ConfigFile is written again each time.
            // The values are inserted without XML escaping, so paths containing quotes or angle
            // brackets would break the file.
            File.WriteAllText(appConfig, "<configuration><appSettings>"
                + "<add key=\"ConfigFile\" value=\"" + SettingsFile + "\" />"
                + "<add key=\"ApiBasePath\" value=\"" + basePath + "\" />"
                + "</appSettings></configuration>");
        }

        /// <summary>A service address on this machine where no one answers.</summary>
        public static string NothingListening()
        {
            // Reserves a free loopback port and releases it, then adds the server's base path, so
            // nothing should answer at the resulting address.
            return "http://127.0.0.1:" + FreePort() + FileExchangeServer.Program.BasePath;
        }

        /// <summary>Starts the file-exchange stand-in for "TOKEN:PASSWORD" accounts and points ApiBasePath at it.</summary>
        public static Server StartServer(params string[] accounts)
        {
            // Each "TOKEN:PASSWORD" string is split at ':' into a dictionary entry. A duplicate
            // token makes ToDictionary throw, and a password is cut off at its first colon.
            var server = new Server(FreePort(), accounts.Select(a => a.Split(':')).ToDictionary(a => a[0], a => a[1]));
            SetApiBasePath(server.BaseAddress);
            return server;
        }

        /// <summary>Stores containers "c1".."cN" for ACME (password "secret") at the stand-in, as another client would.</summary>
        public static void PutContainers(Server server, int count)
        {
            // Sets the default client configuration, which later API calls in the same process
            // also use.
            Configuration.Default.BasePath = server.BaseAddress;
            Configuration.Default.Username = "ACME";
            Configuration.Default.Password = "secret";
            // Container i carries the ASCII bytes of "c" + i, for example c1 through c23 for a
            // count of 23.
            var containers = Enumerable.Range(1, count).Select(i => new TransferContainer { BinaryData = Encoding.ASCII.GetBytes("c" + i) }).ToList();
            new ContainersApi().PutContainersWithHttpInfo(new PutContainerRequest(new CompanySelector { Token = "ACME" }, containers));
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port. The listener is stopped at once,
            // so the port is only likely to be free when it is used.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static string NewFolder()
        {
            // The 32-hex-digit GUID gives each call its own empty folder under the test folder.
            string path = Path.Combine(folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Writes the settings XML with the given ConfigBlock elements.</summary>
        public static void WriteSettings(params string[] blocks)
        {
            // WatchInterval 10 and ContainerType 0 are fixed. The blocks are joined in the order
            // given, and passing none leaves a root with no ConfigBlock.
            File.WriteAllText(SettingsFile, "<TachoWebConfigData version=\"1\"><WatchInterval>10</WatchInterval><ContainerType>0</ContainerType>"
                + string.Concat(blocks) + "</TachoWebConfigData>");
        }

        public static string Block(string user, string password, string uploadDir = null, string downloadDir = null, int lastReceivedID = 0)
        {
            // A null folder argument omits its element entirely, while LastReceivedID is written
            // in every block, 0 by default.
            return "<ConfigBlock><Username>" + user + "</Username><Password>" + password + "</Password>"
                + (downloadDir == null ? "" : "<DownloadDir>" + downloadDir + "</DownloadDir>")
                + (uploadDir == null ? "" : "<UploadDir>" + uploadDir + "</UploadDir>")
                + "<LastReceivedID>" + lastReceivedID + "</LastReceivedID></ConfigBlock>";
        }

        public static void WaitFor(Func<bool> done)
        {
            // Polls up to 200 times at 50 ms intervals, about 10 seconds, then asserts one final
            // check so that a timeout fails the test.
            for (int i = 0; i < 200 && !done(); i++)
                System.Threading.Thread.Sleep(50);
            Assert.True(done());
        }

        public static IEnumerable<string> FileNames(string path)
        {
            // A missing folder counts as empty, and the names are sorted so that assertions do not
            // depend on directory order.
            return Directory.Exists(path) ? Directory.GetFiles(path).Select(Path.GetFileName).OrderBy(n => n) : Enumerable.Empty<string>();
        }
    }
}
