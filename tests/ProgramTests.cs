/*
 * Runs the service install and uninstall paths. It also checks that logging set up from the
 * shipped app config writes a worker's upload pass to the file that its appender names.
 */
using System.IO;
using System.Xml;
using Xunit;
using static MelreLix.Tests.TestEnvironment;

namespace MelreLix.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void InstallAndUninstallRunThroughProjectInstaller()
        {
            // Mono has no service manager: the installers run and register nothing.
            Program.Install(true);
            Program.Install(false);
        }

        [Fact]
        public void PassesLogToTheFileThatTheAppConfigNames()
        {
            var config = new XmlDocument();
            // The config beside the test assembly is changed only in memory, pointing the file
            // appender at a fresh folder.
            config.Load(Path.Combine(Path.GetDirectoryName(typeof(ProgramTests).Assembly.Location), "TachoSync.app.config"));
            var log4netSection = (XmlElement)config.SelectSingleNode("/configuration/log4net");
            string logFile = Path.Combine(NewFolder(), "TachoSync.log");
            ((XmlElement)log4netSection.SelectSingleNode("appender/file")).SetAttribute("value", logFile);
            var repository = log4net.LogManager.GetRepository(typeof(L).Assembly);
            log4net.Config.XmlConfigurator.Configure(repository, log4netSection);
            // The configuration is reset afterwards so later tests do not log to this file.
            try
            {
                WriteSettings();
                // With no accounts written, the pass is still expected to log its start and its
                // end.
                new Worker().UploadContainers();
            }
            finally { repository.ResetConfiguration(); }

            string log = File.ReadAllText(logFile);
            Assert.Contains("INFO  Start file upload", log);
            Assert.Contains("INFO  File upload done", log);
        }
    }
}
