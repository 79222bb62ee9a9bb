using FastColoredTextBoxNS;
using BeldeRex.QuickSQL.Shared.Result;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL.Engine.UI
{
    /// <summary>
    /// Generic class to interact with the forms <see href="System.Windows.Forms.TextBox"/> or 
    /// <see href="FastColoredTextBoxNS.FastColoredTextBox"/>.
    /// </summary>
    public interface ISqlTextBox
    {
        /// <summary>
        /// Fires the <see href="System.Windows.Forms.TextBox.TextChanged"/> or 
        /// <see href="FastColoredTextBoxNS.FastColoredTextBox.TextChanged"/>.
        /// </summary>
        event EventHandler TextChanged;
        /// <summary>
        /// Fires the <see href="System.Windows.Forms.TextBox.ReadOnlyChanged"/> or custom, for the
        /// <see href="FastColoredTextBoxNS.FastColoredTextBox"/>.
        /// </summary>
        event EventHandler ReadOnlyChanged;
        /// <summary>
        /// Fires the <see href="System.Windows.Forms.TextBox.MouseDoubleClick"/> or 
        /// <see href="FastColoredTextBoxNS.FastColoredTextBox.MouseDoubleClick"/>.
        /// </summary>
        event MouseEventHandler MouseDoubleClick;
        /// <summary>
        /// Fires the <see href="System.Windows.Forms.TextBox.DragEnter"/> once <see href="System.Windows.Forms.TextBox.AllowDrop"/>
        /// is set to true or <see href="FastColoredTextBoxNS.FastColoredTextBox.AllowDrop"/> is set to true or false.
        /// </summary>
        event DragEventHandler DragEnter;
        /// <summary>
        /// Fires the <see href="System.Windows.Forms.TextBox.DragDrop"/> once <see href="System.Windows.Forms.TextBox.AllowDrop"/>
        /// is set to true or <see href="FastColoredTextBoxNS.FastColoredTextBox.AllowDrop"/> is set to true or false.
        /// </summary>
        event DragEventHandler DragDrop;
        /// <summary>
        /// Fires the <see href="System.Windows.Forms.TextBox.GotFocus"/> or <see href="FastColoredTextBoxNS.FastColoredTextBox.GotFocus"/> 
        /// once the textbox has focus of input (keyboard or mouse).
        /// </summary>
        event EventHandler GotFocus;
        /// <summary>
        /// Fires the <see href="System.Windows.Forms.TextBox.LostFocus"/> or <see href="FastColoredTextBoxNS.FastColoredTextBox.LostFocus"/> 
        /// once the form is no longer the focused window.
        /// </summary>
        event EventHandler LostFocus;

        /// <summary>
        /// Sets the <see href="System.Windows.Forms.TextBox.ContextMenuStrip"/> property.
        /// </summary>
        ContextMenuStrip ContextMenuStrip { set; }
        /// <summary>
        /// Returns true if it can undo, otherwise false, <see href="System.Windows.Forms.TextBox.CanUndo"/>.
        /// </summary>
        /// <description>True, if this instance can undo; otherwise, false.</description>
        bool CanUndo { get; }
        /// <summary>
        /// Indicates that the selected text of the control has been changed.
        /// </summary>
        string SelectedText { get; set; }
        /// <summary>
        /// Returns true if text is selected, otherwise false, <see href="System.Windows.Forms.TextBox.SelectedText"/>.
        /// </summary>
        /// <returns>True if text is selected</returns>
        bool HasTextSelected { get; }
        /// <summary>
        /// Returns true if the text field has anything, otherwise false, <see href="System.Windows.Forms.TextBox.TextLength"/>.
        /// </summary>
        /// <returns>True if there is text</returns>
        bool HasText { get; }
        /// <summary>
        /// Gets or sets the read-only status, <see href="System.Windows.Forms.TextBox.ReadOnly"/>.
        /// </summary>
        bool ReadOnly { get; set; }
        /// <summary>
        /// Text
        /// </summary>
        string Text { get; }
        /// <summary>
        /// Gets or sets the value determining how the control is anchored on the display, <see href="System.Windows.Forms.TextBox.Anchor"/>.
        /// </summary>
        AnchorStyles Anchor { get; set; }
        /// <summary>
        /// Sets the <see href="System.Windows.Forms.TabIndex"/>, <see href="System.Windows.Forms.TabIndex.TabIndex"/>.
        /// </summary>
        int TabIndex { set; }
        /// <summary>
        /// Undoes last edit in the control, <see href="System.Windows.Forms.TextBox.Undo"/>.
        /// </summary>
        void Undo();
        /// <summary>
        /// Copies the current selection in the text box to the Clipboard.
        /// </summary>
        void Copy();
        /// <summary>
        /// Pastes the current Clipboard contents into the text box.
        /// </summary>
        void Paste();
        /// <summary>
        /// Moves the current selection in the text box to the Clipboard.
        /// </summary>
        void Cut();
        /// <summary>
        /// Gets all selected text or if no text is selected, all the text in the text box.
        /// </summary>
        string GetQuery(bool forceText = false);
        /// <summary>
        /// Sets all the query into the text box.
        /// </summary>
        void SetQuery(string query);
        /// <summary>
        /// Sets the query with input from the class supplied.
        /// </summary>
        /// <param name="query"></param>
        void SetQuery(ISqlQueryResult query);
        /// <summary>
        /// Checks whether the control supplied is the same reference.
        /// </summary>
        bool IsControl(Control control);
        /// <summary>
        /// Selects all text in the text box, <see href="System.Windows.Forms.TextBoxBase.SelectAll"/>.
        /// </summary>
        void SelectAll();
        /// <summary>
        /// Clear the selection of the text box, <see href="System.Windows.Forms.TextBoxBase.SelectionLength"/>,
        /// <see href="System.Windows.Forms.TextBoxBase.SelectionStart"/>.
        /// </summary>
        void SelectNone();
    }

    /// <summary>
    /// Highlights SQL Syntax on a form <see href="FastColoredTextBoxNS.FastColoredTextBox"/>.
    /// </summary>
    public sealed class FastSyntaxHighlight : ISqlTextBox
    {
        /// <summary>
        /// Gets the <see href="FastColoredTextBoxNS.FastColoredTextBox"/>.
        /// </summary>
        public FastColoredTextBox TextBox { get; private set; }
        /// <summary>
        /// Fires the <see href="FastColoredTextBoxNS.FastColoredTextBox.TextChanged"/>.
        /// </summary>
        public event EventHandler TextChanged;
        /// <summary>
        /// Fires the custom event when a read only attempt is found.
        /// </summary>
        public event EventHandler ReadOnlyChanged;
        /// <summary>
        /// Fires the <see href="FastColoredTextBoxNS.FastColoredTextBox.MouseDoubleClick"/>.
        /// </summary>
        public event MouseEventHandler MouseDoubleClick;
        /// <summary>
        /// Fires the <see href="FastColoredTextBoxNS.FastColoredTextBox.DragEnter"/> once <see href="FastColoredTextBoxNS.FastColoredTextBox.AllowDrop"/>
        /// is set to true.
        /// </summary>
        public event DragEventHandler DragEnter;
        /// <summary>
        /// Fires the <see href="FastColoredTextBoxNS.FastColoredTextBox.DragDrop"/> once <see href="FastColoredTextBoxNS.FastColoredTextBox.AllowDrop"/>
        /// is set to true.
        /// </summary>
        public event DragEventHandler DragDrop;
        /// <summary>
        /// Fires the <see href="FastColoredTextBoxNS.FastColoredTextBox.GotFocus"/> once the textbox has focus of input (keyboard or mouse).
        /// </summary>
        public event EventHandler GotFocus;
        /// <summary>
        /// Fires the <see href="FastColoredTextBoxNS.FastColoredTextBox.LostFocus"/> once the form is no longer the focused window.
        /// </summary>
        public event EventHandler LostFocus;
        /// <summary>
        /// Instance
        /// </summary>
        /// <param name="control">To cast to <see href="FastColoredTextBoxNS.FastColoredTextBox"/></param>
        public FastSyntaxHighlight(Control control)
        {
            // The control must already be a FastColoredTextBox; any other control gives null here
            // and the next line throws.
            TextBox = control as FastColoredTextBox;
            // The library's own TextChangedEventArgs is passed on unchanged, so handlers typed as
            // EventHandler still receive it.
            TextBox.TextChanged += textbox_TextChanged;
            TextBox.MouseDoubleClick += Textbox_MouseDoubleClick;
            // Drop is always enabled so DragEnter and DragDrop reach subscribers without the
            // caller setting AllowDrop.
            TextBox.AllowDrop = true;
            // Lambdas forward with the original sender, so handlers see the editor control rather
            // than this wrapper.
            TextBox.DragEnter += (s, e) => DragEnter?.Invoke(s, e);
            TextBox.DragDrop += (s, e) => DragDrop?.Invoke(s, e);
            TextBox.GotFocus += (s, e) => GotFocus?.Invoke(s, e);
            TextBox.LostFocus += (s, e) => LostFocus?.Invoke(s, e);
        }
        /// <summary>
        /// Passes on the double click of the text box.
        /// </summary>
        private void Textbox_MouseDoubleClick(object sender, MouseEventArgs e) => MouseDoubleClick?.Invoke(sender, e);
        /// <summary>
        /// Passes on the text change of the text box.
        /// </summary>
        private void textbox_TextChanged(object sender, TextChangedEventArgs e) => TextChanged?.Invoke(sender, e);
        /// <summary>
        /// Sets the <see href="FastColoredTextBoxNS.FastColoredTextBox.ContextMenuStrip"/> property.
        /// </summary>
        public ContextMenuStrip ContextMenuStrip { set => TextBox.ContextMenuStrip = value; }
        /// <summary>
        /// Sets the <paramref name="FastColoredTextBoxNS.FastColoredTextBox.TabIndex"/> property.
        /// </summary>
        public int TabIndex { set => TextBox.TabIndex = value; }
        /// <summary>
        /// Returns true if it can undo, otherwise false, <see href="FastColoredTextBoxNS.FastColoredTextBox.UndoEnabled"/>.
        /// </summary>
        /// <description>True, if this instance can undo; otherwise, false.</description>
        public bool CanUndo { get => TextBox.UndoEnabled; }
        /// <summary>
        /// Undoes last edit in the control, <see href="FastColoredTextBoxNS.FastColoredTextBox.Undo"/>.
        /// </summary>
        public void Undo() => TextBox.Undo();
        /// <summary>
        /// Copies the current selection in the text box to the Clipboard.
        /// </summary>
        public void Copy() => TextBox.Copy();
        /// <summary>
        /// Pastes the current Clipboard contents into the text box.
        /// </summary>
        public void Paste() => TextBox.Paste();
        /// <summary>
        /// Moves the current selection in the text box to the Clipboard.
        /// </summary>
        public void Cut() => TextBox.Cut();
        /// <summary>
        /// Gets or sets the read-only status, <see href="FastColoredTextBoxNS.FastColoredTextBox.ReadOnly"/>.
        /// </summary>
        public bool ReadOnly
        {
            // The editor has no ReadOnlyChanged event of its own, so the setter below raises one.
            get => TextBox.ReadOnly;
            set
            {
                // The event is raised on every assignment, even when the value is the same as
                // before.
                TextBox.ReadOnly = value;
                // Subscribers run before the back colour changes, so they still see the previous
                // colour.
                ReadOnlyChanged?.Invoke(this, EventArgs.Empty);
                // Read-only shows the grey control colour and editable shows the window colour, as
                // a plain TextBox does.
                TextBox.BackColor = value ? System.Drawing.SystemColors.Control : System.Drawing.SystemColors.Window;
            }
        }
        /// <summary>
        /// Returns true if text is selected, otherwise false, <see href="FastColoredTextBoxNS.FastColoredTextBox.SelectedText"/>.
        /// </summary>
        /// <returns>True if text is selected</returns>
        public bool HasTextSelected { get => !string.IsNullOrWhiteSpace(TextBox.SelectedText); }
        /// <summary>
        /// Returns true if the text field has anything, otherwise false, <see href="FastColoredTextBoxNS.FastColoredTextBox.TextLength"/>.
        /// </summary>
        /// <returns>True if there is text</returns>
        public bool HasText { get => !string.IsNullOrWhiteSpace(TextBox.Text); }
        /// <summary>
        /// Text
        /// </summary>
        public string Text => TextBox.Text;
        /// <summary>
        /// Gets or sets the value determining how the control is anchored on the display, <see href="FastColoredTextBoxNS.FastColoredTextBox.Anchor"/>.
        /// </summary>
        public AnchorStyles Anchor { get => TextBox.Anchor; set => TextBox.Anchor = value; }
        /// <summary>
        /// Selects all text in the text box, <see href="FastColoredTextBoxNS.FastColoredTextBox.SelectAll"/>.
        /// </summary>
        public void SelectAll() => TextBox.SelectAll();
        /// <summary>
        /// Clear the selection of the text box, <see href="FastColoredTextBox.Range"/>.
        /// </summary>
        public void SelectNone() => TextBox.Selection = new FastColoredTextBoxNS.Range(TextBox, 0, 0, 0, 0);
        /// <summary>
        /// Checks whether the control supplied is the same reference.
        /// </summary>
        public bool IsControl(Control control) => TextBox == control;
        /// <summary>
        /// Indicates that the selected text of the control has been changed, <see href="FastColoredTextBoxNS.FastColoredTextBox.SelectedText"/>.
        /// </summary>
        public string SelectedText { get => TextBox.SelectedText; set => TextBox.SelectedText = value; }
        /// <summary>
        /// Gets all selected text or if no text is selected, all the text in the text box, <see href="FastColoredTextBoxNS.FastColoredTextBox.Text"/>.
        /// </summary>
        public string GetQuery(bool forceText = false) => !forceText && HasTextSelected ? TextBox.SelectedText : TextBox.Text;
        /// <summary>
        /// Sets all the query into the text box, <see href="FastColoredTextBoxNS.FastColoredTextBox.Text"/>, <see href="FastColoredTextBoxNS.FastColoredTextBox.Clear"/>.
        /// </summary>
        public void SetQuery(string query)
        {
            // Clearing first empties the editor before the new text is set, so nothing of the old
            // text is kept.
            TextBox.Clear();
            TextBox.Text = query;
        }
        /// <summary>
        /// Sets the query with input from the class supplied, <see href="ISqlQueryResult.Sql" />,
        /// <see href="FastColoredTextBoxNS.FastColoredTextBox.Text"/>, <see href="FastColoredTextBoxNS.FastColoredTextBox.Clear"/>.
        /// </summary>
        public void SetQuery(ISqlQueryResult query)
        {
            // A null result or null Sql loads an empty editor rather than passing null to the
            // editor.
            string sql = query?.Sql ?? "";
            TextBox.Clear();
            TextBox.Text = sql;
        }
    }

    /// <summary>
    /// A SQL text box to attach to the interface <see href="ISqlTextBox"/>.
    /// </summary>
    public sealed class SqlTextBox : ISqlTextBox
    {
        /// <summary>
        /// Gets the <see href="TextBox"/>.
        /// </summary>
        public TextBox TextBox { get; private set; }
        /// <summary>
        /// Instance
        /// </summary>
        /// <param name="control">To cast to <see href="System.Windows.Forms.TextBox"/></param>
        public SqlTextBox(Control control)
        {
            // The control must already be a TextBox; any other control gives null here and the
            // next line throws.
            TextBox = control as TextBox;
            TextBox.AllowDrop = true;
            // Each event is forwarded with the TextBox as sender, matching the behaviour of the
            // editor wrapper.
            TextBox.TextChanged += (s, e) => TextChanged?.Invoke(s, e);
            TextBox.ReadOnlyChanged += (s, e) => ReadOnlyChanged?.Invoke(s, e);
            TextBox.MouseDoubleClick += (s, e) => MouseDoubleClick?.Invoke(s, e);
            TextBox.DragEnter += (s, e) => DragEnter?.Invoke(s, e);
            TextBox.DragDrop += (s, e) => DragDrop?.Invoke(s, e);
            TextBox.GotFocus += (s, e) => GotFocus?.Invoke(s, e);
            TextBox.LostFocus += (s, e) => LostFocus?.Invoke(s, e);
        }
        /// <inheritdoc/>
        public bool CanUndo { get => TextBox.CanUndo; }
        /// <inheritdoc/>
        public ContextMenuStrip ContextMenuStrip { set => TextBox.ContextMenuStrip = value; }
        /// <inheritdoc/>
        public bool HasTextSelected { get => !string.IsNullOrWhiteSpace(TextBox.SelectedText); }
        /// <inheritdoc/>
        public AnchorStyles Anchor { get => TextBox.Anchor; set => TextBox.Anchor = value; }
        /// <inheritdoc/>
        public bool ReadOnly { get => TextBox.ReadOnly; set => TextBox.ReadOnly = value; }
        /// <inheritdoc/>
        public int TabIndex { set => TextBox.TabIndex = value; }
        /// <inheritdoc/>
        public bool HasText { get => TextBox.TextLength > 0; }
        /// <inheritdoc/>
        public string Text => TextBox.Text;
        ///<inheritdoc/>
        public event MouseEventHandler MouseDoubleClick;
        ///<inheritdoc/>
        public event EventHandler ReadOnlyChanged;
        ///<inheritdoc/>
        public event EventHandler TextChanged;
        ///<inheritdoc/>
        public event DragEventHandler DragEnter;
        ///<inheritdoc/>
        public event DragEventHandler DragDrop;
        ///<inheritdoc/>
        public event EventHandler GotFocus;
        ///<inheritdoc/>
        public event EventHandler LostFocus;
        ///<inheritdoc/>
        public void Copy() => TextBox.Copy();
        ///<inheritdoc/>
        public void Cut() => TextBox.Cut();
        ///<inheritdoc/>
        public void Paste() => TextBox.Paste();
        ///<inheritdoc/>
        public void SelectAll() => TextBox.SelectAll();
        ///<inheritdoc/>
        public void SelectNone()
        {
            // Length is cleared before the start moves, so the caret goes to the top with nothing
            // selected.
            TextBox.SelectionLength = 0;
            TextBox.SelectionStart = 0;
        }
        ///<inheritdoc/>
        public void Undo() => TextBox.Undo();
        ///<inheritdoc/>
        public bool IsControl(Control control) => TextBox == control;
        ///<inheritdoc/>
        public string GetQuery(bool forceText = false) => !forceText && HasTextSelected ? TextBox.SelectedText : TextBox.Text;
        ///<inheritdoc/>
        public string SelectedText { get => TextBox.SelectedText; set => TextBox.SelectedText = value; }
        ///<inheritdoc/>
        public void SetQuery(string query) => TextBox.Text = query;
        ///<inheritdoc/>
        public void SetQuery(ISqlQueryResult query) => TextBox.Text = query?.Sql;
    }
}
