/*
 * Checks that XmlSerializer fills the pt and en properties of HelpXMLEmplMonthWorkResume from the
 * attributes of the same names on the root element.
 */
using System.IO;
using System.Xml.Serialization;
using time.track;
using Xunit;

namespace TimeTrack.Tests
{
    public class HelpLinksTests
    {
        [Fact]
        public void HelpTextsAreReadFromXml()
        {
            var help = (HelpXMLEmplMonthWorkResume)new XmlSerializer(typeof(HelpXMLEmplMonthWorkResume))
                .Deserialize(new StringReader("<HelpXMLEmplMonthWorkResume pt=\"Resumo mensal\" en=\"Monthly resume\" />"));
            Assert.Equal("Resumo mensal", help.pt);
            Assert.Equal("Monthly resume", help.en);
        }
    }
}
