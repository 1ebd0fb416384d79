using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using FellowOakDicomAPIWrapper;
using Tests.Shared;

namespace Dicom.Targets.Tests
{
    public sealed class CTSeriesTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("ct-").FullName;

        public CTSeriesTests()
        {
            __WrapperFactory.Instance = new FellowOakDcmFactory();
        }

        public void Dispose() => Directory.Delete(m_Folder, true);

        /// <summary>A scan protocol: a volume of 4 x 3 x Z voxels of 0.5 x 0.5 x 0.25 mm, its acquisition and reconstruction.</summary>
        internal static string Configuration(int Slices, string Extra = "") => $@"<CTParameters>
  <Size><X>4</X><Y>3</Y><Z>{Slices}</Z></Size>
  <PixelSpacing><X>0.5</X><Y>0.5</Y></PixelSpacing>
  <SliceThickness>0.25</SliceThickness>
  <AcquisitionDuration>2</AcquisitionDuration>
  <PatientName>Doe^Jane</PatientName>
  <Manufacturer>Maker</Manufacturer>
  <ManufacturerModelName>Model</ManufacturerModelName>
  <DeviceSerialNumber>42</DeviceSerialNumber>
  <SoftwareVersions>1.0</SoftwareVersions>
  <CTMRandPETAnatomyImaged>Adrenal_gland</CTMRandPETAnatomyImaged>
  <RevolutionTime>1</RevolutionTime>
  <SingleCollimationWidth>1</SingleCollimationWidth>
  <TotalCollimationWidth>1</TotalCollimationWidth>
  <TableHeight>0</TableHeight>
  <DataCollectionDiameter>10</DataCollectionDiameter>
  <DistanceSourceToDetector>500</DistanceSourceToDetector>
  <DistanceSourceToDataCollectionCenter>250</DistanceSourceToDataCollectionCenter>
  <ReconstructionDiameter>2</ReconstructionDiameter>
  <ReconstructionAngle>360</ReconstructionAngle>
  <ReconstructionPixelSpacing><X>0.5</X><Y>0.5</Y></ReconstructionPixelSpacing>
  <ExposureInmAs>1</ExposureInmAs>
  <XRayTubeCurrentInmA>1</XRayTubeCurrentInmA>
  <ExposureTimeInms>1</ExposureTimeInms>
  <KVP>80</KVP>
  <FocalSpots>0.005</FocalSpots>
  <RescaleType>US</RescaleType>{Extra}
</CTParameters>";

        /// <summary>Writes 5 slices of 4 x 3 pixels, by default at most 2 frames an instance; slice n (from 1) is 8 bytes of n.</summary>
        internal static void WriteVolume(ITarget Target, long CompressionType = 6, long CompressionFactor = 0, string Parameters = null, long MaxFrameCountPerInstance = 2,
                                         bool Anonymize = false)
        {
            var writer = new DicomCTWriter(Target, Parameters ?? Configuration(5), false, 4, 3, MaxFrameCountPerInstance, 2, CompressionType, CompressionFactor, Anonymize);
            for (int slice = 1; slice <= 5; slice++)
            {
                writer.AddFrame(slice, Enumerable.Repeat((byte)slice, 8).ToArray());
            }
            writer.WriteCompleteFile();
        }

        [Theory]
        [InlineData(6, 0, "=JPEG2000LosslessOnly", "00")]
        [InlineData(3, 10, "=JPEG2000", "01")]
        public void AVolumeIsWrittenAsAnEnhancedCTConcatenation(long compressionType, long compressionFactor, string transferSyntax, string lossy)
        {
            WriteVolume(new FileTarget(false, false, m_Folder) { BaseFileName = "ct", UseInstanceNumber = true }, compressionType, compressionFactor);

            string[] files = Directory.GetFiles(m_Folder).Order().ToArray();
            Assert.Equal(new[] { "ct_1.dcm", "ct_2.dcm", "ct_3.dcm" }, files.Select(Path.GetFileName));
            IDcmDataSet[] instances = files.Select(file => __WrapperFactory.Instance.NewDcmDataSet(file)).ToArray();
            Assert.Single(instances.Select(instance => instance.Get<string>(Keyword.ConcatenationUID)).Distinct());
            int slice = 0;
            for (int i = 0; i < files.Length; i++)
            {
                var (exitCode, output) = DcmDump.Run(files[i], "+E");
                Assert.True(exitCode == 0 && !output.Contains("E: "), output);
                Assert.Contains($"(0002,0010) UI {transferSyntax} ", output);
                Assert.Equal("1.2.840.10008.5.1.4.1.1.2.1", instances[i].Get<string>(Keyword.SOPClassUID));
                Assert.Equal(lossy, instances[i].Get<string>(Keyword.LossyImageCompression));
                Assert.Equal(i + 1, instances[i].Get<int>(Keyword.InConcatenationNumber));
                Assert.Equal(3, instances[i].Get<int>(Keyword.InConcatenationTotalNumber));
                Assert.Equal(slice, instances[i].Get<int>(Keyword.ConcatenationFrameOffsetNumber));
                IDcmSequence frames = instances[i].GetWrappedSequence(Keyword.PerFrameFunctionalGroupsSequence);
                Assert.Equal(i < 2 ? 2 : 1, instances[i].Get<int>(Keyword.NumberOfFrames));
                Assert.Equal(instances[i].Get<int>(Keyword.NumberOfFrames), frames.Count);
                for (int frame = 0; frame < frames.Count; frame++, slice++)
                {
                    // the volume centred on the origin: the first pixel's centre at -(4 - 1) x 0.5 / 2, -(3 - 1) x 0.5 / 2, the slices' centres 0.25 apart
                    double[] position = frames[frame].GetWrappedSequence(Keyword.PlanePositionSequence)[0].GetValues<double>(Keyword.ImagePositionPatient);
                    Assert.Equal(new[] { -0.75, -0.5, -0.625 + 0.125 + slice * 0.25 }, position);
                    var pixels = new MemoryStream();
                    instances[i].GetPixelStream(frame + 1).CopyTo(pixels);
                    Assert.Equal(Enumerable.Repeat((byte)(slice + 1), 8), pixels.ToArray());
                }
            }
            Assert.Equal(5, slice);
        }

        [Fact]
        public void AVolumeConfiguredWithoutRescaleTypeIsWrittenInHounsfieldUnitsWithItsCommonAnatomicRegion()
        {
            WriteVolume(new FileTarget(false, false, m_Folder) { BaseFileName = "ct", UseInstanceNumber = true },
                        Parameters: Configuration(5, "<CommonAnatomicRegion>Neck_Chest_and_Abdomen</CommonAnatomicRegion>").Replace("<RescaleType>US</RescaleType>", ""));

            string output = DcmDump.Run(Path.Combine(m_Folder, "ct_1.dcm")).Output;
            Assert.Contains("(0028,1054) LO [HU]", output);
            Assert.Contains("(0008,0100) SH [416152001]", output);
        }

        [Fact]
        public void AVolumeOfFewerSlicesThanTheMaximumFrameCountIsWrittenAsOneInstance()
        {
            WriteVolume(new FileTarget(false, false, m_Folder) { BaseFileName = "ct", UseInstanceNumber = true }, MaxFrameCountPerInstance: 10);

            IDcmDataSet instance = __WrapperFactory.Instance.NewDcmDataSet(Assert.Single(Directory.GetFiles(m_Folder)));
            Assert.Equal(5, instance.Get<int>(Keyword.NumberOfFrames));
            Assert.Equal(5, instance.GetWrappedSequence(Keyword.PerFrameFunctionalGroupsSequence).Count);
        }

        [Fact]
        public void AnAnonymizedVolumeKeepsNoPatientBirthDate()
        {
            WriteVolume(new FileTarget(false, false, m_Folder) { BaseFileName = "ct", UseInstanceNumber = true },
                        Parameters: Configuration(5, "<PatientBirthDate>19700101</PatientBirthDate>"), Anonymize: true);

            string output = DcmDump.Run(Path.Combine(m_Folder, "ct_1.dcm")).Output;
            Assert.Contains("(0010,0010) PN [Unscheduled^Patient^", output);
            Assert.DoesNotContain("19700101", output);
        }

        [Theory]
        [InlineData("<KVP>80</KVP>", "", "The CT configuration item 'KVP' is missing!")]
        [InlineData("", "<KVP>90</KVP>", "The CT configuration item 'KVP' is given more than once!")]
        [InlineData("", "<AcquisitionType>ROUND</AcquisitionType>", "Invalid value for AcquisitionType 'ROUND' ")]
        [InlineData("", "<AcquisitionType>CONSTANT_ANGLE</AcquisitionType>", "Enhanced CT image must have valid TubeAngle if AcquisitionType == AcquisitionTypes.CONSTANT_ANGLE!")]
        [InlineData("", "<BurnedInAnnotation>YES</BurnedInAnnotation>", "Enhanced CT images must not contain burned in annotations!")]
        public void AnInvalidConfigurationIsRefused(string removed, string added, string message)
        {
            string configuration = Configuration(5, added);
            var target = new FileTarget(false, false, m_Folder) { BaseFileName = "ct", UseInstanceNumber = true };

            var error = Assert.Throws<CTXmlContentException>(() => new DicomCTWriter(target, removed == "" ? configuration : configuration.Replace(removed, ""),
                                                                                    false, 4, 3, 2, 2, 6, 0, false));
            Assert.Equal(message, error.Message);
            Assert.Empty(Directory.GetFiles(m_Folder));
        }
    }
}
