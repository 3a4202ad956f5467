/*
 * Runs the main settings window, where the user keeps one list of account lines for downloads and
 * one for uploads, each line holding an account, a password and a folder. On load the lines are
 * rebuilt from the configuration file through XmlWorker under Globals.configLock, and the labels
 * are translated from an embedded XML resource. Password edits are copied between the download and
 * upload lines of the same account. The two sync buttons and closing the window all build a new
 * configuration with BuildCurrentXmlDocument, then check its duplicate, missing-folder and
 * shared-folder results in that order before saving. After saving, the accounts are checked with a
 * Worker, and then either one-off upload and download threads start or, on close, the service is
 * started.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MelreLix.Properties;

namespace MelreLix
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Flags returned by ReadConfiguration: Download is set when at least one configured block
        /// has a download folder, Upload when one has an upload folder, and both can be set
        /// together (Download | Upload = 3).
        /// </summary>
        [Flags]
        private enum ExistingEntryLines
        {
            None = 0,
            Download = 1,
            Upload = 2
        };

        #region Statics

        private const int borderWidth = 40;
        private const int borderOffset = 20;
        /// <summary>
        /// Side length in pixels of the size grip square drawn in OnPaint; FormMain_Resize also
        /// uses it as the gap between the download and upload panels.
        /// </summary>
        private const int resizeControlSize = 10;

        /// <summary>
        /// Shared by every instance and by the static GetTranslation; it is null when the embedded
        /// resource could not be loaded, and GetTranslation then returns its key unchanged.
        /// </summary>
        private static readonly XmlDocument languages;
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once before FormMain is first used and loads the translation table from the
        /// assembly's embedded resource named MelreLix.languages.xml.
        /// </summary>
        static FormMain()
        {
            try
            {
                languages = new XmlDocument();
                // A missing resource gives a null stream, and the Load call below then fails; that
                // failure and any parse error end in the catch.
                using (System.IO.Stream languagesStream =
                       System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MelreLix.languages.xml"))
                {
                    languages.Load(languagesStream);
                }
            }
            catch (Exception exc)
            {
                // The error is logged and not rethrown, so the type initializer completes and the
                // window can still open.
                L.Log.Error("Exception loading Languages-xml", exc);
                languages = null;
            }
        }

        #endregion

        #region Variables
        /// <summary>
        /// Created in FormMain_Load from Globals.GetConfigFilepath(); it must exist before
        /// ReadConfiguration runs, and its FilePath is where the sync buttons and closing save the
        /// built document.
        /// </summary>
        private XmlWorker xmlWorker;
        /// <summary>
        /// Download lines in on-screen order; a line's Id and IdPwd equal its list index, and
        /// removing a line renumbers the later ones so that this stays true.
        /// </summary>
        private List<EntryLine> downloadEntryLines = new List<EntryLine>();
        /// <summary>
        /// Upload counterpart of downloadEntryLines, kept in the same order and numbered by the
        /// same rules.
        /// </summary>
        private List<EntryLine> uploadEntryLines = new List<EntryLine>();

        /// <summary>
        /// Accounts whose folder does not exist, each listed once; this and the next two
        /// collections are replaced on every build, so the Show…Error methods only report what the
        /// latest build found.
        /// </summary>
        private List<string> accountsWithMissingPath = new List<string>();
        /// <summary>
        /// Maps an upload account to its upload folder when that folder equals a download folder;
        /// the single-account message also shows the first stored folder.
        /// </summary>
        Dictionary<string, string> mdiAccountEqualDirs = new Dictionary<string, string>();
        /// <summary>
        /// Accounts that occur more than once within the download list or within the upload list,
        /// each added once.
        /// </summary>
        private List<string> duplicatedAccounts = new List<string>();

        /// <summary>
        /// Set when FormMain_Load fails, so FormMain_FormClosing returns right after raising the
        /// quit signal, without building, validating or saving anything.
        /// </summary>
        private bool loadException = false;

        #endregion

        #region Constructor
        /// <summary>
        /// The controls must exist before they are styled. Each flat button then gets a border
        /// color equal to its back color, which replaces the border color set in
        /// InitializeComponent so that no border line shows.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();

            btnClose.FlatAppearance.BorderColor = btnClose.BackColor;
            btnProxy.FlatAppearance.BorderColor = btnProxy.BackColor;
        }
        #endregion

        #region Methods

        #region Drawing

        /// <summary>
        /// Fills a rounded rectangle over e.ClipRectangle with corner radius 25, since edgeWidth 50
        /// is the corner diameter. It paints a centre rectangle inset 25 px on every side, then for
        /// each corner an arc and a filled quarter pie, plus a 25 px strip along each side. For a
        /// 986×224 clip at the origin, the centre is (25,25) 936×174 and the bottom-right corner
        /// box starts at (935,173).
        /// </summary>
        private void DrawRoundEdgesShape(PaintEventArgs paintEventArgs, Color background)
        {
            paintEventArgs.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            Pen pen = new Pen(background, 1) { StartCap = LineCap.Round, EndCap = LineCap.Round };
            int edgeWidth = 50;

            Brush brush = new SolidBrush(background);

            // All geometry comes from ClipRectangle and not from the panel bounds; the handlers
            // below invalidate whole panels, which makes the clip equal to the full client area.
            paintEventArgs.Graphics.FillRectangle(brush, paintEventArgs.ClipRectangle.X + edgeWidth / 2, paintEventArgs.ClipRectangle.Y + edgeWidth / 2, paintEventArgs.ClipRectangle.Width - edgeWidth, paintEventArgs.ClipRectangle.Height - edgeWidth);

            // GDI+ angles run clockwise from the positive x-axis, so 0–90 is the bottom-right
            // quarter, 270–360 top-right, 180–270 top-left and 90–180 bottom-left. The arc and
            // rectangle outlines are stroked in the fill color over the filled areas.
            paintEventArgs.Graphics.DrawArc(pen, paintEventArgs.ClipRectangle.Right - 1 - edgeWidth, paintEventArgs.ClipRectangle.Bottom - 1 - edgeWidth, edgeWidth, edgeWidth, 0, 90);
            paintEventArgs.Graphics.FillPie(brush, paintEventArgs.ClipRectangle.Right - 1 - edgeWidth, paintEventArgs.ClipRectangle.Bottom - 1 - edgeWidth, edgeWidth, edgeWidth, 0, 90);
            paintEventArgs.Graphics.FillRectangle(brush, paintEventArgs.ClipRectangle.Right - 1 - edgeWidth / 2, paintEventArgs.ClipRectangle.Top + edgeWidth / 2, edgeWidth / 2, paintEventArgs.ClipRectangle.Height - edgeWidth);
            paintEventArgs.Graphics.DrawRectangle(pen, paintEventArgs.ClipRectangle.Right - 1 - edgeWidth / 2, paintEventArgs.ClipRectangle.Top + edgeWidth / 2, edgeWidth / 2, paintEventArgs.ClipRectangle.Height - edgeWidth);

            paintEventArgs.Graphics.DrawArc(pen, paintEventArgs.ClipRectangle.Right - 1 - edgeWidth, paintEventArgs.ClipRectangle.Top, edgeWidth, edgeWidth, 270, 90);
            paintEventArgs.Graphics.FillPie(brush, paintEventArgs.ClipRectangle.Right - 1 - edgeWidth, paintEventArgs.ClipRectangle.Top, edgeWidth, edgeWidth, 270, 90);
            paintEventArgs.Graphics.FillRectangle(brush, paintEventArgs.ClipRectangle.Left + edgeWidth / 2, paintEventArgs.ClipRectangle.Top, paintEventArgs.ClipRectangle.Width - edgeWidth, edgeWidth / 2);
            paintEventArgs.Graphics.DrawRectangle(pen, paintEventArgs.ClipRectangle.Left + edgeWidth / 2, paintEventArgs.ClipRectangle.Top, paintEventArgs.ClipRectangle.Width - edgeWidth, edgeWidth / 2);

            paintEventArgs.Graphics.DrawArc(pen, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Top, edgeWidth, edgeWidth, 180, 90);
            paintEventArgs.Graphics.FillPie(brush, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Top, edgeWidth, edgeWidth, 180, 90);
            paintEventArgs.Graphics.FillRectangle(brush, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Top + edgeWidth / 2, edgeWidth / 2, paintEventArgs.ClipRectangle.Height - edgeWidth);
            paintEventArgs.Graphics.DrawRectangle(pen, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Top + edgeWidth / 2, edgeWidth / 2, paintEventArgs.ClipRectangle.Height - edgeWidth);

            paintEventArgs.Graphics.DrawArc(pen, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Bottom - 1 - edgeWidth, edgeWidth, edgeWidth, 90, 90);
            paintEventArgs.Graphics.FillPie(brush, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Bottom - 1 - edgeWidth, edgeWidth, edgeWidth, 90, 90);
            paintEventArgs.Graphics.FillRectangle(brush, paintEventArgs.ClipRectangle.Left + edgeWidth / 2, paintEventArgs.ClipRectangle.Bottom - 1 - edgeWidth / 2, paintEventArgs.ClipRectangle.Width - edgeWidth, edgeWidth / 2);
            paintEventArgs.Graphics.DrawRectangle(pen, paintEventArgs.ClipRectangle.Left + edgeWidth / 2, paintEventArgs.ClipRectangle.Bottom - 1 - edgeWidth / 2, paintEventArgs.ClipRectangle.Width - edgeWidth, edgeWidth / 2);

            pen.Dispose();
            brush.Dispose();
            // Smoothing goes back to Default so that later drawing with the same Graphics in this
            // paint event is not anti-aliased.
            paintEventArgs.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// Strokes only the outline of the same rounded shape: four quarter arcs of diameter 50,
        /// joined by straight lines that start 25 px in from each corner. The right and bottom
        /// edges sit at Right − 1 and Bottom − 1 so the 1 px line stays inside the clip; for a
        /// height of 224 the right line runs from y 25 to y 198.
        /// </summary>
        private void DrawRoundEdgesBorder(PaintEventArgs paintEventArgs, Color oColor)
        {
            paintEventArgs.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            Pen pen = new Pen(oColor, 1) { StartCap = LineCap.Round, EndCap = LineCap.Round };
            int edgeWidth = 50;

            paintEventArgs.Graphics.DrawArc(pen, paintEventArgs.ClipRectangle.Right - edgeWidth - 1, paintEventArgs.ClipRectangle.Bottom - edgeWidth - 1, edgeWidth, edgeWidth, 0, 90);
            paintEventArgs.Graphics.DrawLine(pen, paintEventArgs.ClipRectangle.Right - 1, paintEventArgs.ClipRectangle.Top + edgeWidth / 2, paintEventArgs.ClipRectangle.Right - 1, paintEventArgs.ClipRectangle.Bottom - 1 - edgeWidth / 2);

            paintEventArgs.Graphics.DrawArc(pen, paintEventArgs.ClipRectangle.Right - edgeWidth - 1, paintEventArgs.ClipRectangle.Top, edgeWidth, edgeWidth, 270, 90);
            paintEventArgs.Graphics.DrawLine(pen, paintEventArgs.ClipRectangle.Left + edgeWidth / 2, paintEventArgs.ClipRectangle.Top, paintEventArgs.ClipRectangle.Right - 1 - edgeWidth / 2, paintEventArgs.ClipRectangle.Top);

            paintEventArgs.Graphics.DrawArc(pen, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Top, edgeWidth, edgeWidth, 180, 90);
            paintEventArgs.Graphics.DrawLine(pen, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Top + edgeWidth / 2, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Bottom - 1 - edgeWidth / 2);

            paintEventArgs.Graphics.DrawArc(pen, paintEventArgs.ClipRectangle.Left, paintEventArgs.ClipRectangle.Bottom - edgeWidth - 1, edgeWidth, edgeWidth, 90, 90);
            paintEventArgs.Graphics.DrawLine(pen, paintEventArgs.ClipRectangle.Left + edgeWidth / 2, paintEventArgs.ClipRectangle.Bottom - 1, paintEventArgs.ClipRectangle.Right - 1 - edgeWidth / 2, paintEventArgs.ClipRectangle.Bottom - 1);

            pen.Dispose();
            paintEventArgs.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// The outer panel gets only the fill; the inner download and upload panels also get an
        /// outline.
        /// </summary>
        private void PanelParent_Paint(Object sender, PaintEventArgs e)
        {
            DrawRoundEdgesShape(e, Color.White);
        }
        /// <summary>
        /// A resize alone only repaints newly exposed areas, and the rounded shape is computed from
        /// the clip, so the whole panel is invalidated.
        /// </summary>
        private void PanelParent_Resize(Object sender, EventArgs e)
        {
            panelParent.Invalidate();
        }

        /// <summary>
        /// The fill is painted first and the outline second, so the outline lies on top of the
        /// fill.
        /// </summary>
        private void PanelDownload_Paint(Object sender, PaintEventArgs e)
        {
            DrawRoundEdgesShape(e, Color.White);
            DrawRoundEdgesBorder(e, Color.FromArgb(213, 223, 229));
        }
        private void PanelUpload_Paint(Object sender, PaintEventArgs e)
        {
            DrawRoundEdgesShape(e, Color.White);
            DrawRoundEdgesBorder(e, Color.FromArgb(213, 223, 229));
        }

        #endregion

        #region ControlEvents
        /// <summary>
        /// Lays out the three column headers of each panel in equal thirds of the panel width minus
        /// 120 px, e.g. (986 − 120) / 3 = 288 with integer division. The outer panel's height minus
        /// 160 is split between the download and upload panels, e.g. (620 − 160) / 2 = 230.
        /// </summary>
        private void FormMain_Resize(Object sender, EventArgs e)
        {
            int width = (panelDownload.Width - 120) / 3;

            labelDownloadCompanyIdentification.Width = width;
            labelDownloadPassword.Left = labelDownloadCompanyIdentification.Left + width;
            labelDownloadPassword.Width = width;
            labelDownloadFolder.Left = labelDownloadPassword.Left + width;
            labelDownloadFolder.Width = width;

            labelUploadCompanyIdentification.Width = width;
            labelUploadPassword.Left = labelDownloadCompanyIdentification.Left + width;
            labelUploadPassword.Width = width;
            labelUploadFolder.Left = labelDownloadPassword.Left + width;
            labelUploadFolder.Width = width;

            panelDownload.Height = (panelParent.Height - 160) / 2;
            // The upload panel is placed resizeControlSize (10 px) below the download panel and
            // given the same height.
            panelUpload.Top = panelDownload.Bottom + resizeControlSize;
            panelUpload.Height = panelDownload.Height;

            // Each entry line is stretched to the content panel's current width at a fixed height
            // of 70, the size used when lines are created.
            Size contentSize = new Size(panelDownloadContent.Width, 70);
            foreach (EntryLine entryLine in downloadEntryLines)
            {
                entryLine.Size = contentSize;
            }

            contentSize = new Size(panelUploadContent.Width, 70);
            foreach (EntryLine entryLine in uploadEntryLines)
            {
                entryLine.Size = contentSize;
            }
            // The parent and both inner panels are invalidated in full, so DrawRoundEdgesShape
            // gets a clip equal to each panel and draws the corners for the new size.
            panelParent.Invalidate();
            panelDownload.Invalidate();
            panelUpload.Invalidate();
            Invalidate(true);
        }
        /// <summary>
        /// Moving the window triggers the same full repaint, so the rounded backgrounds are drawn
        /// again.
        /// </summary>
        private void FormMain_Move(Object sender, EventArgs e)
        {
            panelParent.Invalidate();
            panelDownload.Invalidate();
            panelUpload.Invalidate();
            Invalidate(true);
        }
        /// <summary>
        /// Shared by both add picture boxes: pressing shows the active image, releasing or leaving
        /// restores the inactive one, and hovering shows the mouse-over image.
        /// </summary>
        private void PictureBoxButtonAdd_MouseDown(Object sender, MouseEventArgs e)
        {
            ((PictureBox)sender).BackgroundImage = Resources.addAktive;
        }
        private void PictureBoxButtonAdd_MouseUp(Object sender, MouseEventArgs e)
        {
            ((PictureBox)sender).BackgroundImage = Resources.addInaktive;
        }
        private void PictureBoxButtonAdd_MouseEnter(Object sender, EventArgs e)
        {
            ((PictureBox)sender).BackgroundImage = Resources.addMouseOver;
        }
        private void PictureBoxButtonAdd_MouseLeave(Object sender, EventArgs e)
        {
            ((PictureBox)sender).BackgroundImage = Resources.addInaktive;
        }

        /// <summary>
        /// The form is borderless, so a size grip is drawn in the bottom-right 10×10 square, e.g.
        /// at (1041, 677) for the 1051×687 client size, and the top 32 px strip is filled with the
        /// back color.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(ClientSize.Width - resizeControlSize, ClientSize.Height - resizeControlSize, resizeControlSize, resizeControlSize);
            ControlPaint.DrawSizeGrip(e.Graphics, BackColor, rect);

            Rectangle newRect = new Rectangle(0, 0, ClientSize.Width, 32);

            using (Brush brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, newRect);

        }
        /// <summary>
        /// Attached to each download line's account box. If the typed account now occurs in more
        /// than one download line, a message is shown, and focus and selection return to the box so
        /// it can be corrected. Otherwise, when the upload list already has that account, its
        /// password is copied into the first download line with that account, so both lists hold
        /// one password per account.
        /// </summary>
        private void LeaveDownloadAccountEvent(object sender, EventArgs e)
        {
            try
            {
                String account = ((TextBox)sender).Text;

                // IsAccountDuplicative counts the line being edited as well, so the message
                // appears only once a second line has the same account.
                if (IsAccountDuplicative(account, downloadEntryLines))
                {
                    MessageBox.Show(this, string.Format(FormMain.GetTranslation("DuplicateAccount"), account), "TachoSync");
                    ((TextBox)sender).Focus();
                    ((TextBox)sender).SelectAll();
                    return;
                }

                EntryLine uploadEntryLine = GetEntryLine(account, uploadEntryLines);
                if (uploadEntryLine != null)
                {
                    EntryLine downloadEntryLine = GetEntryLine(account, downloadEntryLines);
                    downloadEntryLine.Password = uploadEntryLine.Password;
                }
            }
            catch { }
        }

        /// <summary>
        /// Mirror of LeaveDownloadAccountEvent for upload lines: the duplicate check runs over the
        /// upload list, and the password comes from the matching download line.
        /// </summary>
        private void LeaveUploadAccountEvent(object sender, EventArgs e)
        {
            try
            {
                String account = ((TextBox)sender).Text;

                if (IsAccountDuplicative(account, uploadEntryLines))
                {
                    MessageBox.Show(this, string.Format(FormMain.GetTranslation("DuplicateAccount"), account), "TachoSync");
                    ((TextBox)sender).Focus();
                    ((TextBox)sender).SelectAll();
                    return;
                }

                EntryLine downloadEntryLine = GetEntryLine(account, downloadEntryLines);
                if (downloadEntryLine != null)
                {
                    EntryLine uploadEntryLine = GetEntryLine(account, uploadEntryLines);
                    uploadEntryLine.Password = downloadEntryLine.Password;
                }
            }
            catch { }
        }
        /// <summary>
        /// Attached to each download line's password box. The sender's Tag is cast to int and used
        /// as an index into downloadEntryLines. That line's password is copied to the first upload
        /// line with the same account, and nothing happens when no upload line has that account. A
        /// Tag that is not a boxed int, or an index out of range, throws into the empty catch.
        /// </summary>
        private void TextChangedDownloadPwdEvent(object sender, EventArgs e)
        {
            try
            {
                if (downloadEntryLines.Count < 0)
                {
                    return;
                }

                int index = (int)((TextBox)sender).Tag;

                EntryLine entryLine = downloadEntryLines[index];
                EntryLine uploadEntryLine = GetEntryLine(entryLine.CompanyIdentification, uploadEntryLines);
                if (uploadEntryLine == null)
                {
                    return;
                }
                uploadEntryLine.Password = entryLine.Password;

            }
            catch { }
        }
        /// <summary>
        /// Upload twin of TextChangedDownloadPwdEvent; together the two handlers keep a password
        /// typed on either side equal to the other side's line for the same account.
        /// </summary>
        private void TextChangedUploadPwdEvent(object sender, EventArgs e)
        {
            try
            {
                if (uploadEntryLines.Count < 0)
                {
                    return;
                }

                int index = (int)((TextBox)sender).Tag;

                EntryLine entryLine = uploadEntryLines[index];
                EntryLine downloadEntryLine = GetEntryLine(entryLine.CompanyIdentification, downloadEntryLines);
                if (downloadEntryLine == null)
                {
                    return;
                }
                downloadEntryLine.Password = entryLine.Password;

            }
            catch { }
        }

        /// <summary>
        /// Returns the first line whose account equals the given one, compared ordinally and
        /// case-sensitively; returns null for a null or empty account or when no line matches.
        /// </summary>
        private EntryLine GetEntryLine(String account, IEnumerable<EntryLine> entryLines)
        {
            if (string.IsNullOrEmpty(account))
            {
                return null;
            }

            foreach (EntryLine compareEntryLine in entryLines)
            {
                if (compareEntryLine.CompanyIdentification == account)
                {
                    return compareEntryLine;
                }
            }

            return null;
        }

        /// <summary>
        /// True only when at least two lines carry the account; e.g. accounts A, B, A give a count
        /// of 2 for A. A null or empty account is never reported, so several blank lines are
        /// allowed.
        /// </summary>
        private bool IsAccountDuplicative(String account, IEnumerable<EntryLine> entryLines)
        {
            if (string.IsNullOrEmpty(account))
            {
                return false;
            }

            int count = 0;
            foreach (EntryLine entryLine in entryLines)
            {
                if (entryLine.CompanyIdentification.Equals(account))
                {
                    count++;
                }
            }

            return count > 1;
        }

        /// <summary>
        /// Removes the download line whose index is in the remove icon's Tag after a Yes/No
        /// confirmation. Every later line moves up one row and is renumbered, so list index and Id
        /// stay equal.
        /// </summary>
        private void RemoveDownloadEvent(object sender, EventArgs e)
        {
            try
            {
                int indexToRemove = (int)((PictureBox)sender).Tag;

                if (MessageBox.Show(FormMain.GetTranslation("synchronize_remove_warning"),
                                FormMain.GetTranslation("warning"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Scrolling to the top first makes AutoScrollPosition.Y zero, so the new row
                // positions below are computed as if unscrolled.
                panelDownloadContent.VerticalScroll.Value = panelDownloadContent.VerticalScroll.Minimum;

                foreach (var entry in downloadEntryLines.Select((entryLine, indx) => new
                {
                    entryLine,
                    indx
                }).Skip(indexToRemove + 1).Reverse())
                {
                    // The row position is (old index − 1) × miTextboxHeight + 5 + scroll offset:
                    // the formula AddDownloadLine uses, one row higher.
                    entry.entryLine.Location = new Point(entry.entryLine.Location.X, ((entry.indx - 1) * EntryLine.miTextboxHeight) + 5 + panelDownloadContent.AutoScrollPosition.Y);
                    entry.entryLine.Id = downloadEntryLines.ElementAt(entry.indx - 1).Id;
                    entry.entryLine.IdPwd = entry.entryLine.Id;
                }

                // The line's own Remove is called while the index still points at it, and only
                // then is the list entry dropped.
                downloadEntryLines[indexToRemove].Remove();
                downloadEntryLines.RemoveAt(indexToRemove);

                // The list is not left empty: removing the only line adds a fresh blank one.
                if (downloadEntryLines.Count == 0)
                {
                    AddDownloadLine();
                }

                this.panelDownloadContent.Focus();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Upload counterpart of RemoveDownloadEvent, with the same confirmation, reverse
        /// renumbering and blank-line refill.
        /// </summary>
        private void RemoveUploadEvent(object sender, EventArgs e)
        {
            try
            {
                int indexToRemove = (int)((PictureBox)sender).Tag;

                if (MessageBox.Show(FormMain.GetTranslation("synchronize_remove_warning"),
                                FormMain.GetTranslation("warning"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                panelUploadContent.VerticalScroll.Value = panelUploadContent.VerticalScroll.Minimum;

                foreach (var entry in uploadEntryLines.Select((entryLine, indx) => new { entryLine, indx }).Skip(indexToRemove + 1).Reverse())
                {
                    entry.entryLine.Location = new Point(entry.entryLine.Location.X,
                        ((entry.indx - 1) * EntryLine.miTextboxHeight) + 5 + panelUploadContent.AutoScrollPosition.Y);
                    entry.entryLine.Id = uploadEntryLines.ElementAt(entry.indx - 1).Id;
                    entry.entryLine.IdPwd = entry.entryLine.Id;
                }

                uploadEntryLines[indexToRemove].Remove();
                uploadEntryLines.RemoveAt(indexToRemove);

                if (uploadEntryLines.Count == 0)
                {
                    AddUploadLine();
                }

                this.panelUploadContent.Focus();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        private void PictureBoxButtonAddDownload_Click(object sender, EventArgs e)
        {
            pictureBoxButtonAddDownload.Enabled = false;
            Point location;
            if (downloadEntryLines.Count > 0)
            {
                location = new Point(panelDownloadContent.Left, downloadEntryLines.Last().Bottom + 5);
            }
            else
            {
                location = new Point(panelDownloadContent.Left, 5);
            }

            Size size = new Size(panelDownloadContent.Width, 70);
            EntryLine entryLine = new EntryLine(location, size, panelDownloadContent, Globals.Language)
            {
                RemoveEvent = RemoveDownloadEvent,
                LeaveAccountEvent = LeaveDownloadAccountEvent,
                TextChangedPwdEvent = TextChangedDownloadPwdEvent,
                Id = downloadEntryLines.Count,
                IdPwd = downloadEntryLines.Count
            };

            downloadEntryLines.Add(entryLine);
            pictureBoxButtonAddDownload.Enabled = true;
        }
        /// <summary>
        /// Upload twin of PictureBoxButtonAddDownload_Click; ReadConfiguration also calls it for
        /// each block that has an upload folder.
        /// </summary>
        private void PictureBoxButtonAddUpload_Click(object sender, EventArgs e)
        {
            pictureBoxButtonAddUpload.Enabled = false;
            Point location;
            if (uploadEntryLines.Count > 0)
            {
                location = new Point(panelUploadContent.Left, uploadEntryLines.Last().Bottom + 5);
            }
            else
            {
                location = new Point(panelUploadContent.Left, 5);
            }

            Size size = new Size(panelUploadContent.Width, 70);
            EntryLine entryLine = new EntryLine(location, size, panelUploadContent, Globals.Language)
            {
                RemoveEvent = RemoveUploadEvent,
                LeaveAccountEvent = LeaveUploadAccountEvent,
                TextChangedPwdEvent = TextChangedUploadPwdEvent,
                Id = uploadEntryLines.Count,
                IdPwd = uploadEntryLines.Count
            };

            uploadEntryLines.Add(entryLine);
            pictureBoxButtonAddUpload.Enabled = true;
        }
        private void BtnClose_Click(object sender, EventArgs e)
        {
            // Close raises FormMain_FormClosing, which can cancel the close.
            Close();
        }
        #endregion

        #region ButtonSave
        /// <summary>
        /// Reports the accounts with a missing folder, each wrapped in single quotes (A and B give
        /// 'A', 'B'), using the singular or plural message; with no accounts it only logs.
        /// </summary>
        private void ShowPathNoExistError()
        {
            if (accountsWithMissingPath.Count == 0)
            {
                L.Log.Info("PathNoExist Count=0");
                return;
            }

            String sAccounts = "'" + string.Join("', '", accountsWithMissingPath) + "'";

            if (accountsWithMissingPath.Count == 1)
            {
                MessageBox.Show(this, string.Format(FormMain.GetTranslation("PathNoExist"), sAccounts), "TachoSync");
            }
            else
            {
                MessageBox.Show(this, string.Format(FormMain.GetTranslation("PathsNoExist"), sAccounts), "TachoSync");
            }
        }

        /// <summary>
        /// Same pattern for accounts whose upload folder equals a download folder; the singular
        /// message also receives that folder as its second format argument.
        /// </summary>
        private void ShowDownloadPathEqualsUploadPathError()
        {
            if(mdiAccountEqualDirs.Count == 0)
            {
                L.Log.Info("DownloadPathEqualsUploadPath Count=0");
                return;
            }

            String sAccounts = "'" + string.Join("', '", mdiAccountEqualDirs.Keys) + "'";

            if (mdiAccountEqualDirs.Count == 1)
            {
                MessageBox.Show(this, string.Format(FormMain.GetTranslation("DownloadPathEqualsUploadPath"), sAccounts, (mdiAccountEqualDirs.Values).First()), "TachoSync");
            }
            else
            {
                MessageBox.Show(this, string.Format(FormMain.GetTranslation("DownloadPathEqualsUploadPaths"), sAccounts), "TachoSync");
            }
        }

        /// <summary>
        /// Reports duplicated accounts with the DuplicateAccount or DuplicateAccounts text, quoting
        /// the names the way the other reports do.
        /// </summary>
        private void ShowAccountDuplicatesError()
        {
            if (duplicatedAccounts.Count == 0)
            {
                L.Log.Info("AccountDuplicatesError Count=0");
                return;
            }

            String accounts = "'" + string.Join("', '", duplicatedAccounts) + "'";

            if (duplicatedAccounts.Count == 1)
            {
                MessageBox.Show(this, string.Format(FormMain.GetTranslation("DuplicateAccount"), accounts), "TachoSync");
            }
            else
            {
                MessageBox.Show(this, string.Format(FormMain.GetTranslation("DuplicateAccounts"), accounts), "TachoSync");
            }
        }

        /// <summary>
        /// Has the worker log in to each account with the password stored in Globals.GetFKSettings.
        /// Errors.UNKNOWN or any exception counts as a connection failure, Errors.ACCESS_DENIED as
        /// a login failure, and any other result as success. Login failures are reported before
        /// connection failures, so up to two dialogs appear, and the method returns true only when
        /// both lists stay empty.
        /// </summary>
        private bool CheckAccounts(List<String> companyTokens, Worker oWorker)
        {

            L.Log.Info($"Start password check for {companyTokens?.Count ?? 0} Accounts");

            List<string> cantConnectAccounts = new List<string>();
            List<string> accessDeniedAccounts = new List<string>();

            // Every account is checked even after a failure, so the dialogs name all failing
            // accounts at once.
            foreach (String companyToken in companyTokens)
            {
                try
                {
                    CompanySettings settings = Globals.GetFKSettings(companyToken);

                    Errors oErr = oWorker.CheckAccountAccess(companyToken, settings.Password);
                    if (oErr == Errors.UNKNOWN)
                    {
                        cantConnectAccounts.Add(companyToken);
                    }
                    else if (oErr == Errors.ACCESS_DENIED)
                    {
                        accessDeniedAccounts.Add(companyToken);
                    }


                }
                catch
                {
                    cantConnectAccounts.Add(companyToken);
                }
            }

            if (accessDeniedAccounts.Count > 0)
            {
                ShowErrorMessage(accessDeniedAccounts, "LoginError", "LoginErrors");
            }

            if (cantConnectAccounts.Count > 0)
            {
                ShowErrorMessage(cantConnectAccounts, "SynchroniseError", "SynchroniseErrors");
            }

            return !cantConnectAccounts.Any() && !accessDeniedAccounts.Any();
        }

        /// <summary>
        /// With one value, the single-value text is formatted with that value; otherwise the
        /// multi-value text gets the values joined by a comma and a space, e.g. A, B.
        /// </summary>
        private void ShowErrorMessage(List<string> errorValues, string languageSingle, string languageMulti)
        {
            if (errorValues.Count == 1)
            {
                MessageBox.Show(this, string.Format(FormMain.GetTranslation(languageSingle), errorValues[0]), "TachoSync");
            }
            else
            {
                MessageBox.Show(this, string.Format(FormMain.GetTranslation(languageMulti), string.Join(", ", errorValues)), "TachoSync");
            }
        }

        /// <summary>
        /// Builds the configuration while keeping each account's last received ID. It stops at the
        /// first validation problem, in the order duplicates, missing folders, shared folders, then
        /// saves, checks the logins and starts one upload run and one download run on new threads.
        /// </summary>
        private void ButtonNow_Click(object sender, EventArgs e)
        {

            XmlDocument document = BuildCurrentXmlDocument(false);
            // A null document means the build already logged and showed its error.
            if (document == null)
            {
                return;
            }

            if (duplicatedAccounts.Count > 0)
            {
                ShowAccountDuplicatesError();
                return;
            }
            else if (accountsWithMissingPath.Count > 0)
            {
                ShowPathNoExistError();
                return;
            }
            else if (mdiAccountEqualDirs.Count > 0)
            {
                ShowDownloadPathEqualsUploadPathError();
                return;
            }

            // The file is saved before the login check, so it is written even if a login fails
            // afterwards.
            document.Save(this.xmlWorker.FilePath);

            //Password Prüfung
            List<String> companyTokens = Globals.CompanyTokens;

            // With no accounts there is nothing to check or run, so the method only logs and
            // returns.
            if (companyTokens.Count == 0)
            {
                L.Log.Info("no account settings - Tachosync not started");
                return;
            }

            Worker oWorker = new Worker();


            if (!CheckAccounts(companyTokens, oWorker))
            {
                return;
            }

            MessageBox.Show(this, GetTranslation("synchronise_started"), "TachoSync");

            // The upload thread starts first and the download thread 100 ms later; the handler
            // returns right after starting both, and they run alongside the UI.
            Thread tUp = new Thread(oWorker.UploadContainersOnce);
            tUp.Start();
            // The sleep blocks the UI thread for those 100 ms.
            Thread.Sleep(100);

            Thread tDown = new Thread(oWorker.DownloadContainerOnce);
            tDown.Start();
        }
        #endregion

        #region OtherSettings
        /// <summary>
        /// Sets up the window from the stored settings and the configuration file. Any exception is
        /// logged and a warning shown, loadException is set and the form closes, so
        /// FormMain_FormClosing skips building and saving.
        /// </summary>
        private void FormMain_Load(Object sender, EventArgs e)
        {
            try
            {
                labelVersion.Text = "Version: " + Globals.Version;

                // Size and location come from AppSettings, where FormMain_FormClosing stores them.
                Size = AppSettings.Size;
                Location = AppSettings.Location;

                // ResizeRedraw repaints the whole form on every resize, so OnPaint draws the grip
                // at the new corner.
                this.SetStyle(ControlStyles.ResizeRedraw, true);

                ExistingEntryLines existingEntryLines = ExistingEntryLines.None;
                // The configuration is read under Globals.configLock, the lock
                // BuildCurrentXmlDocument also takes, and the XmlWorker has to exist before
                // ReadConfiguration uses it.
                lock (Globals.configLock)
                {
                    this.xmlWorker = new XmlWorker(Globals.GetConfigFilepath());
                    existingEntryLines = this.ReadConfiguration();
                }

                // The box shows the interval read from the file, replacing the value set in
                // InitializeComponent.
                textBoxBatchInterval.Text = this.xmlWorker.BatchInterval.ToString();

                #region Language ComboBox

                // The positions 0–3 in this image list are the image indices given to the combo
                // items below; e.g. the EN item shows image 1.
                ImageList imgList = new ImageList();
                imgList.Images.Add(Resources.germany);
                imgList.Images.Add(Resources.united_kingdom);
                imgList.Images.Add(Resources.france);
                imgList.Images.Add(Resources.nl);

                comboBoxLanguage.ImageList = imgList;

                List<ImageComboBoxItem> items = new List<ImageComboBoxItem>()
                {
                    new ImageComboBoxItem("DE", new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel), Color.Black, 0),
                    new ImageComboBoxItem("DE", new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel), Color.Black, 0),
                    new ImageComboBoxItem("EN", new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel), Color.Black, 1),
                    new ImageComboBoxItem("FR", new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel), Color.Black, 2),
                    new ImageComboBoxItem("NL", new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel), Color.Black, 3)
                };

                comboBoxLanguage.Items.AddRange(items.ToArray());
                // Setting SelectedIndex below raises ComboBoxLanguage_SelectedIndexChanged, which
                // stores the language and translates the labels.
                comboBoxLanguage.Text = Globals.Language;

                // LastOrDefault picks the later of the two DE items, so DE selects index 1; a
                // stored language not in the list leaves only the Text set.
                ImageComboBoxItem matchingItem = items.LastOrDefault(o => o.Text.Equals(Globals.Language));
                if (matchingItem != null)
                {
                    comboBoxLanguage.SelectedIndex = items.IndexOf(matchingItem);
                }

                #endregion

                // The items are the enum names in Enum.GetValues order, which is sorted by value,
                // so selecting by (int)containerType finds the right item only when the values run
                // 0, 1, 2 and so on without gaps.
                comboBoxContainerType.Items.AddRange(((ContainerType[])Enum.GetValues(typeof(ContainerType))).Select(o => o.ToString()).ToArray());
                ContainerType containerType = this.xmlWorker.SelectedContainerType;
                if (Enum.IsDefined(typeof(ContainerType), containerType))
                {
                    comboBoxContainerType.SelectedIndex = (int)containerType;
                }

                // Fallback tooltip text; LoadLanguage replaces it when the language has a
                // non-empty ProxySettings entry.
                toolTipProxySettings.SetToolTip(btnProxy, "Proxyeinstellung");

                LoadLanguage(Globals.Language);

                // A line is added after loaded lines or into an empty list; AddDownloadLine adds
                // nothing when the last line is already blank.
                if (existingEntryLines.HasFlag(ExistingEntryLines.Download) || !downloadEntryLines.Any())
                {
                    AddDownloadLine();
                }

                if (existingEntryLines.HasFlag(ExistingEntryLines.Upload)||!uploadEntryLines.Any())
                {
                    AddUploadLine();
                }

                this.Invalidate(true);
            }
            catch (Exception exc)
            {
                L.Log.Error("Error building MainForm: ", exc);
                MessageBox.Show(this, GetTranslation("tachoSync_start_error"), "TachoSync", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.loadException = true;
                Close();
            }
        }

        #endregion

        /// <summary>
        /// Looks up /Languages/&lt;LANGUAGE&gt; in upper case, e.g. en becomes /Languages/EN; when
        /// that node is missing, every text stays as it is. Each label also keeps its current text
        /// when its own key is missing.
        /// </summary>
        private void LoadLanguage(string language)
        {
            XmlNode languageNode = languages.SelectSingleNode("/Languages/" + language.ToUpper());
            if (languageNode == null)
            {
                return;
            }

            labelDownload.Text = languageNode.SelectSingleNode("download")?.InnerText ?? labelDownload.Text;
            btnAddDownload.Text = languageNode.SelectSingleNode("add")?.InnerText ?? btnAddDownload.Text;
            btnAddUpload.Text = languageNode.SelectSingleNode("add")?.InnerText ?? btnAddUpload.Text;
            labelUpload.Text = languageNode.SelectSingleNode("upload")?.InnerText ?? labelUpload.Text;
            labelBatchInterval.Text = languageNode.SelectSingleNode("batch_interval")?.InnerText ?? labelBatchInterval.Text;
            btnSyncAll.Text = languageNode.SelectSingleNode("synchronise_all_files")?.InnerText ?? btnSyncAll.Text;
            buttonNow.Text = languageNode.SelectSingleNode("synchronize_now")?.InnerText ?? buttonNow.Text;
            labelMinutes.Text = languageNode.SelectSingleNode("minutes")?.InnerText ?? labelMinutes.Text;
            labelLanguage.Text = languageNode.SelectSingleNode("language")?.InnerText ?? labelLanguage.Text;
            labelDownloadCompanyIdentification.Text = languageNode.SelectSingleNode("company_identification")?.InnerText ?? labelDownloadCompanyIdentification.Text;
            labelDownloadPassword.Text = languageNode.SelectSingleNode("password")?.InnerText ?? labelDownloadPassword.Text;
            labelDownloadFolder.Text = languageNode.SelectSingleNode("folder")?.InnerText ?? labelDownloadFolder.Text;
            labelUploadCompanyIdentification.Text = languageNode.SelectSingleNode("company_identification")?.InnerText ?? labelUploadCompanyIdentification.Text;
            labelUploadPassword.Text = languageNode.SelectSingleNode("password")?.InnerText ?? labelUploadPassword.Text;
            labelUploadFolder.Text = languageNode.SelectSingleNode("folder")?.InnerText ?? labelUploadFolder.Text;
            lblContainerType.Text = languageNode.SelectSingleNode("containertype")?.InnerText ?? lblContainerType.Text;

            string toolTipText = languageNode.SelectSingleNode("ProxySettings")?.InnerText;

            if (!string.IsNullOrEmpty(toolTipText))
            {
                toolTipProxySettings.SetToolTip(btnProxy, toolTipText);
            }

        }

        /// <summary>
        /// Builds the document with the interval and container type of the window; text that is
        /// not a number and a cleared container type give the defaults.
        /// </summary>
        private XmlDocument BuildCurrentXmlDocument(bool bResetLastReceivedID)
        {
            // The interval is taken as typed; the 1–1440 limit is applied only in
            // TextBoxBatchInterval_Leave.
            return BuildCurrentXmlDocument(int.TryParse(textBoxBatchInterval.Text, out int batchInterval) ? batchInterval : Globals.DefaultIntervalMinutes, Enum.TryParse((String)comboBoxContainerType.SelectedItem, out ContainerType containerType) ? containerType : Globals.menuDefaultContainerTyp, bResetLastReceivedID);
        }

        /// <summary>
        /// Builds the configuration document from the current lines. As a side effect it replaces
        /// accountsWithMissingPath, mdiAccountEqualDirs and duplicatedAccounts, which callers read
        /// right after the call. Any exception is logged and shown, and null is returned, so callers
        /// save nothing.
        /// </summary>
        private XmlDocument BuildCurrentXmlDocument(int batchInterval, ContainerType enuContainertype, bool bResetLastReceivedID)
        {
            // Fresh collections on every call, so no result carries over from an earlier build.
            this.accountsWithMissingPath = new List<String>();
            this.mdiAccountEqualDirs = new Dictionary<String, String>();
            duplicatedAccounts = new List<String>();
            List<String> allAccounts = new List<String>();

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                // Held for the whole build, including the Globals.GetFKSettings reads and the
                // SetCurrentBlock calls, so the build does not interleave with other code holding
                // the same lock.
                lock (Globals.configLock)
                {
                    //Config Data
                    XmlNode confignode = xmlDocument.CreateElement("TachoWebConfigData");
                    xmlDocument.AppendChild(confignode);

                    // The root element gets a version attribute set to Globals.Version.
                    confignode.Attributes.Append(xmlDocument.CreateAttribute("version")).InnerText = Globals.Version;

                    XmlNode watchIntervalNode = xmlDocument.CreateElement("WatchInterval");
                    watchIntervalNode.InnerText = batchInterval.ToString();
                    confignode.AppendChild(watchIntervalNode);

                    Dictionary<String, String> accountDirs = new Dictionary<String, String>();

                    XmlNode containerTypeNode = xmlDocument.CreateElement("ContainerType");
                    // A defined enum value is written as its integer; an undefined one is written
                    // as 0.
                    containerTypeNode.InnerText = Enum.IsDefined(typeof(ContainerType), enuContainertype) ? ((int)enuContainertype).ToString() : "0";
                    confignode.AppendChild(containerTypeNode);

                    // Globals.CopyProxyElements receives the new document before any account block
                    // is added.
                    Globals.CopyProxyElements(xmlDocument);

                    // Stays 0 for every block when bResetLastReceivedID is true; otherwise it is
                    // parsed again for each line from the stored settings, and a missing setting
                    // gives 0. A non-numeric stored value makes int.Parse throw FormatException,
                    // which the per-line catch does not handle, so the whole build returns null.
                    int iLastReceivedID = 0;

                    #region Downloads
                    foreach (EntryLine entryLine in downloadEntryLines)
                    {
                        // An ArgumentNullException skips the rest of this line's checks and the
                        // loop goes on with the next line.
                        try
                        {
                            if (!bResetLastReceivedID)
                                iLastReceivedID = int.Parse(Globals.GetFKSettings(entryLine.CompanyIdentification)?.LastReceivedID ?? "0");


                            // SetCurrentBlock returns the document to continue with; a download
                            // line passes its folder as the download folder and null for upload.
                            xmlDocument = this.xmlWorker.SetCurrentBlock(xmlDocument, entryLine.CompanyIdentification, entryLine.Password, entryLine.Folder, null, iLastReceivedID);

                            // A missing folder is only recorded here; the callers decide whether
                            // to stop.
                            if (!Directory.Exists(entryLine.Folder))
                            {
                                if (!accountsWithMissingPath.Contains(entryLine.CompanyIdentification))
                                    accountsWithMissingPath.Add(entryLine.CompanyIdentification);

                            }

                            // Stores the download folder per account without a trailing separator,
                            // e.g. C:\Data\ becomes C:\Data on Windows; when one account has two
                            // download lines, the later folder wins.
                            if (accountDirs.ContainsKey(entryLine.CompanyIdentification))
                            {
                                accountDirs[entryLine.CompanyIdentification] = entryLine.Folder.TrimEnd(Path.DirectorySeparatorChar);
                            }
                            else
                            {
                                accountDirs.Add(entryLine.CompanyIdentification, entryLine.Folder.TrimEnd(Path.DirectorySeparatorChar));
                            }

                            // The second occurrence of an account marks it as duplicated; a third
                            // occurrence finds it already listed and only adds it to allAccounts
                            // again.
                            if (allAccounts.Contains(entryLine.CompanyIdentification)
                                && !duplicatedAccounts.Contains(entryLine.CompanyIdentification))
                            {
                                duplicatedAccounts.Add(entryLine.CompanyIdentification);
                            }
                            else
                            {
                                allAccounts.Add(entryLine.CompanyIdentification);
                            }

                        }
                        catch (System.ArgumentNullException)
                        {

                        }
                    #endregion
                    }

                    #region Uploads

                    // Duplicates are counted within each list separately, so the same account in
                    // both the download and the upload list is allowed; duplicatedAccounts is not
                    // reset and collects from both lists.
                    allAccounts = new List<string>();

                    // Snapshot of all trimmed download folders, compared case-sensitively below
                    // through the HashSet's default string comparer.
                    HashSet<String> accountDirsValues = new HashSet<string>(accountDirs.Values);

                    foreach (EntryLine entryLine in uploadEntryLines)
                    {
                        try
                        {
                            if (!bResetLastReceivedID)
                                iLastReceivedID = int.Parse(Globals.GetFKSettings(entryLine.CompanyIdentification)?.LastReceivedID ?? "0");

                            xmlDocument = this.xmlWorker.SetCurrentBlock(xmlDocument, entryLine.CompanyIdentification, entryLine.Password, null, entryLine.Folder, iLastReceivedID);

                            if (!Directory.Exists(entryLine.Folder))
                            {
                                if (!accountsWithMissingPath.Contains(entryLine.CompanyIdentification))
                                    accountsWithMissingPath.Add(entryLine.CompanyIdentification);
                            }

                            // Same account with the same folder as its download line, compared
                            // case-insensitively after trimming, e.g. C:\Data and c:\data\ match.
                            if (accountDirs.ContainsKey(entryLine.CompanyIdentification) 
                                && accountDirs[entryLine.CompanyIdentification].Equals(entryLine.Folder.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                            {
                                mdiAccountEqualDirs[entryLine.CompanyIdentification] = entryLine.Folder;
                            }

                            // Otherwise, any account's download folder that equals this upload
                            // folder case-sensitively counts as well; the stored value is the
                            // folder as typed, including any trailing separator.
                            if (!mdiAccountEqualDirs.ContainsKey(entryLine.CompanyIdentification)
                                && accountDirsValues.Contains(entryLine.Folder.TrimEnd(Path.DirectorySeparatorChar)))
                            {
                                mdiAccountEqualDirs.Add(entryLine.CompanyIdentification, entryLine.Folder);
                            }

                            if (allAccounts.Contains(entryLine.CompanyIdentification)
                                && !duplicatedAccounts.Contains(entryLine.CompanyIdentification))
                            {
                                duplicatedAccounts.Add(entryLine.CompanyIdentification);
                            }
                            else
                            {
                                allAccounts.Add(entryLine.CompanyIdentification);
                            }

                        }
                        catch (System.ArgumentNullException)
                        {

                        }

                    }
                    #endregion
                }
            }
            catch (Exception exc)
            {
                L.Log.Error("", exc);
                MessageBox.Show(exc.Message);
                return null;
            }

            return xmlDocument;
        }

        /// <summary>
        /// Polls Worker.IsTachoSyncWorking every 10 ms, up to 18000 times, so it waits at most
        /// about 180 seconds. It runs on the calling UI thread, which does not respond during the
        /// wait.
        /// </summary>
        private void WaitForWorkerEnd()
        {
            int index = 0;
            while (index++ < 18000)
            {
                if (Worker.IsTachoSyncWorking == false)
                {
                    break;
                }

                Thread.Sleep(10);
            }
        }

        private void FormMain_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // The quit signal is raised first; every path below that cancels the close resets it.
            Globals.QuitSignal.Set();

            // After a failed load nothing is built, checked or saved.
            if (this.loadException)
            {
                return;
            }

            // The build below starts only after the worker reports it has stopped or the wait has
            // run out.
            WaitForWorkerEnd();

            XmlDocument document = BuildCurrentXmlDocument(false);
            // Validation and the save question only happen when the account configuration differs
            // from the one on disk and could be built.
            if (document != null && !Globals.CompareAccountConfigs(Globals.GetConfigXmlDocument(), document))
            {
                if (duplicatedAccounts.Count > 0)
                {
                    ShowAccountDuplicatesError();
                    // Each validation error cancels the close so the user can correct the entries,
                    // and resets the quit signal, as the window stays open.
                    e.Cancel = true;
                    Globals.QuitSignal.Reset();
                    return;
                }
                else if (accountsWithMissingPath.Count > 0)
                {
                    ShowPathNoExistError();
                    e.Cancel = true;
                    Globals.QuitSignal.Reset();
                    return;
                }
                else if (mdiAccountEqualDirs.Count > 0)
                {
                    ShowDownloadPathEqualsUploadPathError();
                    e.Cancel = true;
                    Globals.QuitSignal.Reset();
                    return;
                }

                // Saving is up to the user; the size, location and language below are stored
                // either way.
                if (MessageBox.Show(GetTranslation("savequestion"), "TachoSync", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    document.Save(this.xmlWorker.FilePath);
                }
            }

            //sonstigen Einstellungen im FormClosing abspeichern
            try
            {
                AppSettings.Size = Size;
                AppSettings.Location = Location;

                // The cast throws when nothing is selected; the catch shows the exception text and
                // the close goes on.
                Globals.Language = ((ImageComboBoxItem)comboBoxLanguage.SelectedItem).Text;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }

            //Password Prüfung
            List<String> companyTokens = Globals.CompanyTokens;

            // With no configured accounts, the login check and the service start are both skipped.
            if (companyTokens.Count == 0)
            {
                L.Log.Info("no account settings - Tachosync not started");
                return;
            }

            Worker oWorker = new Worker();

            // A failed login check cancels the close, and the quit signal is reset so the workers
            // keep running; the service is not started.
            if (!CheckAccounts(companyTokens, oWorker))
            {
                e.Cancel = true;
                Globals.QuitSignal.Reset();
                return;
            }

            // A failed service start only shows a warning; the close still goes ahead.
            if (!Program.StartService())
            {
                MessageBox.Show(this, GetTranslation("service_start_error"), "TachoSync", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Turns each configured block into lines: index 0 is the account, 1 the password, 2 the
        /// download folder and 3 the upload folder. A block with both folders gives one line in
        /// each list with the same account and password. Loaded lines are set to Enabled = false,
        /// and the returned flags tell which lists received lines.
        /// </summary>
        private ExistingEntryLines ReadConfiguration()
        {
            ExistingEntryLines existingEntryLines = ExistingEntryLines.None;

            foreach (String[] array in this.xmlWorker.GetAllBlocks())
            {
                if (!string.IsNullOrEmpty(array[2]))
                {
                    PictureBoxButtonAddDownload_Click(this.pictureBoxButtonAddDownload, EventArgs.Empty);
                    this.downloadEntryLines.Last().CompanyIdentification = array[0];
                    this.downloadEntryLines.Last().Password = array[1];
                    this.downloadEntryLines.Last().Folder = array[2];
                    this.downloadEntryLines.Last().Enabled = false;
                    existingEntryLines |= ExistingEntryLines.Download;
                }
                if (!string.IsNullOrEmpty(array[3]))
                {
                    PictureBoxButtonAddUpload_Click(this.pictureBoxButtonAddUpload, EventArgs.Empty);
                    this.uploadEntryLines.Last().CompanyIdentification = array[0];
                    this.uploadEntryLines.Last().Password = array[1];
                    this.uploadEntryLines.Last().Folder = array[3];
                    this.uploadEntryLines.Last().Enabled = false;
                    existingEntryLines |= ExistingEntryLines.Upload;
                }
            }

            return existingEntryLines;
        }

        /// <summary>
        /// Stores the chosen language in Globals.Language, which GetTranslation also reads,
        /// translates the labels again, then repaints at once with Refresh and queues a repaint of
        /// all children.
        /// </summary>
        private void ComboBoxLanguage_SelectedIndexChanged(Object sender, EventArgs e)
        {
            ImageComboBoxItem selected = (ImageComboBoxItem)((ImageComboBox)sender).SelectedItem;

            Globals.Language = selected.Text;

            this.LoadLanguage(selected.Text);

            // repainting here
            this.Refresh();
            this.Invalidate(true);
        }

        /// <summary>
        /// Returns the text for the key under the current language, e.g. the key warning is looked
        /// up at /Languages/&lt;LANG&gt;/warning. The key itself comes back when the table did not
        /// load, the language node is missing or the key is missing.
        /// </summary>
        public static String GetTranslation(String sKey)
        {
            return languages?.SelectSingleNode("/Languages/" + Globals.Language.ToUpper())?.SelectSingleNode(sKey)?.InnerText ?? sKey;
        }

        /// <summary>
        /// Adds a blank download line unless the last line is already blank (account, folder and
        /// password all empty strings), so repeated clicks give at most one empty row.
        /// </summary>
        private void AddDownloadLine()
        {
            Point location;
            if (downloadEntryLines.Count > 0)
            {
                EntryLine last = downloadEntryLines.Last();
                if(last.CompanyIdentification == "" 
                    && last.Folder == "" 
                    && last.Password == "")
                {
                    return;
                }
                // The row position comes from the line count. With 3 lines and the panel scrolled
                // down by 40 px, AutoScrollPosition.Y is −40 and y = 3 × miTextboxHeight + 5 − 40,
                // which converts the row to client coordinates.
                location = new Point(panelDownloadContent.Left, (downloadEntryLines.Count * EntryLine.miTextboxHeight) + 5 + panelDownloadContent.AutoScrollPosition.Y);
            }
            else
            {
                location = new Point(panelDownloadContent.Left, 5);
            }

            Size size = new Size(panelDownloadContent.Width, 70);
            EntryLine entryLine = new EntryLine(location, size, panelDownloadContent, Globals.Language)
            {
                RemoveEvent = RemoveDownloadEvent,
                LeaveAccountEvent = LeaveDownloadAccountEvent,
                TextChangedPwdEvent = TextChangedDownloadPwdEvent,
                Id = downloadEntryLines.Count,
                IdPwd = downloadEntryLines.Count
            };
            downloadEntryLines.Add(entryLine);
            panelDownloadContent.Focus();
        }

        private void BtnAddDownload_Click(object sender, EventArgs e)
        {
            AddDownloadLine();
        }

        /// <summary>
        /// Upload counterpart of AddDownloadLine, with the same blank-line check and row formula.
        /// </summary>
        private void AddUploadLine()
        {
            Point location;
            if (uploadEntryLines.Count > 0)
            {
                EntryLine last = uploadEntryLines.Last();
                if (last.CompanyIdentification == "" 
                    && last.Folder == "" 
                    && last.Password == "")
                {
                    return;
                }
                location = new Point(panelUploadContent.Left, (uploadEntryLines.Count * EntryLine.miTextboxHeight) + 5 + panelUploadContent.AutoScrollPosition.Y);
            }
            else
            {
                location = new Point(panelUploadContent.Left, 5);
            }

            Size size = new Size(panelUploadContent.Width, 70);
            EntryLine entryLine = new EntryLine(location, size, panelUploadContent, Globals.Language)
            {
                RemoveEvent = RemoveUploadEvent,
                LeaveAccountEvent = LeaveUploadAccountEvent,
                TextChangedPwdEvent = TextChangedUploadPwdEvent,
                Id = uploadEntryLines.Count,
                IdPwd = uploadEntryLines.Count
            };
            uploadEntryLines.Add(entryLine);
            panelUploadContent.Focus();
        }

        private void BtnAddUpload_Click(object sender, EventArgs e)
        {
            AddUploadLine();
        }

        /// <summary>
        /// Clamps the interval to 1–1440 when the box loses focus, e.g. 0 becomes 1 and 2000
        /// becomes 1440. Text that is not a whole number is left as it is, and
        /// BuildCurrentXmlDocument then uses the default interval.
        /// </summary>
        private void TextBoxBatchInterval_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!int.TryParse(textBoxBatchInterval.Text, out int value))
                {
                    return;
                }

                if (value < 1)
                {
                    textBoxBatchInterval.Text = "1";
                }
                else if (value > 1440)
                {
                    textBoxBatchInterval.Text = "1440";
                }
            }
            catch { }
        }

        /// <summary>
        /// Typed text that matches no item exactly clears the selection, so the build falls back to
        /// the default container type.
        /// </summary>
        private void ComboBoxContainerType_Leave(object sender, EventArgs e)
        {
            if (!comboBoxContainerType.Items.Contains(comboBoxContainerType.Text))
            {
                comboBoxContainerType.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// This handler and the four below repaint the form with all its children, so the rounded
        /// backgrounds are redrawn after activation, a selection change or a closed drop-down.
        /// </summary>
        private void FormMain_Activated(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        private void ComboBoxContainerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        private void ComboBoxLanguage_Leave(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        private void ComboBoxLanguage_DropDownClosed(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        private void ComboBoxContainerType_DropDownClosed(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        /// <summary>
        /// Same sequence as ButtonNow_Click, except that the build uses bResetLastReceivedID true,
        /// so every account block is written with last received ID 0 before the save and the runs.
        /// </summary>
        private void BtnSyncAll_Click(object sender, EventArgs e)
        {
            XmlDocument document = BuildCurrentXmlDocument(true);
            if (document == null)
            {
                return;
            }

            if (duplicatedAccounts.Count > 0)
            {
                ShowAccountDuplicatesError();
                return;
            }
            else if (accountsWithMissingPath.Count > 0)
            {
                ShowPathNoExistError();
                return;
            }
            else if (mdiAccountEqualDirs.Count > 0)
            {
                ShowDownloadPathEqualsUploadPathError();
                return;
            }

            document.Save(this.xmlWorker.FilePath);

            //Password Prüfung
            List<String> companyTokens = Globals.CompanyTokens;

            if (companyTokens.Count == 0)
            {
                L.Log.Info("no account settings - Tachosync not started");
                return;
            }

            Worker oWorker = new Worker();

            if (!CheckAccounts(companyTokens, oWorker))
            {
                return;
            }

            MessageBox.Show(this, GetTranslation("synchronise_started"), "TachoSync");

            Thread tUp = new Thread(oWorker.UploadContainersOnce);
            tUp.Start();
            Thread.Sleep(100);

            Thread tDown = new Thread(oWorker.DownloadContainerOnce);
            tDown.Start();
        }

        /// <summary>
        /// Shows the proxy dialog modally; ShowDialog does not dispose the form, so it is disposed
        /// here after it closes.
        /// </summary>
        private void BtnProxy_Click(object sender, EventArgs e)
        {
            FrmProxySettings frmProxySettings = new FrmProxySettings();
            frmProxySettings.ShowDialog();
            frmProxySettings.Dispose();
        }

        #endregion
    }
}
