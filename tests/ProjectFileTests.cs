/*
 * Tests that ProjectFile.Open parses a file whose inline DTD declares an external entity without
 * resolving it, and that a missing file or an unclosed root element surfaces as an exception.
 */
using System.IO;
using System.Xml;
using DotSpatial.XML;
using Xunit;

namespace Tests
{
    public class ProjectFileTests
    {
        [Fact]
        public void OpenLoadsWithoutFetchingExternalEntities()
        {
            using (var temp = new TempFolder())
            {
                // The entity file does not exist: a resolver would fail to fetch it.
                string file = temp.File("project.xml", "<!DOCTYPE project [<!ENTITY ext SYSTEM \"missing.txt\">]><project>&ext;</project>");
                // Passing means Open returned without throwing, since no assertion follows.
                new ProjectFile().Open(file);
            }
        }

        [Fact]
        public void OpenThrowsOnMissingFileOrMalformedXml()
        {
            using (var temp = new TempFolder())
            {
                Assert.ThrowsAny<IOException>(() => new ProjectFile().Open(temp.File("missing.xml")));
                Assert.Throws<XmlException>(() => new ProjectFile().Open(temp.File("bad.xml", "<project>")));
            }
        }
    }
}
