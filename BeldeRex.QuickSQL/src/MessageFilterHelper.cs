/*
 * Adds one message filter to the application when constructed and lets callers attach handlers to
 * it for given message options. The Append overloads wrap a plain action, or a menu item's click,
 * into the Action<Message> form the filter stores, ignoring the message itself.
 */
using System.Windows.Forms;
using BeldeRex.QuickSQL.Shared;
using BeldeRex.Windows.Tools;

namespace BeldeRex.QuickSQL;

internal class MessageFilterHelper
{
    private readonly ApplicationMessageFilter messageFilter = new();

    internal MessageFilterHelper()
    {
        Application.AddMessageFilter(messageFilter);
    }

    public void Append(ApplicationMessageOptions option, Action<Message> action)
    {
        messageFilter.Append(option, action);
    }

    public void Append(ApplicationMessageOptions option, Action action)
    {
        messageFilter.Append(option, (_) => action.Invoke());
    }

    public void Append(ApplicationMessageOptions option, ToolStripItem item)
    {
        messageFilter.Append(option, (_) => item.PerformClick());
    }
}
