namespace BeldeRex.QuickSQL;

partial class FrmLauncher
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
        lblApp = new Label();
        lblVersion = new Label();
        btnLogin = new Button();
        btnMainWindow = new Button();
        btnOpenQueryFile = new Button();
        btnOpenDataFile = new Button();
        btnCheckUpdate = new Button();
        pbDownload = new ProgressBar();
        btnExit = new Button();
        SuspendLayout();
        // 
        // lblApp
        // 
        lblApp.AutoSize = true;
        lblApp.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point);
        lblApp.Location = new Point(20, 14);
        lblApp.Name = "lblApp";
        lblApp.Size = new Size(60, 25);
        lblApp.TabIndex = 10;
        lblApp.Text = "%app";
        // 
        // lblVersion
        // 
        lblVersion.AutoSize = true;
        lblVersion.ForeColor = SystemColors.GrayText;
        lblVersion.Location = new Point(22, 48);
        lblVersion.Name = "lblVersion";
        lblVersion.Size = new Size(60, 15);
        lblVersion.TabIndex = 11;
        lblVersion.Text = "%version";
        // 
        // btnLogin
        // 
        btnLogin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        btnLogin.Image = Properties.Resources.connectNewIcon16;
        btnLogin.ImageAlign = ContentAlignment.MiddleLeft;
        btnLogin.Location = new Point(24, 84);
        btnLogin.Name = "btnLogin";
        btnLogin.Size = new Size(272, 34);
        btnLogin.TabIndex = 0;
        btnLogin.TextAlign = ContentAlignment.MiddleLeft;
        btnLogin.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnLogin.UseVisualStyleBackColor = true;
        btnLogin.Click += BtnLogin_Click;
        // 
        // btnMainWindow
        // 
        btnMainWindow.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        btnMainWindow.Image = Properties.Resources.quickSqlMiniIcon;
        btnMainWindow.ImageAlign = ContentAlignment.MiddleLeft;
        btnMainWindow.Location = new Point(24, 124);
        btnMainWindow.Name = "btnMainWindow";
        btnMainWindow.Size = new Size(272, 34);
        btnMainWindow.TabIndex = 1;
        btnMainWindow.TextAlign = ContentAlignment.MiddleLeft;
        btnMainWindow.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnMainWindow.UseVisualStyleBackColor = true;
        btnMainWindow.Click += BtnMainWindow_Click;
        // 
        // btnOpenQueryFile
        // 
        btnOpenQueryFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        btnOpenQueryFile.Image = Properties.Resources.openknop;
        btnOpenQueryFile.ImageAlign = ContentAlignment.MiddleLeft;
        btnOpenQueryFile.Location = new Point(24, 164);
        btnOpenQueryFile.Name = "btnOpenQueryFile";
        btnOpenQueryFile.Size = new Size(272, 34);
        btnOpenQueryFile.TabIndex = 2;
        btnOpenQueryFile.TextAlign = ContentAlignment.MiddleLeft;
        btnOpenQueryFile.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnOpenQueryFile.UseVisualStyleBackColor = true;
        btnOpenQueryFile.Click += BtnOpenQueryFile_Click;
        // 
        // btnOpenDataFile
        // 
        btnOpenDataFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        btnOpenDataFile.Image = Properties.Resources.table;
        btnOpenDataFile.ImageAlign = ContentAlignment.MiddleLeft;
        btnOpenDataFile.Location = new Point(24, 204);
        btnOpenDataFile.Name = "btnOpenDataFile";
        btnOpenDataFile.Size = new Size(272, 34);
        btnOpenDataFile.TabIndex = 3;
        btnOpenDataFile.TextAlign = ContentAlignment.MiddleLeft;
        btnOpenDataFile.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnOpenDataFile.UseVisualStyleBackColor = true;
        btnOpenDataFile.Click += BtnOpenDataFile_Click;
        // 
        // btnCheckUpdate
        // 
        btnCheckUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        btnCheckUpdate.Location = new Point(24, 244);
        btnCheckUpdate.Name = "btnCheckUpdate";
        btnCheckUpdate.Size = new Size(272, 34);
        btnCheckUpdate.TabIndex = 4;
        btnCheckUpdate.TextAlign = ContentAlignment.MiddleLeft;
        btnCheckUpdate.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnCheckUpdate.UseVisualStyleBackColor = true;
        btnCheckUpdate.Click += BtnCheckUpdate_Click;
        // 
        // pbDownload
        // 
        pbDownload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        pbDownload.Location = new Point(24, 282);
        pbDownload.Name = "pbDownload";
        pbDownload.Size = new Size(272, 10);
        pbDownload.TabIndex = 12;
        pbDownload.Visible = false;
        // 
        // btnExit
        // 
        btnExit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        btnExit.Location = new Point(24, 296);
        btnExit.Name = "btnExit";
        btnExit.Size = new Size(272, 34);
        btnExit.TabIndex = 5;
        btnExit.TextAlign = ContentAlignment.MiddleLeft;
        btnExit.TextImageRelation = TextImageRelation.ImageBeforeText;
        btnExit.UseVisualStyleBackColor = true;
        btnExit.Click += BtnExit_Click;
        // 
        // FrmLauncher
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnExit;
        ClientSize = new Size(320, 346);
        Controls.Add(btnExit);
        Controls.Add(pbDownload);
        Controls.Add(btnCheckUpdate);
        Controls.Add(btnOpenDataFile);
        Controls.Add(btnOpenQueryFile);
        Controls.Add(btnMainWindow);
        Controls.Add(btnLogin);
        Controls.Add(lblVersion);
        Controls.Add(lblApp);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        Name = "FrmLauncher";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "FrmLauncher";
        ResumeLayout(false);
        PerformLayout();
    }

    private Label lblApp;
    private Label lblVersion;
    private Button btnLogin;
    private Button btnMainWindow;
    private Button btnOpenQueryFile;
    private Button btnOpenDataFile;
    private Button btnCheckUpdate;
    private ProgressBar pbDownload;
    private Button btnExit;
}
