/*
 * Helpers that pass XML between nodes, documents, text and files: a node is copied into its own
 * document by re-parsing its markup, and a document is written to indented text, which the file
 * methods then write as UTF-16.
 */
using System.Text;
using System.Xml;

namespace BeldeRex.Data.Xml;

internal static class Converter
{

    public static XmlDocument XmlNodeToDocument(XmlNode node)
    {
        var newDoc = new XmlDocument();
        //Ensures any namespace info from the parent document node are retained
        newDoc.LoadXml(node.OuterXml);

        return newDoc;
    }

    public static IEnumerable<XmlNode> NodeListToCollection(XmlNodeList nodeList)
        => nodeList.Cast<XmlNode>();

    /// <summary>
    /// Indents two spaces per level and writes every line break in the text as Environment.NewLine,
    /// so the output looks the same whatever breaks the source held.
    /// </summary>
    public static string XmlDocToString(XmlDocument document)
    {
        StringBuilder stringBuilder = new();
        XmlWriterSettings settings = new()
        {
            Indent = true,
            IndentChars = "  ",
            NewLineChars = Environment.NewLine,
            NewLineHandling = NewLineHandling.Replace
        };

        using (XmlWriter writer = XmlWriter.Create(stringBuilder, settings))
        {
            document.Save(writer);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Overwrites any existing file, since append is false.
    /// </summary>
    public static void XmlDocToFile(XmlDocument document, string fileName)
    {
        using StreamWriter outFile = new(fileName, false, Encoding.Unicode);
        outFile.Write(XmlDocToString(document));
    }

    public static async Task<bool> XmlDocToFileAsync(XmlDocument document, string fileName, System.Threading.CancellationToken cancellationToken = default)
    {
        using StreamWriter outFile = new(fileName, false, Encoding.Unicode);
        await outFile.WriteAsync(XmlDocToString(document));
        return true;
    }

}
