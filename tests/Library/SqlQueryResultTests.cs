/*
 * Checks how SqlQueryResult fills from a data reader and how it saves to and loads from XML, CSV
 * and SQL files in a per-test temporary folder. The Table helper builds one-row tables whose
 * column types follow the values. Each test compares the loaded rows with what was written,
 * including changes of form: binary becomes hex text, booleans become numbers, and after the XML
 * round trip the values come back as strings.
 */
using System.Data;
using BeldeRex.QuickSQL.Engine.Result;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public sealed class SqlQueryResultTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    /// <summary>
    /// Removes the folder with every file the test saved.
    /// </summary>
    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// Columns are named c0, c1 and so on in order, and each column's type is taken from its value,
    /// so no value may be null. One row holding the values is added.
    /// </summary>
    private static DataTable Table(params object[] row)
    {
        var table = new DataTable();
        foreach (object value in row)
            table.Columns.Add("c" + table.Columns.Count, value.GetType());
        table.Rows.Add(row);
        return table;
    }

    [Fact]
    public async Task ReaderResultsComeBackFromTheXmlFile()
    {
        using var set = new DataSet();
        set.Tables.Add(Table(1, "Ann", new byte[] { 0x0A, 0xFF }, true));
        // The second row puts DBNull in the byte[] column to check that a null survives the XML
        // file.
        set.Tables[0].Rows.Add(2, "Bob", DBNull.Value, false);
        set.Tables.Add(Table(5L));
        var result = new SqlQueryResult();

        // Reads both tables from the reader and keeps q.sql, the SQL text and the database name
        // with the result.
        result.LoadResult(set.CreateDataReader(), "q.sql", "select 1", "shop");

        Assert.Equal(2, result.ResultTables.Count);
        // Binary shows as hex and booleans as numbers.
        Assert.Equal([1, "Ann", "0AFF", 1], result.ResultTables[0].Rows[0].ItemArray);
        // A result filled from a reader counts as unsaved until it is written to a file.
        Assert.True(result.Unsaved);

        string file = Path.Combine(dir, "result.xml");
        await result.SaveToFileAsync(file);
        var loaded = await SqlQueryResult.FromFileAsync(file);

        Assert.Equal(("select 1", "shop", file), (loaded.Sql, loaded.Database, loaded.FileName));
        Assert.Equal(result.RecordsAffected, loaded.RecordsAffected);
        Assert.Equal(2, loaded.ResultTables.Count);
        // Row 1 of table 0: the integer 2 and the boolean false come back as the strings "2" and
        // "0", while DBNull stays DBNull.
        Assert.Equal(["2", "Bob", DBNull.Value, "0"], loaded.ResultTables[0].Rows[1].ItemArray);
        Assert.Equal("5", loaded.ResultTables[1].Rows[0][0]);
    }

    [Fact]
    public async Task CsvFilesHoldOneTableEachAndKeepDelimitersAndQuotes()
    {
        // A value begins with a quote and holds no delimiter; the last value ends in a quote, right
        // at the line's end.
        var result = new SqlQueryResult([Table("a;b", "x\";y", "\"hi\" she said", "x;say \"hi\""), Table("plain", "2")], "q.sql");
        string file = Path.Combine(dir, "out.csv");

        // Saved without a table index, each table goes to its own file with the index before the
        // extension: out.0.csv and out.1.csv.
        await result.SaveToFileAsync(file);
        // With index 1, only that table is written, to out.csv itself, which is why the last
        // assertion finds it equal to out.1.csv.
        await result.SaveToFileAsync(file, 1);

        var first = await SqlQueryResult.FromFileAsync(Path.Combine(dir, "out.0.csv"));
        // Column names come from the file's header line and match the c0 to c3 names the Table
        // helper gave.
        Assert.Equal(["c0", "c1", "c2", "c3"], first.ResultTables.Single().Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(["a;b", "x\";y", "\"hi\" she said", "x;say \"hi\""], first.ResultTables.Single().Rows[0].ItemArray);
        Assert.Equal(["plain", "2"], (await SqlQueryResult.FromFileAsync(Path.Combine(dir, "out.1.csv"))).ResultTables.Single().Rows[0].ItemArray);
        Assert.Equal(File.ReadAllText(Path.Combine(dir, "out.1.csv")), File.ReadAllText(file));
    }

    [Fact]
    public async Task SqlFileHoldsTheQueryOnly()
    {
        string file = Path.Combine(dir, "q.sql");
        // The result is built from SQL text and a file name only, with no tables, and the CRLF in
        // the text must survive.
        await new SqlQueryResult("select *\r\nfrom t", file).SaveToFileAsync(file);

        var loaded = await SqlQueryResult.FromFileAsync(file);

        Assert.Equal("select *\r\nfrom t", loaded.Sql);
        // Loading a .sql file gives the query alone, with no result tables.
        Assert.False(loaded.HasResults);
    }
}
