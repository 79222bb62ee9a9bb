namespace BeldeRex.QuickSQL.SQLServerBackup
{
    partial class FrmDatabaseExport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDatabaseExport));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.lblDBBackup = new System.Windows.Forms.Label();
            this.sBBrowse = new BeldeRex.Controls.StyleButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tPBackup = new System.Windows.Forms.TabPage();
            this.btnBackup = new System.Windows.Forms.Button();
            this.txtFilename = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.lblFolder = new System.Windows.Forms.Label();
            this.cmbDatabases = new System.Windows.Forms.ComboBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.tPResote = new System.Windows.Forms.TabPage();
            this.btnRestore = new System.Windows.Forms.Button();
            this.lblDBRestore = new System.Windows.Forms.Label();
            this.cmbDBRestore = new System.Windows.Forms.ComboBox();
            this.txtBackupFile = new System.Windows.Forms.TextBox();
            this.lblOpen = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.lblActiveServer = new System.Windows.Forms.Label();
            this.sBOpenFile = new BeldeRex.Controls.StyleButton();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tPBackup.SuspendLayout();
            this.tPResote.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.lblSubtitle);
            this.panel1.Controls.Add(this.lblDBBackup);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(784, 78);
            this.panel1.TabIndex = 0;
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.AutoSize = true;
            this.lblSubtitle.ForeColor = System.Drawing.Color.White;
            this.lblSubtitle.Location = new System.Drawing.Point(57, 44);
            this.lblSubtitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(56, 15);
            this.lblSubtitle.TabIndex = 1;
            this.lblSubtitle.Text = "%subtitle";
            // 
            // lblDBBackup
            // 
            this.lblDBBackup.AutoSize = true;
            this.lblDBBackup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDBBackup.ForeColor = System.Drawing.Color.White;
            this.lblDBBackup.Location = new System.Drawing.Point(14, 16);
            this.lblDBBackup.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDBBackup.Name = "lblDBBackup";
            this.lblDBBackup.Size = new System.Drawing.Size(72, 13);
            this.lblDBBackup.TabIndex = 1;
            this.lblDBBackup.Text = "%dbbackup";
            // 
            // sBBrowse
            // 
            this.sBBrowse.Image = ((System.Drawing.Image)(resources.GetObject("sBBrowse.Image")));
            this.sBBrowse.Location = new System.Drawing.Point(699, 93);
            this.sBBrowse.Name = "sBBrowse";
            this.sBBrowse.Size = new System.Drawing.Size(37, 29);
            this.sBBrowse.TabIndex = 2;
            this.sBBrowse.Click += new System.EventHandler(this.sBBrowse_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tPBackup);
            this.tabControl1.Controls.Add(this.tPResote);
            this.tabControl1.Location = new System.Drawing.Point(18, 143);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(752, 287);
            this.tabControl1.TabIndex = 1;
            // 
            // tPBackup
            // 
            this.tPBackup.Controls.Add(this.btnBackup);
            this.tPBackup.Controls.Add(this.txtFilename);
            this.tPBackup.Controls.Add(this.sBBrowse);
            this.tPBackup.Controls.Add(this.label1);
            this.tPBackup.Controls.Add(this.txtFolder);
            this.tPBackup.Controls.Add(this.lblFolder);
            this.tPBackup.Controls.Add(this.cmbDatabases);
            this.tPBackup.Controls.Add(this.lblDatabase);
            this.tPBackup.Location = new System.Drawing.Point(4, 24);
            this.tPBackup.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tPBackup.Name = "tPBackup";
            this.tPBackup.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tPBackup.Size = new System.Drawing.Size(744, 259);
            this.tPBackup.TabIndex = 0;
            this.tPBackup.Text = "%backup";
            this.tPBackup.UseVisualStyleBackColor = true;
            // 
            // btnBackup
            // 
            this.btnBackup.Image = ((System.Drawing.Image)(resources.GetObject("btnBackup.Image")));
            this.btnBackup.Location = new System.Drawing.Point(637, 224);
            this.btnBackup.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(99, 27);
            this.btnBackup.TabIndex = 7;
            this.btnBackup.Text = "%backup";
            this.btnBackup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnBackup.UseVisualStyleBackColor = true;
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // txtFilename
            // 
            this.txtFilename.Location = new System.Drawing.Point(124, 153);
            this.txtFilename.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.Size = new System.Drawing.Size(612, 23);
            this.txtFilename.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 157);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "%filename";
            // 
            // txtFolder
            // 
            this.txtFolder.Location = new System.Drawing.Point(124, 95);
            this.txtFolder.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.ReadOnly = true;
            this.txtFolder.Size = new System.Drawing.Size(568, 23);
            this.txtFolder.TabIndex = 3;
            // 
            // lblFolder
            // 
            this.lblFolder.AutoSize = true;
            this.lblFolder.Location = new System.Drawing.Point(22, 93);
            this.lblFolder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(55, 15);
            this.lblFolder.TabIndex = 2;
            this.lblFolder.Text = "%browse";
            // 
            // cmbDatabases
            // 
            this.cmbDatabases.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDatabases.FormattingEnabled = true;
            this.cmbDatabases.Location = new System.Drawing.Point(124, 37);
            this.cmbDatabases.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbDatabases.Name = "cmbDatabases";
            this.cmbDatabases.Size = new System.Drawing.Size(612, 23);
            this.cmbDatabases.TabIndex = 1;
            this.cmbDatabases.SelectedIndexChanged += new System.EventHandler(this.cmbDatabases_SelectedIndexChanged);
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(22, 40);
            this.lblDatabase.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(31, 15);
            this.lblDatabase.TabIndex = 0;
            this.lblDatabase.Text = "%db";
            // 
            // tPResote
            // 
            this.tPResote.Controls.Add(this.sBOpenFile);
            this.tPResote.Controls.Add(this.btnRestore);
            this.tPResote.Controls.Add(this.lblDBRestore);
            this.tPResote.Controls.Add(this.cmbDBRestore);
            this.tPResote.Controls.Add(this.txtBackupFile);
            this.tPResote.Controls.Add(this.lblOpen);
            this.tPResote.Location = new System.Drawing.Point(4, 24);
            this.tPResote.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tPResote.Name = "tPResote";
            this.tPResote.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tPResote.Size = new System.Drawing.Size(744, 259);
            this.tPResote.TabIndex = 1;
            this.tPResote.Text = "%restore";
            this.tPResote.UseVisualStyleBackColor = true;
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(637, 224);
            this.btnRestore.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(99, 27);
            this.btnRestore.TabIndex = 9;
            this.btnRestore.Text = "%restore";
            this.btnRestore.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // lblDBRestore
            // 
            this.lblDBRestore.AutoSize = true;
            this.lblDBRestore.Location = new System.Drawing.Point(18, 88);
            this.lblDBRestore.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDBRestore.Name = "lblDBRestore";
            this.lblDBRestore.Size = new System.Drawing.Size(31, 15);
            this.lblDBRestore.TabIndex = 8;
            this.lblDBRestore.Text = "%db";
            // 
            // cmbDBRestore
            // 
            this.cmbDBRestore.FormattingEnabled = true;
            this.cmbDBRestore.Location = new System.Drawing.Point(124, 84);
            this.cmbDBRestore.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbDBRestore.Name = "cmbDBRestore";
            this.cmbDBRestore.Size = new System.Drawing.Size(612, 23);
            this.cmbDBRestore.TabIndex = 7;
            // 
            // txtBackupFile
            // 
            this.txtBackupFile.Location = new System.Drawing.Point(124, 37);
            this.txtBackupFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBackupFile.Name = "txtBackupFile";
            this.txtBackupFile.ReadOnly = true;
            this.txtBackupFile.Size = new System.Drawing.Size(568, 23);
            this.txtBackupFile.TabIndex = 5;
            // 
            // lblOpen
            // 
            this.lblOpen.AutoSize = true;
            this.lblOpen.Location = new System.Drawing.Point(18, 40);
            this.lblOpen.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOpen.Name = "lblOpen";
            this.lblOpen.Size = new System.Drawing.Size(44, 15);
            this.lblOpen.TabIndex = 0;
            this.lblOpen.Text = "%open";
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblServer.Location = new System.Drawing.Point(26, 103);
            this.lblServer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(51, 13);
            this.lblServer.TabIndex = 2;
            this.lblServer.Text = "%server";
            // 
            // lblActiveServer
            // 
            this.lblActiveServer.AutoSize = true;
            this.lblActiveServer.Location = new System.Drawing.Point(92, 103);
            this.lblActiveServer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblActiveServer.Name = "lblActiveServer";
            this.lblActiveServer.Size = new System.Drawing.Size(78, 15);
            this.lblActiveServer.TabIndex = 3;
            this.lblActiveServer.Text = "%%server%%";
            // 
            // sBOpenFile
            // 
            this.sBOpenFile.Image = ((System.Drawing.Image)(resources.GetObject("sBOpenFile.Image")));
            this.sBOpenFile.Location = new System.Drawing.Point(699, 36);
            this.sBOpenFile.Name = "sBOpenFile";
            this.sBOpenFile.Size = new System.Drawing.Size(37, 29);
            this.sBOpenFile.TabIndex = 10;
            this.sBOpenFile.Click += new System.EventHandler(this.sBOpenFile_Click);
            // 
            // FrmDatabaseExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 442);
            this.Controls.Add(this.lblActiveServer);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.Name = "FrmDatabaseExport";
            this.Text = "FrmDatabaseExport";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tPBackup.ResumeLayout(false);
            this.tPBackup.PerformLayout();
            this.tPResote.ResumeLayout(false);
            this.tPResote.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblDBBackup;
        private System.Windows.Forms.Label lblSubtitle;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tPBackup;
        private System.Windows.Forms.TabPage tPResote;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.Label lblActiveServer;
        private System.Windows.Forms.ComboBox cmbDatabases;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.Label lblFolder;
        private System.Windows.Forms.TextBox txtFilename;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.TextBox txtBackupFile;
        private System.Windows.Forms.Label lblOpen;
        private System.Windows.Forms.Label lblDBRestore;
        private System.Windows.Forms.ComboBox cmbDBRestore;
        private System.Windows.Forms.Button btnRestore;
        private BeldeRex.Controls.StyleButton sBBrowse;
        private BeldeRex.Controls.StyleButton sBOpenFile;
    }
}
