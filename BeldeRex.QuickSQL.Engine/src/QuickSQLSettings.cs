using BeldeRex.MLI;
using BeldeRex.Settings;

namespace BeldeRex.QuickSQL.Engine;

/// <summary>
/// The settings for BeldeRex QuickSQL
/// </summary>
public sealed class QuickSQLSettings : SettingContainerBase<QuickSQLSettings>, ILanguageSetting
{
    /// <summary>
    /// Create a new instance of the <see cref="QuickSQLSettings"/> class
    /// </summary>
    /// <param name="fileName"></param>
    public QuickSQLSettings(string fileName) : base(fileName, new CsvSettingSerialiser())
    {
        // The default documents folder is a subfolder of the user's Documents folder. It is set in
        // the constructor, before any settings are loaded.
        DocumentsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "BeldeRex QuickSQL");
        // Registered so the serialiser can read and write StartUpMode values.
        RegisterEnumConverter<StartUpMode>();
    }

    /// <summary>
    /// Keep the main form always on top
    /// </summary>
    public bool MainFormAlwaysOnTop { get; set; } = false;
    /// <summary>
    /// Display system database
    /// </summary>
    public bool ShowSystemDatabases { get; set; } = false;
    /// <summary>
    /// Checks if the System runs in the current culture
    /// </summary>
    public bool UseSystemCulture { get; set; } = true;
    /// <summary>
    /// Use the windows authentication for MSSQLServer
    /// </summary>
    public bool AlwaysUseWindowsAuthentication { get; set; } = false;
    /// <summary>
    /// Always allow query edit
    /// </summary>
    public bool AlwaysAllowQueryEdit { get; set; }
    /// <summary>
    /// When a query completes, the result is set on the top. (Restart is required)
    /// </summary>
    public bool ResultDefaultOnTop { get; set; }
    /// <summary>
    /// Checks if the password of a login should be remembered
    /// </summary>
    public bool RememberPassword { get; set; } = true;
    /// <summary>
    /// The culture name e.g. en-US
    /// </summary>
    public string CultureName { get; set; } = "en-US";
    /// <summary>
    /// The date and time format of the application
    /// </summary>
    public string DateTimeFormat { get; set; } = @"dd-MM-yyy HH:mm:ss";
    /// <summary>
    /// The documents folder where documents are stored
    /// </summary>
    public string DocumentsFolder { get; set; }
    /// <summary>
    /// Shows the null value as null in the grid, otherwise it is left empty
    /// </summary>
    public bool ShowNullValueAsNull { get; set; } = true;
    /// <summary>
    /// Enable history for storing query history
    /// </summary>
    public bool EnableHistory { get; set; } = true;
    /// <summary>
    /// Allow the closing of the last document
    /// </summary>
    public bool AllowClosingLastDocument { get; set; }
    /// <summary>
    /// The width of the Server Explorer
    /// </summary>
    public int TableContainerWidth { get; set; }
    /// <summary>
    /// The visibility of the Server Explorer
    /// </summary>
    public bool TableContainerVisible { get; set; }
    /// <summary>
    /// Get the document folder
    /// </summary>
    /// <param name="subfolder"></param>
    /// <returns></returns>
    public string GetDocumentsFolder(string subfolder = "")
    {
        // An empty or whitespace subfolder returns the root documents folder.
        if (!string.IsNullOrWhiteSpace(subfolder))
        {
            return Path.Combine(DocumentsFolder, subfolder);
        }
        return DocumentsFolder;
    }
    /// <summary>
    /// When opening a table, open the query in a new tab or replace the current one
    /// </summary>
    public bool OpenTableQueryInNewTab { get; set; } = true;
    /// <summary>
    /// The startup screen mode for when QuickSQL loads
    /// </summary>
    public StartUpMode StartUpMode { get; set; } = StartUpMode.StartScreen;
}
