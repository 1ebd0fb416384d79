using _fenlaVik.CTDicom;
using _fenlaVik.CTDicom.DICOMModules;
using _fenlaVik.Interfaces;
using System.Globalization;
using System.Xml;

namespace _fenlaVik
{
  /// <summary>
  /// Prepares one (concatenation) instance of an Enhanced CT image: completes the data set holding the modules of the
  /// series with the attributes of this instance and with the per-frame functional groups (frame content, plane position)
  /// of its frames. The frames are slices of a volume centered on the origin of the patient coordinate system.
  /// </summary>
  public class DicomCTFrameWriter
  {
    /// <summary>
    /// Date and time the acquisition of the frames started.
    /// </summary>
    private static DateTimeOffset s_FrameAcquisitionDateTime;
    /// <summary>
    /// Duration of the acquisition of one frame in ms.
    /// </summary>
    private static double s_FrameAcquisitionDuration;
    /// <summary>
    /// Pixel spacing of the frames and distance of the slices in mm.
    /// </summary>
    private static double s_SpacingX, s_SpacingY, s_SpacingZ;
    /// <summary>
    /// Half of the extent of the volume along the slicing direction in mm.
    /// </summary>
    private static double s_HalfZExtent;

    /// <summary>
    /// Creates the writer of an instance.
    /// </summary>
    /// <param name="Target">The target the instance is written to.</param>
    /// <param name="Image">The data set with the modules of the series.</param>
    public DicomCTFrameWriter(ITarget Target, IDcmDataSet Image)
    {
      target = Target;
      this.Image = Image;
    }

    /// <summary>
    /// The target the instance is written to.
    /// </summary>
    public ITarget target { get; set; }

    /// <summary>
    /// The data set of the instance.
    /// </summary>
    public IDcmDataSet Image { get; private set; }

    /// <summary>
    /// The number of frames of this instance.
    /// </summary>
    public int NumberOfFrames { get; set; }

    /// <summary>
    /// Offset of the first frame of this instance relative to the first frame of the concatenation.
    /// </summary>
    public uint ConcatenationFrameOffsetNumber { get; set; }

    /// <summary>
    /// The running number of this instance in the concatenation, from 1.
    /// </summary>
    public ushort InConcatenationNumber { get; set; }

    /// <summary>
    /// Reads the per-frame values of the series from the configuration.
    /// </summary>
    /// <param name="CTParametersDocument">Configuration XML document with 'CTParameters' as parent xml-node</param>
    /// <param name="HalfZExtent">Half of the extent of the volume along the slicing direction in mm.</param>
    public static void ConfigureModule(XmlDocument CTParametersDocument, double HalfZExtent)
    {
      s_FrameAcquisitionDateTime = DateTimeOffset.Now;
      if (Configuration.IsConfigItemByTagName(CTParametersDocument, "AcquisitionDateTime"))
        s_FrameAcquisitionDateTime = DateTimeOffset.ParseExact(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "AcquisitionDateTime"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

      // AcquisitionDuration is given in s, the Frame Acquisition Duration in ms
      s_FrameAcquisitionDuration = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "AcquisitionDuration"), CultureInfo.InvariantCulture) * 1000.0;

      int binning = Configuration.isBin2 ? 2 : 1;
      s_SpacingX = Double.Parse(Configuration.GetSingleConfigChildItemByTagName(CTParametersDocument, "PixelSpacing", "X"), CultureInfo.InvariantCulture) * binning;
      s_SpacingY = Double.Parse(Configuration.GetSingleConfigChildItemByTagName(CTParametersDocument, "PixelSpacing", "Y"), CultureInfo.InvariantCulture) * binning;
      s_SpacingZ = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SliceThickness"), CultureInfo.InvariantCulture) * binning;
      s_HalfZExtent = HalfZExtent;
    }

    /// <summary>
    /// Sets the attributes of this instance and its Per-frame Functional Groups Sequence into <see cref="Image"/>.
    /// </summary>
    public void Prepare()
    {
      Image.Set<int>(Keyword.NumberOfFrames, NumberOfFrames);

      if (Image.ContainsTag(Keyword.ConcatenationUID))
      {
        Image.Set(Keyword.InConcatenationNumber, InConcatenationNumber);
        Image.Set(Keyword.ConcatenationFrameOffsetNumber, ConcatenationFrameOffsetNumber);
        if (InConcatenationNumber > 1)
          Image.Set(Keyword.SOPInstanceUID, TypeHelper.GetNewDicomUID());
      }

      // position of the center of the first pixel of a frame
      double x0 = -(Image.Get<ushort>(Keyword.Columns) * s_SpacingX) / 2.0 + s_SpacingX / 2.0;
      double y0 = -(Image.Get<ushort>(Keyword.Rows) * s_SpacingY) / 2.0 + s_SpacingY / 2.0;

      IDcmSequence perFrameFunctionalGroups = __WrapperFactory.Instance.NewDcmSequence(Keyword.PerFrameFunctionalGroupsSequence);
      for (uint i = 0; i < NumberOfFrames; i++)
      {
        uint frameInVolume = ConcatenationFrameOffsetNumber + i;
        IDcmDataSet frameItem = __WrapperFactory.Instance.NewDcmDataSet();

        new Macros.FrameContentSequence(s_FrameAcquisitionDateTime, s_FrameAcquisitionDateTime, s_FrameAcquisitionDuration, frameInVolume + 1)
          .SetFrameContentSequence(frameItem);
        new Macros.PlanePositionSequence(x0, y0, -s_HalfZExtent + frameInVolume * s_SpacingZ + s_SpacingZ / 2.0)
          .SetPlanePositionSequence(frameItem);

        perFrameFunctionalGroups.Add(frameItem);
      }
      Image.Set(Keyword.PerFrameFunctionalGroupsSequence, perFrameFunctionalGroups);
    }
  }
}
