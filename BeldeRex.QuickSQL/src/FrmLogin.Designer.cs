namespace BeldeRex.QuickSQL;

partial class FrmLogin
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
        pnlServer = new Panel();
        lblServerType = new Label();
        cBServerType = new ComboBox();
        lblSource = new Label();
        txtSource = new TextBox();
        lblUser = new Label();
        txtUser = new TextBox();
        lblPassword = new Label();
        txtPassword = new TextBox();
        lblDatabase = new Label();
        txtDatabase = new TextBox();
        lblStatus = new Label();
        btnConnect = new Button();
        btnOK = new Button();
        btnCancel = new Button();
        languageExtender = new BeldeRex.Controls.LanguageExtender();
        pnlServer.SuspendLayout();
        SuspendLayout();
        // 
        // pnlServer
        // 
        pnlServer.Controls.Add(cBServerType);
        pnlServer.Controls.Add(lblServerType);
        pnlServer.Controls.Add(txtSource);
        pnlServer.Controls.Add(lblSource);
        pnlServer.Controls.Add(txtUser);
        pnlServer.Controls.Add(lblUser);
        pnlServer.Controls.Add(txtPassword);
        pnlServer.Controls.Add(lblPassword);
        pnlServer.Controls.Add(txtDatabase);
        pnlServer.Controls.Add(lblDatabase);
        pnlServer.Dock = DockStyle.Top;
        pnlServer.Location = new Point(0, 0);
        pnlServer.Name = "pnlServer";
        pnlServer.Size = new Size(414, 176);
        pnlServer.TabIndex = 0;
        // 
        // lblServerType
        // 
        languageExtender.SetLanguageFormat(lblServerType, "%value%colon");
        languageExtender.SetLanguageValue(lblServerType, "srvtp");
        lblServerType.Location = new Point(8, 15);
        lblServerType.Name = "lblServerType";
        lblServerType.Size = new Size(96, 15);
        lblServerType.TabIndex = 1;
        lblServerType.Text = "%srvtp";
        lblServerType.TextAlign = ContentAlignment.TopRight;
        // 
        // cBServerType
        // 
        cBServerType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cBServerType.DropDownStyle = ComboBoxStyle.DropDownList;
        cBServerType.FormattingEnabled = true;
        cBServerType.Items.AddRange(new object[] { "SQL Server" });
        cBServerType.Location = new Point(110, 12);
        cBServerType.Name = "cBServerType";
        cBServerType.Size = new Size(290, 23);
        cBServerType.TabIndex = 0;
        // 
        // lblSource
        // 
        languageExtender.SetLanguageFormat(lblSource, "%value%colon");
        languageExtender.SetLanguageValue(lblSource, "src");
        lblSource.Location = new Point(8, 47);
        lblSource.Name = "lblSource";
        lblSource.Size = new Size(96, 15);
        lblSource.TabIndex = 3;
        lblSource.Text = "%src";
        lblSource.TextAlign = ContentAlignment.TopRight;
        // 
        // txtSource
        // 
        txtSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtSource.Location = new Point(110, 44);
        txtSource.Name = "txtSource";
        txtSource.Size = new Size(290, 23);
        txtSource.TabIndex = 2;
        // 
        // lblUser
        // 
        languageExtender.SetLanguageFormat(lblUser, "%value%colon");
        languageExtender.SetLanguageValue(lblUser, "usr");
        lblUser.Location = new Point(8, 79);
        lblUser.Name = "lblUser";
        lblUser.Size = new Size(96, 15);
        lblUser.TabIndex = 5;
        lblUser.Text = "%usr";
        lblUser.TextAlign = ContentAlignment.TopRight;
        // 
        // txtUser
        // 
        txtUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtUser.Location = new Point(110, 76);
        txtUser.Name = "txtUser";
        txtUser.Size = new Size(290, 23);
        txtUser.TabIndex = 4;
        // 
        // lblPassword
        // 
        languageExtender.SetLanguageFormat(lblPassword, "%value%colon");
        languageExtender.SetLanguageValue(lblPassword, "pass");
        lblPassword.Location = new Point(8, 111);
        lblPassword.Name = "lblPassword";
        lblPassword.Size = new Size(96, 15);
        lblPassword.TabIndex = 7;
        lblPassword.Text = "%pass";
        lblPassword.TextAlign = ContentAlignment.TopRight;
        // 
        // txtPassword
        // 
        txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtPassword.UseSystemPasswordChar = true;
        txtPassword.Location = new Point(110, 108);
        txtPassword.Name = "txtPassword";
        txtPassword.Size = new Size(290, 23);
        txtPassword.TabIndex = 6;
        // 
        // lblDatabase
        // 
        languageExtender.SetLanguageFormat(lblDatabase, "%value%colon");
        languageExtender.SetLanguageValue(lblDatabase, "db");
        lblDatabase.Location = new Point(8, 143);
        lblDatabase.Name = "lblDatabase";
        lblDatabase.Size = new Size(96, 15);
        lblDatabase.TabIndex = 9;
        lblDatabase.Text = "%db";
        lblDatabase.TextAlign = ContentAlignment.TopRight;
        // 
        // txtDatabase
        // 
        txtDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtDatabase.Location = new Point(110, 140);
        txtDatabase.Name = "txtDatabase";
        txtDatabase.Size = new Size(290, 23);
        txtDatabase.TabIndex = 8;
        // 
        // lblStatus
        // 
        lblStatus.AutoEllipsis = true;
        lblStatus.Location = new Point(12, 184);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new Size(288, 15);
        lblStatus.TabIndex = 4;
        // 
        // btnConnect
        // 
        languageExtender.SetLanguageValue(btnConnect, "con");
        btnConnect.Location = new Point(306, 178);
        btnConnect.Name = "btnConnect";
        btnConnect.Size = new Size(94, 27);
        btnConnect.TabIndex = 1;
        btnConnect.Text = "%con";
        btnConnect.UseVisualStyleBackColor = true;
        btnConnect.Click += BtnConnect_Click;
        // 
        // btnOK
        // 
        btnOK.DialogResult = DialogResult.OK;
        btnOK.Enabled = false;
        languageExtender.SetLanguageValue(btnOK, "ok");
        btnOK.Location = new Point(206, 220);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(94, 27);
        btnOK.TabIndex = 2;
        btnOK.Text = "%ok";
        btnOK.UseVisualStyleBackColor = true;
        // 
        // btnCancel
        // 
        btnCancel.DialogResult = DialogResult.Cancel;
        languageExtender.SetLanguageValue(btnCancel, "cncl");
        btnCancel.Location = new Point(306, 220);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(94, 27);
        btnCancel.TabIndex = 3;
        btnCancel.Text = "%cncl";
        btnCancel.UseVisualStyleBackColor = true;
        // 
        // FrmLogin
        // 
        AcceptButton = btnConnect;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new Size(414, 259);
        Controls.Add(btnCancel);
        Controls.Add(btnOK);
        Controls.Add(btnConnect);
        Controls.Add(lblStatus);
        Controls.Add(pnlServer);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        languageExtender.SetLanguageValue(this, "con");
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FrmLogin";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "%con";
        FormClosed += FrmLogin_FormClosed;
        pnlServer.ResumeLayout(false);
        pnlServer.PerformLayout();
        ResumeLayout(false);
    }

    private Panel pnlServer;
    private Label lblServerType;
    private ComboBox cBServerType;
    private Label lblSource;
    private TextBox txtSource;
    private Label lblUser;
    private TextBox txtUser;
    private Label lblPassword;
    private TextBox txtPassword;
    private Label lblDatabase;
    private TextBox txtDatabase;
    private Label lblStatus;
    private Button btnConnect;
    private Button btnOK;
    private Button btnCancel;
    private BeldeRex.Controls.LanguageExtender languageExtender;
}
