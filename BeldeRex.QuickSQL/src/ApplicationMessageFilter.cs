using BeldeRex.QuickSQL.Shared;

namespace BeldeRex.Windows.Tools;

/// <summary>
/// An application-wide message filter that turns the program's shortcut keys into the actions
/// appended for their <see cref="ApplicationMessageOptions"/>.
/// </summary>
internal sealed class ApplicationMessageFilter : IMessageFilter
{
    private const int WM_KEYDOWN = 0x0100;
    private readonly Dictionary<ApplicationMessageOptions, Action<Message>> actions = [];

    /// <summary>
    /// Adds an action for an option; several actions for one option all run, in the order added.
    /// </summary>
    public void Append(ApplicationMessageOptions option, Action<Message> action)
        => actions[option] = actions.TryGetValue(option, out var existing) ? existing + action : action;

    /// <summary>
    /// A key that maps to an option with actions runs them and is not passed on.
    /// </summary>
    public bool PreFilterMessage(ref Message m)
    {
        if (m.Msg != WM_KEYDOWN)
            return false;

        ApplicationMessageOptions? option = (((Keys)(int)m.WParam & Keys.KeyCode) | Control.ModifierKeys) switch
        {
            Keys.F5 => ApplicationMessageOptions.Run,
            Keys.Control | Keys.O => ApplicationMessageOptions.OpenFile,
            Keys.Control | Keys.S => ApplicationMessageOptions.SaveFile,
            Keys.Control | Keys.N => ApplicationMessageOptions.NewFile,
            Keys.Control | Keys.W or Keys.Control | Keys.F4 => ApplicationMessageOptions.Close,
            _ => null
        };

        if (option is null || !actions.TryGetValue(option.Value, out var action))
            return false;

        action(m);
        return true;
    }
}
