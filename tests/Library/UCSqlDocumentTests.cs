/*
 * Checks that typing in a UCSqlDocument updates its SqlQueryResult: the new SQL lands in the
 * query, the query is marked unsaved and the document raises TextChanged. The test runs twice,
 * with and without FastColoredTextBox.dll beside the assemblies, each time in a separate
 * AppDomain, and expects a different editor type each time. DocumentProbe does the work inside
 * that domain on an STA thread and reports back a single string.
 */
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.UI;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

/// <summary>
/// Shares the windows collection, so it never runs alongside the other tests that open windows.
/// </summary>
[Collection(WindowsCollection.Name)]
public sealed class UCSqlDocumentTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// UCSqlDocument looks for FastColoredTextBox.dll in the application's folder, so each case runs
    /// in an application domain whose folder holds the built assemblies with or without it.
    /// </summary>
    [Theory]
    [InlineData(true, "FastColoredTextBoxNS.FastColoredTextBox")]
    [InlineData(false, "System.Windows.Forms.TextBox")]
    public void TypingInTheEditorMarksTheQueryUnsaved(bool withEditorDll, string editor)
    {
        // The folder the test assembly was loaded from supplies the built dlls to copy.
        string bin = Path.GetDirectoryName(new Uri(typeof(DocumentProbe).Assembly.CodeBase).LocalPath);
        foreach (string dll in Directory.GetFiles(bin, "*.dll"))
        {
            // Every dll is copied, except FastColoredTextBox.dll when withEditorDll is false.
            if (withEditorDll || Path.GetFileName(dll) != "FastColoredTextBox.dll")
                File.Copy(dll, Path.Combine(dir, Path.GetFileName(dll)));
        }
        // The new domain's application folder is the temporary folder, so the editor lookup sees
        // only the copied dlls.
        AppDomain domain = AppDomain.CreateDomain("app", null, new AppDomainSetup { ApplicationBase = dir });
        try
        {
            // The probe is created inside the new domain; because it is a MarshalByRefObject, the
            // call runs there and the string comes back.
            var probe = (DocumentProbe)domain.CreateInstanceAndUnwrap(typeof(DocumentProbe).Assembly.FullName, typeof(DocumentProbe).FullName);
            // The string holds the editor type, the query SQL, Unsaved and whether TextChanged
            // fired, e.g. "System.Windows.Forms.TextBox select 2 True True" without the dll.
            Assert.Equal($"{editor} select 2 True True", probe.TypeInNewDocument());
        }
        finally
        {
            // Unloads the domain even when the assertion fails.
            AppDomain.Unload(domain);
        }
    }

    public sealed class DocumentProbe : MarshalByRefObject
    {
        public string TypeInNewDocument()
        {
            // Gets either the summary or the exception text from the thread before Join returns.
            string outcome = null;
            // Windows Forms controls need a single-threaded apartment, so the work runs on a new
            // STA thread that the caller joins.
            var thread = new Thread(() =>
            {
                try
                {
                    var query = new SqlQueryResult("select 1", "q.sql");
                    using var document = new UCSqlDocument(query);
                    bool raised = false;
                    document.TextChanged += (s, e) => raised = true;
                    // The document's first child control is taken to be the editor whose type and
                    // text are checked.
                    Control box = document.Controls[0];
                    box.Text = "select 2";
                    outcome = $"{box.GetType().FullName} {query.Sql} {query.Unsaved} {raised}";
                }
                catch (Exception e)
                {
                    // An exception on this thread would not reach the test, so its text is
                    // returned and shows in the failed assertion.
                    outcome = e.ToString();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            return outcome;
        }
    }
}
