using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.Tools;

namespace BeldeRex.QuickSQL.Tests;

/// <summary>
/// The program's shared parts as Program makes them, for the window tests.
/// </summary>
internal static class TestProgram
{
    /// <summary>
    /// Settings kept in <paramref name="folder"/>, which is also the documents folder, in the
    /// language they name rather than the system's.
    /// </summary>
    internal static QuickSQLSettings Settings(string folder) => new(Path.Combine(folder, "quicksql.set")) { UseSystemCulture = false, DocumentsFolder = folder };

    /// <summary>
    /// The helper over <paramref name="settings"/>, with the language files beside the tests.
    /// </summary>
    internal static QuickSQLHelper Helper(QuickSQLSettings settings)
    {
        Languages languages = new(AppDomain.CurrentDomain.BaseDirectory);
        Reflection.LoadLanguageFromSetting(languages, settings);
        QuickSQLHelper helper = new(settings);
        languages.AddLanguagesObject(helper);
        return helper;
    }
}
