namespace BeldeRex.QuickSQL;

partial class FrmSaveUnsavedChanges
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSaveUnsavedChanges));
        lblSvusf = new Label();
        btnCancel = new Button();
        btnCloseAll = new Button();
        pnlMessage = new Panel();
        pcbDialogIcon = new PictureBox();
        languageExtender = new BeldeRex.Controls.LanguageExtender();
        fileListControl1 = new BeldeRex.QuickSQL.Engine.UI.FileListControl();
        panel1 = new Panel();
        pnlMessage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)pcbDialogIcon).BeginInit();
        panel1.SuspendLayout();
        SuspendLayout();
        // 
        // lblSvusf
        // 
        lblSvusf.AutoSize = true;
        languageExtender.SetLanguageValue(lblSvusf, "svusf");
        lblSvusf.Location = new Point(86, 23);
        lblSvusf.Margin = new Padding(4, 0, 4, 0);
        lblSvusf.Name = "lblSvusf";
        lblSvusf.Size = new Size(44, 15);
        lblSvusf.TabIndex = 1;
        lblSvusf.Text = "%svusf";
        // 
        // btnCancel
        // 
        btnCancel.DialogResult = DialogResult.Cancel;
        languageExtender.SetLanguageValue(btnCancel, "ann");
        btnCancel.Location = new Point(418, 82);
        btnCancel.Margin = new Padding(4, 3, 4, 3);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(99, 27);
        btnCancel.TabIndex = 3;
        btnCancel.Text = "%ann";
        btnCancel.UseVisualStyleBackColor = true;
        // 
        // btnCloseAll
        // 
        btnCloseAll.DialogResult = DialogResult.No;
        languageExtender.SetLanguageValue(btnCloseAll, "closeall");
        btnCloseAll.Location = new Point(312, 82);
        btnCloseAll.Margin = new Padding(4, 3, 4, 3);
        btnCloseAll.Name = "btnCloseAll";
        btnCloseAll.Size = new Size(99, 27);
        btnCloseAll.TabIndex = 4;
        btnCloseAll.Text = "%closeall";
        btnCloseAll.UseVisualStyleBackColor = true;
        // 
        // pnlMessage
        // 
        pnlMessage.Controls.Add(btnCancel);
        pnlMessage.Controls.Add(btnCloseAll);
        pnlMessage.Controls.Add(pcbDialogIcon);
        pnlMessage.Controls.Add(lblSvusf);
        pnlMessage.Dock = DockStyle.Top;
        pnlMessage.Location = new Point(0, 0);
        pnlMessage.Margin = new Padding(4, 3, 4, 3);
        pnlMessage.Name = "pnlMessage";
        pnlMessage.Size = new Size(531, 115);
        pnlMessage.TabIndex = 5;
        // 
        // pcbDialogIcon
        // 
        pcbDialogIcon.Location = new Point(14, 14);
        pcbDialogIcon.Margin = new Padding(4, 3, 4, 3);
        pcbDialogIcon.Name = "pcbDialogIcon";
        pcbDialogIcon.Size = new Size(56, 55);
        pcbDialogIcon.SizeMode = PictureBoxSizeMode.CenterImage;
        pcbDialogIcon.TabIndex = 0;
        pcbDialogIcon.TabStop = false;
        // 
        // fileListControl1
        // 
        fileListControl1.AutoScroll = true;
        fileListControl1.AutoScrollMinSize = new Size(0, 160);
        fileListControl1.Dock = DockStyle.Top;
        fileListControl1.Location = new Point(0, 0);
        fileListControl1.Margin = new Padding(4, 3, 4, 3);
        fileListControl1.Name = "fileListControl1";
        fileListControl1.SaveImage = (Image)resources.GetObject("fileListControl1.SaveImage");
        fileListControl1.Size = new Size(531, 96);
        fileListControl1.TabIndex = 0;
        fileListControl1.SaveFileClicked += FileListControl1_SaveFileClicked;
        // 
        // panel1
        // 
        panel1.AutoScroll = true;
        panel1.BackColor = SystemColors.ControlLight;
        panel1.Controls.Add(fileListControl1);
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(0, 115);
        panel1.Margin = new Padding(4, 3, 4, 3);
        panel1.Name = "panel1";
        panel1.Size = new Size(531, 97);
        panel1.TabIndex = 2;
        // 
        // FrmSaveUnsavedChanges
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btnCancel;
        ClientSize = new Size(531, 212);
        Controls.Add(panel1);
        Controls.Add(pnlMessage);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Margin = new Padding(4, 3, 4, 3);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FrmSaveUnsavedChanges";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "FrmSaveUnsavedChanges";
        pnlMessage.ResumeLayout(false);
        pnlMessage.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)pcbDialogIcon).EndInit();
        panel1.ResumeLayout(false);
        ResumeLayout(false);
    }

    private PictureBox pcbDialogIcon;
    private Label lblSvusf;
    private Button btnCancel;
    private Button btnCloseAll;
    private Panel pnlMessage;
    private BeldeRex.Controls.LanguageExtender languageExtender;
    private BeldeRex.QuickSQL.Engine.UI.FileListControl fileListControl1;
    private Panel panel1;
}
