/*
 * Round-trips setting containers through their files. Each test sets a container's properties,
 * saves, builds a new container on the same path, loads it and compares the values.
 * QuickSQLSettings is checked as the program uses it. XmlSettings uses an XmlSettingSerialiser
 * with converter types for enums, flag combinations, string lists, points and GUIDs. CsvSettings
 * uses a CsvSettingSerialiser, and the test edits its file by hand to blank one value. All files
 * live in a per-test temporary folder that is removed on dispose.
 */
using BeldeRex.QuickSQL.Engine;
using BeldeRex.Settings;
using BeldeRex.Tools;
using BeldeRex.Tools.TypeConverters;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public sealed class SettingsTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void QuickSqlSettingsComeBackFromTheCsvFile()
    {
        // As Program does: a file in a settings folder that does not exist yet; Load makes the folder.
        string file = Path.Combine(dir, "Settings", "quicksql.set");
        var saved = new QuickSQLSettings(file);
        // Load runs before any value is set, so the later Save writes the loaded values together
        // with the changed ones.
        saved.Load();
        saved.StartUpMode = StartUpMode.Login;
        saved.UseSystemCulture = false;
        saved.CultureName = "nl-NL";
        // A path holding a semicolon and slashes must come back unchanged.
        saved.DocumentsFolder = "/home/a;b/Queries";
        saved.TableContainerWidth = 321;
        saved.Save();

        var loaded = new QuickSQLSettings(file);
        loaded.Load();
        Assert.Equal(StartUpMode.Login, loaded.StartUpMode);
        Assert.False(loaded.UseSystemCulture);
        Assert.Equal("nl-NL", loaded.CultureName);
        Assert.Equal("/home/a;b/Queries", loaded.DocumentsFolder);
        Assert.Equal(321, loaded.TableContainerWidth);
        // ShowNullValueAsNull is never assigned here, so it must still read true after saving and
        // loading.
        Assert.True(loaded.ShowNullValueAsNull);
    }

    [Fact]
    public void XmlContainerWithConvertersComesBackFromTheXmlFile()
    {
        string file = Path.Combine(dir, "settings.xml");
        Guid id = Guid.NewGuid();
        // Both containers use one serialiser, each with the same converter types.
        var serialiser = new XmlSettingSerialiser(new AssemblyInfo(typeof(XmlSettings).Assembly));
        using (var saved = new XmlSettings(file, serialiser))
        {
            saved.Mode = StartUpMode.MainWindow;
            // A combination of flags, which is no single member.
            saved.Attributes = FileAttributes.ReadOnly | FileAttributes.Hidden;
            // The items hold a comma, a semicolon and a non-ASCII letter, so the list converter
            // must keep each item whole and the XML must keep the text.
            saved.Names = ["a,b", "ü;c"];
            // A negative coordinate checks that the point converter keeps the sign.
            saved.Location = new Point(-3, 40);
            saved.Id = id;
            saved.Limit = 7;
        } // Dispose saves.

        var loaded = new XmlSettings(file, serialiser);
        loaded.Load();
        Assert.Equal(StartUpMode.MainWindow, loaded.Mode);
        Assert.Equal(FileAttributes.ReadOnly | FileAttributes.Hidden, loaded.Attributes);
        Assert.Equal(["a,b", "ü;c"], loaded.Names);
        Assert.Equal(new Point(-3, 40), loaded.Location);
        Assert.Equal(id, loaded.Id);
        Assert.Equal(7, loaded.Limit);
        // Empty is never assigned, so it must come back null rather than 0.
        Assert.Null(loaded.Empty);
    }

    [Fact]
    public void DateComesBackAndABlankNumberLoadsAsItsDefault()
    {
        string file = Path.Combine(dir, "dates.set");
        // The 250 milliseconds check that the date keeps sub-second precision through the file.
        DateTime when = new(2024, 12, 24, 13, 45, 0, 250);
        new CsvSettings(file) { When = when }.Save();
        // A value left blank in the file.
        File.WriteAllLines(file, File.ReadAllLines(file).Select(l => l.StartsWith("Count;") ? "Count;System.Int32;" : l));

        var loaded = new CsvSettings(file);
        loaded.Load();
        Assert.Equal(when, loaded.When);
        // Count was saved as 5, its initial value. With the value blanked, loading gives 0, the
        // default of int, not 5.
        Assert.Equal(0, loaded.Count);
    }

    /// <summary>
    /// The primary constructor hands the file name and a new CSV serialiser to the base class, with
    /// the container's own type as the generic argument.
    /// </summary>
    public sealed class CsvSettings(string fileName) : SettingContainerBase<CsvSettings>(fileName, new CsvSettingSerialiser())
    {
        public DateTime When { get; set; }
        public int Count { get; set; } = 5;
    }

    /// <summary>
    /// Besides the file and serialiser, the constructor passes false plus the enum and converter
    /// types that cover Mode, Attributes, Names, Location and Id.
    /// </summary>
    public sealed class XmlSettings(string fileName, XmlSettingSerialiser serialiser) : SettingContainerBase<XmlSettings>(fileName,
        serialiser, false,
        typeof(StartUpMode), typeof(FileAttributes), typeof(ListTypeConverter<string>), typeof(PointTypeConverter), typeof(GuidTypeConverter))
    {
        /// <summary>
        /// The initial values differ from what the test assigns, so a matching value after loading
        /// must have come from the file.
        /// </summary>
        public StartUpMode Mode { get; set; } = StartUpMode.Login;
        public FileAttributes Attributes { get; set; } = FileAttributes.Normal;
        public IList<string> Names { get; set; } = [];
        public Point Location { get; set; }
        public Guid Id { get; set; }
        public int? Limit { get; set; }
        public int? Empty { get; set; }
    }
}
