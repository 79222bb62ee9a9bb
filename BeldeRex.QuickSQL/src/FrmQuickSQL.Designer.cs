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
        mnuNew = new ToolStripMenuItem();
        mnuOpen = new ToolStripMenuItem();
        mnuDocuments = new ToolStripMenuItem();
        sepDocuments = new ToolStripSeparator();
        mnuSave = new ToolStripMenuItem();
        mnuSaveAs = new ToolStripMenuItem();
        sepSave = new ToolStripSeparator();
        mnuClose = new ToolStripMenuItem();
        toolStrip = new ToolStrip();
        documentControl = new BeldeRex.Controls.DocumentControl();
        pnlDocuments = new Panel();
        statusStrip = new StatusStrip();
        lblConnection = new ToolStripStatusLabel();
        lblState = new ToolStripStatusLabel();
        // Settings, language, about and shortcut items
        mnuCreateShortcut = new ToolStripMenuItem();
        mnuLanguage = new ToolStripMenuItem();
        mnuSettings = new ToolStripMenuItem();
        mnuAbout = new ToolStripMenuItem();
        // Server explorer
        mnuServerExplorer = new ToolStripMenuItem();
        cBDatabases = new ToolStripComboBox();
        btnDisconnect = new ToolStripButton();
        tableContainer = new BeldeRex.QuickSQL.Engine.UI.ClosableContainer();
        tvTables = new BeldeRex.Controls.DoubleBufferedTreeView();
        splitter = new Splitter();
        tableContainer.PanelContainer.SuspendLayout();
        tableContainer.SuspendLayout();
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
        // Settings, language, about and shortcut items
        // 
        mnuTools.DropDownItems.AddRange(new ToolStripItem[] { mnuLanguage, mnuSettings });
        mnuHelp.DropDownItems.Add(mnuAbout);
        mnuCreateShortcut.Image = Properties.Resources.quicksql_shortcut;
        mnuCreateShortcut.Name = "mnuCreateShortcut";
        mnuCreateShortcut.Click += MnuCreateShortcut_Click;
        mnuLanguage.Image = Properties.Resources.langiconclassic_r9_c22;
        mnuLanguage.Name = "mnuLanguage";
        mnuLanguage.DropDownOpening += MnuLanguage_DropDownOpening;
        mnuSettings.Name = "mnuSettings";
        mnuSettings.Click += MnuSettings_Click;
        mnuAbout.Image = Properties.Resources.quickSqlMiniIcon;
        mnuAbout.Name = "mnuAbout";
        mnuAbout.Click += MnuAbout_Click;
        // mnuFile: the documents
        // 
        mnuFile.DropDownItems.AddRange(new ToolStripItem[] { mnuNew, mnuOpen, mnuDocuments, sepDocuments, mnuSave, mnuSaveAs, sepSave, mnuClose });
        mnuFile.DropDownItems.Add(mnuCreateShortcut);
        // 
        // mnuNew
        // 
        mnuNew.Image = Properties.Resources.newIcon;
        mnuNew.Name = "mnuNew";
        mnuNew.ShortcutKeys = Keys.Control | Keys.N;
        mnuNew.Size = new Size(180, 22);
        mnuNew.Click += MnuNew_Click;
        // 
        // mnuOpen
        // 
        mnuOpen.Image = Properties.Resources.openknop;
        mnuOpen.Name = "mnuOpen";
        mnuOpen.ShortcutKeys = Keys.Control | Keys.O;
        mnuOpen.Size = new Size(180, 22);
        mnuOpen.Click += MnuOpen_Click;
        // 
        // mnuDocuments
        // 
        mnuDocuments.Enabled = false;
        mnuDocuments.Name = "mnuDocuments";
        mnuDocuments.Size = new Size(180, 22);
        // 
        // sepDocuments
        // 
        sepDocuments.Name = "sepDocuments";
        sepDocuments.Size = new Size(177, 6);
        // 
        // mnuSave
        // 
        mnuSave.Image = Properties.Resources.opslaan;
        mnuSave.Name = "mnuSave";
        mnuSave.ShortcutKeys = Keys.Control | Keys.S;
        mnuSave.Size = new Size(180, 22);
        mnuSave.Click += MnuSave_Click;
        // 
        // mnuSaveAs
        // 
        mnuSaveAs.Name = "mnuSaveAs";
        mnuSaveAs.Size = new Size(180, 22);
        mnuSaveAs.Click += MnuSaveAs_Click;
        // 
        // sepSave
        // 
        sepSave.Name = "sepSave";
        sepSave.Size = new Size(177, 6);
        // 
        // mnuClose
        // 
        mnuClose.Name = "mnuClose";
        mnuClose.ShortcutKeys = Keys.Control | Keys.W;
        mnuClose.Size = new Size(180, 22);
        mnuClose.Click += MnuClose_Click;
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
        // mnuServerExplorer
        // 
        mnuView.DropDownItems.Add(mnuServerExplorer);
        mnuServerExplorer.CheckOnClick = true;
        mnuServerExplorer.Name = "mnuServerExplorer";
        mnuServerExplorer.Size = new Size(180, 22);
        mnuServerExplorer.CheckedChanged += MnuServerExplorer_CheckedChanged;
        // 
        // cBDatabases
        // 
        toolStrip.Items.AddRange(new ToolStripItem[] { cBDatabases, btnDisconnect });
        cBDatabases.DropDownStyle = ComboBoxStyle.DropDownList;
        cBDatabases.Name = "cBDatabases";
        cBDatabases.Size = new Size(180, 25);
        cBDatabases.SelectedIndexChanged += CBDatabases_SelectedIndexChanged;
        // 
        // btnDisconnect
        // 
        btnDisconnect.Image = Properties.Resources.disconnected_db;
        btnDisconnect.Name = "btnDisconnect";
        btnDisconnect.Size = new Size(86, 22);
        btnDisconnect.Click += BtnDisconnect_Click;
        // 
        // tableContainer
        // 
        tableContainer.Dock = DockStyle.Left;
        tableContainer.IconImage = Properties.Resources.database;
        tableContainer.Location = new Point(0, 49);
        tableContainer.Name = "tableContainer";
        tableContainer.PanelContainer.Controls.Add(tvTables);
        tableContainer.Size = new Size(220, 490);
        tableContainer.TabIndex = 5;
        tableContainer.TitleValue = "srvexp";
        tableContainer.Closing += TableContainer_Closing;
        // 
        // tvTables
        // 
        tvTables.BorderStyle = BorderStyle.None;
        tvTables.Dock = DockStyle.Fill;
        tvTables.HideSelection = false;
        tvTables.Name = "tvTables";
        tvTables.TabIndex = 0;
        tvTables.BeforeExpand += TvTables_BeforeExpand;
        tvTables.NodeMouseClick += TvTables_NodeMouseClick;
        tvTables.NodeMouseDoubleClick += TvTables_NodeMouseDoubleClick;
        // 
        // splitter
        // 
        splitter.Location = new Point(220, 49);
        splitter.Name = "splitter";
        splitter.Size = new Size(3, 490);
        splitter.TabIndex = 6;
        splitter.SplitterMoved += Splitter_SplitterMoved;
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
        Controls.Add(splitter);
        Controls.Add(tableContainer);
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
        tableContainer.PanelContainer.ResumeLayout(false);
        tableContainer.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }

    private MenuStrip menuStrip;
    private ToolStripMenuItem mnuFile;
    private ToolStripMenuItem mnuView;
    private ToolStripMenuItem mnuTools;
    private ToolStripMenuItem mnuHelp;
    private ToolStripMenuItem mnuNew;
    private ToolStripMenuItem mnuOpen;
    private ToolStripMenuItem mnuDocuments;
    private ToolStripSeparator sepDocuments;
    private ToolStripMenuItem mnuSave;
    private ToolStripMenuItem mnuSaveAs;
    private ToolStripSeparator sepSave;
    private ToolStripMenuItem mnuClose;
    private ToolStrip toolStrip;
    private BeldeRex.Controls.DocumentControl documentControl;
    private Panel pnlDocuments;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel lblConnection;
    private ToolStripStatusLabel lblState;
    // Settings, language, about and shortcut items
    private ToolStripMenuItem mnuCreateShortcut;
    private ToolStripMenuItem mnuLanguage;
    private ToolStripMenuItem mnuSettings;
    private ToolStripMenuItem mnuAbout;
    // Server explorer
    private ToolStripMenuItem mnuServerExplorer;
    private ToolStripComboBox cBDatabases;
    private ToolStripButton btnDisconnect;
    private BeldeRex.QuickSQL.Engine.UI.ClosableContainer tableContainer;
    private BeldeRex.Controls.DoubleBufferedTreeView tvTables;
    private Splitter splitter;
    private ToolStripMenuItem mnuQuery;
    private ToolStripMenuItem mnuExecute;
    private ToolStripMenuItem mnuHistory;
    private ToolStripButton tsbExecute;
}
