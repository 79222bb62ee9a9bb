namespace BeldeRex.QuickSQL
{
    partial class FrmSettings
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pBLng;
        private BeldeRex.Controls.StyleButton sBAnnuleren;
        private BeldeRex.Controls.StyleButton sBOk;
        private System.Windows.Forms.CheckBox chkWindowsAuth;
        private System.Windows.Forms.PictureBox pcbFlag;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.CheckBox chkShowSystemDatabases;
        private System.Windows.Forms.Panel pnlGeneral;
        private BeldeRex.Controls.ButtonBar settingsMenuBar;
        private System.Windows.Forms.Panel pnlMSSql;
        private BeldeRex.Controls.LineControl lineControl1;
        private System.Windows.Forms.Label lblLng;
        private System.Windows.Forms.CheckBox chkResultDefaultOnTop;
        private System.Windows.Forms.ComboBox cmbLng;
        private System.Windows.Forms.CheckBox chkUseSysLng;
        private System.Windows.Forms.CheckBox chkMWAlwaysOnTop;
        private System.Windows.Forms.Panel pnlPlugins;
        private BeldeRex.Controls.ListView lvPlugins;
        private System.Windows.Forms.ColumnHeader cmhNaam;
        private System.Windows.Forms.ColumnHeader cmhVersie;
        private System.Windows.Forms.ColumnHeader cmhBedrijf;
        private System.Windows.Forms.ToolTip toolTipSettings;
        private System.Windows.Forms.Timer timerClockPreview;
        private System.Windows.Forms.ColumnHeader cmhFileName;
        private System.Windows.Forms.Panel pnlAdvanced;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtDateFormat;
        private System.Windows.Forms.Label lblDFmt;
        private System.Windows.Forms.CheckBox chkResAlwaysAllowEditQuery;
        private System.Windows.Forms.CheckBox chkSnanv;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.Panel pnlPluginExc;
        private System.Windows.Forms.Label lblPluginException;
        private System.Windows.Forms.PictureBox pcbErrorIcon;
        private System.Windows.Forms.CheckBox chkEnableHistory;
        private BeldeRex.Controls.LineControl lineControl2;
        private System.Windows.Forms.CheckBox chkCloseLastDocument;
        private System.Windows.Forms.CheckBox chkTableQueryNewTab;
        private System.Windows.Forms.RadioButton rdbStartscreen;
        private System.Windows.Forms.Label lblStartUp;
        private BeldeRex.Controls.LanguageExtender lExSettings;
        private System.Windows.Forms.RadioButton rdbLoginScreen;
        private System.Windows.Forms.RadioButton rdbMainScreen;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.chkWindowsAuth = new System.Windows.Forms.CheckBox();
            this.sBAnnuleren = new BeldeRex.Controls.StyleButton();
            this.sBOk = new BeldeRex.Controls.StyleButton();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.chkTableQueryNewTab = new System.Windows.Forms.CheckBox();
            this.chkCloseLastDocument = new System.Windows.Forms.CheckBox();
            this.chkEnableHistory = new System.Windows.Forms.CheckBox();
            this.lineControl2 = new BeldeRex.Controls.LineControl();
            this.lineControl1 = new BeldeRex.Controls.LineControl();
            this.lblLng = new System.Windows.Forms.Label();
            this.pcbFlag = new System.Windows.Forms.PictureBox();
            this.chkResultDefaultOnTop = new System.Windows.Forms.CheckBox();
            this.cmbLng = new System.Windows.Forms.ComboBox();
            this.chkUseSysLng = new System.Windows.Forms.CheckBox();
            this.pBLng = new System.Windows.Forms.PictureBox();
            this.chkMWAlwaysOnTop = new System.Windows.Forms.CheckBox();
            this.chkShowSystemDatabases = new System.Windows.Forms.CheckBox();
            this.settingsMenuBar = new BeldeRex.Controls.ButtonBar();
            this.pnlMSSql = new System.Windows.Forms.Panel();
            this.pnlPlugins = new System.Windows.Forms.Panel();
            this.lvPlugins = new BeldeRex.Controls.ListView();
            this.cmhNaam = new System.Windows.Forms.ColumnHeader();
            this.cmhBedrijf = new System.Windows.Forms.ColumnHeader();
            this.cmhVersie = new System.Windows.Forms.ColumnHeader();
            this.cmhFileName = new System.Windows.Forms.ColumnHeader();
            this.pnlPluginExc = new System.Windows.Forms.Panel();
            this.lblPluginException = new System.Windows.Forms.Label();
            this.pcbErrorIcon = new System.Windows.Forms.PictureBox();
            this.toolTipSettings = new System.Windows.Forms.ToolTip(this.components);
            this.timerClockPreview = new System.Windows.Forms.Timer(this.components);
            this.pnlAdvanced = new System.Windows.Forms.Panel();
            this.rdbLoginScreen = new System.Windows.Forms.RadioButton();
            this.rdbMainScreen = new System.Windows.Forms.RadioButton();
            this.rdbStartscreen = new System.Windows.Forms.RadioButton();
            this.lblStartUp = new System.Windows.Forms.Label();
            this.lblPreview = new System.Windows.Forms.Label();
            this.chkSnanv = new System.Windows.Forms.CheckBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtDateFormat = new System.Windows.Forms.TextBox();
            this.lblDFmt = new System.Windows.Forms.Label();
            this.chkResAlwaysAllowEditQuery = new System.Windows.Forms.CheckBox();
            this.lExSettings = new BeldeRex.Controls.LanguageExtender();
            this.pnlButtons.SuspendLayout();
            this.pnlGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbFlag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pBLng)).BeginInit();
            this.pnlMSSql.SuspendLayout();
            this.pnlPlugins.SuspendLayout();
            this.pnlPluginExc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbErrorIcon)).BeginInit();
            this.pnlAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkWindowsAuth
            // 
            this.chkWindowsAuth.AutoSize = true;
            this.chkWindowsAuth.Location = new System.Drawing.Point(20, 20);
            this.chkWindowsAuth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWindowsAuth.Name = "chkWindowsAuth";
            this.chkWindowsAuth.Size = new System.Drawing.Size(64, 19);
            this.chkWindowsAuth.TabIndex = 2;
            this.chkWindowsAuth.Text = "%auwa";
            this.chkWindowsAuth.UseVisualStyleBackColor = true;
            // 
            // sBAnnuleren
            // 
            this.sBAnnuleren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sBAnnuleren.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.sBAnnuleren.LanguageValue = "ann";
            this.sBAnnuleren.Location = new System.Drawing.Point(334, 8);
            this.sBAnnuleren.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.sBAnnuleren.Name = "sBAnnuleren";
            this.sBAnnuleren.Size = new System.Drawing.Size(88, 27);
            this.sBAnnuleren.TabIndex = 0;
            this.sBAnnuleren.Text = "%ann";
            // 
            // sBOk
            // 
            this.sBOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sBOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.sBOk.LanguageValue = "ok";
            this.sBOk.Location = new System.Drawing.Point(239, 8);
            this.sBOk.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.sBOk.Name = "sBOk";
            this.sBOk.Size = new System.Drawing.Size(88, 27);
            this.sBOk.TabIndex = 1;
            this.sBOk.Text = "%ok";
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.White;
            this.pnlButtons.Controls.Add(this.sBAnnuleren);
            this.pnlButtons.Controls.Add(this.sBOk);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(130, 303);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(435, 44);
            this.pnlButtons.TabIndex = 1;
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.Controls.Add(this.chkTableQueryNewTab);
            this.pnlGeneral.Controls.Add(this.chkCloseLastDocument);
            this.pnlGeneral.Controls.Add(this.chkEnableHistory);
            this.pnlGeneral.Controls.Add(this.lineControl2);
            this.pnlGeneral.Controls.Add(this.lineControl1);
            this.pnlGeneral.Controls.Add(this.lblLng);
            this.pnlGeneral.Controls.Add(this.pcbFlag);
            this.pnlGeneral.Controls.Add(this.chkResultDefaultOnTop);
            this.pnlGeneral.Controls.Add(this.cmbLng);
            this.pnlGeneral.Controls.Add(this.chkUseSysLng);
            this.pnlGeneral.Controls.Add(this.pBLng);
            this.pnlGeneral.Controls.Add(this.chkMWAlwaysOnTop);
            this.pnlGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGeneral.Location = new System.Drawing.Point(0, 0);
            this.pnlGeneral.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlGeneral.Name = "pnlGeneral";
            this.pnlGeneral.Size = new System.Drawing.Size(565, 347);
            this.pnlGeneral.TabIndex = 0;
            // 
            // chkTableQueryNewTab
            // 
            this.chkTableQueryNewTab.AutoSize = true;
            this.chkTableQueryNewTab.Location = new System.Drawing.Point(18, 264);
            this.chkTableQueryNewTab.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTableQueryNewTab.Name = "chkTableQueryNewTab";
            this.chkTableQueryNewTab.Size = new System.Drawing.Size(63, 19);
            this.chkTableQueryNewTab.TabIndex = 11;
            this.chkTableQueryNewTab.Text = "%tqnw";
            this.chkTableQueryNewTab.UseVisualStyleBackColor = true;
            // 
            // chkCloseLastDocument
            // 
            this.chkCloseLastDocument.AutoSize = true;
            this.chkCloseLastDocument.Location = new System.Drawing.Point(18, 237);
            this.chkCloseLastDocument.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCloseLastDocument.Name = "chkCloseLastDocument";
            this.chkCloseLastDocument.Size = new System.Drawing.Size(67, 19);
            this.chkCloseLastDocument.TabIndex = 10;
            this.chkCloseLastDocument.Text = "%aclstq";
            this.chkCloseLastDocument.UseVisualStyleBackColor = true;
            // 
            // chkEnableHistory
            // 
            this.chkEnableHistory.AutoSize = true;
            this.chkEnableHistory.Location = new System.Drawing.Point(18, 210);
            this.chkEnableHistory.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEnableHistory.Name = "chkEnableHistory";
            this.chkEnableHistory.Size = new System.Drawing.Size(75, 19);
            this.chkEnableHistory.TabIndex = 9;
            this.chkEnableHistory.Text = "%enbhist";
            this.chkEnableHistory.UseVisualStyleBackColor = true;
            // 
            // lineControl2
            // 
            this.lineControl2.Location = new System.Drawing.Point(0, 183);
            this.lineControl2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lineControl2.Name = "lineControl2";
            this.lineControl2.Size = new System.Drawing.Size(414, 20);
            this.lineControl2.TabIndex = 8;
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new System.Drawing.Point(-1, 92);
            this.lineControl1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new System.Drawing.Size(414, 20);
            this.lineControl1.TabIndex = 7;
            // 
            // lblLng
            // 
            this.lblLng.AutoSize = true;
            this.lblLng.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblLng.Location = new System.Drawing.Point(14, 12);
            this.lblLng.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLng.Name = "lblLng";
            this.lblLng.Size = new System.Drawing.Size(33, 13);
            this.lblLng.TabIndex = 4;
            this.lblLng.Text = "%lng";
            // 
            // pcbFlag
            // 
            this.pcbFlag.Image = global::BeldeRex.QuickSQL.Properties.Resources.langiconclassic_r9_c22;
            this.pcbFlag.Location = new System.Drawing.Point(192, 65);
            this.pcbFlag.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pcbFlag.Name = "pcbFlag";
            this.pcbFlag.Size = new System.Drawing.Size(16, 16);
            this.pcbFlag.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pcbFlag.TabIndex = 3;
            this.pcbFlag.TabStop = false;
            // 
            // chkResultDefaultOnTop
            // 
            this.chkResultDefaultOnTop.AutoSize = true;
            this.chkResultDefaultOnTop.Location = new System.Drawing.Point(16, 145);
            this.chkResultDefaultOnTop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkResultDefaultOnTop.Name = "chkResultDefaultOnTop";
            this.chkResultDefaultOnTop.Size = new System.Drawing.Size(64, 19);
            this.chkResultDefaultOnTop.TabIndex = 3;
            this.chkResultDefaultOnTop.Text = "%rdaot";
            this.chkResultDefaultOnTop.UseVisualStyleBackColor = true;
            // 
            // cmbLng
            // 
            this.cmbLng.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLng.FormattingEnabled = true;
            this.cmbLng.Location = new System.Drawing.Point(43, 61);
            this.cmbLng.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbLng.Name = "cmbLng";
            this.cmbLng.Size = new System.Drawing.Size(140, 23);
            this.cmbLng.TabIndex = 1;
            this.cmbLng.SelectedIndexChanged += new System.EventHandler(this.CmbLng_SelectedIndexChanged);
            // 
            // chkUseSysLng
            // 
            this.chkUseSysLng.AutoSize = true;
            this.chkUseSysLng.Location = new System.Drawing.Point(16, 35);
            this.chkUseSysLng.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseSysLng.Name = "chkUseSysLng";
            this.chkUseSysLng.Size = new System.Drawing.Size(55, 19);
            this.chkUseSysLng.TabIndex = 0;
            this.chkUseSysLng.Text = "%usd";
            this.chkUseSysLng.UseVisualStyleBackColor = true;
            this.chkUseSysLng.CheckedChanged += new System.EventHandler(this.ChkUseSysLng_CheckedChanged);
            // 
            // pBLng
            // 
            this.pBLng.Image = global::BeldeRex.QuickSQL.Properties.Resources.langiconclassic_r9_c22;
            this.pBLng.Location = new System.Drawing.Point(18, 65);
            this.pBLng.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pBLng.Name = "pBLng";
            this.pBLng.Size = new System.Drawing.Size(16, 16);
            this.pBLng.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pBLng.TabIndex = 1;
            this.pBLng.TabStop = false;
            // 
            // chkMWAlwaysOnTop
            // 
            this.chkMWAlwaysOnTop.AutoSize = true;
            this.chkMWAlwaysOnTop.Location = new System.Drawing.Point(16, 119);
            this.chkMWAlwaysOnTop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMWAlwaysOnTop.Name = "chkMWAlwaysOnTop";
            this.chkMWAlwaysOnTop.Size = new System.Drawing.Size(73, 19);
            this.chkMWAlwaysOnTop.TabIndex = 2;
            this.chkMWAlwaysOnTop.Text = "%mwaot";
            this.chkMWAlwaysOnTop.UseVisualStyleBackColor = true;
            // 
            // chkShowSystemDatabases
            // 
            this.chkShowSystemDatabases.AutoSize = true;
            this.chkShowSystemDatabases.Location = new System.Drawing.Point(20, 46);
            this.chkShowSystemDatabases.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowSystemDatabases.Name = "chkShowSystemDatabases";
            this.chkShowSystemDatabases.Size = new System.Drawing.Size(53, 19);
            this.chkShowSystemDatabases.TabIndex = 7;
            this.chkShowSystemDatabases.Text = "%ssd";
            this.chkShowSystemDatabases.UseVisualStyleBackColor = true;
            // 
            // settingsMenuBar
            // 
            this.settingsMenuBar.BackColor = System.Drawing.SystemColors.ControlLight;
            this.settingsMenuBar.ButtonBorderGradientColor = System.Drawing.Color.FromArgb(120, 160, 160, 160);
            this.settingsMenuBar.ButtonCenterColor = System.Drawing.SystemColors.ControlDark;
            this.settingsMenuBar.ButtonFocusColor = System.Drawing.SystemColors.ControlDarkDark;
            this.settingsMenuBar.ButtonTextColor = System.Drawing.Color.Black;
            this.settingsMenuBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.settingsMenuBar.Location = new System.Drawing.Point(0, 0);
            this.settingsMenuBar.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.settingsMenuBar.Name = "settingsMenuBar";
            this.settingsMenuBar.Size = new System.Drawing.Size(130, 347);
            this.settingsMenuBar.TabIndex = 10;
            this.settingsMenuBar.Text = "buttonBar1";
            // 
            // pnlMSSql
            // 
            this.pnlMSSql.Controls.Add(this.chkWindowsAuth);
            this.pnlMSSql.Controls.Add(this.chkShowSystemDatabases);
            this.pnlMSSql.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMSSql.Location = new System.Drawing.Point(0, 0);
            this.pnlMSSql.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlMSSql.Name = "pnlMSSql";
            this.pnlMSSql.Size = new System.Drawing.Size(565, 347);
            this.pnlMSSql.TabIndex = 11;
            // 
            // pnlPlugins
            // 
            this.pnlPlugins.Controls.Add(this.lvPlugins);
            this.pnlPlugins.Controls.Add(this.pnlPluginExc);
            this.pnlPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPlugins.Location = new System.Drawing.Point(0, 0);
            this.pnlPlugins.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlPlugins.Name = "pnlPlugins";
            this.pnlPlugins.Size = new System.Drawing.Size(565, 347);
            this.pnlPlugins.TabIndex = 8;
            // 
            // lvPlugins
            // 
            this.lvPlugins.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvPlugins.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmhNaam,
            this.cmhBedrijf,
            this.cmhVersie,
            this.cmhFileName});
            this.lvPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvPlugins.FullRowSelect = true;
            this.lvPlugins.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvPlugins.Location = new System.Drawing.Point(0, 0);
            this.lvPlugins.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lvPlugins.Name = "lvPlugins";
            this.lvPlugins.Size = new System.Drawing.Size(565, 274);
            this.lvPlugins.TabIndex = 0;
            this.lvPlugins.UseCompatibleStateImageBehavior = false;
            this.lvPlugins.View = System.Windows.Forms.View.Details;
            this.lvPlugins.SelectedIndexChanged += new System.EventHandler(this.LvPlugins_SelectedIndexChanged);
            // 
            // cmhNaam
            // 
            this.cmhNaam.Text = "%nm";
            // 
            // cmhBedrijf
            // 
            this.cmhBedrijf.Text = "%comp";
            // 
            // cmhVersie
            // 
            this.cmhVersie.Text = "%ver";
            // 
            // cmhFileName
            // 
            this.cmhFileName.Text = "%fnm";
            // 
            // pnlPluginExc
            // 
            this.pnlPluginExc.BackColor = System.Drawing.SystemColors.Control;
            this.pnlPluginExc.Controls.Add(this.lblPluginException);
            this.pnlPluginExc.Controls.Add(this.pcbErrorIcon);
            this.pnlPluginExc.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPluginExc.Location = new System.Drawing.Point(0, 274);
            this.pnlPluginExc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlPluginExc.Name = "pnlPluginExc";
            this.pnlPluginExc.Size = new System.Drawing.Size(565, 73);
            this.pnlPluginExc.TabIndex = 1;
            this.pnlPluginExc.Visible = false;
            // 
            // lblPluginException
            // 
            this.lblPluginException.Location = new System.Drawing.Point(51, 7);
            this.lblPluginException.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPluginException.Name = "lblPluginException";
            this.lblPluginException.Size = new System.Drawing.Size(348, 62);
            this.lblPluginException.TabIndex = 1;
            this.lblPluginException.Text = "%ex";
            // 
            // pcbErrorIcon
            // 
            this.pcbErrorIcon.Location = new System.Drawing.Point(7, 7);
            this.pcbErrorIcon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pcbErrorIcon.Name = "pcbErrorIcon";
            this.pcbErrorIcon.Size = new System.Drawing.Size(37, 37);
            this.pcbErrorIcon.TabIndex = 0;
            this.pcbErrorIcon.TabStop = false;
            // 
            // pnlAdvanced
            // 
            this.pnlAdvanced.Controls.Add(this.rdbLoginScreen);
            this.pnlAdvanced.Controls.Add(this.rdbMainScreen);
            this.pnlAdvanced.Controls.Add(this.rdbStartscreen);
            this.pnlAdvanced.Controls.Add(this.lblStartUp);
            this.pnlAdvanced.Controls.Add(this.lblPreview);
            this.pnlAdvanced.Controls.Add(this.chkSnanv);
            this.pnlAdvanced.Controls.Add(this.lblInfo);
            this.pnlAdvanced.Controls.Add(this.txtDateFormat);
            this.pnlAdvanced.Controls.Add(this.lblDFmt);
            this.pnlAdvanced.Controls.Add(this.chkResAlwaysAllowEditQuery);
            this.pnlAdvanced.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAdvanced.Location = new System.Drawing.Point(130, 0);
            this.pnlAdvanced.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlAdvanced.Name = "pnlAdvanced";
            this.pnlAdvanced.Size = new System.Drawing.Size(435, 303);
            this.pnlAdvanced.TabIndex = 12;
            // 
            // rdbLoginScreen
            // 
            this.rdbLoginScreen.AutoSize = true;
            this.rdbLoginScreen.Location = new System.Drawing.Point(113, 209);
            this.rdbLoginScreen.Name = "rdbLoginScreen";
            this.rdbLoginScreen.Size = new System.Drawing.Size(132, 19);
            this.rdbLoginScreen.TabIndex = 20;
            this.rdbLoginScreen.Text = "(enum) LoginScreen";
            this.rdbLoginScreen.UseVisualStyleBackColor = true;
            // 
            // rdbMainScreen
            // 
            this.rdbMainScreen.AutoSize = true;
            this.rdbMainScreen.Location = new System.Drawing.Point(113, 184);
            this.rdbMainScreen.Name = "rdbMainScreen";
            this.rdbMainScreen.Size = new System.Drawing.Size(129, 19);
            this.rdbMainScreen.TabIndex = 19;
            this.rdbMainScreen.Text = "(enum) MainScreen";
            this.rdbMainScreen.UseVisualStyleBackColor = true;
            // 
            // rdbStartscreen
            // 
            this.rdbStartscreen.AutoSize = true;
            this.rdbStartscreen.Checked = true;
            this.rdbStartscreen.Location = new System.Drawing.Point(113, 159);
            this.rdbStartscreen.Name = "rdbStartscreen";
            this.rdbStartscreen.Size = new System.Drawing.Size(126, 19);
            this.rdbStartscreen.TabIndex = 18;
            this.rdbStartscreen.TabStop = true;
            this.rdbStartscreen.Text = "(enum) StartScreen";
            this.rdbStartscreen.UseVisualStyleBackColor = true;
            // 
            // lblStartUp
            // 
            this.lblStartUp.AutoSize = true;
            this.lExSettings.SetLanguageValue(this.lblStartUp, "startup");
            this.lblStartUp.Location = new System.Drawing.Point(21, 161);
            this.lblStartUp.Name = "lblStartUp";
            this.lblStartUp.Size = new System.Drawing.Size(54, 15);
            this.lblStartUp.TabIndex = 17;
            this.lblStartUp.Text = "%startup";
            // 
            // lblPreview
            // 
            this.lblPreview.AutoSize = true;
            this.lblPreview.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblPreview.Location = new System.Drawing.Point(21, 129);
            this.lblPreview.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(0, 15);
            this.lblPreview.TabIndex = 16;
            // 
            // chkSnanv
            // 
            this.chkSnanv.AutoSize = true;
            this.chkSnanv.Location = new System.Drawing.Point(21, 40);
            this.chkSnanv.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSnanv.Name = "chkSnanv";
            this.chkSnanv.Size = new System.Drawing.Size(67, 19);
            this.chkSnanv.TabIndex = 15;
            this.chkSnanv.Text = "%snanv";
            this.chkSnanv.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblInfo.ForeColor = System.Drawing.Color.Blue;
            this.lblInfo.Location = new System.Drawing.Point(383, 74);
            this.lblInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(14, 13);
            this.lblInfo.TabIndex = 14;
            this.lblInfo.Text = "?";
            // 
            // txtDateFormat
            // 
            this.txtDateFormat.Location = new System.Drawing.Point(21, 97);
            this.txtDateFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDateFormat.Name = "txtDateFormat";
            this.txtDateFormat.Size = new System.Drawing.Size(382, 23);
            this.txtDateFormat.TabIndex = 12;
            // 
            // lblDFmt
            // 
            this.lblDFmt.AutoSize = true;
            this.lblDFmt.Location = new System.Drawing.Point(19, 74);
            this.lblDFmt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDFmt.Name = "lblDFmt";
            this.lblDFmt.Size = new System.Drawing.Size(51, 15);
            this.lblDFmt.TabIndex = 13;
            this.lblDFmt.Text = "%dtfrmt";
            // 
            // chkResAlwaysAllowEditQuery
            // 
            this.chkResAlwaysAllowEditQuery.AutoSize = true;
            this.chkResAlwaysAllowEditQuery.Location = new System.Drawing.Point(21, 14);
            this.chkResAlwaysAllowEditQuery.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkResAlwaysAllowEditQuery.Name = "chkResAlwaysAllowEditQuery";
            this.chkResAlwaysAllowEditQuery.Size = new System.Drawing.Size(66, 19);
            this.chkResAlwaysAllowEditQuery.TabIndex = 11;
            this.chkResAlwaysAllowEditQuery.Text = "%aaesq";
            this.chkResAlwaysAllowEditQuery.UseVisualStyleBackColor = true;
            // 
            // FrmSettings
            // 
            this.AcceptButton = this.sBOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.sBAnnuleren;
            this.ClientSize = new System.Drawing.Size(565, 347);
            this.Controls.Add(this.pnlAdvanced);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.settingsMenuBar);
            this.Controls.Add(this.pnlGeneral);
            this.Controls.Add(this.pnlMSSql);
            this.Controls.Add(this.pnlPlugins);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "%set";
            this.pnlButtons.ResumeLayout(false);
            this.pnlGeneral.ResumeLayout(false);
            this.pnlGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbFlag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pBLng)).EndInit();
            this.pnlMSSql.ResumeLayout(false);
            this.pnlMSSql.PerformLayout();
            this.pnlPlugins.ResumeLayout(false);
            this.pnlPluginExc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcbErrorIcon)).EndInit();
            this.pnlAdvanced.ResumeLayout(false);
            this.pnlAdvanced.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
