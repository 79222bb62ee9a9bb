namespace BeldeRex.QuickSQL.Engine.UI;

using System;
using System.Windows.Forms;
using BeldeRex.QuickSQL.Shared.Result;

/// <summary>
/// Most member names and types match Windows Forms control members, so a control subclass can
/// satisfy them with the members it inherits.
/// </summary>
public interface ISqlTextBox
{
    event MouseEventHandler? MouseDoubleClick;
    event EventHandler? ReadOnlyChanged;
    event EventHandler? TextChanged;
    event DragEventHandler? DragEnter;
    event DragEventHandler? DragDrop;
    event EventHandler? GotFocus;
    event EventHandler? LostFocus;

    bool CanUndo { get; }
    ContextMenuStrip? ContextMenuStrip { set; }
    bool HasTextSelected { get; }
    bool HasText { get; }
    bool ReadOnly { get; set; }
    int TabIndex { set; }
    string Text { get; }
    string SelectedText { get; set; }
    AnchorStyles Anchor { get; set; }

    void Copy();
    void Cut();
    void Paste();
    void SelectAll();
    void SelectNone();
    void Undo();
    bool IsControl(Control control);
    string GetQuery(bool forceText = false);
    void SetQuery(string query);
    void SetQuery(ISqlQueryResult query);
}
