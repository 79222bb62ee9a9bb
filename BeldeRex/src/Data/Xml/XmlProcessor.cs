using System.Xml;

namespace BeldeRex.Data.Xml;
/// <summary>
/// Thin query layer over the document held by DocumentBase; every member reads that document
/// directly, so nodes returned stay live parts of it.
/// </summary>
public sealed class XmlProcessor : DocumentBase
{
	/// <summary>
	/// Creates a new instance of the XmlProcessor class based upon an existing XmlDocument.
	/// </summary>
	/// <param name="xDoc"></param>
	public XmlProcessor(XmlDocument xDoc) : base(xDoc) { }
	/// <summary>
	/// Creates a new instance of the XmlProcessor class with a new XmlDocument based upon a XmlNode.
	/// </summary>
	/// <param name="xDoc"></param>
	public XmlProcessor(XmlNode xDoc) : base(xDoc) { }
	/// <summary>
	/// Creates a new instance of the XmlProcessor class based on a file name or path to an XML file. 
	/// </summary>
	/// <param name="fileName">File name or path to the XML file.</param>
	public XmlProcessor(string fileName) => Document.Load(fileName);
	/// <summary>
	/// Creates a new instance of the XmlProcessor class based on a FileInfo object referring to an XML file.
	/// </summary>
	/// <param name="file">File object reference the XML file.</param>
	public XmlProcessor(FileInfo file) : this(file.FullName) { }
	/// <summary>
	/// Creates a new instance of the XmlProcessor class based on XML stored in a string.
	/// </summary>
	/// <param name="xmlString">String containing the XML.</param>
	/// <returns>Instance of the XmlProcessor class.</returns>
	public static XmlProcessor ProcessorFromString(string xmlString)
	{
		// Parsing errors from LoadXml propagate to the caller; no processor is created for
		// malformed XML.
		XmlDocument xdoc = new();
		xdoc.LoadXml(xmlString);
		return new XmlProcessor(xdoc);
	}
	/// <summary>
	/// Returns a list of nodes based on the name of the node, ignoring namespaces.
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public XmlNodeList GetNodes(string name) => Document.GetElementsByTagName(name);
	/// <summary>
	/// Gets a single node from the XML document based on the XPath expression.
	/// </summary>
	/// <param name="xpath"></param>
	/// <returns></returns>
	public XmlNode GetSingleNodeFromPath(string xpath) => Document.SelectSingleNode(xpath);
	/// <summary>
	/// Gets a single node from the XML document based on the XPath expression and the namespace manager.
	/// </summary>
	/// <param name="xpath"></param>
	/// <param name="nsmgr"></param>
	/// <returns></returns>
	public XmlNode GetSingleNodeFromPath(string xpath, XmlNamespaceManager nsmgr) => Document.SelectSingleNode(xpath, nsmgr);
	/// <summary>
	/// Gets a list of nodes from the XML document based on the XPath expression.
	/// </summary>
	/// <param name="xPath"></param>
	/// <returns></returns>
	public XmlNodeList GetNodesFromPath(string xPath) => Document.SelectNodes(xPath);
	/// <summary>
	/// Gets a list of nodes from the XML document based on the XPath expression and the namespace manager.
	/// </summary>
	/// <param name="xPath"></param>
	/// <param name="nsmgr"></param>
	/// <returns></returns>
	public XmlNodeList GetNodesFromPath(string xPath, XmlNamespaceManager nsmgr) => Document.SelectNodes(xPath, nsmgr);
	/// <summary>
	/// Gets a collection of nodes from the XML document based on the XPath expression.
	/// </summary>
	/// <param name="xPath"></param>
	/// <returns></returns>
	public IEnumerable<XmlNode> this[string xPath] => GetNodesCollectionFromPath(xPath);
	/// <summary>
	/// Gets a collection of nodes from the XML document based on the XPath expression and the namespace manager.
	/// </summary>
	/// <param name="xPath"></param>
	/// <returns></returns>
	public IEnumerable<XmlNode> this[string xPath, XmlNamespaceManager nsmgr] => GetNodesCollectionFromPath(xPath, nsmgr);
	/// <summary>
	/// Returns the nodes in an IEnumerable<typeparamref name="XmlNode"/> collection, based on the name of the node, ignoring namespaces.
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public IEnumerable<XmlNode> GetNodesCollection(string name) => Converter.NodeListToCollection(GetNodes(name));
	/// <summary>
	/// Gets a collection of nodes from the XML document based on the XPath expression.
	/// </summary>
	/// <param name="xPath"></param>
	/// <returns></returns>
	public IEnumerable<XmlNode> GetNodesCollectionFromPath(string xPath) => Converter.NodeListToCollection(GetNodesFromPath(xPath));
	/// <summary>
	/// Gets a collection of nodes from the XML document based on the XPath expression and the namespace manager.
	/// </summary>
	/// <param name="xPath"></param>
	/// <param name="nsmgr"></param>
	/// <returns></returns>
	public IEnumerable<XmlNode> GetNodesCollectionFromPath(string xPath, XmlNamespaceManager nsmgr) => Converter.NodeListToCollection(GetNodesFromPath(xPath, nsmgr));
}
