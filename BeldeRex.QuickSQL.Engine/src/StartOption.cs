/*
 * Startup actions and initial screens; Exit is -1, and the other options count up from Default at
 * 0.
 */
namespace BeldeRex.QuickSQL.Engine;

public enum StartOption
{
    Exit = -1,
    Default = 0,
    OpenQueryFile,
    OpenDataFile,
    Login,
    InstallUpdate,
}

public enum StartUpMode
{
    MainWindow,
    StartScreen,
    Login,
}
