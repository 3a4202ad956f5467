/*
 * Tests how the settings XML is read, pruned, compared and written back through XmlWorker and the
 * static Globals helpers. Most tests first write the shared SettingsFile with WriteSettings and
 * Block. TestEnvironment's app config names that file as ConfigFile, so Globals and XmlWorker read
 * what the test just wrote. Other tests build an XmlDocument in memory with Document and pass it
 * in directly. Every file-based test rewrites SettingsFile before it reads, because the file and
 * Globals' static state carry over between tests.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using Xunit;
using static MelreLix.Tests.TestEnvironment;

namespace MelreLix.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Builds the same root element that WriteSettings writes, but in memory. Interval and
        /// containerType are spliced in as raw text, so non-numeric values can reach the fallback
        /// logic.
        /// </summary>
        static XmlDocument Document(string blocks, string interval = "10", string containerType = "0")
        {
            var document = new XmlDocument();
            document.LoadXml("<TachoWebConfigData version=\"1\"><WatchInterval>" + interval + "</WatchInterval><ContainerType>" + containerType + "</ContainerType>" + blocks + "</TachoWebConfigData>");
            return document;
        }

        [Fact]
        public void XmlWorkerReadsValidBlocksAndPrunesTheOthersFromTheFile()
        {
            // ACME is complete, NOPW has an empty password, NODIRS has neither folder, and BETA
            // has only an upload folder; only ACME and BETA are expected to survive.
            WriteSettings(Block("ACME", "secret", uploadDir: "/up", downloadDir: "/down"), Block("NOPW", "", downloadDir: "/down"),
                Block("NODIRS", "pw"), Block("BETA", "pw", uploadDir: "/up2"));
            var xmlWorker = new XmlWorker(SettingsFile);

            // Each kept block comes back as an array ordered token, password, download folder,
            // upload folder; a missing folder is null, as with BETA's download folder.
            var blocks = xmlWorker.GetAllBlocks();
            Assert.Equal(new[] { "ACME", "secret", "/down", "/up" }, blocks[0]);
            Assert.Equal(new[] { "BETA", "pw", null, "/up2" }, blocks[1]);
            Assert.Equal(2, blocks.Count);
            // CompanyTokens holds only the kept tokens, in file order.
            Assert.Equal(new[] { "ACME", "BETA" }, Globals.CompanyTokens);
        }

        /// <summary>
        /// An interval of "0" or non-numeric text falls back to 10 minutes, and a type of "0" or
        /// "x" gives DDD; the valid values 5 and 2 give 5 minutes and TGD.
        /// </summary>
        [Theory]
        [InlineData("0", "0", 10, ContainerType.DDD)]
        [InlineData("abc", "x", 10, ContainerType.DDD)]
        [InlineData("5", "2", 5, ContainerType.TGD)]
        public void LoadDataFallsBackForIntervalAndContainerType(string interval, string containerType, int minutes, ContainerType expected)
        {
            File.WriteAllText(SettingsFile, Document("", interval, containerType).OuterXml);
            // LoadData reads the file just written into the static Globals state, so Interval and
            // ContainerType reflect this case alone.
            Globals.LoadData();
            Assert.Equal(TimeSpan.FromMinutes(minutes), Globals.Interval);
            Assert.Equal(expected, Globals.ContainerType);
            // XmlWorker reads the same file separately and reports the interval in whole minutes,
            // which must agree with Globals.
            var xmlWorker = new XmlWorker(SettingsFile);
            Assert.Equal(minutes, xmlWorker.BatchInterval);
        }

        [Fact]
        public void CompanySettingsDefaultFoldersAndTokenCardPasswords()
        {
            // ACME's password has the dashed four-by-four card form and BETA's does not. GAMMA is
            // written by hand with explicit SendDir and ErrorDir and no LastReceivedID.
            WriteSettings(Block("ACME", "AB12-CD34-EF56-GH78", uploadDir: "/up"), Block("BETA", "my-pw", downloadDir: "/down"),
                "<ConfigBlock><Username>GAMMA</Username><Password>pw</Password><UploadDir>/up</UploadDir><SendDir>/sent</SendDir><ErrorDir>/err</ErrorDir></ConfigBlock>");
            var acme = Globals.GetFKSettings("ACME");
            // Dashes are removed from the card-form password, leaving 16 characters, while BETA's
            // "my-pw" is kept as written.
            Assert.Equal("AB35DJ94OM32AU10", acme.Password);
            // With no SendDir or ErrorDir, the backup and error folders default to Sent and Error
            // under the upload folder.
            Assert.Equal(new[] { Path.Combine("/up", "Sent"), Path.Combine("/up", "Error") }, new[] { acme.BackupPath, acme.ErrorPath });
            // Modus follows which folder is set: upload-only ACME is Upload, and download-only
            // BETA is Download.
            Assert.Equal(CompanySettings.WorkModus.Upload, acme.Modus);

            var beta = Globals.GetFKSettings("BETA");
            Assert.Equal("my-pw", beta.Password);
            Assert.Equal(CompanySettings.WorkModus.Download, beta.Modus);

            var gamma = Globals.GetFKSettings("GAMMA");
            // Explicit SendDir and ErrorDir take precedence over the defaults, and a missing
            // LastReceivedID reads as "0".
            Assert.Equal(new[] { "/sent", "/err", "0" }, new[] { gamma.BackupPath, gamma.ErrorPath, gamma.LastReceivedID });
            // An unknown token gives null rather than an exception.
            Assert.Null(Globals.GetFKSettings("NOBODY"));
        }

        [Fact]
        public void SetCurrentBlockAddsUpdatesAndDropsLaterDuplicates()
        {
            // SetCurrentBlock works on the document passed in, so an empty settings file is enough
            // for the worker.
            WriteSettings();
            var xmlWorker = new XmlWorker(SettingsFile);
            // Two ACME blocks; the second one is the later duplicate that the update has to drop.
            var document = Document(Block("ACME", "old", downloadDir: "/down") + Block("ACME", "dup", uploadDir: "/x"));

            // Rewrites the first ACME block: "new-pw" is stored as "newpw", the null download
            // folder keeps the stored /down, the upload folder becomes /up, and LastReceivedID
            // becomes 7.
            document = xmlWorker.SetCurrentBlock(document, "ACME", "new-pw", null, "/up", 7);
            // BETA is not in the document, so a new block is appended; its null upload folder
            // leaves no UploadDir element at all.
            document = xmlWorker.SetCurrentBlock(document, "BETA", "pw", "/down2", null, 0);

            var blocks = document.SelectNodes("/TachoWebConfigData/ConfigBlock");
            Assert.Equal(2, blocks.Count);
            Assert.Equal("ACMEnewpw/down/up7", string.Concat(blocks[0]["Username"].InnerText, blocks[0]["Password"].InnerText, blocks[0]["DownloadDir"].InnerText, blocks[0]["UploadDir"].InnerText, blocks[0]["LastReceivedID"].InnerText));
            Assert.Equal("BETA", blocks[1]["Username"].InnerText);
            Assert.Null(blocks[1]["UploadDir"]);

            // An empty token, an empty password, or an empty download folder with no upload folder
            // is each rejected with ArgumentNullException, even though none of them is null.
            Assert.Throws<ArgumentNullException>(() => xmlWorker.SetCurrentBlock(document, "", "pw", "/d", null, 0));
            Assert.Throws<ArgumentNullException>(() => xmlWorker.SetCurrentBlock(document, "ACME", "", "/d", null, 0));
            Assert.Throws<ArgumentNullException>(() => xmlWorker.SetCurrentBlock(document, "ACME", "pw", "", null, 0));
        }

        [Fact]
        public void CompareAccountConfigsSeesPasswordsAndFoldersButNotLastReceivedID()
        {
            // Each compared document differs from this one in a single respect: LastReceivedID,
            // password, upload folder, WatchInterval, or token.
            var stored = Document(Block("ACME", "pw", uploadDir: "/up", downloadDir: "/down", lastReceivedID: 3));
            // Only LastReceivedID differs (3 against 9), and the documents still compare as equal.
            Assert.True(Globals.CompareAccountConfigs(stored, Document(Block("ACME", "pw", uploadDir: "/up", downloadDir: "/down", lastReceivedID: 9))));
            Assert.False(Globals.CompareAccountConfigs(stored, Document(Block("ACME", "other", uploadDir: "/up", downloadDir: "/down", lastReceivedID: 3))));
            Assert.False(Globals.CompareAccountConfigs(stored, Document(Block("ACME", "pw", uploadDir: "/up2", downloadDir: "/down", lastReceivedID: 3))));
            // The block is identical but WatchInterval is 20 against 10, so values outside the
            // blocks count as well.
            Assert.False(Globals.CompareAccountConfigs(stored, Document(Block("ACME", "pw", uploadDir: "/up", downloadDir: "/down", lastReceivedID: 3), interval: "20")));
            Assert.False(Globals.CompareAccountConfigs(stored, Document(Block("BETA", "pw", uploadDir: "/up", downloadDir: "/down", lastReceivedID: 3))));
        }

        [Fact]
        public void SaveLastReceivedIDChangesOnlyThatAccount()
        {
            // BETA has no LastReceivedID element, so saving its ID has to add one, not just update
            // an existing value.
            WriteSettings(Block("ACME", "pw", uploadDir: "/up", lastReceivedID: 3),
                "<ConfigBlock><Username>BETA</Username><Password>pw</Password><UploadDir>/up</UploadDir></ConfigBlock>");
            // BETA is saved before ACME so that each check also shows the other account's write
            // left this block alone.
            Globals.SaveLastReceivedID("BETA", 12);
            Globals.SaveLastReceivedID("ACME", 4);
            Assert.Equal("4", Globals.GetFKSettings("ACME").LastReceivedID);
            Assert.Equal("12", Globals.GetFKSettings("BETA").LastReceivedID);
        }

        [Fact]
        public void LanguageAndProxyEntriesAreWrittenAndReadBack()
        {
            WriteSettings();
            // Assigning Language writes it through to the file at once.
            Globals.Language = "NL";
            Assert.Contains("<Language>NL</Language>", File.ReadAllText(SettingsFile));
            // Language is static state shared with later tests, so it is set back to EN here.
            Globals.Language = "EN";

            // The required flag true is stored as "1" in ProxyRequired, as the check on the copied
            // document shows.
            Globals.SetProxyXMLEntries(new ProxySettings("user", "pw", "proxy.local", "3128", true, AuthenticationSchemes.Basic));
            var proxy = Globals.GetProxyXMLEntries();
            Assert.Equal(new[] { "user", "pw", "proxy.local", "3128" }, new[] { proxy.ProxyUser, proxy.ProxyPassword, proxy.ProxyAddress, proxy.ProxyPort });
            Assert.True(proxy.ProxyRequired);

            // A document built anew by the window keeps the stored proxy entries.
            var document = Globals.CopyProxyElements(Document(""));
            Assert.Equal("1", document.SelectSingleNode("/TachoWebConfigData/ProxyRequired").InnerText);
            Assert.Equal("proxy.local", document.SelectSingleNode("/TachoWebConfigData/ProxyAddress").InnerText);
        }
    }
}
