/*
 * Shows a modal dialog listing unsaved query results, each with a save action that writes its SQL
 * to the existing file or to a path picked in a save dialog. Once no item is unsaved, DialogResult
 * becomes OK. The designer-set DialogResult values make Cancel return Cancel and close-all return
 * No. A single result switches to singular wording.
 */
using BeldeRex.Controls;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Shared.Result;

namespace BeldeRex.QuickSQL;

public partial class FrmSaveUnsavedChanges : Form
{
    public FrmSaveUnsavedChanges(IEnumerable<ISqlQueryResult> unsavedResults,
        Languages language)
    {
        InitializeComponent();

        pcbDialogIcon.Image = SystemIcons.Exclamation.ToBitmap();
        fileListControl1.ResultFiles = unsavedResults;
        fileListControl1.UpdateSize();

        // Each row takes 32 pixels, capped at 96: five results give 160, clamped to 96, so the
        // list scrolls past three rows.
        int maxHeight = 96;
        int listCount = unsavedResults.Count();
        int minHeight = listCount * 32;

        if (listCount == 1)
        {
            languageExtender.SetLanguageValue(lblSvusf, "svusc");
            languageExtender.SetLanguageValue(btnCloseAll, "close");
        }
        if (minHeight > maxHeight)
        {
            minHeight = maxHeight;
        }
        panel1.Height = minHeight;

        // The old height minus the client height is the window frame; adding both panels fits the
        // client area to them exactly.
        Height = Height - ClientSize.Height + pnlMessage.Height + minHeight;

        language.AddLanguagesObject(languageExtender);
        Text = ApplicationInformation.ApplicationName;
    }
    public FrmSaveUnsavedChanges(ISqlQueryResult result, Languages languages) :
        this([result], languages)
    { }

    private void FileListControl1_SaveFileClicked(object sender, QueryEventArgs e)
        => Save(e.Result);
    private void Save(ISqlQueryResult result)
    {
        var sql = result.Sql;

        // Blank SQL is neither written nor marked saved.
        if (string.IsNullOrWhiteSpace(sql))
            return;

        // An existing file is overwritten without a prompt.
        if (File.Exists(result.FileName))
        {
            using var sw = new StreamWriter(result.FileName);
            sw.Write(sql);
            result.SetSaved(true);
        }
        else
        {
            var saveFileDialog = new SaveFileDialog()
            {
                FileName = result.FileName,
                Filter = $"Sql {languageExtender.LanguagesObject["fls", false]} (*.sql)|*.sql",
                AutoUpgradeEnabled = true
            };
            // Cancelling the dialog leaves the result unsaved.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                using var sw = new StreamWriter(saveFileDialog.FileName);
                sw.Write(sql);
                result.FileName = saveFileDialog.FileName;
                result.SetSaved(true);
            }
        }
        fileListControl1.Refresh();

        if (fileListControl1.ResultFiles.All(x => !x.Unsaved))
            DialogResult = DialogResult.OK;
    }
}
