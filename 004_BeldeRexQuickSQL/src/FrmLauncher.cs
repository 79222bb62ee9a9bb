using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;

namespace BeldeRex.QuickSQL;

/// <summary>
/// The start screen: the choice of how the program goes on, read by Program from <see cref="Result"/>.
/// </summary>
internal sealed partial class FrmLauncher : Form
{
    private readonly Languages lng;
    private readonly QuickSQLSettings settings;
    private readonly Dictionary<Button, StartOption> options;

    internal FrmLauncher(QuickSQLHelper helper, PluginZipLoader pluginLoader)
    {
        InitializeComponent();
        Icon = Properties.Resources.QuickSQLIcon;
        lng = helper.LanguagesObject;
        settings = helper.Settings;
        Text = ApplicationInformation.ApplicationName;
        lblApp.Text = ApplicationInformation.ApplicationName;
        lblVersion.Text = ApplicationInformation.ApplicationVersionString;

        options = new()
        {
            { btnLogin, StartOption.Login },
            { btnMainWindow, StartOption.Default },
            { btnOpenQueryFile, StartOption.OpenQueryFile },
            { btnOpenDataFile, StartOption.OpenDataFile },
            { btnExit, StartOption.Exit },
        };
        lng.AddNewFileMethod(SetLanguage, true);
    }

    /// <summary>
    /// The choice made; closing the window chooses <see cref="StartOption.Exit"/>.
    /// </summary>
    internal SplashStartResult Result { get; } = new();

    private void SetLanguage()
    {
        foreach (var option in options)
            option.Key.Text = lng.GetEnumString(option.Value);
    }

    private void Finish(StartOption option, string? fileName = null)
    {
        Result.StartOption = option;
        Result.FileName = fileName;
        Close();
    }

    /// <summary>
    /// Asks for the file of an option; a cancelled dialog keeps the start screen open.
    /// </summary>
    private void ChooseFile(StartOption option, string filter)
    {
        using OpenFileDialog dialog = new() { Filter = filter, InitialDirectory = settings.DocumentsFolder };
        if (dialog.ShowDialog(this) == DialogResult.OK)
            Finish(option, dialog.FileName);
    }

    private void BtnLogin_Click(object sender, EventArgs e) => Finish(StartOption.Login);

    private void BtnMainWindow_Click(object sender, EventArgs e) => Finish(StartOption.Default);

    private void BtnOpenQueryFile_Click(object sender, EventArgs e)
        => ChooseFile(StartOption.OpenQueryFile, $"SQL {lng["fls", false]} (*.sql;*.txt)|*.sql;*.txt");

    private void BtnOpenDataFile_Click(object sender, EventArgs e)
        => ChooseFile(StartOption.OpenDataFile, $"CSV/XML {lng["fls", false]} (*.csv;*.xml)|*.csv;*.xml");

    private void BtnExit_Click(object sender, EventArgs e) => Finish(StartOption.Exit);
}
