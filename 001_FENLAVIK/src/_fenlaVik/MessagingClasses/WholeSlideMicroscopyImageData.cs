using _fenlaVik.Interfaces;
using _fenlaVik.VRs;

namespace _fenlaVik
{
  /// <summary>
  /// Special per instance datasets for WSMI UIDs 
  /// </summary>
  public class WholeSlideMicroscopyImageData : DicomAttributes
  {
    /// <summary>
    /// simple constructor with TotalPixelMatrixFocalPlanes field
    /// </summary>
    /// <param name="XOffsetInSlideCoordinateSystem"></param>
    /// <param name="YOffsetInSlideCoordinateSystem"></param>
    /// <param name="OriginalScanmapWidth"></param>
    /// <param name="OriginalScanmapHeight"></param>
    /// <param name="SpecimenLabelInImage"></param>
    /// <param name="BurnedInAnnotation"></param>
    /// <param name="FocusMethod"></param>
    /// <param name="IsOriginalZoomLevel"></param>
    /// <param name="TotalPixelMatrixFocalPlanes"></param>
    /// <param name="XYOffsetAccuracyInDecimalDigits"></param>
    public WholeSlideMicroscopyImageData(float XOffsetInSlideCoordinateSystem, float YOffsetInSlideCoordinateSystem,
                                         float OriginalScanmapWidth, float OriginalScanmapHeight, bool SpecimenLabelInImage,
                                         bool BurnedInAnnotation, FocusMethods FocusMethod, bool IsOriginalZoomLevel,
                                         uint TotalPixelMatrixFocalPlanes = 0, ushort XYOffsetAccuracyInDecimalDigits = 15)
    {
      SetMandatoryAttributes(XOffsetInSlideCoordinateSystem, YOffsetInSlideCoordinateSystem, OriginalScanmapWidth,
                             OriginalScanmapHeight, SpecimenLabelInImage, BurnedInAnnotation, FocusMethod, IsOriginalZoomLevel,
                             false, XYOffsetAccuracyInDecimalDigits);

      if(TotalPixelMatrixFocalPlanes > 0)
        Attributes.Add(Keyword.TotalPixelMatrixFocalPlanes, TotalPixelMatrixFocalPlanes);
      else
        Attributes.Add(Keyword.TotalPixelMatrixFocalPlanes, 1u);
    }

    /// <summary>
    /// complex constructor with NumberOfFocalPlanes and DistanceBetweenFocalPlanes fields
    /// </summary>
    /// <param name="XOffsetInSlideCoordinateSystem"></param>
    /// <param name="YOffsetInSlideCoordinateSystem"></param>
    /// <param name="OriginalScanmapWidth"></param>
    /// <param name="OriginalScanmapHeight"></param>
    /// <param name="SpecimenLabelInImage"></param>
    /// <param name="BurnedInAnnotation"></param>
    /// <param name="FocusMethod"></param>
    /// <param name="IsOriginalZoomLevel"></param>
    /// <param name="NumberOfFocalPlanes"></param>
    /// <param name="DistanceBetweenFocalPlanes"></param>
    /// <param name="XYOffsetAccuracyInDecimalDigits"></param>
    public WholeSlideMicroscopyImageData(float XOffsetInSlideCoordinateSystem, float YOffsetInSlideCoordinateSystem,
                                         float OriginalScanmapWidth, float OriginalScanmapHeight, bool SpecimenLabelInImage,
                                         bool BurnedInAnnotation, FocusMethods FocusMethod, bool IsOriginalZoomLevel,
                                         UInt16 NumberOfFocalPlanes, float DistanceBetweenFocalPlanes, ushort XYOffsetAccuracyInDecimalDigits = 15)
    {
      SetMandatoryAttributes(XOffsetInSlideCoordinateSystem, YOffsetInSlideCoordinateSystem, OriginalScanmapWidth,
        OriginalScanmapHeight, SpecimenLabelInImage, BurnedInAnnotation, FocusMethod, IsOriginalZoomLevel,
        true, XYOffsetAccuracyInDecimalDigits);

      Attributes.Add(Keyword.NumberOfFocalPlanes, NumberOfFocalPlanes);
      Attributes.Add(Keyword.DistanceBetweenFocalPlanes, DistanceBetweenFocalPlanes);

      // per instance UIDs always same:
      Attributes.Add(Keyword.TotalPixelMatrixFocalPlanes, 1u);
    }

    /// <summary>
    /// offset of the upper lefmost point of specimen (depending of presense of label in the image)
    /// X in Slide coordinate 
    /// </summary>
    internal float XOffsetInSlideCoordinateSystem => float.Parse(
      (Attributes[Keyword.ImageCenterPointCoordinatesSequence] as IDcmSequence)[0].Get<string>(Keyword.XOffsetInSlideCoordinateSystem),
      System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Y in Slide coordinate
    /// </summary>
    internal float YOffsetInSlideCoordinateSystem => float.Parse(
      (Attributes[Keyword.ImageCenterPointCoordinatesSequence] as IDcmSequence)[0].Get<string>(Keyword.YOffsetInSlideCoordinateSystem),
      System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// focus method
    /// </summary>
    internal FocusMethods FocusMethod => 
      (FocusMethods)System.Enum.Parse(typeof(FocusMethods), Attributes[Keyword.FocusMethod] as string);

    /// <summary>
    /// this image is from original pyramidal layer or generated from processing
    /// </summary>
    internal bool IsOriginalZoomLevel { get; private set; }

    /// <summary>
    /// extended depth of field speaks about multishot focusing 
    /// </summary>
    internal bool ExtendedDepthOfField => (Attributes[Keyword.ExtendedDepthOfField] as string).YesNo();

    /// <summary>
    /// how many focal planes contains this 2d image. Was used in 2013 speification 
    /// </summary>
    internal UInt16 NumberOfFocalPlanes => (UInt16)Attributes[Keyword.NumberOfFocalPlanes];

    /// <summary>
    /// was used in 2013 specification
    /// </summary>
    internal float DistanceBetweenFocalPlanes => (float)Attributes[Keyword.DistanceBetweenFocalPlanes];

    /// <summary>
    /// width of the scanmap
    /// </summary>
    internal float OriginalScanmapWidth { get; private set; }
    
    /// <summary>
    /// height of the scanmap
    /// </summary>
    internal float OriginalScanmapHeight { get; private set; }

    /// <summary>
    /// setter for mandatory fields
    /// </summary>
    /// <param name="XOffsetInSlideCoordinateSystem"></param>
    /// <param name="YOffsetInSlideCoordinateSystem"></param>
    /// <param name="OriginalScanmapWidth"></param>
    /// <param name="OriginalScanmapHeight"></param>
    /// <param name="SpecimenLabelInImage"></param>
    /// <param name="BurnedInAnnotation"></param>
    /// <param name="FocusMethod"></param>
    /// <param name="IsNativeZoomLevel"></param>
    /// <param name="ExtendedDepthOfField"></param>
    /// <param name="XYOffsetAccuracyInDecimalDigits"></param>
    private void SetMandatoryAttributes(float XOffsetInSlideCoordinateSystem, float YOffsetInSlideCoordinateSystem,
                                        float OriginalScanmapWidth, float OriginalScanmapHeight, bool SpecimenLabelInImage,
                                        bool BurnedInAnnotation, FocusMethods FocusMethod, bool IsNativeZoomLevel, bool ExtendedDepthOfField,
                                        ushort XYOffsetAccuracyInDecimalDigits
                                        )
    {

      this.OriginalScanmapWidth = OriginalScanmapWidth;
      this.OriginalScanmapHeight = OriginalScanmapHeight;

      SetCoordOffsets(XOffsetInSlideCoordinateSystem, YOffsetInSlideCoordinateSystem, XYOffsetAccuracyInDecimalDigits);

      Attributes.Add(Keyword.SpecimenLabelInImage, SpecimenLabelInImage.YesNo());
      Attributes.Add(Keyword.BurnedInAnnotation, BurnedInAnnotation.YesNo());
      Attributes.Add(Keyword.FocusMethod, FocusMethod.ToString());
      Attributes.Add(Keyword.ExtendedDepthOfField, ExtendedDepthOfField.YesNo());

      this.IsOriginalZoomLevel = IsNativeZoomLevel;
    }

    /// <summary>
    /// Creates the nested ImageCenterPointCoordinatesSequence. 
    /// </summary>
    /// <param name="XOffsetInSlideCoordinateSystem">X center coord</param>
    /// <param name="YOffsetInSlideCoordinateSystem">Y center coord</param>
    private void SetCoordOffsets(float XOffsetInSlideCoordinateSystem, float YOffsetInSlideCoordinateSystem, ushort XYOffsetAccuracyInDecimalDigits)
    {
      IDcmDataSet coordinatesSequenceRootDataSet = __WrapperFactory.Instance.NewDcmDataSet();

      coordinatesSequenceRootDataSet.Set(Keyword.XOffsetInSlideCoordinateSystem, (float)Math.Round(XOffsetInSlideCoordinateSystem, XYOffsetAccuracyInDecimalDigits));
      coordinatesSequenceRootDataSet.Set(Keyword.YOffsetInSlideCoordinateSystem, (float)Math.Round(YOffsetInSlideCoordinateSystem, XYOffsetAccuracyInDecimalDigits));

      IDcmSequence coordinatesSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.ImageCenterPointCoordinatesSequence);
      coordinatesSequence.Add(coordinatesSequenceRootDataSet);

      Attributes.Add(Keyword.ImageCenterPointCoordinatesSequence, coordinatesSequence);
    }
  }
}
