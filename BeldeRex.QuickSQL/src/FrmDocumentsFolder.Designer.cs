namespace BeldeRex.QuickSQL;

partial class FrmDocumentsFolder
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
        lblInfo = new Label();
        txtFolder = new TextBox();
        btnBrowse = new Button();
        btnOK = new Button();
        btnCancel = new Button();
        languageExtender = new BeldeRex.Controls.LanguageExtender();
        SuspendLayout();
        // 
        // lblInfo
        // 
        lblInfo.AutoSize = true;
        languageExtender.SetLanguageValue(lblInfo, "docfldri");
        lblInfo.Location = new Point(12, 15);
        lblInfo.MaximumSize = new Size(440, 0);
        lblInfo.Name = "lblInfo";
        lblInfo.Size = new Size(60, 15);
        lblInfo.TabIndex = 0;
        lblInfo.Text = "%docfldri";
        // 
        // txtFolder
        // 
        txtFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtFolder.Location = new Point(12, 45);
        txtFolder.Name = "txtFolder";
        txtFolder.Size = new Size(401, 23);
        txtFolder.TabIndex = 1;
        // 
        // btnBrowse
        // 
        btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnBrowse.Location = new Point(419, 44);
        btnBrowse.Name = "btnBrowse";
        btnBrowse.Size = new Size(33, 25);
        btnBrowse.TabIndex = 2;
        btnBrowse.Text = "...";
        btnBrowse.UseVisualStyleBackColor = true;
        btnBrowse.Click += BtnBrowse_Click;
        // 
        // btnOK
        // 
        btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        languageExtender.SetLanguageValue(btnOK, "ok");
        btnOK.Location = new Point(259, 86);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(94, 27);
        btnOK.TabIndex = 3;
        btnOK.Text = "%ok";
        btnOK.UseVisualStyleBackColor = true;
        btnOK.Click += BtnOK_Click;
        // 
        // btnCancel
        // 
        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = DialogResult.Cancel;
        languageExtender.SetLanguageValue(btnCancel, "cncl");
        btnCancel.Location = new Point(359, 86);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(94, 27);
        btnCancel.TabIndex = 4;
        btnCancel.Text = "%cncl";
        btnCancel.UseVisualStyleBackColor = true;
        // 
        // FrmDocumentsFolder
        // 
        AcceptButton = btnOK;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new Size(465, 125);
        Controls.Add(btnCancel);
        Controls.Add(btnOK);
        Controls.Add(btnBrowse);
        Controls.Add(txtFolder);
        Controls.Add(lblInfo);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        languageExtender.SetLanguageValue(this, "docfldr");
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FrmDocumentsFolder";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "%docfldr";
        ResumeLayout(false);
        PerformLayout();
    }

    private Label lblInfo;
    private TextBox txtFolder;
    private Button btnBrowse;
    private Button btnOK;
    private Button btnCancel;
    private BeldeRex.Controls.LanguageExtender languageExtender;
}
