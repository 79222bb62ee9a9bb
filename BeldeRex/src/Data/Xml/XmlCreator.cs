using System.Xml;

namespace BeldeRex.Data.Xml;

/// <summary>
/// Represents an <see cref="DocumentBase"/> for creating a new Xml document
/// </summary>
public sealed class XmlCreator : DocumentBase
{
    /// <summary>
    /// Creates a new instance of the <see cref="XmlCreator"/> class
    /// </summary>
    /// <param name="xDoc"></param>
    public XmlCreator(XmlDocument xDoc) : base(xDoc)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="XmlCreator"/> class
    /// </summary>
    /// <param name="xDoc"></param>
    public XmlCreator(XmlNode xDoc) : base(xDoc)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="XmlCreator"/> class
    /// </summary>
    public XmlCreator() : base()
    {
    }

    /// <summary>
    /// Creates a new empty xml document
    /// </summary>
    /// <param name="rootElement"></param>
    public XmlCreator(string rootElement,
                        string? namespaceURI = null,
                        string? xmlSchemaURI = null)
    {
        // Nothing can be subscribed to ExceptionEvent yet during construction, so a failure is
        // thrown instead of leaving a document without a root.
        Exception? error = null;
        ExceptionEvent += (sender, e) => error = e.Exception;
        if (CreateRootElement(rootElement, namespaceURI, xmlSchemaURI) is null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error!).Throw();
        }
    }

    /// <summary>
    /// Reads an existing xml document
    /// </summary>
    /// <param name="xmlFile"></param>
    public XmlCreator(FileInfo xmlFile)
    {
        if (!xmlFile.Exists)
        {
            throw new FileNotFoundException("Could not find the Xml file", xmlFile.FullName);
        }
        // This loads into the empty document created by the base constructor.
        Document.Load(xmlFile.FullName);
    }
    /// <summary>
    /// Creates the root element for the document
    /// </summary>
    /// <returns></returns>
    public XmlNode CreateRootElement(string name,
                                            string? namespaceURI = null,
                                            string? xmlSchemaURI = null)
    {
        try
        {
            // With no namespace, CreateNode inherits the root's namespace, and at this point there
            // is no root yet.
            var docNode = string.IsNullOrWhiteSpace(namespaceURI) ? CreateNode(name) : CreateNode(name, namespaceURI);
            if (!string.IsNullOrWhiteSpace(xmlSchemaURI))
            {
                var schemaLocation = Document.CreateAttribute("xsi", "schemaLocation", XMLSchemaInstanceURI);
                // The attribute value uses the "namespace location" pair form that LoadSchemaAsync
                // parses back.
                schemaLocation.Value = namespaceURI + " " + xmlSchemaURI;
                Document.Schemas.Add(namespaceURI, xmlSchemaURI);
                docNode.Attributes!.Append(schemaLocation);
            }
            // XmlDocument allows only one document element, so a second call throws. That error is
            // reported through the event and null is returned.
            Document.AppendChild(docNode);
            return docNode;
        }
        catch (Exception ex)
        {
            PerformExceptionEvent(ex);
            // Callers must check for null despite the non-nullable return type.
            return null!;
        }
    }

    public void AppendAttribute(XmlNode node, XmlAttribute attribute)
    {
        node.Attributes!.Append(attribute);
    }

    public void AppendAttribute(XmlNode node, string name, string value = "")
    {
        var attribute = Document.CreateAttribute(name);
        attribute.Value = value;
        AppendAttribute(node, attribute);
    }

    /// <summary>
    /// New elements default to the root's namespace, so children of a namespaced root do not end up
    /// with xmlns="".
    /// </summary>
    public XmlNode CreateNode(string type) => Document.CreateElement(type, RootElement?.NamespaceURI);

    public XmlNode CreateNode(string qualifiedName, string namespaceURI) => Document.CreateElement(qualifiedName, namespaceURI);
    
    public XmlNode CreateNodeWithInnerText(string type, object innerText)
    {
        var retNode = CreateNode(type);
        if(!string.IsNullOrWhiteSpace(innerText?.ToString()))
        {
            retNode.InnerText = innerText.ToString()!;
        }
        return retNode;
    }

    public XmlNode CreateAndAppendNode(string qualifiedName, string innerText = "", string namespaceURI = "", XmlNode? to = null)
    {
        // An empty namespace means the root's namespace, not "no namespace".
        var docNode = string.IsNullOrWhiteSpace(namespaceURI) ? CreateNode(qualifiedName) : CreateNode(qualifiedName, namespaceURI);
        if (!string.IsNullOrWhiteSpace(innerText))
        {
            docNode.InnerText = innerText;
        }
        AppendNode(docNode, to);
        return docNode;
    }

    public XmlNode CreateAndAppendNode(string type, object innerText, string namespaceURI = "", XmlNode? to = null)
    {
        return CreateAndAppendNode(type, innerText.ToString()!, namespaceURI, to);
    }

    /// <summary>
    /// With no target, the node is appended to the root element. This requires the root to exist.
    /// </summary>
    public void AppendNode(IXmlObject from, XmlNode? to = null)
    => (to ?? RootElement!).AppendChild(from.ToXmlNode(this));

    public void AppendNode(XmlNode from, XmlNode? to = null)
    => (to ?? RootElement!).AppendChild(from);
}
