namespace MelreLix
{
    partial class FormMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.labelCompany = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.toolTipProxySettings = new System.Windows.Forms.ToolTip(this.components);
            this.btnProxy = new System.Windows.Forms.Button();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.comboBoxLanguage = new MelreLix.ImageComboBox();
            this.panelParent = new MelreLix.DoubleBufferedPanel();
            this.btnSyncAll = new System.Windows.Forms.Button();
            this.textBoxBatchInterval = new System.Windows.Forms.TextBox();
            this.labelMinutes = new System.Windows.Forms.Label();
            this.panelUpload = new MelreLix.DoubleBufferedPanel();
            this.btnAddUpload = new System.Windows.Forms.Button();
            this.labelUploadFolder = new System.Windows.Forms.Label();
            this.pictureBoxButtonAddUpload = new System.Windows.Forms.PictureBox();
            this.labelUploadPassword = new System.Windows.Forms.Label();
            this.panelUploadContent = new MelreLix.DoubleBufferedPanel();
            this.labelUploadCompanyIdentification = new System.Windows.Forms.Label();
            this.labelUpload = new System.Windows.Forms.Label();
            this.panelDownload = new MelreLix.DoubleBufferedPanel();
            this.lblContainerType = new System.Windows.Forms.Label();
            this.comboBoxContainerType = new System.Windows.Forms.ComboBox();
            this.btnAddDownload = new System.Windows.Forms.Button();
            this.labelDownloadFolder = new System.Windows.Forms.Label();
            this.labelDownloadPassword = new System.Windows.Forms.Label();
            this.labelDownloadCompanyIdentification = new System.Windows.Forms.Label();
            this.pictureBoxButtonAddDownload = new System.Windows.Forms.PictureBox();
            this.labelDownload = new System.Windows.Forms.Label();
            this.panelDownloadContent = new MelreLix.DoubleBufferedPanel();
            this.labelBatchInterval = new System.Windows.Forms.Label();
            this.buttonNow = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.panelParent.SuspendLayout();
            this.panelUpload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxButtonAddUpload)).BeginInit();
            this.panelDownload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxButtonAddDownload)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCompany
            // 
            this.labelCompany.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCompany.AutoSize = true;
            this.labelCompany.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelCompany.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelCompany.Location = new System.Drawing.Point(12, 665);
            this.labelCompany.Name = "labelCompany";
            this.labelCompany.Size = new System.Drawing.Size(340, 13);
            this.labelCompany.TabIndex = 2;
            this.labelCompany.Text = "©2019 Northwind Telematics. All rights reserved.";
            // 
            // labelVersion
            // 
            this.labelVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelVersion.Location = new System.Drawing.Point(975, 665);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(64, 13);
            this.labelVersion.TabIndex = 3;
            this.labelVersion.Text = "labelVersion";
            this.labelVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelLanguage
            // 
            this.labelLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLanguage.AutoSize = true;
            this.labelLanguage.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelLanguage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelLanguage.Location = new System.Drawing.Point(809, 13);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new System.Drawing.Size(46, 13);
            this.labelLanguage.TabIndex = 18;
            this.labelLanguage.Text = "Sprache";
            this.labelLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.White;
            this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(18)))), ((int)(((byte)(76)))), ((int)(((byte)(140)))));
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnClose.ForeColor = System.Drawing.Color.DimGray;
            this.btnClose.Location = new System.Drawing.Point(1009, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(30, 30);
            this.btnClose.TabIndex = 14;
            this.btnClose.TabStop = false;
            this.btnClose.Text = "x";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // btnProxy
            // 
            this.btnProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProxy.BackgroundImage = global::MelreLix.Properties.Resources.settings_gray;
            this.btnProxy.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnProxy.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(18)))), ((int)(((byte)(76)))), ((int)(((byte)(140)))));
            this.btnProxy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProxy.Location = new System.Drawing.Point(973, 6);
            this.btnProxy.Name = "btnProxy";
            this.btnProxy.Size = new System.Drawing.Size(30, 30);
            this.btnProxy.TabIndex = 19;
            this.btnProxy.UseVisualStyleBackColor = true;
            this.btnProxy.Click += new System.EventHandler(this.BtnProxy_Click);
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BackgroundImage = global::MelreLix.Properties.Resources.logo_white2;
            this.pictureBoxLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxLogo.Location = new System.Drawing.Point(12, 6);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(288, 30);
            this.pictureBoxLogo.TabIndex = 12;
            this.pictureBoxLogo.TabStop = false;
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxLanguage.BackColor = System.Drawing.SystemColors.Control;
            this.comboBoxLanguage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxLanguage.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.comboBoxLanguage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.comboBoxLanguage.FormattingEnabled = true;
            this.comboBoxLanguage.ImageList = null;
            this.comboBoxLanguage.Location = new System.Drawing.Point(902, 10);
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Size = new System.Drawing.Size(59, 22);
            this.comboBoxLanguage.TabIndex = 17;
            this.comboBoxLanguage.SelectedIndexChanged += new System.EventHandler(this.ComboBoxLanguage_SelectedIndexChanged);
            this.comboBoxLanguage.DropDownClosed += new System.EventHandler(this.ComboBoxLanguage_DropDownClosed);
            this.comboBoxLanguage.Leave += new System.EventHandler(this.ComboBoxLanguage_Leave);
            // 
            // panelParent
            // 
            this.panelParent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelParent.Controls.Add(this.btnSyncAll);
            this.panelParent.Controls.Add(this.textBoxBatchInterval);
            this.panelParent.Controls.Add(this.labelMinutes);
            this.panelParent.Controls.Add(this.panelUpload);
            this.panelParent.Controls.Add(this.panelDownload);
            this.panelParent.Controls.Add(this.labelBatchInterval);
            this.panelParent.Controls.Add(this.buttonNow);
            this.panelParent.Location = new System.Drawing.Point(12, 42);
            this.panelParent.Name = "panelParent";
            this.panelParent.Size = new System.Drawing.Size(1027, 620);
            this.panelParent.TabIndex = 4;
            this.panelParent.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelParent_Paint);
            this.panelParent.Resize += new System.EventHandler(this.PanelParent_Resize);
            // 
            // btnSyncAll
            // 
            this.btnSyncAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSyncAll.BackColor = System.Drawing.SystemColors.Control;
            this.btnSyncAll.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnSyncAll.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.btnSyncAll.Location = new System.Drawing.Point(430, 571);
            this.btnSyncAll.Name = "btnSyncAll";
            this.btnSyncAll.Size = new System.Drawing.Size(285, 38);
            this.btnSyncAll.TabIndex = 14;
            this.btnSyncAll.Text = "Alle Dateien synchronisieren";
            this.btnSyncAll.UseVisualStyleBackColor = true;
            this.btnSyncAll.Click += new System.EventHandler(this.BtnSyncAll_Click);
            // 
            // textBoxBatchInterval
            // 
            this.textBoxBatchInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxBatchInterval.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBoxBatchInterval.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.textBoxBatchInterval.Location = new System.Drawing.Point(41, 578);
            this.textBoxBatchInterval.Name = "textBoxBatchInterval";
            this.textBoxBatchInterval.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.textBoxBatchInterval.Size = new System.Drawing.Size(64, 21);
            this.textBoxBatchInterval.TabIndex = 13;
            this.textBoxBatchInterval.Text = "10";
            this.textBoxBatchInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxBatchInterval.Leave += new System.EventHandler(this.TextBoxBatchInterval_Leave);
            // 
            // labelMinutes
            // 
            this.labelMinutes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelMinutes.AutoSize = true;
            this.labelMinutes.BackColor = System.Drawing.Color.White;
            this.labelMinutes.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelMinutes.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelMinutes.Location = new System.Drawing.Point(111, 581);
            this.labelMinutes.Name = "labelMinutes";
            this.labelMinutes.Size = new System.Drawing.Size(23, 13);
            this.labelMinutes.TabIndex = 12;
            this.labelMinutes.Text = "min";
            // 
            // panelUpload
            // 
            this.panelUpload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUpload.AutoScroll = true;
            this.panelUpload.BackColor = System.Drawing.Color.White;
            this.panelUpload.Controls.Add(this.btnAddUpload);
            this.panelUpload.Controls.Add(this.labelUploadFolder);
            this.panelUpload.Controls.Add(this.pictureBoxButtonAddUpload);
            this.panelUpload.Controls.Add(this.labelUploadPassword);
            this.panelUpload.Controls.Add(this.panelUploadContent);
            this.panelUpload.Controls.Add(this.labelUploadCompanyIdentification);
            this.panelUpload.Controls.Add(this.labelUpload);
            this.panelUpload.Location = new System.Drawing.Point(20, 296);
            this.panelUpload.Name = "panelUpload";
            this.panelUpload.Size = new System.Drawing.Size(986, 224);
            this.panelUpload.TabIndex = 6;
            this.panelUpload.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelUpload_Paint);
            // 
            // btnAddUpload
            // 
            this.btnAddUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddUpload.AutoSize = true;
            this.btnAddUpload.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddUpload.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnAddUpload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.btnAddUpload.Location = new System.Drawing.Point(21, 184);
            this.btnAddUpload.Name = "btnAddUpload";
            this.btnAddUpload.Size = new System.Drawing.Size(96, 30);
            this.btnAddUpload.TabIndex = 11;
            this.btnAddUpload.Text = "Add";
            this.btnAddUpload.UseVisualStyleBackColor = true;
            this.btnAddUpload.Click += new System.EventHandler(this.BtnAddUpload_Click);
            // 
            // labelUploadFolder
            // 
            this.labelUploadFolder.AutoSize = true;
            this.labelUploadFolder.BackColor = System.Drawing.Color.White;
            this.labelUploadFolder.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelUploadFolder.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelUploadFolder.Location = new System.Drawing.Point(677, 29);
            this.labelUploadFolder.Name = "labelUploadFolder";
            this.labelUploadFolder.Size = new System.Drawing.Size(60, 13);
            this.labelUploadFolder.TabIndex = 10;
            this.labelUploadFolder.Text = "Verzeichnis";
            // 
            // pictureBoxButtonAddUpload
            // 
            this.pictureBoxButtonAddUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxButtonAddUpload.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxButtonAddUpload.BackgroundImage = global::MelreLix.Properties.Resources.addInaktive;
            this.pictureBoxButtonAddUpload.Location = new System.Drawing.Point(197, 183);
            this.pictureBoxButtonAddUpload.Name = "pictureBoxButtonAddUpload";
            this.pictureBoxButtonAddUpload.Size = new System.Drawing.Size(28, 28);
            this.pictureBoxButtonAddUpload.TabIndex = 4;
            this.pictureBoxButtonAddUpload.TabStop = false;
            this.pictureBoxButtonAddUpload.Visible = false;
            this.pictureBoxButtonAddUpload.Click += new System.EventHandler(this.PictureBoxButtonAddUpload_Click);
            this.pictureBoxButtonAddUpload.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBoxButtonAdd_MouseDown);
            this.pictureBoxButtonAddUpload.MouseEnter += new System.EventHandler(this.PictureBoxButtonAdd_MouseEnter);
            this.pictureBoxButtonAddUpload.MouseLeave += new System.EventHandler(this.PictureBoxButtonAdd_MouseLeave);
            this.pictureBoxButtonAddUpload.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBoxButtonAdd_MouseUp);
            // 
            // labelUploadPassword
            // 
            this.labelUploadPassword.AutoSize = true;
            this.labelUploadPassword.BackColor = System.Drawing.Color.White;
            this.labelUploadPassword.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelUploadPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelUploadPassword.Location = new System.Drawing.Point(403, 29);
            this.labelUploadPassword.Name = "labelUploadPassword";
            this.labelUploadPassword.Size = new System.Drawing.Size(51, 13);
            this.labelUploadPassword.TabIndex = 9;
            this.labelUploadPassword.Text = "Passwort";
            // 
            // panelUploadContent
            // 
            this.panelUploadContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUploadContent.AutoScroll = true;
            this.panelUploadContent.BackColor = System.Drawing.Color.White;
            this.panelUploadContent.Location = new System.Drawing.Point(10, 50);
            this.panelUploadContent.Name = "panelUploadContent";
            this.panelUploadContent.Size = new System.Drawing.Size(959, 128);
            this.panelUploadContent.TabIndex = 4;
            // 
            // labelUploadCompanyIdentification
            // 
            this.labelUploadCompanyIdentification.AutoSize = true;
            this.labelUploadCompanyIdentification.BackColor = System.Drawing.Color.White;
            this.labelUploadCompanyIdentification.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelUploadCompanyIdentification.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelUploadCompanyIdentification.Location = new System.Drawing.Point(18, 29);
            this.labelUploadCompanyIdentification.Name = "labelUploadCompanyIdentification";
            this.labelUploadCompanyIdentification.Size = new System.Drawing.Size(80, 13);
            this.labelUploadCompanyIdentification.TabIndex = 8;
            this.labelUploadCompanyIdentification.Text = "Firmenkennung";
            // 
            // labelUpload
            // 
            this.labelUpload.AutoSize = true;
            this.labelUpload.BackColor = System.Drawing.Color.White;
            this.labelUpload.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelUpload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelUpload.Location = new System.Drawing.Point(18, 7);
            this.labelUpload.Name = "labelUpload";
            this.labelUpload.Size = new System.Drawing.Size(46, 13);
            this.labelUpload.TabIndex = 0;
            this.labelUpload.Text = "Upload";
            // 
            // panelDownload
            // 
            this.panelDownload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDownload.AutoScroll = true;
            this.panelDownload.BackColor = System.Drawing.Color.White;
            this.panelDownload.Controls.Add(this.lblContainerType);
            this.panelDownload.Controls.Add(this.comboBoxContainerType);
            this.panelDownload.Controls.Add(this.btnAddDownload);
            this.panelDownload.Controls.Add(this.labelDownloadFolder);
            this.panelDownload.Controls.Add(this.labelDownloadPassword);
            this.panelDownload.Controls.Add(this.labelDownloadCompanyIdentification);
            this.panelDownload.Controls.Add(this.pictureBoxButtonAddDownload);
            this.panelDownload.Controls.Add(this.labelDownload);
            this.panelDownload.Controls.Add(this.panelDownloadContent);
            this.panelDownload.Location = new System.Drawing.Point(20, 67);
            this.panelDownload.Name = "panelDownload";
            this.panelDownload.Size = new System.Drawing.Size(986, 224);
            this.panelDownload.TabIndex = 5;
            this.panelDownload.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelDownload_Paint);
            // 
            // lblContainerType
            // 
            this.lblContainerType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblContainerType.AutoSize = true;
            this.lblContainerType.BackColor = System.Drawing.Color.White;
            this.lblContainerType.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblContainerType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.lblContainerType.Location = new System.Drawing.Point(725, 191);
            this.lblContainerType.Name = "lblContainerType";
            this.lblContainerType.Size = new System.Drawing.Size(74, 13);
            this.lblContainerType.TabIndex = 10;
            this.lblContainerType.Text = "Containertyp:";
            // 
            // comboBoxContainerType
            // 
            this.comboBoxContainerType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxContainerType.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.comboBoxContainerType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.comboBoxContainerType.FormattingEnabled = true;
            this.comboBoxContainerType.Location = new System.Drawing.Point(864, 188);
            this.comboBoxContainerType.Name = "comboBoxContainerType";
            this.comboBoxContainerType.Size = new System.Drawing.Size(87, 21);
            this.comboBoxContainerType.TabIndex = 9;
            this.comboBoxContainerType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxContainerType_SelectedIndexChanged);
            this.comboBoxContainerType.DropDownClosed += new System.EventHandler(this.ComboBoxContainerType_DropDownClosed);
            this.comboBoxContainerType.Leave += new System.EventHandler(this.ComboBoxContainerType_Leave);
            // 
            // btnAddDownload
            // 
            this.btnAddDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddDownload.AutoSize = true;
            this.btnAddDownload.BackColor = System.Drawing.SystemColors.Control;
            this.btnAddDownload.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnAddDownload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.btnAddDownload.Location = new System.Drawing.Point(21, 184);
            this.btnAddDownload.Name = "btnAddDownload";
            this.btnAddDownload.Size = new System.Drawing.Size(96, 30);
            this.btnAddDownload.TabIndex = 8;
            this.btnAddDownload.Text = "Add";
            this.btnAddDownload.UseVisualStyleBackColor = true;
            this.btnAddDownload.Click += new System.EventHandler(this.BtnAddDownload_Click);
            // 
            // labelDownloadFolder
            // 
            this.labelDownloadFolder.AutoSize = true;
            this.labelDownloadFolder.BackColor = System.Drawing.Color.White;
            this.labelDownloadFolder.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelDownloadFolder.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelDownloadFolder.Location = new System.Drawing.Point(677, 30);
            this.labelDownloadFolder.Name = "labelDownloadFolder";
            this.labelDownloadFolder.Size = new System.Drawing.Size(60, 13);
            this.labelDownloadFolder.TabIndex = 7;
            this.labelDownloadFolder.Text = "Verzeichnis";
            // 
            // labelDownloadPassword
            // 
            this.labelDownloadPassword.AutoSize = true;
            this.labelDownloadPassword.BackColor = System.Drawing.Color.White;
            this.labelDownloadPassword.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelDownloadPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelDownloadPassword.Location = new System.Drawing.Point(403, 30);
            this.labelDownloadPassword.Name = "labelDownloadPassword";
            this.labelDownloadPassword.Size = new System.Drawing.Size(51, 13);
            this.labelDownloadPassword.TabIndex = 6;
            this.labelDownloadPassword.Text = "Passwort";
            // 
            // labelDownloadCompanyIdentification
            // 
            this.labelDownloadCompanyIdentification.AutoSize = true;
            this.labelDownloadCompanyIdentification.BackColor = System.Drawing.Color.White;
            this.labelDownloadCompanyIdentification.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelDownloadCompanyIdentification.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelDownloadCompanyIdentification.Location = new System.Drawing.Point(18, 30);
            this.labelDownloadCompanyIdentification.Name = "labelDownloadCompanyIdentification";
            this.labelDownloadCompanyIdentification.Size = new System.Drawing.Size(80, 13);
            this.labelDownloadCompanyIdentification.TabIndex = 5;
            this.labelDownloadCompanyIdentification.Text = "Firmenkennung";
            // 
            // pictureBoxButtonAddDownload
            // 
            this.pictureBoxButtonAddDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxButtonAddDownload.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxButtonAddDownload.BackgroundImage = global::MelreLix.Properties.Resources.addInaktive;
            this.pictureBoxButtonAddDownload.Location = new System.Drawing.Point(177, 184);
            this.pictureBoxButtonAddDownload.Name = "pictureBoxButtonAddDownload";
            this.pictureBoxButtonAddDownload.Size = new System.Drawing.Size(28, 28);
            this.pictureBoxButtonAddDownload.TabIndex = 3;
            this.pictureBoxButtonAddDownload.TabStop = false;
            this.pictureBoxButtonAddDownload.Visible = false;
            this.pictureBoxButtonAddDownload.Click += new System.EventHandler(this.PictureBoxButtonAddDownload_Click);
            this.pictureBoxButtonAddDownload.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBoxButtonAdd_MouseDown);
            this.pictureBoxButtonAddDownload.MouseEnter += new System.EventHandler(this.PictureBoxButtonAdd_MouseEnter);
            this.pictureBoxButtonAddDownload.MouseLeave += new System.EventHandler(this.PictureBoxButtonAdd_MouseLeave);
            this.pictureBoxButtonAddDownload.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBoxButtonAdd_MouseUp);
            // 
            // labelDownload
            // 
            this.labelDownload.AutoSize = true;
            this.labelDownload.BackColor = System.Drawing.Color.White;
            this.labelDownload.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelDownload.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelDownload.Location = new System.Drawing.Point(18, 9);
            this.labelDownload.Name = "labelDownload";
            this.labelDownload.Size = new System.Drawing.Size(62, 13);
            this.labelDownload.TabIndex = 0;
            this.labelDownload.Text = "Download";
            // 
            // panelDownloadContent
            // 
            this.panelDownloadContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDownloadContent.AutoScroll = true;
            this.panelDownloadContent.BackColor = System.Drawing.Color.White;
            this.panelDownloadContent.Location = new System.Drawing.Point(10, 50);
            this.panelDownloadContent.Name = "panelDownloadContent";
            this.panelDownloadContent.Size = new System.Drawing.Size(959, 128);
            this.panelDownloadContent.TabIndex = 4;
            // 
            // labelBatchInterval
            // 
            this.labelBatchInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelBatchInterval.AutoSize = true;
            this.labelBatchInterval.BackColor = System.Drawing.Color.White;
            this.labelBatchInterval.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelBatchInterval.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.labelBatchInterval.Location = new System.Drawing.Point(38, 549);
            this.labelBatchInterval.Name = "labelBatchInterval";
            this.labelBatchInterval.Size = new System.Drawing.Size(85, 13);
            this.labelBatchInterval.TabIndex = 9;
            this.labelBatchInterval.Text = "BatchInterval";
            // 
            // buttonNow
            // 
            this.buttonNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(214)))), ((int)(((byte)(47)))));
            this.buttonNow.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.buttonNow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(51)))), ((int)(((byte)(60)))));
            this.buttonNow.Location = new System.Drawing.Point(721, 571);
            this.buttonNow.Name = "buttonNow";
            this.buttonNow.Size = new System.Drawing.Size(285, 38);
            this.buttonNow.TabIndex = 7;
            this.buttonNow.Text = "Jetzt synchronisieren";
            this.buttonNow.UseVisualStyleBackColor = false;
            this.buttonNow.Click += new System.EventHandler(this.ButtonNow_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1051, 687);
            this.Controls.Add(this.btnProxy);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.comboBoxLanguage);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.panelParent);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCompany);
            this.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(865, 550);
            this.Name = "FormMain";
            this.Text = "TachoSync";
            this.Activated += new System.EventHandler(this.FormMain_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Move += new System.EventHandler(this.FormMain_Move);
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.panelParent.ResumeLayout(false);
            this.panelParent.PerformLayout();
            this.panelUpload.ResumeLayout(false);
            this.panelUpload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxButtonAddUpload)).EndInit();
            this.panelDownload.ResumeLayout(false);
            this.panelDownload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxButtonAddDownload)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelCompany;
        private System.Windows.Forms.Label labelVersion;
        private DoubleBufferedPanel panelParent;
        private DoubleBufferedPanel panelDownload;
        private System.Windows.Forms.Label labelDownload;
        private DoubleBufferedPanel panelUpload;
        private System.Windows.Forms.Label labelUpload;
        private DoubleBufferedPanel panelDownloadContent;
        private DoubleBufferedPanel panelUploadContent;
        private System.Windows.Forms.Button buttonNow;
        private System.Windows.Forms.Label labelBatchInterval;
        private System.Windows.Forms.PictureBox pictureBoxButtonAddDownload;
        private System.Windows.Forms.PictureBox pictureBoxButtonAddUpload;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label labelMinutes;
        private ImageComboBox comboBoxLanguage;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.Label labelDownloadCompanyIdentification;
        private System.Windows.Forms.Label labelDownloadFolder;
        private System.Windows.Forms.Label labelDownloadPassword;
        private System.Windows.Forms.Label labelUploadFolder;
        private System.Windows.Forms.Label labelUploadPassword;
        private System.Windows.Forms.Label labelUploadCompanyIdentification;
        public System.Windows.Forms.TextBox textBoxBatchInterval;
        private System.Windows.Forms.Button btnAddUpload;
        private System.Windows.Forms.Button btnAddDownload;
        private System.Windows.Forms.ComboBox comboBoxContainerType;
        private System.Windows.Forms.Label lblContainerType;
        private System.Windows.Forms.Button btnSyncAll;
        private System.Windows.Forms.Button btnProxy;
        private System.Windows.Forms.ToolTip toolTipProxySettings;
    }
}
