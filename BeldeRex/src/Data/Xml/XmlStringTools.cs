/*
 * Lets XML text be turned into an XmlProcessor with a string extension call.
 */
namespace BeldeRex.Data.Xml;

public static class XmlStringTools
{
    public static XmlProcessor ToXmlProcessor(this string xmlString)
        => XmlProcessor.ProcessorFromString(xmlString);
}
