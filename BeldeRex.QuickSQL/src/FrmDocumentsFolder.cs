using BeldeRex.MLI;

namespace BeldeRex.QuickSQL;

/// <summary>
/// Asks for the folder where the query documents are kept, on a start without one.
/// </summary>
internal sealed partial class FrmDocumentsFolder : Form
{
    internal FrmDocumentsFolder(string documentsFolder, Languages languages)
    {
        InitializeComponent();
        Icon = Properties.Resources.QuickSQLIcon;
        txtFolder.Text = documentsFolder;
        languages.AddLanguagesObject(languageExtender);
    }

    /// <summary>
    /// The folder chosen.
    /// </summary>
    internal string DocumentsFolder => txtFolder.Text;

    private void BtnBrowse_Click(object sender, EventArgs e)
    {
        using FolderBrowserDialog dialog = new() { SelectedPath = txtFolder.Text };
        if (dialog.ShowDialog(this) == DialogResult.OK)
            txtFolder.Text = dialog.SelectedPath;
    }

    /// <summary>
    /// The folder is created here, so that the next start finds it; one that cannot be created
    /// keeps the window open with the reason.
    /// </summary>
    private void BtnOK_Click(object sender, EventArgs e)
    {
        try
        {
            Directory.CreateDirectory(DocumentsFolder);
            DialogResult = DialogResult.OK;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
            MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
