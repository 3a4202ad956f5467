namespace MelreLix
{
    partial class FrmProxySettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblProxyTitle = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblAuthMethod = new System.Windows.Forms.Label();
            this.btnTestProxySettings = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSaveProxySettings = new System.Windows.Forms.Button();
            this.tbProxyPwd = new System.Windows.Forms.TextBox();
            this.tbProxyUser = new System.Windows.Forms.TextBox();
            this.tbProxyPort = new System.Windows.Forms.TextBox();
            this.tbProxyAddress = new System.Windows.Forms.TextBox();
            this.cbProxyRequired = new System.Windows.Forms.CheckBox();
            this.lblProxyPwd = new System.Windows.Forms.Label();
            this.lblProxyUser = new System.Windows.Forms.Label();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.lblProxyServer = new System.Windows.Forms.Label();
            this.btnCloseWindow = new System.Windows.Forms.Button();
            this.cmbxAutMethod = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProxyTitle
            // 
            this.lblProxyTitle.AutoSize = true;
            this.lblProxyTitle.Font = new System.Drawing.Font("Tahoma", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblProxyTitle.ForeColor = System.Drawing.Color.FromArgb(11, 51, 60);
            this.lblProxyTitle.Location = new System.Drawing.Point(24, 16);
            this.lblProxyTitle.Name = "lblProxyTitle";
            this.lblProxyTitle.Size = new System.Drawing.Size(226, 27);
            this.lblProxyTitle.TabIndex = 0;
            this.lblProxyTitle.Text = "Proxyeinstellungen";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblAuthMethod);
            this.panel1.Controls.Add(this.btnTestProxySettings);
            this.panel1.Controls.Add(this.cmbxAutMethod);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnSaveProxySettings);
            this.panel1.Controls.Add(this.tbProxyPwd);
            this.panel1.Controls.Add(this.tbProxyUser);
            this.panel1.Controls.Add(this.tbProxyPort);
            this.panel1.Controls.Add(this.tbProxyAddress);
            this.panel1.Controls.Add(this.cbProxyRequired);
            this.panel1.Controls.Add(this.lblProxyPwd);
            this.panel1.Controls.Add(this.lblProxyUser);
            this.panel1.Controls.Add(this.lblProxyPort);
            this.panel1.Controls.Add(this.lblProxyServer);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(11, 51, 60);
            this.panel1.Location = new System.Drawing.Point(12, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(620, 206);
            this.panel1.TabIndex = 6;
            // 
            // lblAuthMethod
            // 
            this.lblAuthMethod.AutoSize = true;
            this.lblAuthMethod.Location = new System.Drawing.Point(303, 84);
            this.lblAuthMethod.Name = "lblAuthMethod";
            this.lblAuthMethod.Size = new System.Drawing.Size(80, 13);
            this.lblAuthMethod.TabIndex = 12;
            this.lblAuthMethod.Text = "Auth.-Methode:";
            // 
            // btnTestProxySettings
            // 
            this.btnTestProxySettings.Location = new System.Drawing.Point(17, 164);
            this.btnTestProxySettings.Name = "btnTestProxySettings";
            this.btnTestProxySettings.Size = new System.Drawing.Size(170, 23);
            this.btnTestProxySettings.TabIndex = 11;
            this.btnTestProxySettings.Text = "Proxyeinstellungen testen";
            this.btnTestProxySettings.UseVisualStyleBackColor = true;
            this.btnTestProxySettings.Click += new System.EventHandler(this.BtnTestProxySettings_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(421, 164);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(181, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Schließen";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // btnSaveProxySettings
            // 
            this.btnSaveProxySettings.Location = new System.Drawing.Point(193, 164);
            this.btnSaveProxySettings.Name = "btnSaveProxySettings";
            this.btnSaveProxySettings.Size = new System.Drawing.Size(222, 23);
            this.btnSaveProxySettings.TabIndex = 5;
            this.btnSaveProxySettings.Text = "Proxyeinstellungen speichern";
            this.btnSaveProxySettings.UseVisualStyleBackColor = true;
            this.btnSaveProxySettings.Click += new System.EventHandler(this.BtnSaveProxySettings_Click);
            // 
            // tbProxyPwd
            // 
            this.tbProxyPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProxyPwd.Enabled = false;
            this.tbProxyPwd.Location = new System.Drawing.Point(148, 133);
            this.tbProxyPwd.Name = "tbProxyPwd";
            this.tbProxyPwd.Size = new System.Drawing.Size(454, 20);
            this.tbProxyPwd.TabIndex = 4;
            // 
            // tbProxyUser
            // 
            this.tbProxyUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProxyUser.Enabled = false;
            this.tbProxyUser.Location = new System.Drawing.Point(148, 107);
            this.tbProxyUser.Name = "tbProxyUser";
            this.tbProxyUser.Size = new System.Drawing.Size(454, 20);
            this.tbProxyUser.TabIndex = 3;
            // 
            // tbProxyPort
            // 
            this.tbProxyPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProxyPort.Enabled = false;
            this.tbProxyPort.Location = new System.Drawing.Point(148, 81);
            this.tbProxyPort.Name = "tbProxyPort";
            this.tbProxyPort.Size = new System.Drawing.Size(149, 20);
            this.tbProxyPort.TabIndex = 2;
            // 
            // tbProxyAddress
            // 
            this.tbProxyAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProxyAddress.Enabled = false;
            this.tbProxyAddress.Location = new System.Drawing.Point(148, 55);
            this.tbProxyAddress.Name = "tbProxyAddress";
            this.tbProxyAddress.Size = new System.Drawing.Size(454, 20);
            this.tbProxyAddress.TabIndex = 1;
            // 
            // cbProxyRequired
            // 
            this.cbProxyRequired.AutoSize = true;
            this.cbProxyRequired.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.cbProxyRequired.ForeColor = System.Drawing.Color.FromArgb(11, 51, 60);
            this.cbProxyRequired.Location = new System.Drawing.Point(17, 21);
            this.cbProxyRequired.Name = "cbProxyRequired";
            this.cbProxyRequired.Size = new System.Drawing.Size(162, 17);
            this.cbProxyRequired.TabIndex = 0;
            this.cbProxyRequired.Text = "Proxy Server notwendig";
            this.cbProxyRequired.UseVisualStyleBackColor = true;
            this.cbProxyRequired.CheckedChanged += new System.EventHandler(this.CbProxyRequired_CheckedChanged);
            // 
            // lblProxyPwd
            // 
            this.lblProxyPwd.AutoSize = true;
            this.lblProxyPwd.ForeColor = System.Drawing.Color.FromArgb(11, 51, 60);
            this.lblProxyPwd.Location = new System.Drawing.Point(14, 136);
            this.lblProxyPwd.Name = "lblProxyPwd";
            this.lblProxyPwd.Size = new System.Drawing.Size(53, 13);
            this.lblProxyPwd.TabIndex = 9;
            this.lblProxyPwd.Text = "Passwort:";
            // 
            // lblProxyUser
            // 
            this.lblProxyUser.AutoSize = true;
            this.lblProxyUser.ForeColor = System.Drawing.Color.FromArgb(11, 51, 60);
            this.lblProxyUser.Location = new System.Drawing.Point(14, 110);
            this.lblProxyUser.Name = "lblProxyUser";
            this.lblProxyUser.Size = new System.Drawing.Size(67, 13);
            this.lblProxyUser.TabIndex = 8;
            this.lblProxyUser.Text = "Nutzername:";
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.AutoSize = true;
            this.lblProxyPort.ForeColor = System.Drawing.Color.FromArgb(11, 51, 60);
            this.lblProxyPort.Location = new System.Drawing.Point(14, 84);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(58, 13);
            this.lblProxyPort.TabIndex = 7;
            this.lblProxyPort.Text = "Proxy-Port:";
            // 
            // lblProxyServer
            // 
            this.lblProxyServer.AutoSize = true;
            this.lblProxyServer.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblProxyServer.ForeColor = System.Drawing.Color.FromArgb(11, 51, 60);
            this.lblProxyServer.Location = new System.Drawing.Point(14, 58);
            this.lblProxyServer.Name = "lblProxyServer";
            this.lblProxyServer.Size = new System.Drawing.Size(112, 13);
            this.lblProxyServer.TabIndex = 6;
            this.lblProxyServer.Text = "Proxyserver Adresse:";
            // 
            // btnCloseWindow
            // 
            this.btnCloseWindow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCloseWindow.BackColor = System.Drawing.Color.FromArgb(18, 76, 140);
            this.btnCloseWindow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(18, 76, 140);
            this.btnCloseWindow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCloseWindow.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnCloseWindow.ForeColor = System.Drawing.Color.White;
            this.btnCloseWindow.Location = new System.Drawing.Point(602, 12);
            this.btnCloseWindow.Name = "btnCloseWindow";
            this.btnCloseWindow.Size = new System.Drawing.Size(30, 30);
            this.btnCloseWindow.TabIndex = 15;
            this.btnCloseWindow.TabStop = false;
            this.btnCloseWindow.Text = "x";
            this.btnCloseWindow.UseVisualStyleBackColor = false;
            this.btnCloseWindow.Visible = false;
            this.btnCloseWindow.Click += new System.EventHandler(this.BtnCloseWindow_Click);
            // 
            // cmbxAutMethod
            // 
            this.cmbxAutMethod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbxAutMethod.Enabled = false;
            this.cmbxAutMethod.FormattingEnabled = true;
            this.cmbxAutMethod.Location = new System.Drawing.Point(389, 80);
            this.cmbxAutMethod.Name = "cmbxAutMethod";
            this.cmbxAutMethod.Size = new System.Drawing.Size(213, 21);
            this.cmbxAutMethod.TabIndex = 10;
            // 
            // FrmProxySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(644, 272);
            this.Controls.Add(this.btnCloseWindow);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblProxyTitle);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.ForeColor = System.Drawing.Color.FromArgb(11, 51, 60);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrmProxySettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.FrmProxySettings_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblProxyTitle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbProxyRequired;
        private System.Windows.Forms.Label lblProxyPwd;
        private System.Windows.Forms.Label lblProxyUser;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.Label lblProxyServer;
        private System.Windows.Forms.TextBox tbProxyPwd;
        private System.Windows.Forms.TextBox tbProxyUser;
        private System.Windows.Forms.TextBox tbProxyPort;
        private System.Windows.Forms.TextBox tbProxyAddress;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSaveProxySettings;
        private System.Windows.Forms.ComboBox cmbxAutMethod;
        private System.Windows.Forms.Button btnTestProxySettings;
        private System.Windows.Forms.Label lblAuthMethod;
        private System.Windows.Forms.Button btnCloseWindow;
    }
}
