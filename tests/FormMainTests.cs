using System;
using System.Collections.Generic;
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
        static List<EntryLine> Lines(FormMain form, string list) => Get<List<EntryLine>>(form, list);

        [Fact]
        public void OpeningShowsStoredAccountsAsLines()
        {
            string a = NewFolder(), b = NewFolder();
            WriteSettings(Block("ACME", "secret", uploadDir: a, downloadDir: b), Block("BETA", "pw", downloadDir: a), Block("NOPW", "", downloadDir: a));
            var form = Open();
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
            var form = Open();
            try
            {
                var down = Lines(form, "downloadEntryLines");
                var up = Lines(form, "uploadEntryLines");
                down[0].CompanyIdentification = "ACME";
                var accountBox = Get<TextBox>(down[0], "textBoxCompanyIdent");
                Assert.Empty(Answering(() => Raise(accountBox, "OnLeave")));
                Assert.Equal("secret", down[0].Password);

                // A password typed in the upload line is copied to the download line of the account.
                up[0].Password = "changed";
                Assert.Equal("changed", down[0].Password);

                Get<Button>(form, "btnAddDownload").PerformClick();
                Assert.Equal(2, down.Count);
                down[1].CompanyIdentification = "ACME";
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
            var form = Open();
            try
            {
                var down = Lines(form, "downloadEntryLines");
                var remove = Get<PictureBox>(down[0], "pictureBoxButtonRemove");
                var shown = Answering("No", () => Raise(remove, "OnClick"));
                Assert.Equal(new[] { FormMain.GetTranslation("synchronize_remove_warning") }, shown);
                Assert.Equal(3, down.Count);

                Answering("Yes", () => Raise(remove, "OnClick"));
                Assert.Equal(new[] { "BETA", "" }, down.Select(l => l.CompanyIdentification));
                Assert.Equal(new[] { 0, 1 }, down.Select(l => l.Id));
            }
            finally { Discard(form); }
        }
    }
}
