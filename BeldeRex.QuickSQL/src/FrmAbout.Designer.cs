namespace BeldeRex.QuickSQL;

sealed partial class FrmAbout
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
        lblFWVersion = new System.Windows.Forms.Label();
        lblVer = new System.Windows.Forms.Label();
        lblApp = new System.Windows.Forms.Label();
        sBClose = new BeldeRex.Controls.StyleButton();
        imageBanner1 = new BeldeRex.Controls.ImageBanner();
        lblUse = new System.Windows.Forms.Label();
        lblwinver = new System.Windows.Forms.Label();
        lblCopyright = new System.Windows.Forms.Label();
        listViewPlugins = new BeldeRex.Controls.ListView();
        cmhName = new System.Windows.Forms.ColumnHeader();
        cmhCompany = new System.Windows.Forms.ColumnHeader();
        cmhVersion = new System.Windows.Forms.ColumnHeader();
        cmhCopyright = new System.Windows.Forms.ColumnHeader();
        lblPlugins = new System.Windows.Forms.Label();
        label1 = new System.Windows.Forms.Label();
        linkBeldeRexWebsite = new System.Windows.Forms.LinkLabel();
        pcbPlugins = new System.Windows.Forms.PictureBox();
        pictureBox3 = new System.Windows.Forms.PictureBox();
        pictureBox2 = new System.Windows.Forms.PictureBox();
        lblCb = new System.Windows.Forms.Label();
        languageExtender1 = new BeldeRex.Controls.LanguageExtender();
        ((System.ComponentModel.ISupportInitialize)pcbPlugins).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox3).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
        SuspendLayout();
        // 
        // lblFWVersion
        // 
        lblFWVersion.AutoSize = true;
        lblFWVersion.Location = new System.Drawing.Point(101, 149);
        lblFWVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        lblFWVersion.Name = "lblFWVersion";
        lblFWVersion.Size = new System.Drawing.Size(68, 15);
        lblFWVersion.TabIndex = 0;
        lblFWVersion.Text = "%fwversion";
        // 
        // lblVer
        // 
        lblVer.AutoSize = true;
        lblVer.Location = new System.Drawing.Point(71, 102);
        lblVer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        lblVer.Name = "lblVer";
        lblVer.Size = new System.Drawing.Size(75, 15);
        lblVer.TabIndex = 3;
        lblVer.Text = "%appversion";
        // 
        // lblApp
        // 
        lblApp.AutoSize = true;
        lblApp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
        lblApp.Location = new System.Drawing.Point(71, 82);
        lblApp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        lblApp.Name = "lblApp";
        lblApp.Size = new System.Drawing.Size(37, 13);
        lblApp.TabIndex = 4;
        lblApp.Text = "%app";
        // 
        // sBClose
        // 
        sBClose.DialogResult = System.Windows.Forms.DialogResult.OK;
        sBClose.LanguageValue = "cls";
        sBClose.Location = new System.Drawing.Point(616, 257);
        sBClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        sBClose.Name = "sBClose";
        sBClose.Size = new System.Drawing.Size(88, 27);
        sBClose.TabIndex = 0;
        sBClose.Text = "%cls";
        sBClose.Click += sBClose_Click;
        // 
        // imageBanner1
        // 
        imageBanner1.Dock = System.Windows.Forms.DockStyle.Top;
        imageBanner1.ImageAlign = BeldeRex.Controls.ImageAlign.None;
        imageBanner1.Location = new System.Drawing.Point(0, 0);
        imageBanner1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        imageBanner1.Name = "imageBanner1";
        imageBanner1.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
        imageBanner1.Size = new System.Drawing.Size(717, 66);
        imageBanner1.TabIndex = 2;
        imageBanner1.Text = "imageBanner1";
        // 
        // lblUse
        // 
        lblUse.AutoSize = true;
        languageExtender1.SetLanguageValue(lblUse, "use");
        lblUse.Location = new System.Drawing.Point(15, 176);
        lblUse.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        lblUse.Name = "lblUse";
        lblUse.Size = new System.Drawing.Size(35, 15);
        lblUse.TabIndex = 5;
        lblUse.Text = "%use";
        // 
        // lblwinver
        // 
        lblwinver.AutoSize = true;
        lblwinver.Location = new System.Drawing.Point(15, 264);
        lblwinver.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        lblwinver.Name = "lblwinver";
        lblwinver.Size = new System.Drawing.Size(52, 15);
        lblwinver.TabIndex = 17;
        lblwinver.Text = "%winver";
        // 
        // lblCopyright
        // 
        lblCopyright.AutoSize = true;
        lblCopyright.Location = new System.Drawing.Point(15, 235);
        lblCopyright.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        lblCopyright.Name = "lblCopyright";
        lblCopyright.Size = new System.Drawing.Size(43, 15);
        lblCopyright.TabIndex = 18;
        lblCopyright.Text = "%copy";
        // 
        // listViewPlugins
        // 
        listViewPlugins.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { cmhName, cmhCompany, cmhVersion, cmhCopyright });
        listViewPlugins.FullRowSelect = true;
        listViewPlugins.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        listViewPlugins.Location = new System.Drawing.Point(327, 93);
        listViewPlugins.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        listViewPlugins.MultiSelect = false;
        listViewPlugins.Name = "listViewPlugins";
        listViewPlugins.Size = new System.Drawing.Size(377, 152);
        listViewPlugins.TabIndex = 19;
        listViewPlugins.UseCompatibleStateImageBehavior = false;
        listViewPlugins.View = System.Windows.Forms.View.Details;
        // 
        // cmhName
        // 
        languageExtender1.SetLanguageValue(cmhName, "nm");
        cmhName.Name = "cmhName";
        cmhName.Text = "%nm";
        // 
        // cmhCompany
        // 
        languageExtender1.SetLanguageValue(cmhCompany, "comp");
        cmhCompany.Name = "cmhCompany";
        cmhCompany.Text = "%comp";
        // 
        // cmhVersion
        // 
        languageExtender1.SetLanguageValue(cmhVersion, "ver");
        cmhVersion.Name = "cmhVersion";
        cmhVersion.Text = "%ver";
        // 
        // cmhCopyright
        // 
        languageExtender1.SetLanguageValue(cmhCopyright, "cpr");
        cmhCopyright.Name = "cmhCopyright";
        cmhCopyright.Text = "%cpr";
        // 
        // lblPlugins
        // 
        lblPlugins.AutoSize = true;
        languageExtender1.SetLanguageFormat(lblPlugins, "%value%colon");
        languageExtender1.SetLanguageValue(lblPlugins, "pins");
        lblPlugins.Location = new System.Drawing.Point(351, 75);
        lblPlugins.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        lblPlugins.Name = "lblPlugins";
        lblPlugins.Size = new System.Drawing.Size(39, 15);
        lblPlugins.TabIndex = 20;
        lblPlugins.Text = "%pins";
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
        label1.Location = new System.Drawing.Point(101, 129);
        label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(119, 13);
        label1.TabIndex = 21;
        label1.Text = "BeldeRex Framework";
        // 
        // linkBeldeRexWebsite
        // 
        linkBeldeRexWebsite.AutoSize = true;
        linkBeldeRexWebsite.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
        linkBeldeRexWebsite.Location = new System.Drawing.Point(602, 9);
        linkBeldeRexWebsite.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        linkBeldeRexWebsite.Name = "linkBeldeRexWebsite";
        linkBeldeRexWebsite.Size = new System.Drawing.Size(102, 15);
        linkBeldeRexWebsite.TabIndex = 22;
        linkBeldeRexWebsite.TabStop = true;
        linkBeldeRexWebsite.Text = "https://product.example";
        linkBeldeRexWebsite.LinkClicked += linkBeldeRexWebsite_LinkClicked;
        // 
        // pcbPlugins
        // 
        pcbPlugins.Enabled = false;
        pcbPlugins.Image = BeldeRex.QuickSQL.Properties.Resources.puzzlepiece;
        pcbPlugins.Location = new System.Drawing.Point(329, 72);
        pcbPlugins.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        pcbPlugins.Name = "pcbPlugins";
        pcbPlugins.Size = new System.Drawing.Size(16, 16);
        pcbPlugins.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        pcbPlugins.TabIndex = 23;
        pcbPlugins.TabStop = false;
        // 
        // pictureBox3
        // 
        pictureBox3.Image = BeldeRex.QuickSQL.Properties.Resources.dotmse;
        pictureBox3.Location = new System.Drawing.Point(15, 129);
        pictureBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        pictureBox3.Name = "pictureBox3";
        pictureBox3.Size = new System.Drawing.Size(78, 35);
        pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        pictureBox3.TabIndex = 2;
        pictureBox3.TabStop = false;
        // 
        // pictureBox2
        // 
        pictureBox2.Image = BeldeRex.QuickSQL.Properties.Resources.quicksql;
        pictureBox2.Location = new System.Drawing.Point(15, 75);
        pictureBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        pictureBox2.Name = "pictureBox2";
        pictureBox2.Size = new System.Drawing.Size(48, 48);
        pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        pictureBox2.TabIndex = 24;
        pictureBox2.TabStop = false;
        // 
        // lblCb
        // 
        lblCb.AutoSize = true;
        lblCb.Location = new System.Drawing.Point(15, 206);
        lblCb.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        lblCb.Name = "lblCb";
        lblCb.Size = new System.Drawing.Size(30, 15);
        lblCb.TabIndex = 2;
        lblCb.Text = "%cb";
        // 
        // FrmAbout
        // 
        AcceptButton = sBClose;
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(717, 294);
        Controls.Add(listViewPlugins);
        Controls.Add(pictureBox2);
        Controls.Add(pcbPlugins);
        Controls.Add(linkBeldeRexWebsite);
        Controls.Add(label1);
        Controls.Add(lblPlugins);
        Controls.Add(lblCopyright);
        Controls.Add(lblwinver);
        Controls.Add(sBClose);
        Controls.Add(lblUse);
        Controls.Add(lblCb);
        Controls.Add(lblFWVersion);
        Controls.Add(lblVer);
        Controls.Add(imageBanner1);
        Controls.Add(lblApp);
        Controls.Add(pictureBox3);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FrmAbout";
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "FrmAbout";
        Load += FrmAbout_Load;
        ((System.ComponentModel.ISupportInitialize)pcbPlugins).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox3).EndInit();
        ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    private BeldeRex.Controls.StyleButton sBClose;
    private System.Windows.Forms.Label lblApp;
    private System.Windows.Forms.Label lblVer;
    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.Label lblFWVersion;
    private BeldeRex.Controls.ImageBanner imageBanner1;
    private System.Windows.Forms.Label lblUse;
    private System.Windows.Forms.Label lblwinver;
    private System.Windows.Forms.Label lblCopyright;
    private BeldeRex.Controls.ListView listViewPlugins;
    private System.Windows.Forms.Label lblPlugins;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.LinkLabel linkBeldeRexWebsite;
    private System.Windows.Forms.PictureBox pcbPlugins;
    private System.Windows.Forms.ColumnHeader cmhName;
    private System.Windows.Forms.ColumnHeader cmhVersion;
    private System.Windows.Forms.ColumnHeader cmhCompany;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.Label lblCb;
    private System.Windows.Forms.ColumnHeader cmhCopyright;
    private BeldeRex.Controls.LanguageExtender languageExtender1;
}
