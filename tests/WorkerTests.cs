/*
 * Tests Worker's upload, download and login-check passes against a local Server started by
 * StartServer, with settings written for each test. Upload tests put files into a fresh folder and
 * check where each one ends up. Download tests seed containers with PutContainers, then check the
 * files written and the LastReceivedID saved. Most calls run one after another; the failed-write
 * test and the concurrency test run passes on tasks.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using static MelreLix.Tests.TestEnvironment;

namespace MelreLix.Tests
{
    public class WorkerTests
    {
        /// <summary>
        /// The upload pass is expected to strip everything before the payload, as the received text
        /// "payload" shows.
        /// </summary>
        static byte[] WithDakoHeader(string payload)
        {
            // "DAKO", a zero byte, a big-endian header length of 3, the header, then the container.
            return Encoding.ASCII.GetBytes("DAKO\0").Concat(new byte[] { 0, 0, 0, 3, 5, 5, 5 }).Concat(Encoding.ASCII.GetBytes(payload)).ToArray();
        }

        [Fact]
        public void UploadPassSendsContainersWithoutHeaderAndMovesThemToSent()
        {
            string up = NewFolder(), down = NewFolder();
            // a.ddd carries a header, and sub/b.ESM shows that subfolders and an upper-case
            // extension are picked up. note.txt is not a container and has to stay put, and
            // Sent/old.ddd must not be sent again.
            File.WriteAllBytes(Path.Combine(up, "a.ddd"), WithDakoHeader("payload"));
            Directory.CreateDirectory(Path.Combine(up, "sub"));
            File.WriteAllText(Path.Combine(up, "sub", "b.ESM"), "plain");
            File.WriteAllText(Path.Combine(up, "note.txt"), "not a container");
            Directory.CreateDirectory(Path.Combine(up, "Sent"));
            File.WriteAllText(Path.Combine(up, "Sent", "old.ddd"), "sent before");

            using (StartServer("ACME:secret"))
            {
                WriteSettings(Block("ACME", "secret", uploadDir: up, downloadDir: down));
                var worker = new Worker();
                Assert.Equal(Errors.SUCCESS, worker.UploadContainers());

                // Only note.txt remains, and both containers, from the root and from the
                // subfolder, land flat in the upload folder's Sent.
                Assert.Equal(new[] { "note.txt" }, FileNames(up));
                Assert.Equal(new[] { "a.ddd", "b.ESM", "old.ddd" }, FileNames(Path.Combine(up, "Sent")));
                Assert.Empty(FileNames(Path.Combine(up, "sub")));

                // Downloading as the same account fetches what was just uploaded, so the
                // header-free texts show exactly what was sent.
                worker.DownloadContainer();
                var received = Directory.GetFiles(down).Select(File.ReadAllText).OrderBy(t => t);
                Assert.Equal(new[] { "payload", "plain" }, received);
            }
        }

        [Fact]
        public void UploadFailuresLeaveFileOrMoveItToError()
        {
            string up = NewFolder();
            File.WriteAllText(Path.Combine(up, "a.ddd"), "data");
            using (StartServer("ACME:secret"))
            {
                // Refused credentials: the file waits for the next pass.
                WriteSettings(Block("ACME", "wrong", uploadDir: up));
                new Worker().UploadContainers();
                Assert.Equal(new[] { "a.ddd" }, FileNames(up));
            }

            // No service answering: the file goes to Error.
            SetApiBasePath(NothingListening());
            new Worker().UploadContainers();
            // Error is created under the upload folder, just as Sent is.
            Assert.Empty(FileNames(up));
            Assert.Equal(new[] { "a.ddd" }, FileNames(Path.Combine(up, "Error")));
        }

        [Fact]
        public void DownloadPassFetchesAllPagesAndSavesLastReceivedID()
        {
            string down = NewFolder();
            using (var server = StartServer("ACME:secret"))
            {
                WriteSettings(Block("ACME", "secret", downloadDir: down));
                // 23 containers need three pages of up to 10 (1–10, 11–20, 21–23), so the pass has
                // to keep fetching past the first page.
                PutContainers(server, 23);
                var worker = new Worker();

                Assert.Equal(Errors.SUCCESS, worker.DownloadContainer());
                Assert.Equal(23, Directory.GetFiles(down, "*.ddd").Length);
                // LastReceivedID ends at the last container's ID, 23.
                Assert.Equal("23", Globals.GetFKSettings("ACME").LastReceivedID);

                // The second pass starts after ID 23, so nothing is fetched again and the count
                // stays at 23.
                worker.DownloadContainer();
                Assert.Equal(23, Directory.GetFiles(down).Length);
            }
        }

        [Fact]
        public void DownloadPassEndsAtAFailedWriteAndFetchesThatPageAgainLater()
        {
            string down = NewFolder();
            // A folder in the way of the 15th container: the page of 11 to 20 can't be written.
            Directory.CreateDirectory(Path.Combine(down, "container_15.ddd"));
            using (var server = StartServer("ACME:secret"))
            {
                WriteSettings(Block("ACME", "secret", downloadDir: down));
                PutContainers(server, 23);
                var worker = new Worker();
                // The pass runs on a task so that a hang cannot block the test. In every case the
                // finally block sets QuitSignal to end the pass, then resets it for later tests.
                var pass = Task.Run(() => worker.DownloadContainer());
                try { Assert.True(pass.Wait(20000)); }
                finally { Globals.QuitSignal.Set(); pass.Wait(); Globals.QuitSignal.Reset(); }
                // Only the first page of 10 was saved; the failed page leaves LastReceivedID at
                // 10, so containers 11 to 20 will be fetched again.
                Assert.Equal("10", Globals.GetFKSettings("ACME").LastReceivedID);

                Directory.Delete(Path.Combine(down, "container_15.ddd"));
                // With the blocking folder gone, the retry starts after 10 and writes containers
                // 11 to 23, including container_15.ddd.
                worker.DownloadContainer();
                Assert.Equal("23", Globals.GetFKSettings("ACME").LastReceivedID);
                Assert.True(File.Exists(Path.Combine(down, "container_15.ddd")));
            }
        }

        [Fact]
        public void PassesAndLoginChecksForOtherAccountsAtOnceKeepTheirOwnCredentials()
        {
            string up = NewFolder(), down = NewFolder();
            // With 20 upload files and 40 stored containers, both passes run long enough to
            // overlap with the login checks.
            for (int i = 0; i < 20; i++)
                File.WriteAllText(Path.Combine(up, i + ".ddd"), "data");
            using (var server = StartServer("ACME:secret", "BETA:pw"))
            {
                PutContainers(server, 40);
                // ACME only downloads and BETA only uploads, each with its own password.
                WriteSettings(Block("ACME", "secret", downloadDir: down), Block("BETA", "pw", uploadDir: up));
                var worker = new Worker();
                var upload = Task.Run(() => worker.UploadContainers());
                var download = Task.Run(() => worker.DownloadContainer());
                // ACME login checks repeat while BETA's upload and ACME's download are running;
                // the counts below hold only if every call kept its own account's credentials.
                while (!upload.IsCompleted)
                    worker.CheckAccountAccess("ACME", "secret");
                Task.WaitAll(upload, download);

                Assert.Equal(20, FileNames(Path.Combine(up, "Sent")).Count());
                Assert.Equal(40, Directory.GetFiles(down).Length);
            }
        }

        [Fact]
        public void CheckAccountAccessTellsSuccessDeniedAndUnknown()
        {
            // CheckAccountAccess takes the token and password directly, so the settings file can
            // be empty.
            WriteSettings();
            using (StartServer("ACME:secret"))
            {
                var worker = new Worker();
                Assert.Equal(Errors.SUCCESS, worker.CheckAccountAccess("ACME", "secret"));
                Assert.Equal(Errors.ACCESS_DENIED, worker.CheckAccountAccess("ACME", "wrong"));
            }
            SetApiBasePath(NothingListening());
            // When nothing is listening the result is UNKNOWN, which is distinct from the
            // ACCESS_DENIED returned for refused credentials.
            Assert.Equal(Errors.UNKNOWN, new Worker().CheckAccountAccess("ACME", "secret"));
        }
    }
}
