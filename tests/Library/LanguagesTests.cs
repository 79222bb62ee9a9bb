/*
 * Writes an English language file into a temp Languages folder, registers replace rules and loads
 * the language named by the settings. It then checks case-insensitive lookup, raw lookup, a
 * missing key and enum names.
 */
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.Tools;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public sealed class LanguagesTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void SettingsCultureFallsBackToEnglishFileWithReplaceRulesAndEnumNames()
    {
        Directory.CreateDirectory(Path.Combine(dir, "Languages"));
        // The langc line lists en-US and en-GB, which come back as CultureNames.
        File.WriteAllLines(Path.Combine(dir, "Languages", "English.msel"),
        [
            "// QuickSQL",
            ";;mselang;langc;en-US;en-GB",
            ";;lng",
            "Welcome;Welcome to %prog%nl%eOpen%p3",
            "(enum)BeldeRex.QuickSQL.Engine.StartUpMode.Login;Login screen",
        ]);
        // As Program does: the folder beside the exe, then the culture of the settings.
        var languages = new Languages(dir + Path.DirectorySeparatorChar);
        // %nl becomes a line break, %e an ampersand, %p3 an ellipsis and %prog the program name.
        languages.AddReplaceRules(new ReplaceRule("%nl", "\r\n"), new ReplaceRule("%e", "&"),
            new ReplaceRule("%p3", '…'), new ReplaceRule("%prog", "QuickSQL"));
        // No Dutch file exists, so the test expects loading to fall back to English.
        var settings = new QuickSQLSettings(Path.Combine(dir, "s.set")) { UseSystemCulture = false, CultureName = "nl-NL" };

        Reflection.LoadLanguageFromSetting(languages, settings);

        Assert.Equal("English", languages.Current);
        Assert.Equal(["en-US", "en-GB"], languages.CultureNames);
        // Lookup ignores the key's case and applies the replace rules.
        Assert.Equal("Welcome to QuickSQL\r\n&Open…", languages["WELCOME"]);
        // With true, the text comes back with no rules applied.
        Assert.Equal("Welcome to %prog%nl%eOpen%p3", languages["welcome", true]);
        // A missing key gives the key back with a percent sign in front.
        Assert.Equal("%missing", languages["missing"]);
        // Enum entries are keyed as (enum) plus the type's full name and the member name.
        Assert.Equal("Login screen", languages.GetEnumString(StartUpMode.Login));
    }
}
