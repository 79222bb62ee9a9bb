using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text;
using System.Xml;
using BeldeRex.Controls.Interfaces;
using BeldeRex.QuickSQL.Shared.Result;

namespace BeldeRex.QuickSQL.Engine.Result;

/// <summary>Represents a SQL query result model.</summary>
public sealed class SqlQueryResult : IDisposable, ISqlQueryResult, IEquatable<ISqlQueryResult>, IControlDocument
{
    /// <summary>Initializes a new <see cref="SqlQueryResult"/> instance to default.</summary>
    public SqlQueryResult()
    {
        // A fresh instance starts with an empty, writable table list, so a default-constructed
        // result reports no results and zero rows.
        ResultTables = new List<DataTable>();
        Sql = string.Empty;
        FileName = string.Empty;
    }

    /// <summary>Initializes a new <see cref="SqlQueryResult"/> instance.</summary>
    /// <param name="resultTables">The query results.</param>
    /// <param name="sql">SQL query source code.</param>
    /// <param name="recordsAffected">Number of records affected by the query.</param>
    /// <param name="fileName">File name associated to this instance.</param>
    public SqlQueryResult(List<DataTable> resultTables, string fileName, string sql = "", int recordsAffected = -1)
    {
        // The list is kept as given, not copied, so later changes by the caller show up in this
        // result.
        ResultTables = resultTables;
        Sql = sql;
        RecordsAffected = recordsAffected;
        FileName = fileName;
    }

    /// <summary>Initializes a new <see cref="SqlQueryResult"/> instance with an executed query.</summary>
    /// <param name="sql">SQL query source code.</param>
    /// <param name="fileName">File name associated to this instance.</param>
    public SqlQueryResult(string sql, string fileName)
        : this(new List<DataTable>(), fileName, sql, -1)
    {

    }

    #region Properties
    /// <inheritdoc/>
    public int RecordsAffected { get; private set; }
    /// <inheritdoc/>
    public string Sql { get; set; }
    /// <inheritdoc/>
    public string Database { get; private set; }
    /// <inheritdoc/>
    public string FileName { get; set; }
    /// <inheritdoc/>
    public bool HasResults => ResultTables != null && ResultTables.Count != 0;
    /// <inheritdoc/>
    public int ResultRows => ResultTables is null ? 0 : ResultTables.Select(t => t.Rows.Count).Sum();
    /// <inheritdoc/>
    public bool Unsaved { get; private set; }
    /// <inheritdoc/>
    public Image IconImage => Properties.Resources.sql;
    /// <inheritdoc/>
    public string Title => Path.GetFileName(FileName) + (Unsaved ? "*" : "");
    /// <inheritdoc/>
    public bool AllowClosing => true;
    #endregion

    #region Fields
    /// <inheritdoc/>
    public IList<DataTable> ResultTables { get; set; }
    #endregion

    #region Events
    /// <inheritdoc/>
    public event EventHandler ActivateSqlQueryResult;
    #endregion

    #region Methods

    /// <summary>Changes the value of <see cref="Unsaved"/>.</summary>
    /// <param name="saved"><see langword="false"/> to indicates that there are unsaved changes.</param>
    public void SetSaved(bool saved) => Unsaved = !saved;


    /// <summary>Replaces the current results, recordsAffected and query with a new one.</summary>
    public void ReplaceResult(ISqlQueryResult otherResult)
    {
        ResultTables = otherResult.ResultTables;
        RecordsAffected = otherResult.RecordsAffected;
        // Only a change of query text marks the result unsaved; new tables with the same query
        // leave the flag as it was.
        if (!Sql.Equals(otherResult.Sql))
            Unsaved = true;
        Sql = otherResult.Sql;
        Database = otherResult.Database;
    }

    /// <summary>Replaces the current result with one retrieved from a database reader and associated with a query statement.</summary>
    /// <param name="reader">A database query reader.</param>
    /// <param name="sql">SQL query source code.</param>
    /// <param name="database">Database name.</param>
    public void LoadResult(DbDataReader reader, string fileName, string sql, string database)
    {
        // The reader is disposed when loading ends, whether or not it returned any columns.
        using (reader)
        {
            // Creates a list of result tables, if any.
            if (reader.FieldCount != 0)
            {
                // A reader with no columns came from a statement that returned no rows, so the
                // previous tables are kept and only the counts and query change.
                List<DataTable> tables = new();

                // Each DataTable.Load call consumes one result set and moves the reader to the
                // next; the reader closes after the last one, which ends this loop.
                while (!reader.IsClosed)
                {
                    DataTable dataTable = new();
                    dataTable.BeginInit();
                    // Init and load-data mode are held open across the load and column
                    // preparation, so constraints and events are deferred until the table is
                    // complete.
                    dataTable.BeginLoadData();
                    dataTable.Load(reader, LoadOption.OverwriteChanges);

                    // Prepare the columns for human reading.
                    dataTable = dataTable.PrepareDataTable();

                    dataTable.EndLoadData();
                    dataTable.EndInit();

                    tables.Add(dataTable);
                }
                // Results read from a database are stored read-only, so adding to ResultTables
                // afterwards throws, unlike results loaded from XML.
                ResultTables = tables.AsReadOnly();
            }

            // Sets the query results data.
            RecordsAffected = reader.RecordsAffected;
            Sql = sql;
            Database = database;
            FileName = fileName;
            // A freshly run query always counts as unsaved, even when the text did not change.
            Unsaved = true;
        }
    }

    /// <inheritdoc/>
    public string GetMessage(BeldeRex.MLI.Languages languages) => RecordsAffected > 0 ? languages["sqlere", "%1", RecordsAffected.ToString(), false] : ResultRows > 0 ? languages["sqlenm", false] : languages["sqlenre", false];


    /// <summary>
    /// Only the reference to the table list is dropped; the tables themselves are not disposed
    /// here.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Clears all tables.
            ResultTables = null;
        }
    }
    #endregion

    #region IDisposable
    /// <inheritdoc/>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion

    #region Files

    public async Task ForEachDatatTableAsync(Func<DataTable, Task> task)
    {
        if (ResultTables != null)
        {
            foreach (DataTable table in ResultTables)
            {
                await task(table);
            }
        }
    }

    /// <summary>Saves the current result to a file.</summary>
    /// <param name="fileName">Filename of the result.</param>
    /// <param name="tableIndex">Index of table, or -1 for all tables.</param>
    public async Task SaveToFileAsync(string fileName, int tableIndex = -1)
    {
        // Unknown extensions fall through without writing anything.
        switch (Path.GetExtension(fileName).ToLower())
        {
            // Saves as BeldeRex SQLQueryResult Xml.
            case ".xml":
                // One table is saved on its own, without the query.
                SqlQueryResult saved = tableIndex == -1 ? this : new([ResultTables[tableIndex]], FileName, recordsAffected: RecordsAffected) { Database = Database };
                await Task.Run(() => new BeldeRex.Data.Xml.XmlProcessor(saved.ToXmlDocument()).SaveToFile(fileName));
                break;
            // Saves as Comma Separated Value (CSV).
            case ".csv":
                // Save selected table only.
                if (tableIndex != -1 || ResultTables.Count == 1)
                {
                    using BeldeRex.Data.Csv.CsvFile csvFile = new(';') { Encoding = Encoding.UTF8 };

                    csvFile.Table = ResultTables[tableIndex == -1 ? 0 : tableIndex];
                    await csvFile.SaveAsync(fileName);
                }

                // Save all tables as index enumerated files.
                else if (tableIndex == -1 && ResultTables.Count > 1)
                {
                    for (int i = 0; i < ResultTables.Count; i++)
                    {
                        FileInfo fileInfo = new(fileName);
                        // Each table goes to its own file named after its position, for example
                        // "out.csv" with three tables gives "out.0.csv", "out.1.csv" and
                        // "out.2.csv".
                        string name = Path.Combine(fileInfo.DirectoryName, Path.GetFileNameWithoutExtension(fileInfo.Name) + "." + i + ".csv");
                        using BeldeRex.Data.Csv.CsvFile csvFile = new(';') { Encoding = Encoding.UTF8 };

                        csvFile.Table = ResultTables[i];
                        await csvFile.SaveAsync(name);
                    }
                }
                break;
            // Saves the query as SQL content.
            case ".sql":
                using (StreamWriter sw = new(fileName))
                {
                    await sw.WriteAsync(Sql);
                }
                break;
        }
    }

    /// <summary>Gets a result from a saved file.</summary>
    public static async Task<SqlQueryResult> FromFileAsync(string fileName)
    {
        switch (Path.GetExtension(fileName).ToLower())
        {
            case ".xml":
            {
                return await Task.Run(() => FromXmlDocument(new BeldeRex.Data.Xml.XmlProcessor(fileName).Document, fileName));
            }
            case ".csv":
            {
                return await FromCsvDocument(fileName);
            }
            case ".sql":
            case ".txt":
            {
                using StreamReader sr = new(fileName);
                // A plain SQL or text file becomes a result holding only the query, with no tables
                // and -1 records affected.
                return new SqlQueryResult(await sr.ReadToEndAsync(), fileName);
            }
            default:
                // Any extension other than xml, csv, sql or txt is rejected.
                throw new IOException();
        };
    }
    /// <summary>Creates a new query result from a CSV document.</summary>
    /// <param name="fileName">Filename of the document.</param>
    public static async Task<SqlQueryResult> FromCsvDocument(string fileName)
    {
        BeldeRex.Data.Csv.CsvFile csvFile = new(fileName, ';');

        await csvFile.LoadAsync();
        // A CSV file always yields exactly one table and no query text.
        return new SqlQueryResult(new List<DataTable>(new DataTable[] { csvFile.Table }), fileName);
    }

    /// <summary>Creates a new query result from a XML document.</summary>
    /// <param name="document">XmlDocument to convert.</param>
    public static SqlQueryResult FromXmlDocument(XmlDocument document, string fileName = "")
    {
        BeldeRex.Data.Xml.XmlProcessor mainDocument = new(document);

        DataSet dataSet = new("QueryResult");

        // The root element must be named exactly SqlQueryResult, matching what ToXmlDocument
        // writes.
        if (mainDocument.RootElement.Name != "SqlQueryResult")
            throw new IOException("Incorrect format");

        XmlNode node = mainDocument.GetNodesCollectionFromPath("SqlQueryResult/QueryResult").First();
        string sql = mainDocument.GetNodesCollectionFromPath("SqlQueryResult/Sql").First().InnerText;
        // RowsAffected must be a valid integer, or parsing throws a FormatException.
        int recordsAffected = int.Parse(mainDocument.GetNodesCollectionFromPath("SqlQueryResult/RowsAffected").First().InnerText);
        string db = mainDocument.GetNodesCollectionFromPath("SqlQueryResult/Database").First().InnerText;

        mainDocument = new BeldeRex.Data.Xml.XmlProcessor(node);

        using (MemoryStream memory = new())
        {
            using (StreamWriter writer = new(memory, Encoding.Unicode))
            {
                // The QueryResult subtree is written out as text and read back by the DataSet,
                // which rebuilds the tables from that XML.
                writer.Write(mainDocument.ToString());
                writer.Flush();
                memory.Seek(0, SeekOrigin.Begin);
                dataSet.ReadXml(memory);
            }
        }

        SqlQueryResult result = new(sql, fileName) { RecordsAffected = recordsAffected, Database = db };
        foreach (DataTable table in dataSet.Tables.OfType<DataTable>())
            result.ResultTables.Add(table);

        // The tables are detached from the temporary DataSet so they can be used on their own in
        // the result.
        dataSet.Tables.Clear();

        return result;
    }

    /// <summary>Gets the current result as a new XML document.</summary>
    public XmlDocument ToXmlDocument()
    {
        using DataSet dataSet = new("QueryResult");
        // The tables are attached to a temporary DataSet only to produce XML, and detached again
        // below before the DataSet is disposed.
        dataSet.Tables.AddRange(ResultTables.ToArray());

        string xmlString = dataSet.GetXml();
        XmlDocument dataSetDocument = new();
        dataSetDocument.LoadXml(xmlString);

        BeldeRex.Data.Xml.XmlCreator xmlCreator = new();
        xmlCreator.CreateRootElement("SqlQueryResult");
        xmlCreator.CreateAndAppendNode("Sql", Sql, "", null);
        xmlCreator.CreateAndAppendNode("RowsAffected", RecordsAffected.ToString(), "", null);
        xmlCreator.CreateAndAppendNode("Database", Database, "", null);

        // The DataSet XML is imported because a node from another document cannot be appended
        // directly.
        XmlNode node = xmlCreator.Document.ImportNode(dataSetDocument.FirstChild, true);

        dataSet.Tables.Clear();

        xmlCreator.AppendNode(node);

        return xmlCreator.Document;
    }
    #endregion

    #region Equals
    /// <inheritdoc/>
    public bool Equals(ISqlQueryResult other) => other.FileName == FileName && other.Database == Database;
    #endregion

    #region IControlDocument
    /// <inheritdoc/>
    public void Activated() => ActivateSqlQueryResult?.Invoke(this, EventArgs.Empty);
    public void Deactivated() { }


    #endregion
}
