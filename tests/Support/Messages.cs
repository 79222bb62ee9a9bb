using System.Reflection;

namespace BeldeRex.QuickSQL.Tests;

/// <summary>
/// The message boxes that windows show: under mono a MessageBox is a modal form of its own, run on
/// the window thread while the test awaits there.
/// </summary>
public static class Messages
{
    /// <summary>
    /// Waits for a message box, runs <paramref name="beforeAnswering"/>, closes the box with
    /// <paramref name="answer"/> and returns its text.
    /// </summary>
    public static async Task<string> Answer(DialogResult answer, Action? beforeAnswering = null)
    {
        Form? box = null;
        await Ui.Until(() => (box = Application.OpenForms.Cast<Form>()
            .FirstOrDefault(f => f.Visible && f.GetType().DeclaringType == typeof(MessageBox))) is not null);
        string text = (string)box!.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(box);
        beforeAnswering?.Invoke();
        box.DialogResult = answer;
        return text;
    }
}
