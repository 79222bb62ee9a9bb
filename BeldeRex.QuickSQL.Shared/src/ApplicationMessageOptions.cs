/*
 * Numbers the application commands from 1: open, save, new, run, close.
 */
namespace BeldeRex.QuickSQL.Shared;

public enum ApplicationMessageOptions
{
    OpenFile = 1,
    SaveFile,
    NewFile,
    Run,
    Close
}
