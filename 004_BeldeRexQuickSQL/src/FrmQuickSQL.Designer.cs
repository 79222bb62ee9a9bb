namespace BeldeRex.QuickSQL;

partial class FrmQuickSQL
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
        menuStrip = new MenuStrip();
        mnuFile = new ToolStripMenuItem();
        mnuView = new ToolStripMenuItem();
        mnuTools = new ToolStripMenuItem();
        mnuHelp = new ToolStripMenuItem();
        toolStrip = new ToolStrip();
        documentControl = new BeldeRex.Controls.DocumentControl();
        pnlDocuments = new Panel();
        statusStrip = new StatusStrip();
        lblConnection = new ToolStripStatusLabel();
        lblState = new ToolStripStatusLabel();
        menuStrip.SuspendLayout();
        statusStrip.SuspendLayout();
        SuspendLayout();
        // 
        // menuStrip
        // 
        menuStrip.Items.AddRange(new ToolStripItem[] { mnuFile, mnuView, mnuTools, mnuHelp });
        menuStrip.Location = new Point(0, 0);
        menuStrip.Name = "menuStrip";
        menuStrip.Size = new Size(884, 24);
        menuStrip.TabIndex = 3;
        // 
        // mnuFile
        // 
        mnuFile.Name = "mnuFile";
        mnuFile.Size = new Size(37, 20);
        // 
        // mnuView
        // 
        mnuView.Name = "mnuView";
        mnuView.Size = new Size(44, 20);
        // 
        // mnuTools
        // 
        mnuTools.Name = "mnuTools";
        mnuTools.Size = new Size(46, 20);
        // 
        // mnuHelp
        // 
        mnuHelp.Name = "mnuHelp";
        mnuHelp.Size = new Size(44, 20);
        // 
        // toolStrip
        // 
        toolStrip.Location = new Point(0, 24);
        toolStrip.Name = "toolStrip";
        toolStrip.Size = new Size(884, 25);
        toolStrip.TabIndex = 4;
        // 
        // documentControl
        // 
        documentControl.Dock = DockStyle.Top;
        documentControl.Location = new Point(0, 0);
        documentControl.Name = "documentControl";
        documentControl.Size = new Size(884, 28);
        documentControl.TabIndex = 0;
        // 
        // pnlDocuments
        // 
        pnlDocuments.Dock = DockStyle.Fill;
        pnlDocuments.Location = new Point(0, 28);
        pnlDocuments.Name = "pnlDocuments";
        pnlDocuments.Size = new Size(884, 511);
        pnlDocuments.TabIndex = 1;
        // 
        // statusStrip
        // 
        statusStrip.Items.AddRange(new ToolStripItem[] { lblConnection, lblState });
        statusStrip.Location = new Point(0, 539);
        statusStrip.Name = "statusStrip";
        statusStrip.Size = new Size(884, 22);
        statusStrip.TabIndex = 2;
        // 
        // lblConnection
        // 
        lblConnection.Image = Properties.Resources.database;
        lblConnection.Name = "lblConnection";
        lblConnection.Size = new Size(769, 17);
        lblConnection.Spring = true;
        lblConnection.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lblState
        // 
        lblState.Name = "lblState";
        lblState.Size = new Size(100, 17);
        // 
        // Queries: the Query menu with Execute and the History menu before Tools, the Execute button
        // 
        mnuQuery = new ToolStripMenuItem();
        mnuExecute = new ToolStripMenuItem();
        mnuHistory = new ToolStripMenuItem();
        tsbExecute = new ToolStripButton();
        menuStrip.Items.Insert(menuStrip.Items.IndexOf(mnuTools), mnuQuery);
        menuStrip.Items.Insert(menuStrip.Items.IndexOf(mnuTools), mnuHistory);
        toolStrip.Items.Add(tsbExecute);
        // 
        // mnuQuery
        // 
        mnuQuery.DropDownItems.AddRange(new ToolStripItem[] { mnuExecute });
        mnuQuery.Name = "mnuQuery";
        mnuQuery.Size = new Size(51, 20);
        // 
        // mnuExecute
        // 
        mnuExecute.Enabled = false;
        mnuExecute.Image = Properties.Resources.play;
        mnuExecute.Name = "mnuExecute";
        mnuExecute.ShortcutKeyDisplayString = "F5";
        mnuExecute.Size = new Size(180, 22);
        mnuExecute.Click += MnuExecute_Click;
        // 
        // mnuHistory
        // 
        mnuHistory.Enabled = false;
        mnuHistory.Name = "mnuHistory";
        mnuHistory.Size = new Size(57, 20);
        // 
        // tsbExecute
        // 
        tsbExecute.Enabled = false;
        tsbExecute.Image = Properties.Resources.play;
        tsbExecute.Name = "tsbExecute";
        tsbExecute.Size = new Size(67, 22);
        tsbExecute.Click += MnuExecute_Click;
        // 
        // FrmQuickSQL
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(884, 561);
        Controls.Add(pnlDocuments);
        Controls.Add(documentControl);
        Controls.Add(statusStrip);
        Controls.Add(toolStrip);
        Controls.Add(menuStrip);
        MainMenuStrip = menuStrip;
        Name = "FrmQuickSQL";
        Text = "BeldeRex QuickSQL";
        FormClosed += FrmQuickSQL_FormClosed;
        menuStrip.ResumeLayout(false);
        menuStrip.PerformLayout();
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private MenuStrip menuStrip;
    private ToolStripMenuItem mnuFile;
    private ToolStripMenuItem mnuView;
    private ToolStripMenuItem mnuTools;
    private ToolStripMenuItem mnuHelp;
    private ToolStrip toolStrip;
    private BeldeRex.Controls.DocumentControl documentControl;
    private Panel pnlDocuments;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel lblConnection;
    private ToolStripStatusLabel lblState;
    private ToolStripMenuItem mnuQuery;
    private ToolStripMenuItem mnuExecute;
    private ToolStripMenuItem mnuHistory;
    private ToolStripButton tsbExecute;
}
