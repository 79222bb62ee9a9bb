/*
 * The start screen records the user's choice in Result and then closes, leaving Program to act on
 * it. Each start button is looked up in the options map to find its StartOption. The two file
 * options first show an open dialog rooted at the documents folder. The update button asks Lite
 * for a newer version, asks the user to confirm, downloads it while showing progress, and then
 * finishes with InstallUpdate and the downloaded file's path.
 */
using BeldeRex.Events;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.JalnoTra;
using BeldeRex.QuickSQL.Engine.Plugins;

namespace BeldeRex.QuickSQL;

/// <summary>
/// The start screen: the choice of how the program goes on, read by Program from <see cref="Result"/>.
/// </summary>
internal sealed partial class FrmLauncher : Form
{
    private readonly Languages lng;
    private readonly QuickSQLSettings settings;
    /// <summary>
    /// Maps each start button to the StartOption it chooses. SetLanguage uses the same map to label
    /// those buttons from the enum's language strings; btnCheckUpdate is not in the map and is
    /// labelled separately.
    /// </summary>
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
        // Registering SetLanguage with the language object lets the button texts follow a change
        // of language file.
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
        btnCheckUpdate.Text = lng["chkupd", false];
    }

    /// <summary>
    /// Both fields of Result are set before Close, because Program reads them only after the form
    /// has closed; options that have no file leave FileName null.
    /// </summary>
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

    #region Update

    /// <summary>
    /// Asks the update server for a newer version; one that is accepted is downloaded, its checksum
    /// checked, and handed to Program as <see cref="StartOption.InstallUpdate"/>.
    /// </summary>
    private async void BtnCheckUpdate_Click(object sender, EventArgs e)
    {
        // The button stays disabled for the whole check, across every await, so a second click
        // cannot start another check; the finally block enables it again.
        btnCheckUpdate.Enabled = false;
        try
        {
            Lite lite = new(ApplicationInformation.Guid, ApplicationInformation.ApplicationVersionString);
            AppUpdate update = await lite.GetAppUpdateAsync();
            // A null update means the server knows no newer version.
            if (update is null)
            {
                ShowMessage(lng["noupd", false], MessageBoxIcon.Information);
                return;
            }

            // %1 becomes the version and %2 the short date of the update; any answer other than
            // Yes ends the check without downloading.
            string offer = lng["updav", new ReplaceRule("%1", update.Version.ToString()), new ReplaceRule("%2", update.Update.ToShortDateString())];
            if (MessageBox.Show(this, offer, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // The download manager reports its errors as events and leaves the file missing.
            Exception? downloadError = null;
            // The handler stores the error in a local, so a reported error and a missing file both
            // count as a failed download below.
            lite.DownloadException += (s, ev) => downloadError = ev.Exception;
            lite.DownloadStatus += Lite_DownloadStatus;
            pbDownload.Value = 0;
            pbDownload.Visible = true;
            string file = await lite.DownloadUpdateAsync(update);
            if (downloadError is not null || !File.Exists(file))
            {
                // When the file is missing but no error was reported, the message gets an empty
                // reason.
                ShowMessage(lng["upderr", "%1", downloadError?.Message ?? string.Empty], MessageBoxIcon.Error);
                return;
            }

            Finish(StartOption.InstallUpdate, file);
        }
        catch (AppNotFoundException)
        {
            ShowMessage(lng["updnf", false], MessageBoxIcon.Warning);
        }
        catch (InvalidDataException)
        {
            ShowMessage(lng["updmd5", false], MessageBoxIcon.Error);
        }
        catch (HttpRequestException ex)
        {
            ShowMessage(lng["upderr", "%1", ex.Message], MessageBoxIcon.Error);
        }
        finally
        {
            // If the form was disposed during an await, its controls are left untouched.
            if (!IsDisposed)
            {
                pbDownload.Visible = false;
                btnCheckUpdate.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Shows the download's progress.
    /// </summary>
    private void Lite_DownloadStatus(object sender, DownloadStatusEventArgs e)
    {
        // Status events can arrive off the UI thread, so the handler re-posts itself with
        // BeginInvoke and updates the bar only on the UI thread.
        if (InvokeRequired)
        {
            BeginInvoke(new Action(() => Lite_DownloadStatus(sender, e)));
            return;
        }
        if (e.Status == DownloadStatus.Complete)
            pbDownload.Value = pbDownload.Maximum;
        else if (e.TotalSize > 0)
            pbDownload.Value = (int)(Math.Min(e.TotalBytes, e.TotalSize) * pbDownload.Maximum / e.TotalSize);
    }

    private void ShowMessage(string text, MessageBoxIcon icon) => MessageBox.Show(this, text, Text, MessageBoxButtons.OK, icon);

    #endregion
}
