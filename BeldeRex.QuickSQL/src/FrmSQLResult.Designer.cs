namespace BeldeRex.QuickSQL;

partial class FrmSQLResult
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
        txtSql = new TextBox();
        documentControl = new BeldeRex.Controls.DocumentControl();
        pnlTables = new Panel();
        statusStrip = new StatusStrip();
        lblMessage = new ToolStripStatusLabel();
        toolStrip = new ToolStrip();
        tsbRun = new ToolStripButton();
        tsbSave = new ToolStripDropDownButton();
        mnuSaveAll = new ToolStripMenuItem();
        mnuSaveTable = new ToolStripMenuItem();
        statusStrip.SuspendLayout();
        toolStrip.SuspendLayout();
        SuspendLayout();
        // 
        // txtSql
        // 
        txtSql.Dock = DockStyle.Top;
        txtSql.Font = new Font("Consolas", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
        txtSql.Location = new Point(0, 25);
        txtSql.Multiline = true;
        txtSql.Name = "txtSql";
        txtSql.ReadOnly = true;
        txtSql.ScrollBars = ScrollBars.Both;
        txtSql.Size = new Size(784, 80);
        txtSql.TabIndex = 0;
        txtSql.WordWrap = false;
        // 
        // documentControl
        // 
        documentControl.Dock = DockStyle.Top;
        documentControl.Location = new Point(0, 105);
        documentControl.Name = "documentControl";
        documentControl.Size = new Size(784, 28);
        documentControl.TabIndex = 1;
        // 
        // pnlTables
        // 
        pnlTables.Dock = DockStyle.Fill;
        pnlTables.Location = new Point(0, 133);
        pnlTables.Name = "pnlTables";
        pnlTables.Size = new Size(784, 306);
        pnlTables.TabIndex = 2;
        // 
        // statusStrip
        // 
        statusStrip.Items.AddRange(new ToolStripItem[] { lblMessage });
        statusStrip.Location = new Point(0, 439);
        statusStrip.Name = "statusStrip";
        statusStrip.Size = new Size(784, 22);
        statusStrip.TabIndex = 3;
        // 
        // lblMessage
        // 
        lblMessage.Image = Properties.Resources.message;
        lblMessage.Name = "lblMessage";
        lblMessage.Size = new Size(769, 17);
        lblMessage.Spring = true;
        lblMessage.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // toolStrip
        // 
        toolStrip.Items.AddRange(new ToolStripItem[] { tsbRun, tsbSave });
        toolStrip.Location = new Point(0, 0);
        toolStrip.Name = "toolStrip";
        toolStrip.Size = new Size(784, 25);
        toolStrip.TabIndex = 4;
        // 
        // tsbRun
        // 
        tsbRun.Image = Properties.Resources.play;
        tsbRun.Name = "tsbRun";
        tsbRun.Size = new Size(67, 22);
        tsbRun.Click += TsbRun_Click;
        // 
        // tsbSave
        // 
        tsbSave.DropDownItems.AddRange(new ToolStripItem[] { mnuSaveAll, mnuSaveTable });
        tsbSave.Image = Properties.Resources.opslaan;
        tsbSave.Name = "tsbSave";
        tsbSave.Size = new Size(96, 22);
        // 
        // mnuSaveAll
        // 
        mnuSaveAll.Name = "mnuSaveAll";
        mnuSaveAll.Size = new Size(160, 22);
        mnuSaveAll.Click += MnuSaveAll_Click;
        // 
        // mnuSaveTable
        // 
        mnuSaveTable.Name = "mnuSaveTable";
        mnuSaveTable.Size = new Size(160, 22);
        mnuSaveTable.Click += MnuSaveTable_Click;
        // 
        // FrmSQLResult
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(784, 461);
        Controls.Add(pnlTables);
        Controls.Add(documentControl);
        Controls.Add(txtSql);
        Controls.Add(toolStrip);
        Controls.Add(statusStrip);
        Name = "FrmSQLResult";
        Text = "FrmSQLResult";
        statusStrip.ResumeLayout(false);
        statusStrip.PerformLayout();
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private TextBox txtSql;
    private BeldeRex.Controls.DocumentControl documentControl;
    private Panel pnlTables;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel lblMessage;
    private ToolStrip toolStrip;
    private ToolStripButton tsbRun;
    private ToolStripDropDownButton tsbSave;
    private ToolStripMenuItem mnuSaveAll;
    private ToolStripMenuItem mnuSaveTable;
}
