using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using FellowOakDicomAPIWrapper;

namespace Dicom.Wrapper.Tests
{
    /// <summary>
    /// A small whole slide instance made through the factory as the library makes one: frames pulled while it is written,
    /// per-frame items pulled from a callback, a sequence and a private block.
    /// </summary>
    internal class TestInstance
    {
        public const string WholeSlideMicroscopyImageStorage = "1.2.840.10008.5.1.4.1.1.77.1.6";

        public const string Creator = "TEST CREATOR";

        public static readonly DcmFactory Factory = new FellowOakDcmFactory();

        /// <summary>Stand-ins for JPEG tiles; the middle one has an odd length.</summary>
        public static readonly byte[][] Frames =
        {
            new byte[] { 0xFF, 0xD8, 1, 2, 3, 4, 0xFF, 0xD9 },
            new byte[] { 0xFF, 0xD8, 5, 6, 7, 0xFF, 0xD9 },
            new byte[] { 0xFF, 0xD8, 8, 9, 10, 11, 12, 13, 0xFF, 0xD9 }
        };

        public TestInstance(string sopClass = WholeSlideMicroscopyImageStorage)
        {
            InstanceUID = TypeHelper.GetNewDicomUID();
            DataSet = Factory.NewDcmDataSet(WSITransferSyntaxes.JPEGBaseline);
            DataSet.Set(Keyword.SOPClassUID, sopClass);
            DataSet.InstanceUID = InstanceUID;
            DataSet.Set(Keyword.StudyInstanceUID, TypeHelper.GetNewDicomUID());
            DataSet.Set(Keyword.SeriesInstanceUID, TypeHelper.GetNewDicomUID());
            DataSet.Set(Keyword.PatientID, "P-1");
            DataSet.Set(Keyword.PatientName, "Doe^Jane");
            DataSet.Set(Keyword.Modality, "SM");
            DataSet.Set(Keyword.ImageType, new[] { "ORIGINAL", "PRIMARY", "VOLUME", "NONE" });
            DataSet.Set(Keyword.Rows, (ushort)2);
            DataSet.Set(Keyword.Columns, (ushort)2);
            DataSet.Set(Keyword.SamplesPerPixel, (ushort)3);
            DataSet.Set(Keyword.PhotometricInterpretation, "YBR_FULL_422");
            DataSet.Set(Keyword.BitsAllocated, (ushort)8);
            DataSet.Set(Keyword.BitsStored, (ushort)8);
            DataSet.Set(Keyword.HighBit, (ushort)7);
            DataSet.Set(Keyword.PixelRepresentation, (ushort)0);
            DataSet.Set(Keyword.PlanarConfiguration, (ushort)0);

            IDcmDataSet pixelMeasures = Factory.NewDcmDataSet();
            pixelMeasures.Set(Keyword.PixelSpacing, new[] { 0.00025, 0.00025 });
            IDcmSequence pixelMeasuresSequence = Factory.NewDcmSequence(Keyword.PixelMeasuresSequence);
            pixelMeasuresSequence.Add(pixelMeasures);
            IDcmDataSet shared = Factory.NewDcmDataSet();
            shared.Set(Keyword.PixelMeasuresSequence, pixelMeasuresSequence);
            IDcmSequence sharedSequence = Factory.NewDcmSequence(Keyword.SharedFunctionalGroupsSequence);
            sharedSequence.Add(shared);
            DataSet.Set(Keyword.SharedFunctionalGroupsSequence, sharedSequence);

            SetFrameCount(Frames.Length);

            IDcmPrivateBlock block = Factory.NewDcmPrivateBlock(Creator, 0x0009);
            block.Set<string>(0x01, "private text", _fenlaVik.VRs.VRs.LO);
            block.Set(0x02, 1.5, _fenlaVik.VRs.VRs.DS);
            block.MergeTo(DataSet);

            DataSet.SetPixelData(TypeHelper.JPEGBaseline, number => new MemoryStream(Frames[number - 1]));
        }

        public string InstanceUID { get; }

        /// <summary>Sets the number of frames, the first ones of <see cref="Frames"/>, and their per-frame items, pulled while the instance is written.</summary>
        public void SetFrameCount(int count)
        {
            DataSet.Set(Keyword.NumberOfFrames, count);
            int item = 0;
            DataSet.Set(Keyword.PerFrameFunctionalGroupsSequence, Factory.NewDcmHugeSequence(
                (bool first, out bool underSizeCalculation, out bool last) =>
                {
                    underSizeCalculation = false;
                    last = item + 1 == count;
                    return new FramePosition(item++);
                }, Keyword.PerFrameFunctionalGroupsSequence));
        }

        public IDcmDataSet DataSet { get; }

        /// <summary>A frame as stored: padded to an even length.</summary>
        public static byte[] Stored(int frame) => Frames[frame].Length % 2 == 0 ? Frames[frame] : Frames[frame].Append((byte)0).ToArray();

        private class FramePosition : IFunctionalGroupsDataType
        {
            public FramePosition(int frame)
            {
                ColumnPositionInTotalImagePixelMatrix = 1 + 2 * frame;
            }

            public int OpticalPathIdentifier => 0;

            public string XOffsetinSlideCoordinateSystemAsString => "1.5";

            public string YOffsetinSlideCoordinateSystemAsString => "2.5";

            public string ZOffsetinSlideCoordinateSystemAsString => "0";

            public int ColumnPositionInTotalImagePixelMatrix { get; }

            public int RowPositionInTotalImagePixelMatrix => 1;
        }
    }
}
