using System.Text;
using TMA.Provider.Project.Export.XML;
using TMA.Provider.Project.Import.Model;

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

        [Fact]
        public void TmaProjectWrittenAsXmlReadsBackEqual()
        {
            var project = new TMAProject("1.0");
            var donor = new DonorBlock { Id = "D7", Name = "Donor 7" };
            donor.MedicalInfos.Add(new MedicalInfo("Diagnosis", "Adenocarcinoma"));
            donor.MedicalInfos.Add(new MedicalInfo("Age", "64"));
            project.DonorBlocks.Add(donor);
            var block = new RecipientBlock { Id = "B1", Name = "Block 1", Columns = 4, Rows = 3 };
            block.Sectors.Add(new Sector("Tumour", "Tumour", 1, 1, 2, 3));
            block.Cores.Add(new Core
            {
                Id = "12", Name = "Core 12", Comment = "central", Color = "#FFFF0000", DonorCoreHeight = "2.5",
                DonorBlockId = "D7", SectorId = "Tumour", Column = 2, Row = 3
            });
            project.RecipientBlocks.Add(block);

            var xml = XmlSerializer.Serialize(project);

            var back = new System.Xml.Serialization.XmlSerializer(typeof(TMAProject)).Deserialize(new StringReader(xml));
            Assert.Equivalent(project, back, strict: true);
        }
    }
}
