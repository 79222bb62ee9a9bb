using BeldeRex.Data.Helper;
using System.Collections;
using System.Data;
using System.Text;

namespace BeldeRex.Data.Csv;
/// <summary>
/// Class containing methods for interaction with CSV files, stored as <see cref="DataTable"/>.
/// </summary>
public class CsvFile : ITable, IDisposable, IEnumerable<string[]>
{
	/// <summary>
	/// The escape character '/' only applies before a quote that is followed by the delimiter.
	/// </summary>
	private const char defaultDelimiter = ';', doubleQuote = '\"', escape = '/';

	/// <summary>
	/// Gets or sets the file of the <see cref="CsvFile"/>.
	/// </summary>
	/// <returns></returns>
	public FileInfo File { get; set; }
	/// <summary>
	/// Gets or sets the raw data <see cref="DataTable"/> of the CSV file.
	/// </summary>
	/// <returns></returns>
	public DataTable Table { get; set; }
	/// <summary>
	/// Gets or sets the delimiter used in the CSV file.
	/// </summary>
	/// <returns></returns>
	public char Delimiter { get; set; }
	/// <summary>
	/// Gets or sets a value indicating whether the CsvFile uses a header or not.
	/// </summary>
	/// <returns></returns>
	public bool ExcludeHeader { get; set; }
    /// <summary>
	/// Gets a collection of invalid lines that were present in the CSV file.
    /// </summary>
    /// <returns></returns>
	public IList<CsvLineError> InvalidLines { get; set; }
	/// <summary>
	/// Initializes a new blank instance of the <see cref="CsvFile"/> class with the specified delimiter.
	/// </summary>
	/// <param name="delimiter">The delimiter used within the CSV file.</param>
	public CsvFile(char delimiter = defaultDelimiter)
	{
		Table = new DataTable();
		// A blank file starts with one generated column so rows can be added without defining
		// columns.
		Table.Columns.Add();
		Delimiter = delimiter;
		// Used for reading as a fallback only; detected byte-order marks override it during load.
		Encoding = Encoding.Default;
		InvalidLines = new List<CsvLineError>();
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="CsvFile"/> class based upon a FileInfo instance and the specified delimiter.
	/// </summary>
	/// <param name="file">Object pointing to a CSV file.</param>
	/// <param name="delimiter">The delimiter used within the CSV file.</param>
	/// <exception cref="ArgumentNullException"></exception>
	public CsvFile(FileInfo file, char delimiter = defaultDelimiter) : this(delimiter) => File = file ?? throw new ArgumentNullException(nameof(file));
	/// <summary>
	/// Initializes a new instance of the <see cref="CsvFile"/> class based upon a filename or path to a CSV file and the specified delimiter.
	/// </summary>
	/// <param name="fileName">The path or name of the CSV file.</param>
	/// <param name="delimiter">The delimiter used within the CSV file.</param>
	public CsvFile(string fileName, char delimiter = defaultDelimiter) : this(new FileInfo(fileName), delimiter) { }
	/// <summary>
	/// Initializes a new instance of the <see cref="CsvFile"/> class based upon a filename or path to a CSV file and the specified delimiter.
	/// </summary>
	/// <param name="fileName">The path or name of the CSV file.</param>
	/// <param name="delimiter">The delimiter used within the CSV file.</param>
	public CsvFile(string fileName, string delimiter) : this(new FileInfo(fileName), delimiter[0])
	{
		// delimiter[0] is read in the chained constructor first, so an empty string throws
		// IndexOutOfRange before this check.
		if (delimiter.Length > 1)
			throw new ArgumentException("dilimeter should be 1 character", nameof(delimiter));
	}

    /// <summary>
    /// Gets or sets the output encoding of the CSV file.
    /// </summary>
	public Encoding Encoding { get; set; }

	/// <summary>
	/// Load the CSV file to a <see cref="DataTable"/>.
	/// </summary>
	/// <returns></returns>
	public async Task<bool> LoadAsync(string fileName = null, CancellationToken cancellationToken = default)
	{
        if (!string.IsNullOrWhiteSpace(fileName))
            File = new FileInfo(fileName);
			
		if (File == null)
			throw new NullReferenceException("File is null");
		if (!File.Exists)
			throw new FileNotFoundException(fileName);
        using var reader = new StreamReader(new FileStream(File.FullName, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding, true);
		// Keeps the encoding detected from the byte-order mark so a later save writes the same
		// encoding.
		Encoding = reader.CurrentEncoding;
		var dataTable = new DataTable(Path.GetFileNameWithoutExtension(File.Name));
		if (!ExcludeHeader)
		{
            // With a header, the first line defines the columns and fixes the column count for
            // every row.
            var line = await reader.ReadLineAsync();
			if (!string.IsNullOrWhiteSpace(line))
				foreach (string? name in ParseLine(line))
					dataTable.Columns.Add(new DataColumn(name, typeof(string)));
		}

		if (!cancellationToken.IsCancellationRequested)
		{
			// Errors from an earlier load are discarded only when loading proceeds.
			InvalidLines.Clear();
			while (!reader.EndOfStream)
			{
				var line = await reader.ReadLineAsync();
				try
				{
					if (!string.IsNullOrWhiteSpace(line))
					{
						// Headerless files take their column count from the first data row; with a
						// header, extra fields are refused.
						var newRow = ParseLine(line, ExcludeHeader && dataTable.Columns.Count == 0 ? null : dataTable.Columns.Count);
						if (ExcludeHeader && dataTable.Columns.Count == 0)
							dataTable.AddColumns(newRow.Length);
						// A row with fewer fields than columns is accepted, the remaining cells
						// stay null.
						dataTable.Rows.Add(newRow);
					}
                }
				catch (Exception e)
				{
					// The line is parsed again without a limit so the error holds every field
					// found.
					InvalidLines.Add(new CsvLineError(line, e.Message, ParseLine(line)));
				}
			}
		}
		// Cancellation leaves Table and File unchanged from before, apart from a new File name if
		// one was given.
		if (cancellationToken.IsCancellationRequested)
			return false;
		// The table is only swapped in after a full read, so Table never holds a half-loaded file.
		Table = dataTable;
		return true;
	}
    /// <inheritdoc/>
    public int ColumnCount => Table?.Columns?.Count ?? 0;
    /// <inheritdoc/>
    public int RowCount => Table?.Rows?.Count ?? 0;
	/// <summary>
	/// Saves the file to the specified location or existing file with the provided <see cref="DataTable"/>.
	/// </summary>
	/// <param name="fileName"></param>
	/// <param name="table"></param>
	/// <returns></returns>
	public static async Task<bool> SaveAsync(string fileName, DataTable table, char delimiter = defaultDelimiter, CancellationToken cancellationToken = default)
	{
		if (string.IsNullOrWhiteSpace(fileName))
			throw new ArgumentNullException(nameof(fileName));
		// Uses the new instance's default encoding and writes a header; disposing it also disposes
		// the caller's table.
		using var tempFile = new CsvFile(delimiter) { Table = table };
		return await tempFile.SaveAsync(fileName, cancellationToken);
	}
	/// <summary>
	/// Saves the file to the specified location or existing file.
	/// </summary>
	/// <param name="fileName"></param>
	/// <returns></returns>
	public async Task<bool> SaveAsync(string fileName = null, CancellationToken cancellationToken = default)
	{
        if (!string.IsNullOrWhiteSpace(fileName))
            File = new FileInfo(fileName);
        if (File == null)
            throw new NullReferenceException("File is null");
        if (Table == null)
			throw new NullReferenceException("Table is null");

		if (cancellationToken.IsCancellationRequested)
			return false;

        using var writer = new StreamWriter(File.FullName, false, Encoding);
        if (!ExcludeHeader)
        {
            var columnNames = new List<string>();
            foreach (DataColumn dc in Table.Columns.OfType<DataColumn>())
                columnNames.Add(dc.ColumnName);
            var columns = string.Join(Delimiter.ToString(), columnNames);
            await writer.WriteLineAsync(columns);
        }
        foreach (DataRow dr in Table.Rows.OfType<DataRow>())
        {
            // Rows whose cells are all blank are skipped, so a save then load can drop rows; a
            // null cell fails ToString here.
            if (!dr.ItemArray.All(d => string.IsNullOrWhiteSpace(d.ToString())))
                await writer.WriteLineAsync(ParseData(dr.ItemArray));
        }

        return true;
	}

    /// <summary>
    /// Processes the data to be written into a CSV file.
    /// </summary>
    /// <param name="data">The data to be processed.</param>
    /// <returns>The data as a string.</returns>
    string ParseData(object?[] data)
    {
		var finalData = new List<string>();
		foreach(var d in data)
		{
			var text = d?.ToString();
			// Quote followed by delimiter, e.g. "\";" with the default delimiter.
			var quoteAndDelimiter = doubleQuote + "" + Delimiter;

			// Line breaks become spaces because each row must stay on a single line for ParseLine.
			text = text.Replace("\n\r", " ");
			text = text.Replace("\n", " ");
			text = text.Replace("\r", " ");
			if (text.Contains(Delimiter) || text.Contains(doubleQuote))
			{
				if (text.Contains(quoteAndDelimiter))
					text = text.Replace(quoteAndDelimiter, escape + quoteAndDelimiter);
				// Values holding the delimiter or a quote are quoted, since a quote outside quotes
				// starts quoting when read.
				finalData.Add($"{doubleQuote}{text}{doubleQuote}");
			}
			else
				finalData.Add(text);
		}
		return string.Join(Delimiter.ToString(), finalData);
	}

    /// <summary>
    /// Parses a line of CSV data into an array of strings.
    /// </summary>
    /// <param name="line">The line of CSV data to be parsed.</param>
    /// <param name="maxColumns">The maximum number of columns allowed.</param>
    /// <returns>The parsed line of data as an array of strings.</returns>
    string[] ParseLine(string line, int? maxColumns = null)
    {
        var currentValue = new StringBuilder();
        char? previous = default;
        var inQuote = false;

        var values = new List<string>();

        void appendChar(char c)
        {
            currentValue.Append(c);
        }

        void appendValue(StringBuilder value, int? maximum)
        {
            // A null maximum never compares true, so parsing without a limit accepts any field
            // count.
            if (values.Count >= maximum)
            {
                // Overflowing fields are logged and dropped rather than thrown, so the row is
                // still added truncated.
                InvalidLines.Add(new CsvLineError(line, $"Invalid amount of columns, {maximum} expected - {values.Count} found.", [.. values]));
            }
            else
            {
                values.Add(value.ToString());
            }
            value.Clear();
        }

        for (var i = 0; i < line.Length; i++)
        {
            var currentChar = line[i];
            // next is null on the last character, which triggers the final appendValue.
            char? next = (i >= (line.Length - 1)) ? null : line[i + 1];

            if (!inQuote)
            {
                if (currentChar == Delimiter)
                {
                    appendValue(currentValue, maxColumns);
                }
                else if (currentChar == doubleQuote)
                {
                    inQuote = true;
                    // The opening quote is not the previous character of the value, so a quote
                    // right after it is read as the value's first character.
                    currentChar = default;
                }
                else
                {
                    appendChar(currentChar);
                }
            }
            else
            {
				// Two quotes in a row inside quotes: before the delimiter or at the line's end they
				// close the field, before a third quote they end quoting.
				if (previous == doubleQuote && currentChar == doubleQuote)
				{
					if (next == Delimiter || !next.HasValue)
					{
						inQuote = false;
						i++;
						appendValue(currentValue, maxColumns);
						continue;
					}
					else if (next == doubleQuote)
					{
						i++;
						inQuote = false;
						// The skipped quote may be the line's last character.
						next = (i >= (line.Length - 1)) ? null : next;
					}
					else
						continue;
				}
				else if (currentChar == doubleQuote)
				{
					// A lone quote closes the field only before the delimiter or at line end,
					// unless the escape char precedes it.
					if ((next == Delimiter && previous != escape) || !next.HasValue)
					{
						inQuote = false;
					}
					else if (next == Delimiter && previous == escape)
					{
						// The escape char already appended is removed, leaving a literal quote in
						// the field.
						currentValue.Remove(currentValue.Length - 1, 1);
						appendChar(currentChar);
					}
					else
					{
						appendChar(currentChar);
					}
				}
				else
				{
					appendChar(currentChar);
				}
			}
			previous = currentChar;
			// A trailing delimiter adds no empty last field, since the final append happens only
			// on the last character.
			if (next == null)
				appendValue(currentValue, maxColumns);
        }
        return [.. values];
    }

    protected void Dispose(bool disposing)
    {
		if(disposing)
		{
			// Disposing also disposes a table passed in from outside, as in the static SaveAsync.
			Table?.Dispose();
			File = null;
		}
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Non-string cells are filtered out by OfType, so arrays can be shorter than the column count.
    /// </summary>
    public IEnumerator<string[]> GetEnumerator()
    {
		if (Table == null)
			throw new NullReferenceException("Table is null");
        foreach (DataRow? row in Table.Rows)
            yield return row.ItemArray.OfType<string>().ToArray();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
/// <summary>
/// Holds information about an invalid line.
/// </summary>
public class CsvLineError
{
    internal CsvLineError(string line, string errorMessage, string[] data)
    {
        Line = line;
        ErrorMessage = errorMessage;
        Data = data;
    }

    /// <summary>
    /// The line that is not valid.
    /// </summary>
    /// <returns></returns>
    public string Line { get; }
    /// <summary>
    /// An message that provides details about the error.
    /// </summary>
    /// <returns></returns>
    public string ErrorMessage { get; }
    /// <summary>
    /// The parsed data of the invalid line.
    /// </summary>
    /// <returns></returns>
    public string[] Data { get; }
}
