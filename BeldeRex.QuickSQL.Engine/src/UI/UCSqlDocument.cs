using BeldeRex.QuickSQL.Shared.Result;
using System.Reflection;

namespace BeldeRex.QuickSQL.Engine.UI;

/// <summary>
/// Document window to hold query text and stays on the desktop.
/// </summary>
public partial class UCSqlDocument : UserControl
{
    /// <summary>
    /// Holds either the editor wrapper or the TextBox wrapper, chosen once in the constructor and
    /// never changed.
    /// </summary>
    private readonly ISqlTextBox sqlTextBox;
    private ISqlQueryResult query;

    /// <summary>
    /// Gets the instance of the query, used after event <see cref="ISqlQueryResult.ActivateSqlQueryResult" /> occurs.
    /// </summary>
    public ISqlQueryResult Query
    {
        get => query;
        set
        {
            // The field is set before the text, because loading the text raises TextChanged and
            // IsUnsaved reads this field. Activating the new query, not the old, shows this document.
            if (query is not null)
                query.ActivateSqlQueryResult -= Query_ActivateSqlQueryResult;
            query = value;
            query.ActivateSqlQueryResult += Query_ActivateSqlQueryResult;
            sqlTextBox.SetQuery(value);
        }
    }
    /// <summary>
    /// Returns true if the textbox has text, otherwise false.
    /// </summary>
    public bool HasText => sqlTextBox.HasText;
    /// <summary>
    /// Fires the <see href="sqlTextBox"/>, <see href="System.Windows.Forms.TextBox.TextChanged"/> or 
    /// <see href="FastColoredTextBoxNS.FastColoredTextBox.TextChanged"/>.
    /// </summary>
    public event EventHandler TextChanged;
    /// <summary>
    /// Instance
    /// </summary>
    /// <param name="query">To set the <see cref="ISqlQueryResult"/></param>
    /// <remarks>
    /// Attempts to load a <see href="FastColoredTextBoxNS.FastColoredTextBox"/> textbox from project
    /// <see href="FastColoredTextBox "/>, otherwise loads a <see href="System.Windows.Forms.TextBox"/>.
    /// </remarks>
    public UCSqlDocument(ISqlQueryResult query)
    {
        InitializeComponent();
        // The editor assembly is looked up next to the application; if the file is absent, a plain
        // TextBox is used.
        var editorFile = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FastColoredTextBox.dll"));
        if (editorFile.Exists)
        {
            var assembly = Assembly.LoadFrom(editorFile.FullName);
            // The type is created by name so the editor is only needed when its file is present.
            var editor = (Control)Activator.CreateInstance(assembly.GetType("FastColoredTextBoxNS.FastColoredTextBox"));
            // The control is added before Dock is set, so it fills this control once it has a
            // parent.
            Controls.Add(editor);
            editor.Dock = DockStyle.Fill;
            sqlTextBox = CreateEditor(editor);
        }
        else
        {
            var textBox = new TextBox()
            {
                Multiline = true,
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                ScrollBars = ScrollBars.Both,
                AcceptsReturn = true,
                AcceptsTab = true,
                Font = new System.Drawing.Font("Consolas", 9.75f),
                WordWrap = false,

            };
            Controls.Add(textBox);
            sqlTextBox = new SqlTextBox(textBox);
        }
        // Every edit first syncs the unsaved state and the stored Sql, then raises this control's
        // TextChanged.
        sqlTextBox.TextChanged += (s, e) =>
        {
            IsUnsaved();
            PerformTextChanged();
        };
        // Assigning the query loads its text, which fires the handler above, so the handler must
        // already be attached.
        Query = query;
        Dock = DockStyle.Fill;
    }
    /// <summary>
    /// Wraps the editor in a method of its own: mono loads the editor's types when it compiles a
    /// method that creates <see cref="FastSyntaxHighlight"/>, so only this one may need the file.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static ISqlTextBox CreateEditor(Control editor) => new FastSyntaxHighlight(editor);
    /// <summary>
    /// The document's menu is given to the text box, which otherwise shows a menu of its own; under
    /// mono a text box's built-in menu comes before its ContextMenuStrip, so it is dropped.
    /// </summary>
    protected override void OnContextMenuStripChanged(EventArgs e)
    {
        base.OnContextMenuStripChanged(e);
        Controls[0].ContextMenu = null;
        sqlTextBox.ContextMenuStrip = ContextMenuStrip;
    }
    /// <summary>
    /// Activates the control of a query result.
    /// </summary>
    private void Query_ActivateSqlQueryResult(object sender, EventArgs e)
    {
        Show();
        BringToFront();
    }
    /// <summary>
    /// Sets the textbox <see href="System.Windows.Forms.TextBox.DragEnter"/> or <see href="FastColoredTextBoxNS.FastColoredTextBox.DragEnter"/>
    /// and the control <see href="System.Windows.Forms.UserControl.DragEnter"/> with the supplied event handler.
    /// </summary>
    /// <param name="handler">The event handler of the control.</param>
    public void HandleDragEnter(DragEventHandler handler)
    {
        sqlTextBox.DragEnter += handler;
        DragEnter += handler;
    }
    /// <summary>
    /// Sets the textbox <see href="System.Windows.Forms.TextBox.DragDrop"/> or <see href="FastColoredTextBoxNS.FastColoredTextBox.DragDrop"/>
    /// and the control <see href="System.Windows.Forms.UserControl.DragDrop"/> with the supplied event handler.
    /// </summary>
    /// <param name="handler">The event handler of the control.</param>
    public void HandleDragDrop(DragEventHandler handler)
    {
        sqlTextBox.DragDrop += handler;
        DragDrop += handler;
    }
    /// <summary>
    /// Returns true if it can undo, otherwise false, <see href="System.Windows.Forms.TextBox.CanUndo"/>.
    /// </summary>
    /// <description>True, if this instance can undo; otherwise, false.</description>
    public bool CanUndo => sqlTextBox.CanUndo;
    /// <summary>
    /// Undoes last edit in the control, <see href="System.Windows.Forms.TextBox.Undo"/>.
    /// </summary>
    public void Undo() => sqlTextBox.Undo();
    /// <summary>
    /// Gets or sets the read-only status, <see href="System.Windows.Forms.TextBox.ReadOnly"/>.
    /// </summary>
    public bool ReadOnly { get => sqlTextBox.ReadOnly; set => sqlTextBox.ReadOnly = value; }
    /// <summary>
    /// Returns true if text is selected, otherwise false, <see href="System.Windows.Forms.TextBox.SelectedText"/>.
    /// </summary>
    /// <returns>True if text is selected</returns>
    public bool HasTextSelected { get => sqlTextBox.HasTextSelected; }
    /// <summary>
    /// Sets the <see cref="ISqlQueryResult.Unsaved"/> property of the <see cref="ISqlQueryResult"/> class, 
    /// given the value is not equal to the text box value.
    /// </summary>
    /// <returns>True if the query is unsaved.</returns>
    public bool IsUnsaved()
    {
        // Once a query is unsaved, it stays unsaved here; otherwise the whole text, ignoring
        // selection, is compared with the stored Sql.
        var unsaved = query.Unsaved || !GetQuery(true).Equals(query.Sql);
        if (unsaved)
        {
            // Only the unsaved direction is ever set here; marking it saved is left to other code.
            query.SetSaved(!unsaved);
            // The full text is copied back so later comparisons match the stored Sql.
            query.Sql = GetQuery(true);
        }
        return unsaved;
    }
    /// <summary>
    /// Gets all selected text or if no text is selected, all the text in the text box.
    /// </summary>
    public string GetQuery(bool forceText = false) => sqlTextBox.GetQuery(forceText);
    /// <summary>
    /// Sets all the query into the text box, <see href="System.Windows.Forms.TextBox.Text"/>.
    /// </summary>
    public void SetQuery(string query)
    {
        sqlTextBox.SetQuery(query);
        UpdateResult();
    }
    /// <summary>
    /// Sets the query with input from the class supplied, <see href="System.Windows.Forms.TextBox.Text"/>.
    /// </summary>
    /// <param name="query">To set with event <see cref="ISqlQueryResult.ActivateSqlQueryResult"/> occurs.</param>
    /// <seealso cref="GetQuery()"/>
    public void SetQuery(ISqlQueryResult query) => Query = query;
    /// <summary>
    /// Gets whether the <see cref="UCSqlDocument"/> is the focused control, either
    /// the text box owned or the user control.
    /// </summary>
    /// <returns>True, if either..</returns>
    public bool SqlBoxIsActive()
    {
        // Throws if the control is not on a form, since ParentForm is then null.
        var activeControl = ParentForm.ActiveControl;
        return sqlTextBox.IsControl(activeControl) || activeControl == this;
    }
    /// <summary>
    /// Sets <see href="Query"/>, <see href="ISqlQueryResult"/>, <see href="ISqlQueryResult.Sql"/>.
    /// </summary>
    public void UpdateResult() => Query.Sql = GetQuery(true);
    /// <summary>
    /// Cuts text in the text box, <see href="System.Windows.Forms.TextBox.Cut"/>.
    /// </summary>
    public void Cut()
    {
        if (SqlBoxIsActive())
            sqlTextBox.Cut();
    }
    /// <summary>
    /// Pastes text from the clipboard to the text box, <see href="System.Windows.Forms.TextBox.Paste"/>, 
    /// <see href="System.Windows.Forms.Clipboard.ContainsText"/>.
    /// </summary>
    public void Paste()
    {
        // Paste only goes ahead when the clipboard has text and this document is focused.
        if (Clipboard.ContainsText() && SqlBoxIsActive())
            sqlTextBox.Paste();
    }
    /// <summary>
    /// Copies text to the clip board from the text box, <see href="System.Windows.Forms.TextBox.Copy"/>.
    /// </summary>
    public void Copy()
    {
        // Copy needs a selection that is not only whitespace, because HasTextSelected ignores
        // whitespace.
        if (SqlBoxIsActive() && sqlTextBox.HasTextSelected)
            sqlTextBox.Copy();
    }
    /// <summary>
    /// Selects all the text in the text box, <see href="System.Windows.Forms.TextBox.SelectAll"/>.
    /// </summary>
    public void SelectAll()
    {
        if (SqlBoxIsActive() && sqlTextBox.HasText)
            sqlTextBox.SelectAll();
    }
    /// <summary>
    /// Clears any selection of the text box, <see href="System.Windows.Forms.TextBox.SelectionLength"/>, <see href="System.Windows.Forms.TextBox.SelectionStart"/>.
    /// </summary>
    public void SelectNone()
    {
        if (SqlBoxIsActive())
            sqlTextBox.SelectNone();
    }
    /// <summary>
    /// Indicates that the selected text of the control has been changed.
    /// </summary>
    public string SelectedText { get => sqlTextBox.SelectedText; set => sqlTextBox.SelectedText = value; }
    /// <summary>
    /// Fires the <see href="TextChanged" /> event.
    /// </summary>
    public void PerformTextChanged()
    {
        TextChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            SuspendLayout();
            // 
            // UCSqlDocument
            // 
            AllowDrop = true;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "UCSqlDocument";
            ResumeLayout(false);
    }

    #endregion
}
