using BeldeRex.Events;
using System.Xml;
using System.Xml.Schema;

namespace BeldeRex.Data.Xml;

/// <summary>
/// Represents a base for any xml document
/// </summary>
public abstract class DocumentBase
{
    /// <summary>
    /// Raised in place of throwing by save and root-creation methods that report failure through a
    /// return value.
    /// </summary>
    public event EventHandler<ExceptionEventArgs>? ExceptionEvent;

    protected const string XMLSchemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

    /// <summary>
    /// Registers the schema named in xsi:schemaLocation so that ValidateAsync has something to
    /// check against. It silently does nothing when there is no root, no namespace, or no location.
    /// </summary>
    public async Task LoadSchemaAsync()
    {
        if (RootElement is null || RootElement.Attributes is null)
        {
            return;
        }
        if (string.IsNullOrWhiteSpace(RootElement.NamespaceURI))
        {
            return;
        }
        var schemaNamespace = RootElement.NamespaceURI;
        // This looks the attribute up by the literal prefix "xsi", so a document that binds
        // another prefix to the schema-instance namespace is not found.
        var schemaLocation = RootElement.Attributes["xsi:schemaLocation"]?.Value;
        if (string.IsNullOrWhiteSpace(schemaLocation))
        {
            return;
        }
        // schemaLocation holds whitespace-separated "namespace location" pairs, so the location
        // after the root's namespace is used, else the second item. For example, "urn:a a.xsd"
        // gives "a.xsd". Text with no whitespace is used whole.
        var locations = schemaLocation.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
        schemaLocation = locations[Math.Min(Math.Max(Array.IndexOf(locations, schemaNamespace), 0) + 1, locations.Length - 1)];

        // Adding the schema may fetch and compile the file, so it runs off the calling thread.
        await Task.Run(() => Document.Schemas.Add(schemaNamespace, schemaLocation));
    }

    protected void PerformExceptionEvent(Exception ex) => this.ExceptionEvent?.Invoke(this, new(ex));

    /// <summary>
    /// The document is used as given, not copied, so changes made through this object show up in
    /// the caller's document.
    /// </summary>
    public DocumentBase(System.Xml.XmlDocument xDoc) => Document = xDoc;

    public DocumentBase(System.Xml.XmlNode xDocNode)
        : this(Converter.XmlNodeToDocument(xDocNode))
    {
    }

    public DocumentBase() : this(new System.Xml.XmlDocument())
    {
    }

    public System.Xml.XmlDocument Document { get; set; }

    public System.Xml.XmlNode? RootElement => Document.DocumentElement;
    public System.Xml.XmlNode? FirstChild => RootElement?.FirstChild;

    /// <summary>
    /// Binds the given prefix to the root's namespace so XPath queries can address
    /// default-namespace elements.
    /// </summary>
    public System.Xml.XmlNamespaceManager GetXmlNamespaceManager(string rootNamespacePrefix)
    {
        if (RootElement is null)
        {
            throw new Exception("The document does not have a root element.");
        }
        var xmlManager = new System.Xml.XmlNamespaceManager(Document.NameTable);
        xmlManager.AddNamespace(rootNamespacePrefix, RootElement.NamespaceURI);
        return xmlManager;
    }

    public override string ToString() => Converter.XmlDocToString(Document);

    /// <summary>
    /// Saves the document to a file
    /// </summary>
    /// <param name="file">The file to save to</param>
    /// <returns>true if saved, false otherwise</returns>
    public bool SaveToFile(FileInfo file) => SaveToFile(file.FullName);

    /// <summary>
    /// Saves the document to a file
    /// </summary>
    /// <param name="fileName">The fileName to save to</param>
    /// <returns>true if saved, false otherwise</returns>
    public bool SaveToFile(string fileName)
    {
        try
        {
            Converter.XmlDocToFile(Document!, fileName);
            return true;
        }
        catch (Exception ex)
        {
            this.PerformExceptionEvent(ex);
            return false;
        }
    }

    /// <summary>
    /// Saves the document to a file
    /// </summary>
    /// <param name="file">The file to save to</param>
    /// <returns>true if saved, false otherwise</returns>
    public async Task<bool> SaveToFileAsync(FileInfo file, CancellationToken cancellationToken = default)
    => await this.SaveToFileAsync(file.FullName, cancellationToken);

    /// <summary>
    /// Saves the document to a file
    /// </summary>
    /// <param name="fileName">The fileName to save to</param>
    /// <returns>true if saved, false otherwise</returns>
    public async Task<bool> SaveToFileAsync(string fileName, CancellationToken cancellationToken = default)
    {
        try
        {
            await Converter.XmlDocToFileAsync(this.Document!, fileName, cancellationToken);
            return true;
        }
        catch (Exception ex)
        {
            this.PerformExceptionEvent(ex);
            return false;
        }
    }

    /// <summary>
    /// This enumerates only the direct children of the root, not descendants.
    /// </summary>
    public IEnumerator<XmlNode> GetEnumerator()
    {
        if (RootElement is null)
        {
            throw new Exception("The document does not have a root element.");
        }
        return Converter.NodeListToCollection(RootElement.ChildNodes).GetEnumerator();
    }

    /// <summary>
    /// With noExceptions set, any failure, including cancellation, returns false. Otherwise only
    /// schema validation errors are rethrown, and other exceptions propagate unchanged. When a
    /// handler is supplied, Validate reports errors to it instead of throwing.
    /// </summary>
    public async Task<bool> ValidateAsync(bool noExceptions = false,
                                            ValidationEventHandler? validationEventHandler = null,
                                            System.Threading.CancellationToken cancellationToken = default)
    {
        try
        {
            await Task.Run(() => Document.Validate(validationEventHandler), cancellationToken);
            return true;
        }
        catch (XmlSchemaValidationException) when (!noExceptions)
        {
            throw;
        }
        catch when (noExceptions)
        {
            return false;
        }
    }
}
