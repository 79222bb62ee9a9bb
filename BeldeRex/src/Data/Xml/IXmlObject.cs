using System.Xml;

namespace BeldeRex.Data.Xml
{
    /// <summary>
    /// Implementations build their node through the given creator and must not return null.
    /// </summary>
    public interface IXmlObject
    {
        /// <summary>
        /// Should never return null.
        /// </summary>
        XmlNode ToXmlNode(XmlCreator creator);
    }
}
