using System.Xml;
using BeldeRex.Data.Xml;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public sealed class XmlCreatorTests
{
    [Fact]
    public void CreatorRefusesARootElementNameThatIsNoXmlName()
    {
        // A space is not allowed in an XML name.
        Assert.Throws<XmlException>(() => new XmlCreator("saved connections"));
    }
}
