using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System.Text.RegularExpressions;
using Tests.Shared;

namespace Dicom.Wrapper.Tests
{
    public class DataSetTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("dcm-").FullName;

        public void Dispose() => Directory.Delete(m_Folder, true);

        [Theory]
        [InlineData(false, false, true)]   // basic offset table reserved and filled in, defined lengths
        [InlineData(true, false, false)]   // empty basic offset table, undefined lengths
        [InlineData(false, true, true)]    // extended offset table
        public void WrittenInstanceReadsBackAndDcmdumpAcceptsIt(bool omitBOT, bool extendedOffsetTable, bool explicitLengthSequences)
        {
            var instance = new TestInstance();
            string path = Path.Combine(m_Folder, "instance.dcm");

            instance.DataSet.Write(path, TypeHelper.JPEGBaseline, omitBOT, extendedOffsetTable, explicitLengthSequences);

            var (exitCode, dump) = DcmDump.Run(path, "+E");
            Assert.True(exitCode == 0, dump);
            Assert.Contains("PixelSequence #=4", dump);
            Assert.Contains("[TEST CREATOR]", dump);
            Assert.Contains($"[{FellowOakDicom.DicomImplementation.ClassUID}]", dump);
            var offsetTable = Regex.Match(dump, @"\(fffe,e000\) pi ([0-9a-f\\]*)").Groups[1].Value;
            Assert.Equal(omitBOT || extendedOffsetTable ? "" : @"00\00\00\00\10\00\00\00\20\00\00\00", offsetTable);

            IDcmDataSet read = TestInstance.Factory.NewDcmDataSet(path);
            Assert.Equal(instance.InstanceUID, read.InstanceUID);
            Assert.Equal(TypeHelper.JPEGBaseline, read.OriginalTS);
            Assert.Equal("VOLUME", read.GetValues<string>(Keyword.ImageType)[2]);
            Assert.Equal(3, read.Get<int>(Keyword.NumberOfFrames));
            Assert.Equal(0.00025, read.Get<IDcmSequence>(Keyword.SharedFunctionalGroupsSequence)[0]
                                      .Get<IDcmSequence>(Keyword.PixelMeasuresSequence)[0].GetValues<double>(Keyword.PixelSpacing)[1]);
            Assert.Equal(3, read.Get<IDcmSequence>(Keyword.PerFrameFunctionalGroupsSequence)[1]
                               .Get<IDcmSequence>(Keyword.PlanePositionSlideSequence)[0].Get<int>(Keyword.ColumnPositionInTotalImagePixelMatrix));
            IDcmPrivateBlock block = TestInstance.Factory.NewDcmPrivateBlock(TestInstance.Creator, 0x0009, read);
            Assert.Equal("private text", block.Get<string>(0x01));
            Assert.Equal(1.5, block.GetWithValueType<double>(0x02));
            for (int frame = 0; frame < TestInstance.Frames.Length; frame++)
            {
                using var stored = new MemoryStream();
                read.GetPixelStream(frame + 1).CopyTo(stored);
                Assert.Equal(TestInstance.Stored(frame), stored.ToArray());
            }
            if (extendedOffsetTable)
            {
                Assert.Equal(new ulong[] { 0, 16, 32 }, read.GetValues<ulong>(Keyword.ExtendedOffsetTable));
                Assert.Equal(new ulong[] { 8, 8, 10 }, read.GetValues<ulong>(Keyword.ExtendedOffsetTableLengths));
            }
            read.Dispose();

            IDcmDataSet withoutPixels = TestInstance.Factory.NewDcmDataSet(path, false);
            Assert.False(withoutPixels.ContainsTag(Keyword.PixelData));
            Assert.Equal("P-1", withoutPixels.Get<string>(Keyword.PatientID));
            withoutPixels.Dispose();
        }

        [Fact]
        public void WrittenAgainWithFewerFramesAndTheExtendedOffsetTableTheInstanceHoldsThoseFrames()
        {
            var instance = new TestInstance();
            instance.DataSet.Write(Path.Combine(m_Folder, "first.dcm"), TypeHelper.JPEGBaseline, false, true, true);
            instance.SetFrameCount(2);   // as the last instance of a concatenation
            string path = Path.Combine(m_Folder, "last.dcm");

            instance.DataSet.Write(path, TypeHelper.JPEGBaseline, false, true, true);

            IDcmDataSet read = TestInstance.Factory.NewDcmDataSet(path);
            Assert.Equal(new ulong[] { 0, 16 }, read.GetValues<ulong>(Keyword.ExtendedOffsetTable));
            Assert.Equal(new ulong[] { 8, 8 }, read.GetValues<ulong>(Keyword.ExtendedOffsetTableLengths));
            for (int frame = 0; frame < 2; frame++)
            {
                using var stored = new MemoryStream();
                read.GetPixelStream(frame + 1).CopyTo(stored);
                Assert.Equal(TestInstance.Stored(frame), stored.ToArray());
            }
            read.Dispose();
        }

        [Fact]
        public void DeepCopyOfASequenceLeavesTheOriginalAndRemoveAndClearEmptyIt()
        {
            IDcmSequence sequence = TestInstance.Factory.NewDcmSequence(Keyword.ReferencedImageSequence);
            var items = new List<IDcmDataSet>();
            foreach (string uid in new[] { "1.2.3", "1.2.4" })
            {
                IDcmDataSet item = TestInstance.Factory.NewDcmDataSet();
                item.Set(Keyword.ReferencedSOPInstanceUID, uid);
                sequence.Add(item);
                items.Add(item);
            }

            var copy = (IDcmSequence)sequence.Clone(true);
            copy[0].Set(Keyword.ReferencedSOPInstanceUID, "9.9");
            Assert.Equal(2, sequence.Count);
            Assert.Equal(2, copy.Count);
            Assert.Equal("1.2.3", sequence[0].Get<string>(Keyword.ReferencedSOPInstanceUID));

            Assert.True(sequence.Remove(items[0]));
            Assert.Equal(1, sequence.Count);
            Assert.Equal("1.2.4", sequence[0].Get<string>(Keyword.ReferencedSOPInstanceUID));
            sequence.Clear();
            Assert.Equal(0, sequence.Count);
            Assert.Equal(0, ((IDcmSequence)sequence.Clone(true)).Count);
        }

        [Fact]
        public void CloneIntoAnotherTransferSyntaxRelabelsMetadataButCannotTranscodePixels()
        {
            IDcmDataSet metadata = TestInstance.Factory.NewDcmDataSet(WSITransferSyntaxes.JPEGBaseline);
            metadata.Set(Keyword.PatientID, "P-1");

            var copy = (IDcmDataSet)metadata.Clone(true, TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.JPEG2000Lossy]);

            Assert.Equal("1.2.840.10008.1.2.4.91", copy.OriginalTS);
            Assert.Equal("P-1", copy.Get<string>(Keyword.PatientID));
            var image = new TestInstance().DataSet;
            var error = Assert.Throws<DicomWrapperException>(() => image.Clone(true, TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.JPEG2000Lossy]));
            Assert.Equal(DicomWrapperException.E_CNV_ERROR_DCM_IMAGE_CODEC, error.HResult);
        }
    }
}
