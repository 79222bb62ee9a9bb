using System.Diagnostics;
using System.Text;
using Xunit.Sdk;

namespace BeldeRex.QuickSQL.Tests.ProgramTests;

/// <summary>
/// The built program in a child process on the test display (DISPLAY), with a home folder of its
/// own: its settings go to XDG_CONFIG_HOME (mono's ApplicationData) and its documents folder to
/// HOME (mono's MyDocuments). Its windows are found and driven with xdotool.
/// </summary>
internal sealed class QuickSQLProcess : IDisposable
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(40);
    private readonly StringBuilder output = new();
    private Process? process;

    public QuickSQLProcess(bool withDocumentsFolder = true)
    {
        Home = Path.Combine(Path.GetTempPath(), "quicksql-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Home);
        if (withDocumentsFolder)
            Directory.CreateDirectory(DocumentsFolder);
    }

    /// <summary>
    /// The program with the MySQL plugin in the user's plugin folder (Plugins in the documents folder).
    /// </summary>
    public static QuickSQLProcess WithMySqlPlugin()
    {
        QuickSQLProcess program = new();
        string plugins = Directory.CreateDirectory(Path.Combine(program.DocumentsFolder, "Plugins")).FullName;
        File.Copy(Path.Combine(program.ProgramFolder, "MySQL.zip"), Path.Combine(plugins, "MySQL.zip"));
        return program;
    }

    public string Home { get; }

    public string DocumentsFolder => Path.Combine(Home, "BeldeRex QuickSQL");

    public string SettingsFile => Path.Combine(Home, "cfg", "BeldeRex", "QuickSQL", "quicksql.set");

    /// <summary>
    /// The folder of the exe that is started.
    /// </summary>
    public string ProgramFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

    public bool HasExited => process!.HasExited;

    public void Start(params string[] args)
    {
        string exe = Path.Combine(ProgramFolder, "BeldeRex.QuickSQL.exe");
        ProcessStartInfo info = new("mono", string.Join(" ", new[] { exe }.Concat(args).Select(a => $"\"{a}\"")))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.EnvironmentVariables["HOME"] = Home;
        info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, "cfg");
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        process = Process.Start(info)!;
        process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    /// <summary>
    /// Waits for the program to end and returns its exit code.
    /// </summary>
    public int WaitForExit()
    {
        if (!process!.WaitForExit((int)Timeout.TotalMilliseconds))
            throw new XunitException("The program did not end." + Output);
        return process.ExitCode;
    }

    /// <summary>
    /// Waits for a visible top-level window whose title matches <paramref name="title"/> and
    /// returns its id.
    /// </summary>
    public string WaitForWindow(string title)
    {
        var watch = Stopwatch.StartNew();
        while (watch.Elapsed < Timeout)
        {
            string found = Xdotool("search", "--maxdepth", "1", "--onlyvisible", "--name", title).Trim();
            if (found.Length > 0)
                return found.Split('\n')[0];
            if (process!.HasExited)
                throw new XunitException($"The program ended ({process.ExitCode}) before a window \"{title}\" showed." + Output);
            Thread.Sleep(200);
        }
        throw new XunitException($"No window \"{title}\" showed." + Output);
    }

    /// <summary>
    /// Sends keys (xdotool key names) to a window.
    /// </summary>
    public void Key(string window, params string[] keys) => Xdotool(new[] { "key", "--window", window }.Concat(keys).ToArray());

    public void Type(string window, string text) => Xdotool("type", "--window", window, text);

    /// <summary>
    /// Clicks a point of a window, as a user gives it the focus.
    /// </summary>
    public void Click(string window, int x, int y) => Xdotool("mousemove", "--window", window, x.ToString(), y.ToString(), "click", "1");

    private string Output { get { lock (output) return Environment.NewLine + output; } }

    private static string Xdotool(params string[] args)
    {
        ProcessStartInfo info = new("xdotool", string.Join(" ", args.Select(a => $"\"{a}\"")))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var xdotool = Process.Start(info)!;
        string result = xdotool.StandardOutput.ReadToEnd();
        xdotool.WaitForExit(10000);
        Thread.Sleep(300);
        return result;
    }

    public void Dispose()
    {
        if (process is not null && !process.HasExited)
        {
            process.Kill();
            process.WaitForExit(10000);
        }
        process?.Dispose();
        try { Directory.Delete(Home, true); } catch (IOException) { }
    }
}
