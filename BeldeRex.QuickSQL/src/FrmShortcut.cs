/*
 * A modal dialog that collects connection settings and an icon choice for a shortcut to the
 * application file. The constructor fills the fields from the given CommandLineConnectInfo and the
 * application file, starts loading server types asynchronously and fills the icon list. The
 * selected server type decides which fields are enabled, using its server profile attribute. OK
 * checks the source and replaces CommandLineConnectInfo with one built from the fields. After the
 * dialog closes, callers read ArgsLine, IconIndex and IconFileName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeldeRex;
using BeldeRex.Controls;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.ServerProfiles;
using BeldeRex.QuickSQL.Shared.ServerProfiles;
using BeldeRex.Windows.Imaging;
using Microsoft.Data.SqlClient;

namespace BeldeRex.QuickSQL
{
    internal class FrmShortcut : Form
    {
        private readonly Languages languages;
        /// <summary>
        /// Read only when the server type changes, where AlwaysUseWindowsAuthentication disables
        /// the credential fields for SQL Server.
        /// </summary>
        private readonly QuickSQLSettings settings;

        private IContainer components;
        private PictureBox pictureBox1;
        private Panel panel1;
        private Label lblFile;
        private Panel pnlServer;
        private TextBox txtSource;
        private StyleButton sBDatabase;
        private ComboBox cBServerType;
        private Label lblServerType;
        private Label lblSrv;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Label lblUser;
        private Label lblWachtwoord;
        private LineControl lnc1;
        private Label lblTarget;
        private TextBox txtTarget;
        private Label lblIcon;
        private TextBox txtIcon;
        private Button btnBrowseIcon;
        private BeldeRex.Controls.ListView lvIcons;
        private Panel panel2;
        private StyleButton sBOK;
        private StyleButton sBCancel;
        private LanguageExtender languageExtender1;
        private TextBox txtDatabase;
        private Label lblDatabase;

        #region ConnectInfo

        public FileInfo ApplicationFile { get; private set; }
        public FileInfo ShortcutFile { get; private set; }
        /// <summary>
        /// Holds the constructor argument until OK passes its source check, then a new instance
        /// built from the text boxes; after Cancel it still holds the values passed in.
        /// </summary>
        internal CommandLineConnectInfo CommandLineConnectInfo { get; private set; }
        /// <summary>
        /// lvIcons has MultiSelect off, so the first selected item is the only one; -1 means no
        /// selection.
        /// </summary>
        public int IconIndex
        {
            get
            {
                return lvIcons.SelectedItems.Count > 0 ? lvIcons.SelectedItems[0].Index : -1;
            }
        }
        /// <summary>
        /// This may differ from the file the user picked, because LoadIconListview writes back the
        /// name InternalTools returns by ref.
        /// </summary>
        public string IconFileName
        {
            get
            {
                return txtIcon.Text;
            }
        }
        /// <summary>
        /// For arguments x and My Db the result is x "My Db". It reads CommandLineConnectInfo, so
        /// after OK it reflects the dialog fields.
        /// </summary>
        public string ArgsLine
        {
            get
            {
                // A value holding a space is quoted, so it stays one argument when parsed again.
                return string.Join(" ", CommandLineConnectInfo.GetArguments().Select(a => a.Contains(' ') ? $"\"{a}\"" : a));
            }
        }

        #endregion


        internal FrmShortcut(Languages languages, 
            QuickSQLSettings settings, 
            PluginZipLoader pluginZipLoader, 
            FileInfo applicationFile, 
            FileInfo shortcutFile,
            bool topMost,
            CommandLineConnectInfo connectInfo)
        {
            TopMost = topMost;
            this.settings = settings;
            // InitializeComponent must run before any control is touched below; the language
            // object is stored only later, so nothing before SetLanguage may read this.languages.
            InitializeComponent();

            languages.AddLanguagesObject(languageExtender1);

            // Runs asynchronously, so the server type may be selected, and
            // cBServerType_SelectedIndexChanged may fire, after the constructor has finished
            // filling the text boxes.
            InternalTools.ReadConnectionPluginsAsync(pluginZipLoader, cBServerType, connectInfo.ServerType);
            ApplicationFile = applicationFile;
            ShortcutFile = shortcutFile;
            CommandLineConnectInfo = connectInfo;
            // ApplicationFile is assigned just above; the getter reads it, so this line depends on
            // that order.
            pictureBox1.Image = ShortcutIconImage;
            txtTarget.Text = applicationFile.FullName;
            txtIcon.Text = applicationFile.FullName;
            // A shortcut file named Sales.lnk shows Sales.
            lblFile.Text = Path.GetFileNameWithoutExtension(shortcutFile.Name);
            // txtDatabase is only filled if it is already enabled; a file-based server type clears
            // and disables it in cBServerType_SelectedIndexChanged.
            if(txtDatabase.Enabled)
            {
                // Controls start enabled, so this is skipped only if the server type handler has
                // already run for a file-based type.
                txtDatabase.Text = connectInfo.Database;
            }
            // Both txtTarget and txtIcon were just set to the application file, so the list first
            // shows that file's icons.
            LoadIconListview();
            this.languages = languages;
            SetLanguage();
            // Source, user and password are set after the icon list loads; a later server type
            // change clears user and password when the type uses neither.
            txtSource.Text = connectInfo.Source;
            txtUser.Text = connectInfo.UserName;
            txtPassword.Text = connectInfo.UserPassword;
            this.languages.AddLanguagesObject(sBCancel, sBOK);
        }

        private void SetLanguage()
        {
            // For Sales.lnk the title is Sales, a dash, then the text for the shct entry.
            Text = string.Join(" - ", new string[] { Path.GetFileNameWithoutExtension(ShortcutFile.Name), languages["shct"] });
        }

        /// <summary>
        /// Builds a new 32x32 bitmap on every read: the first large icon of the application file
        /// with the shortcut overlay drawn at y = 19, so the overlay covers the bottom 13 rows.
        /// </summary>
        public Image ShortcutIconImage
        {
            get
            {
                var bmp = new Bitmap(32, 32);
                using var graphics = Graphics.FromImage(bmp);

                // First() throws if the file yields no large icon, so this getter needs an
                // application file with at least one icon.
                graphics.DrawIcon(IconTools.GetIconsFromFile(ApplicationFile, IconSize.Large).First(), 0, 0);
                graphics.DrawImageUnscaled(Properties.Resources.shortcuticon, 0, 19);
                return bmp;
            }
        }

        /// <summary>
        /// Cancelling the dialog changes nothing; a chosen file reloads the list, and a failed load
        /// disables OK.
        /// </summary>
        private void btnBrowseIcon_Click(object sender, EventArgs e)
        {
            var opendialog = new OpenFileDialog();
            opendialog.Filter = languages["icnfls"] + @"|*.exe;*.ico;*.dll;*.icl";
            if (opendialog.ShowDialog() == DialogResult.OK)
            {
                txtIcon.Text = opendialog.FileName;
                LoadIconListview();
            }
        }

        /// <summary>
        /// If the icon list cannot be loaded, OK is disabled; InternalTools may replace the icon
        /// file name, so the text box is written back from the ref value.
        /// </summary>
        private void LoadIconListview(int select = 0)
        {
            var iconTarget = txtIcon.Text;
            if (!InternalTools.LoadIconListview(lvIcons, txtTarget.Text, ref iconTarget, select))
                sBOK.Enabled = false;
            txtIcon.Text = iconTarget;
        }

        /// <summary>
        /// Maps the combo selection to the connection class whose server profile attribute drives
        /// which fields are enabled. Built-in "SQL Server" is a plain string item, so it is matched
        /// by text, not by type.
        /// </summary>
        private Type SelectedServerType
        {
            get
            {
                var item = cBServerType.SelectedItem;
                if (item is DatabaseConnectPlugin plugin)
                {
                    Assembly assembly = plugin.ZipPluginInfo.PluginAssembly;
                    if (assembly.GetCustomAttribute<ServerPluginAttribute>() != null)
                        return assembly.GetCustomAttribute<ServerPluginAttribute>().ConnectionClassType;
                }
                else if (item is string itemText)
                {
                    if (itemText == "SQL Server")
                        return typeof(DCSqlServer);
                }
                // Fallback when a plugin assembly carries no ServerPluginAttribute or the string
                // is not "SQL Server": returns the item's own runtime type. This throws if nothing
                // is selected.
                return cBServerType.SelectedItem.GetType();
            }
        }

        private void sBDatabase_Click(object sender, EventArgs e)
        {
            // The button is visible only for profiles with a database file filter, so the
            // attribute here belongs to a file-based plugin type.
            var info = ServerProfile.GetServerProfileAttribute(SelectedServerType);
            using (var saveFileDialog1 = new SaveFileDialog())
            {
                // The filter text comes from the language entry with %t replaced by the profile's
                // file filter and %s by its name.
                saveFileDialog1.Filter = languages["dbfls", [new ReplaceRule("%t", info.DatabaseFileFilter), new ReplaceRule("%s", info.Name)]];
                // Prompting for overwrite is off so an existing database file can be chosen.
                saveFileDialog1.OverwritePrompt = false;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    txtSource.Text = saveFileDialog1.FileName;
                }
            }
        }

        private void cBServerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Decides, per server type, which of user, password, database and the file button can
            // be used.
            var serverType = SelectedServerType;
            if (serverType == typeof(DCSqlServer))
            {
                // When this setting is on, both credential fields are disabled for SQL Server, and
                // the block at the end clears them.
                var always = settings.AlwaysUseWindowsAuthentication;
                txtUser.Enabled = !always;
                sBDatabase.Visible = false;
                txtPassword.Enabled = !always;
                txtDatabase.Enabled = true;
            }
            else
            {
                var attribute = ServerProfile.GetServerProfileAttribute(serverType);

                // enabled is true when the profile has no database file filter. Such a type is
                // server-based, so the database field is editable and the file button hidden. A
                // type with a filter uses a file as its source, picked through sBDatabase, and its
                // database field is emptied.
                var enabled = string.IsNullOrWhiteSpace(attribute.DatabaseFileFilter);

                txtUser.Enabled = attribute.UseUsername;
                txtPassword.Enabled = attribute.UsePassword;
                // Changing Visible raises sBDatabase_VisibleChanged, which resizes txtSource to
                // make room for the button or take over its space.
                sBDatabase.Visible = !enabled;
                txtDatabase.Enabled = enabled;
                if (!enabled)
                    txtDatabase.Text = string.Empty;
            }
            // Credentials left over from another server type are cleared when neither field can be
            // edited.
            if (!txtUser.Enabled && !txtPassword.Enabled)
            {
                txtUser.Text = string.Empty;
                txtPassword.Text = string.Empty;
            }
        }

        /// <summary>
        /// The plugin id is the plugin zip file name, or "mssql" for built-in SQL Server; for any
        /// other item it stays empty.
        /// </summary>
        private void SBOK_Click(object sender, EventArgs e)
        {
            // The plugin id is taken before the source check, so an empty source returns without
            // changing CommandLineConnectInfo.
            var selectedServerType = cBServerType.SelectedItem;
            var plugin = string.Empty;
            if(selectedServerType is DatabaseConnectPlugin databasePlugin)
            {
                plugin = Path.GetFileName(databasePlugin.ZipPluginInfo.File.Name);
            }
            else if (selectedServerType is string selectedServerTypeString)
            {
                if(selectedServerTypeString == "SQL Server")
                {
                    plugin = "mssql";
                };
            }
            // An empty or whitespace source keeps the dialog open: DialogResult is set only after
            // this check.
            if (string.IsNullOrWhiteSpace(txtSource.Text))
            {
                MessageBox.Show(this, languages["shortcut_no_source_required"], ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtSource.Focus();
                return;
            }
            // For file-based types txtDatabase.Text is empty here, because the server type handler
            // cleared it.
            CommandLineConnectInfo = new CommandLineConnectInfo(plugin, txtSource.Text, txtUser.Text, txtPassword.Text, txtDatabase.Text);
            // Setting DialogResult on the button inside its own Click handler closes the modal
            // dialog with OK.
            sBOK.DialogResult = DialogResult.OK;
        }

        private void lvIcons_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK is enabled only while an icon is selected, so IconIndex is not -1 once the dialog
            // closes with OK.
            sBOK.Enabled = lvIcons.SelectedItems.Count != 0;
        }

        private void sBDatabase_VisibleChanged(object sender, EventArgs e)
        {
            // With the button visible, the source box ends 5 px left of it; when hidden, it
            // extends over the button's width. At 379, 99 and 33: 275 or 313.
            txtSource.Width = sBDatabase.Left - txtSource.Left + (sBDatabase.Visible ? -5 : (sBDatabase.Width));
        }

        /// <summary>
        /// Disposes the components container; child controls are disposed through base.Dispose and
        /// the form's control collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out every control and hooks up the event handlers. sBCancel carries
        /// DialogResult.Cancel and closes the dialog without a handler, while sBOK gets its result
        /// only inside SBOK_Click. sBDatabase starts hidden and txtSource starts 313 wide. The
        /// first switch to a file-based type shrinks txtSource to 275, which is 379 - 99 - 5.
        /// AcceptButton and CancelButton map Enter and Escape to these two buttons.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FrmShortcut));
            pictureBox1 = new PictureBox();
            panel1 = new Panel();
            lblFile = new Label();
            pnlServer = new Panel();
            txtDatabase = new TextBox();
            lblDatabase = new Label();
            txtSource = new TextBox();
            sBDatabase = new StyleButton();
            cBServerType = new ComboBox();
            lblServerType = new Label();
            lblSrv = new Label();
            txtUser = new TextBox();
            txtPassword = new TextBox();
            lblUser = new Label();
            lblWachtwoord = new Label();
            lnc1 = new LineControl();
            lblTarget = new Label();
            txtTarget = new TextBox();
            lblIcon = new Label();
            txtIcon = new TextBox();
            btnBrowseIcon = new Button();
            lvIcons = new BeldeRex.Controls.ListView();
            panel2 = new Panel();
            sBOK = new StyleButton();
            sBCancel = new StyleButton();
            languageExtender1 = new LanguageExtender();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panel1.SuspendLayout();
            pnlServer.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.Location = new Point(14, 14);
            pictureBox1.Margin = new Padding(4, 3, 4, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(37, 37);
            pictureBox1.TabIndex = 1;
            pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            panel1.BackColor = Color.White;
            panel1.Controls.Add(lblFile);
            panel1.Controls.Add(pictureBox1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Margin = new Padding(4, 3, 4, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(427, 66);
            panel1.TabIndex = 9;
            // 
            // lblFile
            // 
            lblFile.AutoSize = true;
            lblFile.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            lblFile.Location = new Point(58, 18);
            lblFile.Margin = new Padding(4, 0, 4, 0);
            lblFile.Name = "lblFile";
            lblFile.Size = new Size(48, 24);
            lblFile.TabIndex = 0;
            lblFile.Text = "%file";
            // 
            // pnlServer
            // 
            pnlServer.BackColor = Color.Transparent;
            pnlServer.Controls.Add(txtDatabase);
            pnlServer.Controls.Add(lblDatabase);
            pnlServer.Controls.Add(txtSource);
            pnlServer.Controls.Add(sBDatabase);
            pnlServer.Controls.Add(cBServerType);
            pnlServer.Controls.Add(lblServerType);
            pnlServer.Controls.Add(lblSrv);
            pnlServer.Controls.Add(txtUser);
            pnlServer.Controls.Add(txtPassword);
            pnlServer.Controls.Add(lblUser);
            pnlServer.Controls.Add(lblWachtwoord);
            pnlServer.Dock = DockStyle.Top;
            pnlServer.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            pnlServer.Location = new Point(0, 66);
            pnlServer.Margin = new Padding(4, 3, 4, 3);
            pnlServer.Name = "pnlServer";
            pnlServer.Size = new Size(427, 168);
            pnlServer.TabIndex = 0;
            // 
            // txtDatabase
            // 
            txtDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtDatabase.Location = new Point(99, 133);
            txtDatabase.Margin = new Padding(4, 3, 4, 3);
            txtDatabase.Name = "txtDatabase";
            txtDatabase.Size = new Size(313, 20);
            txtDatabase.TabIndex = 5;
            // 
            // lblDatabase
            // 
            languageExtender1.SetLanguageFormat(lblDatabase, "%value%colon");
            languageExtender1.SetLanguageValue(lblDatabase, "db");
            lblDatabase.Location = new Point(9, 136);
            lblDatabase.Margin = new Padding(4, 0, 4, 0);
            lblDatabase.Name = "lblDatabase";
            lblDatabase.Size = new Size(83, 15);
            lblDatabase.TabIndex = 6;
            lblDatabase.Text = "%db";
            lblDatabase.TextAlign = ContentAlignment.TopRight;
            // 
            // txtSource
            // 
            txtSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtSource.Location = new Point(99, 38);
            txtSource.Margin = new Padding(4, 3, 4, 3);
            txtSource.Name = "txtSource";
            txtSource.Size = new Size(313, 20);
            txtSource.TabIndex = 1;
            // 
            // sBDatabase
            // 
            sBDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            sBDatabase.Image = (Image)resources.GetObject("sBDatabase.Image");
            sBDatabase.Location = new Point(379, 36);
            sBDatabase.Margin = new Padding(4, 3, 4, 3);
            sBDatabase.Name = "sBDatabase";
            sBDatabase.Size = new Size(33, 27);
            sBDatabase.TabIndex = 2;
            sBDatabase.Visible = false;
            sBDatabase.Click += new EventHandler(sBDatabase_Click);
            sBDatabase.VisibleChanged += new EventHandler(sBDatabase_VisibleChanged);
            // 
            // cBServerType
            // 
            cBServerType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cBServerType.DropDownStyle = ComboBoxStyle.DropDownList;
            cBServerType.FormattingEnabled = true;
            cBServerType.Items.AddRange(new object[] { "SQL Server" });
            cBServerType.Location = new Point(99, 7);
            cBServerType.Margin = new Padding(4, 3, 4, 3);
            cBServerType.Name = "cBServerType";
            cBServerType.Size = new Size(313, 21);
            cBServerType.TabIndex = 0;
            cBServerType.SelectedIndexChanged += new EventHandler(cBServerType_SelectedIndexChanged);
            // 
            // lblServerType
            // 
            lblServerType.AutoSize = true;
            lblServerType.Location = new Point(24, 10);
            lblServerType.Margin = new Padding(4, 0, 4, 0);
            lblServerType.Name = "lblServerType";
            lblServerType.Size = new Size(67, 13);
            lblServerType.TabIndex = 10;
            lblServerType.Text = "DataSource:";
            // 
            // lblSrv
            // 
            languageExtender1.SetLanguageFormat(lblSrv, "%value%colon");
            languageExtender1.SetLanguageValue(lblSrv, "src");
            lblSrv.Location = new Point(13, 40);
            lblSrv.Margin = new Padding(4, 0, 4, 0);
            lblSrv.Name = "lblSrv";
            lblSrv.Size = new Size(79, 15);
            lblSrv.TabIndex = 9;
            lblSrv.Text = "%src";
            lblSrv.TextAlign = ContentAlignment.TopRight;
            // 
            // txtUser
            // 
            txtUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtUser.Location = new Point(99, 69);
            txtUser.Margin = new Padding(4, 3, 4, 3);
            txtUser.Name = "txtUser";
            txtUser.Size = new Size(313, 20);
            txtUser.TabIndex = 3;
            // 
            // txtPassword
            // 
            txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtPassword.Location = new Point(99, 102);
            txtPassword.Margin = new Padding(4, 3, 4, 3);
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new Size(313, 20);
            txtPassword.TabIndex = 4;
            txtPassword.UseSystemPasswordChar = true;
            // 
            // lblUser
            // 
            languageExtender1.SetLanguageFormat(lblUser, "%value%colon");
            languageExtender1.SetLanguageValue(lblUser, "usr");
            lblUser.Location = new Point(13, 73);
            lblUser.Margin = new Padding(4, 0, 4, 0);
            lblUser.Name = "lblUser";
            lblUser.Size = new Size(79, 15);
            lblUser.TabIndex = 8;
            lblUser.Text = "%usr";
            lblUser.TextAlign = ContentAlignment.TopRight;
            // 
            // lblWachtwoord
            // 
            languageExtender1.SetLanguageFormat(lblWachtwoord, "%value%colon");
            languageExtender1.SetLanguageValue(lblWachtwoord, "pass");
            lblWachtwoord.Location = new Point(9, 105);
            lblWachtwoord.Margin = new Padding(4, 0, 4, 0);
            lblWachtwoord.Name = "lblWachtwoord";
            lblWachtwoord.Size = new Size(83, 15);
            lblWachtwoord.TabIndex = 7;
            lblWachtwoord.Text = "%pass";
            lblWachtwoord.TextAlign = ContentAlignment.TopRight;
            // 
            // lnc1
            // 
            lnc1.Dock = DockStyle.Top;
            lnc1.Location = new Point(0, 234);
            lnc1.Margin = new Padding(4, 3, 4, 3);
            lnc1.Name = "lnc1";
            lnc1.Size = new Size(427, 13);
            lnc1.TabIndex = 8;
            // 
            // lblTarget
            // 
            lblTarget.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            languageExtender1.SetLanguageValue(lblTarget, "trgt");
            lblTarget.Location = new Point(9, 256);
            lblTarget.Margin = new Padding(4, 0, 4, 0);
            lblTarget.Name = "lblTarget";
            lblTarget.Size = new Size(83, 20);
            lblTarget.TabIndex = 7;
            lblTarget.Text = "%trgt";
            lblTarget.TextAlign = ContentAlignment.TopRight;
            // 
            // txtTarget
            // 
            txtTarget.Location = new Point(99, 253);
            txtTarget.Margin = new Padding(4, 3, 4, 3);
            txtTarget.Name = "txtTarget";
            txtTarget.ReadOnly = true;
            txtTarget.Size = new Size(313, 23);
            txtTarget.TabIndex = 1;
            // 
            // lblIcon
            // 
            languageExtender1.SetLanguageValue(lblIcon, "icn");
            lblIcon.Location = new Point(13, 286);
            lblIcon.Margin = new Padding(4, 0, 4, 0);
            lblIcon.Name = "lblIcon";
            lblIcon.Size = new Size(79, 20);
            lblIcon.TabIndex = 6;
            lblIcon.Text = "%icn";
            lblIcon.TextAlign = ContentAlignment.TopRight;
            // 
            // txtIcon
            // 
            txtIcon.Location = new Point(99, 283);
            txtIcon.Margin = new Padding(4, 3, 4, 3);
            txtIcon.Name = "txtIcon";
            txtIcon.ReadOnly = true;
            txtIcon.Size = new Size(274, 23);
            txtIcon.TabIndex = 2;
            // 
            // btnBrowseIcon
            // 
            btnBrowseIcon.Location = new Point(381, 282);
            btnBrowseIcon.Margin = new Padding(4, 3, 4, 3);
            btnBrowseIcon.Name = "btnBrowseIcon";
            btnBrowseIcon.Size = new Size(33, 25);
            btnBrowseIcon.TabIndex = 3;
            btnBrowseIcon.Text = "...";
            btnBrowseIcon.UseVisualStyleBackColor = true;
            btnBrowseIcon.Click += new EventHandler(btnBrowseIcon_Click);
            // 
            // lvIcons
            // 
            lvIcons.HeaderStyle = ColumnHeaderStyle.None;
            lvIcons.Location = new Point(99, 313);
            lvIcons.Margin = new Padding(4, 3, 4, 3);
            lvIcons.MultiSelect = false;
            lvIcons.Name = "lvIcons";
            lvIcons.Size = new Size(313, 88);
            lvIcons.TabIndex = 4;
            lvIcons.UseCompatibleStateImageBehavior = false;
            lvIcons.View = View.SmallIcon;
            lvIcons.SelectedIndexChanged += new EventHandler(lvIcons_SelectedIndexChanged);
            // 
            // panel2
            // 
            panel2.BackColor = Color.FromArgb(128, 0, 0, 0);
            panel2.Controls.Add(sBOK);
            panel2.Controls.Add(sBCancel);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(0, 408);
            panel2.Margin = new Padding(4, 3, 4, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(427, 43);
            panel2.TabIndex = 5;
            // 
            // sBOK
            // 
            sBOK.LanguageValue = "ok";
            sBOK.Location = new Point(231, 8);
            sBOK.Margin = new Padding(4, 3, 4, 3);
            sBOK.Name = "sBOK";
            sBOK.Size = new Size(88, 27);
            sBOK.TabIndex = 0;
            sBOK.Text = "%ok";
            sBOK.Click += new EventHandler(SBOK_Click);
            // 
            // sBCancel
            // 
            sBCancel.DialogResult = DialogResult.Cancel;
            sBCancel.LanguageValue = "cncl";
            sBCancel.Location = new Point(326, 8);
            sBCancel.Margin = new Padding(4, 3, 4, 3);
            sBCancel.Name = "sBCancel";
            sBCancel.Size = new Size(88, 27);
            sBCancel.TabIndex = 1;
            sBCancel.Text = "%cncl";
            // 
            // FrmShortcut
            // 
            AcceptButton = sBOK;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = sBCancel;
            ClientSize = new Size(427, 451);
            Controls.Add(panel2);
            Controls.Add(lvIcons);
            Controls.Add(btnBrowseIcon);
            Controls.Add(txtIcon);
            Controls.Add(lblIcon);
            Controls.Add(txtTarget);
            Controls.Add(lblTarget);
            Controls.Add(lnc1);
            Controls.Add(pnlServer);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmShortcut";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "FrmShortcut";
            ((ISupportInitialize)pictureBox1).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            pnlServer.ResumeLayout(false);
            pnlServer.PerformLayout();
            panel2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
