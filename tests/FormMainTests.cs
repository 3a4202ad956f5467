using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using static MelreLix.Tests.TestEnvironment;
using static MelreLix.Tests.WindowDriver;

namespace MelreLix.Tests
{
    public class FormMainTests
    {
        /// <summary>
        /// Reads the form's list of entry lines by its field name. The tests keep the returned
        /// list, so lines the form adds or removes later show up in it.
        /// </summary>
        static List<EntryLine> Lines(FormMain form, string list) => Get<List<EntryLine>>(form, list);

        [Fact]
        public void OpeningShowsStoredAccountsAsLines()
        {
            string a = NewFolder(), b = NewFolder();
            // ACME has both folders, BETA only a download folder, and NOPW an empty password. The
            // expected lines leave NOPW out, so an account without a password is not listed, and
            // only ACME gets an upload line.
            WriteSettings(Block("ACME", "secret", uploadDir: a, downloadDir: b), Block("BETA", "pw", downloadDir: a), Block("NOPW", "", downloadDir: a));
            var form = Open<FormMain>();
            try
            {
                var down = Lines(form, "downloadEntryLines");
                var up = Lines(form, "uploadEntryLines");
                // Stored lines, each followed by one empty line to type into.
                Assert.Equal(new[] { "ACME", "BETA", "" }, down.Select(l => l.CompanyIdentification));
                Assert.Equal(new[] { b, a, "" }, down.Select(l => l.Folder));
                Assert.Equal(new[] { "ACME", "" }, up.Select(l => l.CompanyIdentification));
                Assert.Equal("secret", up[0].Password);
                Assert.False(down[0].Enabled);
                Assert.True(Get<PictureBox>(form, "pictureBoxButtonAddUpload").Enabled);
                Assert.Equal("10", form.textBoxBatchInterval.Text);
                Assert.Equal("DDD", Get<ComboBox>(form, "comboBoxContainerType").SelectedItem);
            }
            finally { Discard(form); }
        }

        [Fact]
        public void LeavingAnAccountTypedTwiceWarnsAndKeepsPasswordsEqual()
        {
            string a = NewFolder();
            WriteSettings(Block("ACME", "secret", uploadDir: a));
            var form = Open<FormMain>();
            try
            {
                var down = Lines(form, "downloadEntryLines");
                var up = Lines(form, "uploadEntryLines");
                // ACME has no download folder, so the only download line is the empty one. Naming
                // the upload account there is no duplicate: it shows no message and brings over
                // the stored password.
                down[0].CompanyIdentification = "ACME";
                var accountBox = Get<TextBox>(down[0], "textBoxCompanyIdent");
                Assert.Empty(Answering(() => Raise(accountBox, "OnLeave")));
                Assert.Equal("secret", down[0].Password);

                // A password typed in the upload line is copied to the download line of the account.
                up[0].Password = "changed";
                Assert.Equal("changed", down[0].Password);

                // Filling the empty line added no new one, so the list holds one line until the
                // add button makes the second.
                Get<Button>(form, "btnAddDownload").PerformClick();
                Assert.Equal(2, down.Count);
                down[1].CompanyIdentification = "ACME";
                // ACME twice among the download lines, unlike once in each direction, gives the
                // DuplicateAccount message with the account name filled in.
                var shown = Answering(() => Raise(Get<TextBox>(down[1], "textBoxCompanyIdent"), "OnLeave"));
                Assert.Equal(new[] { string.Format(FormMain.GetTranslation("DuplicateAccount"), "ACME") }, shown);
            }
            finally { Discard(form); }
        }

        [Fact]
        public void RemovingALineAsksFirst()
        {
            string a = NewFolder();
            WriteSettings(Block("ACME", "secret", downloadDir: a), Block("BETA", "pw", downloadDir: a));
            var form = Open<FormMain>();
            try
            {
                var down = Lines(form, "downloadEntryLines");
                var remove = Get<PictureBox>(down[0], "pictureBoxButtonRemove");
                // Answering No keeps all three lines: the two stored ones and the empty one.
                var shown = Answering("No", () => Raise(remove, "OnClick"));
                Assert.Equal(new[] { FormMain.GetTranslation("synchronize_remove_warning") }, shown);
                Assert.Equal(3, down.Count);

                Answering("Yes", () => Raise(remove, "OnClick"));
                Assert.Equal(new[] { "BETA", "" }, down.Select(l => l.CompanyIdentification));
                // Ids are expected to follow the new positions, so BETA moves from 1 to 0 and the
                // empty line from 2 to 1.
                Assert.Equal(new[] { 0, 1 }, down.Select(l => l.Id));
            }
            finally { Discard(form); }
        }

        [Fact]
        public void ClosingChecksTheLinesSavesAndChecksLogins()
        {
            string down = NewFolder(), up = NewFolder();
            // No stored accounts, so each list holds only its empty line, which the test fills in.
            WriteSettings();
            using (StartServer("ACME:secret"))
            {
                var form = Open<FormMain>();
                try
                {
                    var downLine = Lines(form, "downloadEntryLines")[0];
                    var upLine = Lines(form, "uploadEntryLines")[0];
                    downLine.CompanyIdentification = upLine.CompanyIdentification = "ACME";
                    downLine.Password = "wrong";
                    downLine.Folder = Path.Combine(down, "missing");
                    upLine.Folder = down;

                    // A download folder that does not exist stops the close with PathNoExist, with
                    // the account quoted, and QuitSignal is expected to stay unset.
                    Assert.Equal(new[] { string.Format(FormMain.GetTranslation("PathNoExist"), "'ACME'") }, Answering("Yes", form.Close));
                    Assert.False(Globals.QuitSignal.IsSet);
                    downLine.Folder = down;
                    // The download folder now exists but equals the upload folder, so the close
                    // stops again, and the account is still expected to be unsaved.
                    Assert.Equal(new[] { string.Format(FormMain.GetTranslation("DownloadPathEqualsUploadPath"), "'ACME'", down) }, Answering("Yes", form.Close));
                    Assert.Null(Globals.GetFKSettings("ACME"));

                    // Saved, but the login fails, so the window stays open and the service is not started.
                    upLine.Folder = up;
                    // Globals keeps one password for each account. Here it is the download line's
                    // "wrong", since no password was typed in the upload line.
                    Assert.Equal(new[] { FormMain.GetTranslation("savequestion"), string.Format(FormMain.GetTranslation("LoginError"), "ACME") },
                        Answering("Yes", form.Close));
                    Assert.Equal("wrong", Globals.GetFKSettings("ACME").Password);
                    Assert.True(form.Visible);

                    // Passwords typed in the upload line are copied to the download line, so both
                    // lines of the account now hold secret.
                    upLine.Password = "secret";
                    // Size and place are set before the close that succeeds, so that close is the
                    // one that saves them.
                    form.Size = new Size(900, 600);
                    form.Location = new Point(30, 40);
                    // The login passes now, yet starting the service is expected to fail here with
                    // service_start_error. The window still hides.
                    Assert.Equal(new[] { FormMain.GetTranslation("savequestion"), FormMain.GetTranslation("service_start_error") }, Answering("Yes", form.Close));
                    var saved = Globals.GetFKSettings("ACME");
                    Assert.Equal(new[] { "secret", down, up }, new[] { saved.Password, saved.DownloadPath, saved.UploadPath });
                    Assert.False(form.Visible);
                    // Size and place are saved for the next start, and read back from there.
                    Assert.Equal(new Size(900, 600), AppSettings.Size);
                    Assert.Equal(new Point(30, 40), AppSettings.Location);
                }
                finally { Discard(form); }
            }
        }

        [Theory]
        [InlineData("buttonNow", new[] { "c2" })]
        [InlineData("btnSyncAll", new[] { "c1", "c2" })]
        public void SynchronisingSavesAndRunsOnePassEachWay(string button, string[] fetched)
        {
            string up = NewFolder(), down = NewFolder();
            File.WriteAllText(Path.Combine(up, "a.ddd"), "data");
            WriteSettings(Block("ACME", "secret", uploadDir: up, downloadDir: down, lastReceivedID: 1));
            using (var server = StartServer("ACME:secret"))
            {
                // Stores two containers at counters 1 and 2, whose texts the InlineData expects as
                // c1 and c2. With the stored ID of 1, buttonNow fetches only counter 2. btnSyncAll
                // is expected to fetch both, so it must ask from below 1.
                PutContainers(server, 2);
                var form = Open<FormMain>();
                try
                {
                    form.textBoxBatchInterval.Text = "5";
                    Assert.Equal(new[] { FormMain.GetTranslation("synchronise_started") }, Answering(() => Get<Button>(form, button).PerformClick()));
                    // The pass runs apart from the click, so the test waits until a.ddd is moved
                    // into Sent, at least the expected number of files has arrived and the worker
                    // is idle.
                    WaitFor(() => File.Exists(Path.Combine(up, "Sent", "a.ddd")) && Directory.GetFiles(down).Length >= fetched.Length && !Worker.IsTachoSyncWorking);
                    Assert.Equal(fetched, Directory.GetFiles(down).Select(File.ReadAllText).Where(t => t != "data").OrderBy(t => t));
                    Globals.LoadData();
                    // The 5 typed into the interval box is saved and read back as minutes.
                    Assert.Equal(TimeSpan.FromMinutes(5), Globals.Interval);
                }
                finally { Discard(form); }
            }
        }

        [Fact]
        public void SynchronisingWithUnreadableValuesSavesNothing()
        {
            string a = NewFolder();
            // The Replace turns ACME's stored ID from 0 into x, which the form is expected to be
            // unable to read.
            WriteSettings(Block("ACME", "secret", downloadDir: a).Replace("<LastReceivedID>0<", "<LastReceivedID>x<"), Block("BETA", "pw", downloadDir: a));
            var form = Open<FormMain>();
            // Read after opening, so the comparison below sees only what the click would write.
            string stored = File.ReadAllText(SettingsFile);
            try
            {
                // An interval that is no number and a cleared container type are taken as the
                // defaults; the stored ID that is no number stops the build, and nothing is saved.
                form.textBoxBatchInterval.Text = "soon";
                Get<ComboBox>(form, "comboBoxContainerType").SelectedIndex = -1;
                Assert.Single(Answering(() => Get<Button>(form, "buttonNow").PerformClick()));
                Assert.Equal(stored, File.ReadAllText(SettingsFile));
            }
            finally { Discard(form); }
        }

        [Fact]
        public void SwitchingLanguageRelabelsTheWindowAndTheMessages()
        {
            WriteSettings();
            var form = Open<FormMain>();
            try
            {
                var language = Get<ComboBox>(form, "comboBoxLanguage");
                var now = Get<Button>(form, "buttonNow");
                // Going by the expected labels, index 1 is German, 2 English, 3 French and 4
                // Dutch. The choice is written to the settings file at once, without a save.
                language.SelectedIndex = 1;
                Assert.Equal("Jetzt synchronisieren", now.Text);
                Assert.Equal("Firmenkennung", Get<Label>(form, "labelUploadCompanyIdentification").Text);
                // GetTranslation follows the switch too, so messages shown afterwards use the new
                // language.
                Assert.Equal("Die Firmenkennung X ist mehrfach eingetragen.", string.Format(FormMain.GetTranslation("DuplicateAccount"), "X"));
                Assert.Contains("<Language>DE</Language>", File.ReadAllText(SettingsFile));
                language.SelectedIndex = 3;
                Assert.Equal("Synchroniser maintenant", now.Text);
                language.SelectedIndex = 4;
                Assert.Equal("Nu synchroniseren", now.Text);
                language.SelectedIndex = 2;
                Assert.Equal("Synchronise now", now.Text);
            }
            finally { Discard(form); }
        }
    }
}
