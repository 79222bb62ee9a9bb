using System.Diagnostics;
using System.IO;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Update;

/// <summary>
/// Runs the stand-in update server (stubs/UpdateServer/update_server.py) on 127.0.0.1:443 over a
/// temporary folder of installer files, for the tests of a class.
/// Needs stubs/UpdateServer/setup run first (hosts entry and certificate).
/// </summary>
public sealed class UpdateServer : IDisposable
{
    readonly Process process;

    public string Root { get; } = Path.Combine(Path.GetTempPath(), "quicksql-updates-" + Guid.NewGuid().ToString("N"));

    public UpdateServer()
    {
        Directory.CreateDirectory(Root);
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "stubs", "UpdateServer", "update_server.py")))
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        var script = Path.Combine(dir, "stubs", "UpdateServer", "update_server.py");
        process = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" \"{Root}\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        });
        var ready = process.StandardOutput.ReadLineAsync();
        if (!ready.Wait(TimeSpan.FromSeconds(20)) || ready.Result != "listening")
        {
            Dispose();
            throw new InvalidOperationException("The update server did not start: " + process.StandardError.ReadToEnd());
        }
    }

    /// <summary>Puts an installer file for the app and version into the server's folder.</summary>
    public string AddInstaller(Guid app, string version, string fileName, byte[] content)
    {
        var dir = Directory.CreateDirectory(Path.Combine(Root, app.ToString(), version));
        var file = Path.Combine(dir.FullName, fileName);
        File.WriteAllBytes(file, content);
        return file;
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit(5000);
        process.Dispose();
        Directory.Delete(Root, true);
    }
}
