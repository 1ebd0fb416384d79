namespace Converter.Tests
{
    // The metadata of CaseCenter slides and folders travel beside local slides and folders in XML side files: written
    // when a slide or folder comes down from the server, read when it goes up.
    public sealed class CaseCenterMetadataTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("CaseCenterMetadata").FullName;

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        private Command Downloaded(bool anonymize) => new Command
        {
            OutputFile = Path.Combine(m_Folder, "slide.mrxs"),
            swAnonymizeSlide = anonymize,
            InputSlide = new SlideData
            {
                name = "Slide 1",
                ccdata = new CaseCenterSlideData { organ = "Liver", staining = "HE", description = "biopsy", barcode = "B-1" }
            }
        };

        private FolderData Folder() => new FolderData { name = "Case 1", type = FolderType.FT_FOLDER, ccdata = new CaseCenterFolderData { description = "first case" } };

        private static string Describe(CaseCenterSlideData data) => string.Join("|", data.name, data.organ, data.staining, data.description, data.barcode);

        [Fact]
        public void MetadataOfSlidesAndFoldersRoundTrip()
        {
            Command c = Downloaded(false);
            Assert.True(CaseCenterMetadata.WriteSlideData(c));
            CaseCenterSlideData read = null;
            Assert.True(CaseCenterMetadata.ReadSlideData(FileType.FT_LOCAL, c.OutputFile, false, ref read));
            Assert.Equal("Slide 1|Liver|HE|biopsy|B-1", Describe(read));

            string folder = Path.Combine(m_Folder, "Case 1");
            Assert.True(CaseCenterMetadata.WriteFolderData(folder, Folder(), false));
            Assert.Equal(new object[] { "Case 1", "1", "first case" }, CaseCenterMetadata.ReadFolderData(folder, false));
        }

        [Fact]
        public void AnonymizedSlidesAndFoldersCarryOnlyTheirNames()
        {
            Command c = Downloaded(true);
            Assert.True(CaseCenterMetadata.WriteSlideData(c));
            CaseCenterSlideData read = null;
            Assert.True(CaseCenterMetadata.ReadSlideData(FileType.FT_LOCAL, c.OutputFile, false, ref read));
            Assert.Equal("Slide 1||||", Describe(read));

            // read for an anonymized upload, metadata that are there are left out
            Assert.True(CaseCenterMetadata.WriteSlideData(Downloaded(false)));
            Assert.True(CaseCenterMetadata.ReadSlideData(FileType.FT_LOCAL, c.OutputFile, true, ref read));
            Assert.Equal("Slide 1||||", Describe(read));

            string folder = Path.Combine(m_Folder, "Case 1");
            Assert.True(CaseCenterMetadata.WriteFolderData(folder, Folder(), false));
            Assert.Equal(new object[] { "Case 1", "1", string.Empty }, CaseCenterMetadata.ReadFolderData(folder, true));
        }
    }
}
