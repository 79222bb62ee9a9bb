// Stand-in for the TaskDialog API of Windows Forms on .NET 5 and later, which net48 lacks: only the
// members Program.cs (ShowHelp) calls, shown as a plain modal Form.
using System.Collections.ObjectModel;

namespace System.Windows.Forms;

/// <summary>
/// Where a task dialog first shows.
/// </summary>
public enum TaskDialogStartupLocation
{
    /// <summary>Centred on the owner window (the active form), or on the screen without one.</summary>
    CenterOwner
}

/// <summary>
/// Where the expander's text shows.
/// </summary>
public enum TaskDialogExpanderPosition
{
    /// <summary>Below the footnote.</summary>
    AfterFootnote
}

/// <summary>
/// An image shown in a task dialog.
/// </summary>
public class TaskDialogIcon
{
    internal readonly Image Image;
    /// <summary>Instance from an icon.</summary>
    public TaskDialogIcon(Icon icon) => Image = icon.ToBitmap();
    /// <summary>Instance from a bitmap.</summary>
    public TaskDialogIcon(Bitmap image) => Image = image;
}

/// <summary>
/// A command button of a task dialog.
/// </summary>
public class TaskDialogButton
{
    internal readonly string Text;
    internal readonly bool Enabled, AllowCloseDialog;
    internal TaskDialogButton(string text, bool enabled, bool allowCloseDialog)
    {
        Text = text;
        Enabled = enabled;
        AllowCloseDialog = allowCloseDialog;
    }
}

/// <summary>
/// The command buttons of a task dialog, in the order shown.
/// </summary>
public class TaskDialogButtonCollection : Collection<TaskDialogButton>
{
    /// <summary>
    /// Adds a button; one with <paramref name="allowCloseDialog"/> closes the dialog when clicked.
    /// </summary>
    public TaskDialogButton Add(string text, bool enabled, bool allowCloseDialog)
    {
        var button = new TaskDialogButton(text, enabled, allowCloseDialog);
        Add(button);
        return button;
    }
}

/// <summary>
/// A line with an icon at the foot of a task dialog.
/// </summary>
public class TaskDialogFootnote
{
    /// <summary>Gets or sets the text.</summary>
    public string Text { get; set; }
    /// <summary>Gets or sets the icon.</summary>
    public TaskDialogIcon Icon { get; set; }
}

/// <summary>
/// Text that a toggle button shows and hides.
/// </summary>
public class TaskDialogExpander
{
    /// <summary>Gets or sets the text shown when expanded.</summary>
    public string Text { get; set; }
    /// <summary>Gets or sets the toggle button's text while collapsed.</summary>
    public string CollapsedButtonText { get; set; }
    /// <summary>Gets or sets the toggle button's text while expanded.</summary>
    public string ExpandedButtonText { get; set; }
    /// <summary>Gets or sets where the text shows.</summary>
    public TaskDialogExpanderPosition Position { get; set; }
}

/// <summary>
/// The contents of a task dialog.
/// </summary>
public class TaskDialogPage
{
    /// <summary>Gets or sets the main text.</summary>
    public string Text { get; set; }
    /// <summary>Gets or sets the heading above the text.</summary>
    public string Heading { get; set; }
    /// <summary>Gets or sets the window title.</summary>
    public string Caption { get; set; }
    /// <summary>Gets or sets the icon beside the heading.</summary>
    public TaskDialogIcon Icon { get; set; }
    /// <summary>Gets or sets whether the window can be minimised.</summary>
    public bool AllowMinimize { get; set; }
    /// <summary>Gets or sets the footnote, or null for none.</summary>
    public TaskDialogFootnote Footnote { get; set; }
    /// <summary>Gets the command buttons.</summary>
    public TaskDialogButtonCollection Buttons { get; } = new();
    /// <summary>Gets or sets the button that has the focus and answers Enter, or null.</summary>
    public TaskDialogButton DefaultButton { get; set; }
    /// <summary>Gets or sets the expander.</summary>
    public TaskDialogExpander Expander { get; set; } = new();
}

/// <summary>
/// Shows task dialogs.
/// </summary>
public static class TaskDialog
{
    /// <summary>
    /// Shows <paramref name="page"/> as a modal window and returns the button that closed it, or
    /// null when it was closed without one.
    /// </summary>
    public static TaskDialogButton ShowDialog(TaskDialogPage page, TaskDialogStartupLocation startupLocation)
    {
        TaskDialogButton result = null;
        using var form = new Form
        {
            Text = page.Caption,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            MaximizeBox = false,
            MinimizeBox = page.AllowMinimize,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            StartPosition = Form.ActiveForm is null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent
        };
        var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Padding = new Padding(8) };
        form.Controls.Add(panel);
        panel.Controls.Add(Row(page.Icon, page.Heading, new Font(form.Font.FontFamily, form.Font.Size * 1.5f)));
        panel.Controls.Add(new Label { Text = page.Text, AutoSize = true, MaximumSize = new Size(640, 0) });

        var buttons = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
        panel.Controls.Add(buttons);
        foreach (var item in page.Buttons)
        {
            var button = new Button { Text = item.Text, Enabled = item.Enabled, AutoSize = true };
            button.Click += (s, e) =>
            {
                if (item.AllowCloseDialog)
                {
                    result = item;
                    form.Close();
                }
            };
            buttons.Controls.Add(button);
            if (item == page.DefaultButton)
            {
                form.AcceptButton = button;
                form.ActiveControl = button;
            }
        }

        if (page.Footnote is not null)
            panel.Controls.Add(Row(page.Footnote.Icon, page.Footnote.Text, null));

        if (!string.IsNullOrEmpty(page.Expander?.Text))
        {
            var expander = page.Expander;
            var text = new Label { Text = expander.Text, AutoSize = true, MaximumSize = new Size(640, 0), Visible = false };
            var toggle = new Button { Text = expander.CollapsedButtonText, AutoSize = true };
            toggle.Click += (s, e) =>
            {
                text.Visible = !text.Visible;
                toggle.Text = text.Visible ? expander.ExpandedButtonText : expander.CollapsedButtonText;
            };
            buttons.Controls.Add(toggle);
            panel.Controls.Add(text);
        }

        form.ShowDialog();
        return result;
    }

    /// <summary>
    /// A row of an icon (when given) and a text.
    /// </summary>
    private static FlowLayoutPanel Row(TaskDialogIcon icon, string text, Font font)
    {
        var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
        if (icon is not null)
            row.Controls.Add(new PictureBox { Image = icon.Image, SizeMode = PictureBoxSizeMode.AutoSize });
        row.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left, Font = font });
        return row;
    }
}
