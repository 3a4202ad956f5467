/*
 * Builds one row of input controls on a given parent panel (an identification box, a masked
 * password box, a folder box with a browse button and a remove image) and keeps their placement in
 * step with Location and Size. The row is not a control itself: it holds the five child controls
 * and takes them off the panel in Remove. Callers attach handlers through write-only event
 * properties, and Id and IdPwd live in the Tag of the remove image and of the password box, so the
 * sender of those controls' events carries the number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelreLix.Properties;

namespace MelreLix {
 internal class EntryLine
    {
        TextBox textBoxCompanyIdent;
        TextBox textBoxPassword;
        TextBox textBoxFolder;
        Button btnFolder;
        PictureBox pictureBoxButtonRemove;

        /// <summary>
        /// Height of a default TextBox plus 6 pixels, measured once by constructing a TextBox when
        /// the type is first initialized.
        /// </summary>
        public static int miTextboxHeight = new TextBox().Height + 6;
        public int Id
        {
            // Unboxing the Tag throws while it is still null, so Id, like IdPwd, has to be
            // assigned before it is read.
            get { return (int)pictureBoxButtonRemove.Tag; }
            set { pictureBoxButtonRemove.Tag = value; }
        }

        public int IdPwd
        {
            get { return (int)textBoxPassword.Tag; }
            set { textBoxPassword.Tag = value; }
        }
        public EventHandler RemoveEvent
        {
            // Each assignment adds one more handler and none can be removed through these
            // properties, so assigning the same handler twice makes it run twice.
            set { pictureBoxButtonRemove.Click += value; }
        }

        public EventHandler LeaveAccountEvent
        {
            set
            {
                // Fires only when focus leaves the identification box, not the other boxes of the
                // row.
                textBoxCompanyIdent.Leave += value;
               
            }
        }

        public EventHandler TextChangedPwdEvent
        {
            set { textBoxPassword.TextChanged += value; }
        }

        Panel parent;

        Point location;

        public Point Location
        {
            get { return location; }
            set
            {
                location = value;
                Relocate();
            }
        }

        Size size;

        public Size Size
        {
            get { return size; }
            set
            {
                size = value;
                Resize();
            }
        }

        /// <summary>
        /// Kept in step by the constructor and Relocate; setting it from outside moves no control.
        /// </summary>
        public int Bottom { get; set; }

        public string CompanyIdentification
        {
            // Identification and folder are trimmed on read; the password is returned exactly as
            // typed.
            get { return textBoxCompanyIdent.Text.Trim(); }
            set { textBoxCompanyIdent.Text = value; }
        }

        public string Password
        {
            get { return textBoxPassword.Text; }
            set { textBoxPassword.Text = value; }
        }

        public string Folder
        {
            get { return textBoxFolder.Text.Trim(); }
            set { textBoxFolder.Text = value; }
        }

        public bool Enabled
        {
            // Only the identification box is switched; the other controls of the row keep their
            // state.
            get { return textBoxCompanyIdent.Enabled; }
            set { textBoxCompanyIdent.Enabled = value; }
        }

        public EntryLine(Point location, Size size, Panel parent, string language)
        {
            // Three equal columns share the width left after 120 pixels are set aside: with size
            // 720 and location X 0, width is 200, giving boxes at 2, 211 and 420, the browse
            // button at 630 and the remove image at 667. The size is used only here; the Size
            // property stays at its default until assigned.
            int width = (size.Width - 120) / 3;

            Font fontFileButton = new Font("Tahoma", 11F, FontStyle.Bold, GraphicsUnit.Pixel, (byte)0);
            Font font = new Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel, (byte)0);

            textBoxCompanyIdent = new TextBox();
            textBoxCompanyIdent.Left = location.X+2;
            textBoxCompanyIdent.Top = location.Y;
            textBoxCompanyIdent.Width = width - 1;
            textBoxCompanyIdent.BorderStyle = BorderStyle.FixedSingle;
            textBoxCompanyIdent.Font = font;

            textBoxPassword = new TextBox();
            textBoxPassword.Left = textBoxCompanyIdent.Right + 10;
            textBoxPassword.Top = location.Y;
            textBoxPassword.Width = width - 1;
            textBoxPassword.BorderStyle = BorderStyle.FixedSingle;
            textBoxPassword.Font = font;
            textBoxPassword.PasswordChar = '*';
            // Selecting all on both Enter and Click means a mouse click, which would otherwise
            // just place the caret, also leaves the whole password ready to be overwritten.
            textBoxPassword.Enter += textBoxPassword_Enter;
            textBoxPassword.Click += textBoxPassword_Click;
            // With the system password character on, its mask is shown instead of the '*' set
            // above.
            textBoxPassword.UseSystemPasswordChar = true;

            textBoxFolder = new TextBox();
            textBoxFolder.Left = textBoxPassword.Right + 10;
            textBoxFolder.Top = location.Y;
            textBoxFolder.Width = width;
            textBoxFolder.BorderStyle = BorderStyle.FixedSingle;
            textBoxFolder.Font = font;

            btnFolder = new Button();
            btnFolder.Text = "...";
            btnFolder.ForeColor = Color.FromArgb(11, 51, 60);
            btnFolder.UseVisualStyleBackColor = true;
            btnFolder.Left = textBoxFolder.Right + 10;
            btnFolder.Top = location.Y - 1;
            btnFolder.Width = 32;
            btnFolder.Height = textBoxFolder.Height + 2;
            btnFolder.Font = fontFileButton;
            btnFolder.Click += btnFolder_Click;

            
            pictureBoxButtonRemove = new PictureBox();
            pictureBoxButtonRemove.Left = btnFolder.Right + 5;
            pictureBoxButtonRemove.Top = location.Y - 5;
            pictureBoxButtonRemove.Width = 28;
            pictureBoxButtonRemove.Height = 28;
            pictureBoxButtonRemove.BackColor = Color.Transparent;
            
            // The image moves through three states: pressed on MouseDown, hover on MouseEnter, and
            // back to inactive on MouseUp and MouseLeave.
            pictureBoxButtonRemove.BackgroundImage = Resources.removeInactive;
            pictureBoxButtonRemove.MouseDown += pictureBoxButtonRemove_MouseDown;
            pictureBoxButtonRemove.MouseUp += pictureBoxButtonRemove_MouseUp;
            pictureBoxButtonRemove.MouseEnter += pictureBoxButtonRemove_MouseEnter;
            pictureBoxButtonRemove.MouseLeave += pictureBoxButtonRemove_MouseLeave;

            parent.Controls.Add(textBoxCompanyIdent);
            parent.Controls.Add(textBoxPassword);
            parent.Controls.Add(textBoxFolder);
            parent.Controls.Add(btnFolder);
            parent.Controls.Add(pictureBoxButtonRemove);

            this.Bottom = this.textBoxCompanyIdent.Bottom;
            // The field is set directly rather than through Location, because the controls already
            // sit at these coordinates.
            this.location = location;
            this.parent = parent;
        }

        void textBoxPassword_Enter(object sender, EventArgs e)
        {
            textBoxPassword.SelectAll();
        }

        void textBoxPassword_Click(object sender, EventArgs e)
        {
            textBoxPassword.SelectAll();
        }

        void btnFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = true;
            // The dialog opens at the folder now in the box; cancelling leaves the box unchanged.
            folderBrowserDialog.SelectedPath = textBoxFolder.Text;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        void pictureBoxButtonRemove_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button shows the inactive image even while the pointer is still over
            // it.
            pictureBoxButtonRemove.BackgroundImage = Resources.removeInactive;
        }

        void pictureBoxButtonRemove_MouseDown(object sender, MouseEventArgs e)
        {
            pictureBoxButtonRemove.BackgroundImage = Resources.removeActive;
        }

        void pictureBoxButtonRemove_MouseEnter(object sender, EventArgs e)
        {
            pictureBoxButtonRemove.BackgroundImage = Resources.removeMouseOver;
        }

        void pictureBoxButtonRemove_MouseLeave(object sender, EventArgs e)
        {
            pictureBoxButtonRemove.BackgroundImage = Resources.removeInactive;
        }

        /// <summary>
        /// Recomputes the column widths and left edges from the new size; the first box keeps its
        /// left edge and no Top changes.
        /// </summary>
        void Resize()
        {
            int width = (size.Width - 120) / 3;
            textBoxCompanyIdent.Width = width - 2;
            textBoxPassword.Left = textBoxCompanyIdent.Right + 10;
            textBoxPassword.Width = width - 1;
            textBoxFolder.Left = textBoxPassword.Right + 10;
            textBoxFolder.Width = width;
            btnFolder.Left = textBoxFolder.Right + 10;
            pictureBoxButtonRemove.Left = btnFolder.Right + 5;
        }

        void Relocate()
        {
            // Only the vertical position is applied; the X of Location is not used after
            // construction.
            textBoxCompanyIdent.Top = location.Y;
            textBoxPassword.Top = location.Y;
            textBoxFolder.Top = location.Y;
            btnFolder.Top = location.Y - 1;
            pictureBoxButtonRemove.Top = location.Y - 5;
            // Bottom follows the moved identification box.
            Bottom = textBoxCompanyIdent.Bottom;
        }

        public void Remove()
        {
            // Detaches the five controls from the parent; the row keeps its references to them and
            // their handlers stay attached.
            parent.Controls.Remove(textBoxCompanyIdent);
            parent.Controls.Remove(textBoxPassword);
            parent.Controls.Remove(textBoxFolder);
            parent.Controls.Remove(btnFolder);
            parent.Controls.Remove(pictureBoxButtonRemove);
        }
    }
}
