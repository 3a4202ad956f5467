using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;
using static MelreLix.Tests.TestEnvironment;
using static MelreLix.Tests.WindowDriver;

namespace MelreLix.Tests
{
    public class ServiceTests
    {
        static void Call(Service1 service, string method, params object[] args)
        {
            typeof(Service1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
        }

        [Fact]
        public void ServiceRunsUploadAndDownloadPassesUntilStopped()
        {
            string up = NewFolder(), down = NewFolder();
            File.WriteAllText(Path.Combine(up, "a.ddd"), "data");
            WriteSettings(Block("ACME", "secret", uploadDir: up, downloadDir: down));
            using (var server = StartServer("ACME:secret"))
            {
                PutContainers(server, 1);
                var service = new Service1();
                Call(service, "OnStart", (object)new string[0]);
                WaitFor(() => File.Exists(Path.Combine(up, "Sent", "a.ddd")) && File.Exists(Path.Combine(down, "container_1.ddd")));
                Call(service, "OnStop");
                Assert.True(Globals.QuitSignal.IsSet);
                Assert.Null(Get<Worker>(service, "moWorker"));
                // QuitSignal is shared through Globals, so it is reset for the tests that follow.
                Globals.QuitSignal.Reset();
            }
        }

        [Fact]
        public void ServiceWithoutAccountsStopsItselfWithoutPasses()
        {
            WriteSettings();
            Globals.QuitSignal.Reset();
            var service = new Service1();
            Call(service, "OnStart", (object)new string[0]);
            // The service stops itself a second later, which ends it as OnStop does.
            WaitFor(() => Globals.QuitSignal.IsSet);
            // Gives the stop that follows the signal time to clear the worker.
            Thread.Sleep(1500);
            Assert.Null(Get<Worker>(service, "moWorker"));
            Globals.QuitSignal.Reset();
        }
    }
}
