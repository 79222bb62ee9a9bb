/*
 * File extensions used by the engine, each written with its leading dot.
 */
namespace BeldeRex.QuickSQL.Engine;

internal static class Constants
{
    public const string XmlFileType = ".xml";
    public const string CsvFileType = ".csv";
    public const string SqlFileType = ".sql";
    public const string TxtFileType = ".txt";
}
