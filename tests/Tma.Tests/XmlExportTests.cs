using System.Text;
using TMA.Provider.Project.Export.XML;

namespace Tma.Tests
{
    public class Sample
    {
        public string Name { get; set; }
        public int Column { get; set; }
    }

    public class XmlExportTests
    {
        [Fact]
        public void SerializesWithoutNamespaceDeclarationsAndReadsBack()
        {
            var xml = XmlSerializer.Serialize(new Sample { Name = "Core A1", Column = 3 });

            Assert.DoesNotContain("xmlns", xml);
            var back = (Sample)new System.Xml.Serialization.XmlSerializer(typeof(Sample)).Deserialize(new StringReader(xml));
            Assert.Equal("Core A1", back.Name);
            Assert.Equal(3, back.Column);
        }

        [Fact]
        public void BinaryOutputIsTheSameXmlEndingInOneZeroByte()
        {
            var sample = new Sample { Name = "x", Column = 1 };
            XmlSerializer.Serialize(sample, out byte[] bytes);

            Assert.Equal(0, bytes[^1]);
            Assert.Equal(XmlSerializer.Serialize(sample), Encoding.UTF8.GetString(bytes, 0, bytes.Length - 1).TrimStart('\uFEFF'));
        }
    }
}
