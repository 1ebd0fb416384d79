/*
 * Builds the fixed sequences of an Enhanced CT DICOM data set from a CT parameter XML document and
 * from values that callers supply. Fourteen nested types implement IDicomModule: ConfigureModule
 * reads required or optional tags into properties, PrepareModule fills defaults that depend on
 * other properties, and SetModule runs any checks, wraps the values in a one-item sequence made
 * through __WrapperFactory.Instance and stores it under its keyword in the given data set. Many
 * numeric fields start at double.NegativeInfinity, which the checks treat as missing and which
 * SetModule uses to leave optional attributes out. The acquisition details, table dynamics and
 * reconstruction sequences read the acquisition type from a CTAcquisitionTypeSequence reference,
 * which must be assigned before their SetModule runs. The last four types take their values
 * through constructors and write their sequences through their own methods, with no XML step.
 */
using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// The outer class has no fields and its constructor is empty; all the work is done by the
    /// public nested classes, which callers reach as Macros.PixelMeasuresSequence and so on.
    /// </summary>
    public class Macros
    {
        public Macros()
        {
        }

        /// <summary>
        /// Pixel Measures Macro
        ///
        /// This Sequence is defined in Table C.7.6.16-28 of the Standard.
        /// </summary>
        public class PixelMeasuresSequence : IDicomModule
        {
            /// <summary>
            /// All three spacings start at NegativeInfinity, so if ConfigureModule never ran,
            /// CheckParameters fails instead of a meaningless spacing being written.
            /// </summary>
            public double SpacingX { get; set; } = double.NegativeInfinity;
            public double SpacingY { get; set; } = double.NegativeInfinity;
            public double SpacingZ { get; set; } = double.NegativeInfinity;

            /// <summary>
            /// Creates new Pixel Measures Sequence
            /// </summary>
            public PixelMeasuresSequence()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // X and Y are read from child elements of the PixelSpacing tag and Z from
                // SliceThickness. Every value is parsed with the invariant culture, so "0.5" means
                // one half on any machine and a comma is not read as a decimal point.
                this.SpacingX = Double.Parse(Configuration.GetSingleConfigChildItemByTagName(CTParametersDocument, "PixelSpacing", "X"), CultureInfo.InvariantCulture);
                this.SpacingY = Double.Parse(Configuration.GetSingleConfigChildItemByTagName(CTParametersDocument, "PixelSpacing", "Y"), CultureInfo.InvariantCulture);
                this.SpacingZ = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SliceThickness"), CultureInfo.InvariantCulture);
                // When Configuration.isBin2 is set, all three spacings are doubled after parsing.
                // For example X 0.25, Y 0.25 and thickness 0.5 become 0.5, 0.5 and 1.0. A repeated
                // ConfigureModule call parses the values again before doubling, so the factor does
                // not compound.
                if (Configuration.isBin2)
                {
                    this.SpacingX *= 2;
                    this.SpacingY *= 2;
                    this.SpacingZ *= 2;
                }
            }

            public void InitModule()
            {
            }

            public void PrepareModule()
            {
            }

            /// <summary>
            /// Validation runs before anything is built, so a throw leaves dicomItems untouched. On
            /// success PixelSpacing is written as the two-element array [X, Y] and SliceThickness
            /// as the single Z value, both in one item of PixelMeasuresSequence.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                CheckParameters();

                IDcmSequence PixelMeasures = __WrapperFactory.Instance.NewDcmSequence(Keyword.PixelMeasuresSequence);
                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                item.Set(Keyword.PixelSpacing, new double[] { this.SpacingX, this.SpacingY });
                item.Set(Keyword.SliceThickness, this.SpacingZ);
                PixelMeasures.Add(item);
                dicomItems.Set<IDcmSequence>(Keyword.PixelMeasuresSequence, PixelMeasures);
            }

            /// <summary>
            /// Only negative values are rejected, and that covers the NegativeInfinity default left
            /// by a missing ConfigureModule call.
            /// </summary>
            private void CheckParameters()
            {
                if (SpacingX < 0)
                    throw new CTXmlContentException("Enhanced CT images must have positive SpacingX value!");

                if (SpacingY < 0)
                    throw new CTXmlContentException("Enhanced CT images must have positive SpacingY value!");

                if (SpacingZ < 0)
                    throw new CTXmlContentException("Enhanced CT images must have positive SpacingZ value!");
            }
        }

        /// <summary>
        ///  Plane Orientation Macro
        ///	This Sequence is defined in Table C.7.6.16-30 of the Standard.
        /// </summary>
        public class PlaneOrientationSequence : IDicomModule
        {
            /// <summary>
            /// The six values form ImageOrientationPatient: the three row direction cosines
            /// followed by the three column direction cosines. The field is a public array, and
            /// nothing in this class reads it from XML.
            /// </summary>
            public double[] directionCosines = new double[6];

            /// <summary>
            /// Creates new Plane Orientation Sequence
            /// </summary>
            public PlaneOrientationSequence()
            {
                // The constructor sets the axial default: rows along +x (1,0,0) and columns along
                // +y (0,1,0). ConfigureModule leaves the array unchanged, so a caller that needs
                // another orientation must overwrite the array's entries.
                this.directionCosines[0] = 1;
                this.directionCosines[1] = 0;
                this.directionCosines[2] = 0;
                this.directionCosines[3] = 0;
                this.directionCosines[4] = 1;
                this.directionCosines[5] = 0;
            }

            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
            }

            public void InitModule()
            {
            }


            public void PrepareModule()
            {
            }


            /// <summary>
            /// The current contents of directionCosines are written, so changes made to the array
            /// after construction and before this call are what end up in the item.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                IDcmSequence seq = __WrapperFactory.Instance.NewDcmSequence(Keyword.PlaneOrientationSequence);
                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                item.Set(Keyword.ImageOrientationPatient, directionCosines);
                seq.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.PlaneOrientationSequence, seq);
            }
        }

        /// <summary>
        /// Frame AnatomySequence
        /// </summary>
        ///
        /// This Sequence is defined in Table C.7.6.16-35 of the Standard.
        public class FrameAnatomySequence : IDicomModule
        {
            /// <summary>
            /// The private setter is assigned only in the constructors, so each instance carries
            /// one region, chosen when it is built.
            /// </summary>
            public AnatomicRegionSequence AnatomicRegionSequence { get; private set; }
            /// <summary>
            /// Defaults to U and changes only when the XML has a FrameLaterality tag.
            /// </summary>
            public FrameLateralityTypes FrameLaterality { get; set; } = FrameLateralityTypes.U;

            /// <summary>
            /// Creates new Frame AnatomySequence
            /// </summary>
            ///
            /// <param name="CodingSchemeDesignator">Coding scheme designator</param>
            /// <param name="CodeValue">Identifies a code that is unique within the designated coding scheme</param>
            /// <param name="CodeMeaning">Code meaning</param>
            public FrameAnatomySequence(string CodingSchemeDesignator, string CodeValue, string CodeMeaning)
            {
                // All four constructors produce an AnatomicRegionSequence. They take raw
                // coding-scheme strings, a prepared CodeSequence, or an enum value that is looked
                // up in one of the ContentMapping tables.
                this.AnatomicRegionSequence = new AnatomicRegionSequence(CodingSchemeDesignator, CodeValue, CodeMeaning);
            }

            /// <summary>
            /// Creates new Frame AnatomySequence
            /// </summary>
            /// <param name="codeSequence">CodeSequence representing this AnatomySequence</param>
            public FrameAnatomySequence(CodeSequence codeSequence)
            {
                this.AnatomicRegionSequence = new AnatomicRegionSequence(codeSequence);
            }

            /// <summary>
            /// Creates new Frame AnatomySequence
            /// </summary>
            /// <param name="region">Common anatomic region type</param>
            public FrameAnatomySequence(CommonAnatomicRegion region)
            {
                this.AnatomicRegionSequence = new AnatomicRegionSequence(ContentMapping.CommonAnatomicRegionTable[region]);
            }

            /// <summary>
            /// Creates new Frame AnatomySequence
            /// </summary>
            /// <param name="region">CTM/PET anatomic region type</param>
            public FrameAnatomySequence(CTMRandPETAnatomyImaged region)
            {
                this.AnatomicRegionSequence = new AnatomicRegionSequence(ContentMapping.CTMRandPETAnatomyImagedTable[region]);
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // The tag is optional. When it is present, its text must match a
                // FrameLateralityTypes member through Enum.TryParse, which by default is
                // case-sensitive, so "U" is accepted and "u" is rejected with an exception that
                // quotes the text.
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "FrameLaterality"))
                {
                    string frameLateralityString = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "FrameLaterality");
                    if (Enum.TryParse(frameLateralityString, out FrameLateralityTypes val))
                        this.FrameLaterality = val;
                    else
                        throw new CTXmlContentException("Invalid value for FrameLaterality '" + frameLateralityString + "' ");
                }
            }
            /// <summary>
            /// FrameLaterality and the nested AnatomicRegionSequence go into the same item, because
            /// AnatomicRegionSequence.SetModule receives that item rather than the outer data set.
            /// The item is then wrapped as the only entry of FrameAnatomySequence.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                IDcmSequence anatomy = __WrapperFactory.Instance.NewDcmSequence(Keyword.FrameAnatomySequence);
                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                item.Set<FrameLateralityTypes>(Keyword.FrameLaterality, FrameLaterality);
                AnatomicRegionSequence.SetModule(item);
                anatomy.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.FrameAnatomySequence, anatomy);
            }

            public void InitModule()
            {
            }

            public void PrepareModule()
            {
            }
        }

        /// <summary>
        /// Anatomic Region Macro
        ///
        /// This Sequence is defined in Table C.8.18.7.1-3 of the standard.
        /// </summary>
        public class AnatomicRegionSequence : IDicomModule
        {
            /// <summary>
            /// Anatomic Region Code Sequence (from CID 4030: http://dicom.nema.org/medical/dicom/current/output/html/part16.html#sect_CID_4030 )
            /// </summary>
            private CodeSequence regionCodeSequence
            {
                get; set;
            }

            /// <summary>
            /// Creates new Anatomic Region Sequence
            /// </summary>
            ///
            /// <param name="CodingSchemeDesignator">Coding scheme designator</param>
            /// <param name="CodeValue">Identifies a code that is unique within the designated coding scheme</param>
            /// <param name="CodeMeaning">Code meaning</param>
            public AnatomicRegionSequence(string CodingSchemeDesignator, string CodeValue, string CodeMeaning)
            {
                // The region is fixed once constructed, because ConfigureModule, InitModule and
                // PrepareModule do nothing in this class.
                this.regionCodeSequence = new CodeSequence(CodingSchemeDesignator, CodeValue, CodeMeaning);
            }

            /// <summary>
            /// Creates a new Anatomic Region Sequence
            /// </summary>
            /// <param name="regionCodeSequence">Code Sequence referencing the CID for this module</param>
            public AnatomicRegionSequence(CodeSequence regionCodeSequence)
            {
                this.regionCodeSequence = regionCodeSequence;
            }

            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
            }

            /// <summary>
            /// The item comes from regionCodeSequence.CreateDicomDataset rather than from an empty
            /// data set, so it carries the coded entry's attributes. When it is called from
            /// FrameAnatomySequence, the resulting sequence is stored inside that outer item.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                IDcmSequence anatomyOrSourceRegion = __WrapperFactory.Instance.NewDcmSequence(Keyword.AnatomicRegionSequence);
                IDcmDataSet item = regionCodeSequence.CreateDicomDataset();
                anatomyOrSourceRegion.Add(item);
                dicomItems.Set<IDcmSequence>(Keyword.AnatomicRegionSequence, anatomyOrSourceRegion);
            }

            public void InitModule()
            {
            }

            public void PrepareModule()
            {
            }
        }

        /// <summary>
        /// Irradiation Event Identification Sequence
        ///
        /// This Sequence is defined in Table C.8.15-3b of the standard.
        /// </summary>
        public class IrradiationEventIdentificationSequence : IDicomModule
        {
            /// <summary>
            /// The UID comes from the XML when the tag exists. Otherwise a caller may assign it,
            /// and if it is still empty PrepareModule generates one.
            /// </summary>
            public string IrradiationEventUID { get; set; }

            /// <summary>
            /// Creates a new Irradiation Event Identification Sequence
            /// </summary>
            public IrradiationEventIdentificationSequence()
            {
            }

            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // The tag is optional; when it is absent, the property keeps whatever value it
                // already had.
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "IrradiationEventUID"))
                {
                    this.IrradiationEventUID = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "IrradiationEventUID");
                }
            }

            public void PrepareModule()
            {
                // A null or empty UID is replaced by a fresh one from TypeHelper.GetNewDicomUID,
                // while a UID from the XML or from a caller is kept. SetModule makes no check of
                // its own, so PrepareModule must run before it when no UID was given.
                if (String.IsNullOrEmpty(this.IrradiationEventUID))
                {
                    this.IrradiationEventUID = TypeHelper.GetNewDicomUID();
                }
            }

            public void SetModule(IDcmDataSet dicomItems)
            {
                // The UID is written as a string into one item of
                // IrradiationEventIdentificationSequence.
                IDcmSequence irradiationEventID = __WrapperFactory.Instance.NewDcmSequence(Keyword.IrradiationEventIdentificationSequence);
                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                item.Set<string>(Keyword.IrradiationEventUID, this.IrradiationEventUID);
                irradiationEventID.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.IrradiationEventIdentificationSequence, irradiationEventID);
            }
        }

        /// <summary>
        /// CT Image Frame Type Sequence
        ///	This Sequence is defined in Table C.8.15-3a of the standard.
        /// </summary>
        public class CTImageFrameTypeSequence : IDicomModule
        {
            /// <summary>
            /// This sequence has no data of its own. It copies four attributes from the
            /// EnhancedCTImageModule that a caller must assign before SetModule.
            /// </summary>
            public EnhancedCTImageModule EnhancedCTImageModule { get; set; }

            /// <summary>
            /// Create a new CT image frame type sequence
            /// </summary>
            public CTImageFrameTypeSequence()
            {
            }

            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
            }


            public void PrepareModule()
            {
            }


            public void SetModule(IDcmDataSet dicomItems)
            {
                // CheckParameters throws unless the module reference is set and its
                // ImageTypeString is non-empty. The other three copied values are not checked.
                CheckParameters();

                IDcmSequence FrameType = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTImageFrameTypeSequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                // FrameType takes ImageTypeString unchanged. The three enum values go through the
                // typed Set overloads, so IDcmDataSet decides how they are turned into DICOM text.
                item.Set<string>(Keyword.FrameType, this.EnhancedCTImageModule.ImageTypeString);
                item.Set<PixelPresentationTypes>(Keyword.PixelPresentation, this.EnhancedCTImageModule.PixelPresentation);
                item.Set<VolumetricPropertiesType>(Keyword.VolumetricProperties, this.EnhancedCTImageModule.VolumetricProperties);
                item.Set<VolumeBasedCalculationTechniqueTypes>(Keyword.VolumeBasedCalculationTechnique, this.EnhancedCTImageModule.VolumeBasedCalculationTechnique);

                FrameType.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.CTImageFrameTypeSequence, FrameType);
            }

            private void CheckParameters()
            {
                // A null module and an empty ImageTypeString produce the same message, so the
                // exception alone does not tell which case occurred.
                if (EnhancedCTImageModule == null || string.IsNullOrEmpty(EnhancedCTImageModule.ImageTypeString))
                    throw new CTXmlContentException("Enhanced CT image module is not set yet!");
            }
        }

        /// <summary>
        /// Pixel Value Transformation Sequence
        ///
        /// This Sequence is defined in Table C.8.15-9c of the standard.
        /// </summary>
        public class PixelValueTransformationSequence : IDicomModule
        {
            /// <summary>
            /// The defaults are intercept 0, slope 1 and type HU, an identity mapping of stored
            /// values to Hounsfield units when the XML gives none of the three tags.
            /// </summary>
            public double RescaleIntercept { get; set; }
            public double RescaleSlope { get; set; } = 1;
            public RescaleTypes RescaleType { get; set; } = RescaleTypes.HU;

            /// <summary>
            /// Create a new intensity transformation information sequence
            /// </summary>
            public PixelValueTransformationSequence()
            {
            }


            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // Each of the three tags is optional and read independently. Numbers are parsed
                // with the invariant culture. RescaleType must name a RescaleTypes member, or the
                // method throws with the offending text.
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "RescaleIntercept"))
                {
                    RescaleIntercept = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "RescaleIntercept"), CultureInfo.InvariantCulture);
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "RescaleSlope"))
                {
                    RescaleSlope = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "RescaleSlope"), CultureInfo.InvariantCulture);
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "RescaleType"))
                {
                    string rescaleTypeString = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "RescaleType");
                    if (Enum.TryParse(rescaleTypeString, out RescaleTypes val))
                        RescaleType = val;
                    else
                        throw new CTXmlContentException("Invalid value for RescaleType '" + rescaleTypeString + "' ");
                }
            }

            public void PrepareModule()
            {
            }


            /// <summary>
            /// Validation runs first. RescaleType is written as its enum name, so RescaleTypes.US
            /// becomes "US", while slope and intercept go in as doubles.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                CheckParameters();

                IDcmSequence PixelValueTransformation = __WrapperFactory.Instance.NewDcmSequence(Keyword.PixelValueTransformationSequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                item.Set(Keyword.RescaleSlope, RescaleSlope);
                item.Set(Keyword.RescaleIntercept, RescaleIntercept);
                item.Set<string>(Keyword.RescaleType, RescaleType.ToString());

                PixelValueTransformation.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.PixelValueTransformationSequence, PixelValueTransformation);
            }

            private void CheckParameters()
            {
                // Other RescaleTypes members parse without error in ConfigureModule but are
                // rejected here, so the HU-or-US rule is enforced only when SetModule runs.
                if (RescaleType != RescaleTypes.HU && RescaleType != RescaleTypes.US)
                    throw new CTXmlContentException("Enhanced CT image Rescale Type value must be Hounsfield Units (HU) or Unspecified (US)!");
            }
        }

        /// <summary>
        /// CT Acquisition Type Sequence
        ///
        /// This Sequence is defined in Table C.8.15-4a of the standard.
        /// </summary>
        public class CTAcquisitionTypeSequence : IDicomModule
        {
            /// <summary>
            /// AcquisitionType has no initializer, so without an AcquisitionType tag it keeps the
            /// enum's zero value. Other sequences read it through their cTAcquisitionTypeSequence
            /// reference.
            /// </summary>
            public AcquisitionTypes AcquisitionType { get; set; }
            /// <summary>
            /// IsConstantVolume defaults to true and IsFluoroscopy to false. TubeAngle uses
            /// NegativeInfinity to mean that no angle was given.
            /// </summary>
            public bool IsConstantVolume { get; set; } = true;
            public bool IsFluoroscopy { get; set; }
            public double TubeAngle { get; set; } = double.NegativeInfinity;

            /// <summary>
            /// Create a new CT acquisition type sequence
            /// </summary>
            public CTAcquisitionTypeSequence()
            {
            }


            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "AcquisitionType"))
                {
                    String acquisitionTypeString = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "AcquisitionType");
                    // The text must match an AcquisitionTypes member name, or ConfigureModule
                    // throws and quotes the text.
                    if (Enum.TryParse(acquisitionTypeString, out AcquisitionTypes val))
                        this.AcquisitionType = val;
                    else
                        throw new CTXmlContentException("Invalid value for AcquisitionType '" + acquisitionTypeString + "' ");
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ConstantVolumeFlag"))
                {
                    // A flag is true only for the text "yes" in any letter case. "YES" and "Yes"
                    // give true, while "Y", "true" or "1" quietly give false rather than an error.
                    this.IsConstantVolume = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ConstantVolumeFlag").ToLower().Equals("yes");
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "FluoroscopyFlag"))
                {
                    this.IsFluoroscopy = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "FluoroscopyFlag").ToLower().Equals("yes");
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "TubeAngle"))
                {
                    this.TubeAngle = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "TubeAngle"), CultureInfo.InvariantCulture);
                }
            }


            public void PrepareModule()
            {
            }


            /// <summary>
            /// The checks run first. Both flags are written as the strings TypeHelper.YesNo returns
            /// for the booleans.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                CheckParameters();

                IDcmSequence CTAcquisationType = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTAcquisitionTypeSequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                item.Set<AcquisitionTypes>(Keyword.AcquisitionType, AcquisitionType);
                item.Set<string>(Keyword.ConstantVolumeFlag, TypeHelper.YesNo(IsConstantVolume));
                item.Set<string>(Keyword.FluoroscopyFlag, TypeHelper.YesNo(IsFluoroscopy));
                // TubeAngle is added only when it differs from the sentinel, so an unset angle
                // leaves the attribute out instead of writing infinity.
                if (TubeAngle != double.NegativeInfinity)
                    item.Set(Keyword.TubeAngle, TubeAngle);

                CTAcquisationType.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.CTAcquisitionTypeSequence, CTAcquisationType);
            }

            private void CheckParameters()
            {
                // CONSTANT_ANGLE is the only acquisition type that requires an angle. For every
                // other type a missing angle is accepted and simply omitted.
                if (AcquisitionType == AcquisitionTypes.CONSTANT_ANGLE && TubeAngle == double.NegativeInfinity)
                    throw new CTXmlContentException("Enhanced CT image must have valid TubeAngle if AcquisitionType == AcquisitionTypes.CONSTANT_ANGLE!");
            }
        }

        /// <summary>
        /// CT Acquisition Details Sequence
        ///
        /// This Sequence is defined in Table C.8.15-5a of the standard.
        /// </summary>
        public class CTAcquisitionDetailsSequence : IDicomModule
        {
            /// <summary>
            /// The defaults are clockwise rotation and zero tilt. The five fields that start at
            /// NegativeInfinity are validated in CheckParameters.
            /// </summary>
            public bool IsClockwiseRotation { get; set; } = true;
            public double GantryDetectorTilt { get; set; }
            public double RevolutionTime { get; set; } = double.NegativeInfinity;
            public double SingleCollimationWidth { get; set; } = double.NegativeInfinity;
            public double TotalCollimationWidth { get; set; } = double.NegativeInfinity;
            public double TableHeight { get; set; } = double.NegativeInfinity;
            public double DataCollectionDiameter { get; set; } = double.NegativeInfinity;

            /// <summary>
            /// CT acquisition type sequence
            /// </summary>
            public CTAcquisitionTypeSequence? cTAcquisitionTypeSequence { private get; set; }

            /// <summary>
            /// Create a new CT acquisition details sequence
            /// </summary>
            public CTAcquisitionDetailsSequence()
            {
            }


            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // The first five tags are read with no presence check. Only GantryDetectorTilt and
                // RotationDirection are guarded by IsConfigItemByTagName, so only those two keep
                // their defaults when their tags are absent.
                this.RevolutionTime = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "RevolutionTime"), CultureInfo.InvariantCulture);
                this.SingleCollimationWidth = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SingleCollimationWidth"), CultureInfo.InvariantCulture);
                this.TotalCollimationWidth = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "TotalCollimationWidth"), CultureInfo.InvariantCulture);
                this.TableHeight = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "TableHeight"), CultureInfo.InvariantCulture);
                this.DataCollectionDiameter = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "DataCollectionDiameter"), CultureInfo.InvariantCulture);
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "GantryDetectorTilt"))
                {
                    this.GantryDetectorTilt = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "GantryDetectorTilt"), CultureInfo.InvariantCulture);
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "RotationDirection"))
                {
                    // Rotation is clockwise only for "cw" in any letter case. "cc" and any other
                    // text give counter-clockwise without an error.
                    this.IsClockwiseRotation = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "RotationDirection").ToLower().Equals("cw");
                }
            }

            public void PrepareModule()
            {
            }

            /// <summary>
            /// Once the checks pass, every attribute is written unconditionally, including
            /// GantryDetectorTilt at its default of 0.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                CheckParameters();

                IDcmSequence CTAcquisationDetails = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTAcquisitionDetailsSequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                // The boolean is mapped back to RotaionDirectionTypes.CW or CC for the typed Set
                // call.
                item.Set<RotaionDirectionTypes>(Keyword.RotationDirection, IsClockwiseRotation ? RotaionDirectionTypes.CW : RotaionDirectionTypes.CC);
                item.Set(Keyword.RevolutionTime, RevolutionTime);
                item.Set(Keyword.SingleCollimationWidth, SingleCollimationWidth);
                item.Set(Keyword.TotalCollimationWidth, TotalCollimationWidth);
                item.Set(Keyword.TableHeight, TableHeight);
                item.Set(Keyword.GantryDetectorTilt, GantryDetectorTilt);
                item.Set(Keyword.DataCollectionDiameter, DataCollectionDiameter);

                CTAcquisationDetails.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.CTAcquisitionDetailsSequence, CTAcquisationDetails);
            }

            private void CheckParameters()
            {
                // The referenced CTAcquisitionTypeSequence supplies the acquisition type, so it
                // must be assigned before SetModule. Its getter is private, so only this class
                // reads it.
                if (cTAcquisitionTypeSequence == null)
                    throw new CTXmlContentException("CTAcquisitionDetailsSequence must have a reference to CTAcquisitionTypeSequence");

                // RevolutionTime is required for every acquisition type except CONSTANT_ANGLE.
                if (cTAcquisitionTypeSequence.AcquisitionType != AcquisitionTypes.CONSTANT_ANGLE && RevolutionTime == double.NegativeInfinity)
                    throw new CTXmlContentException("Enhanced CT image must have valid RevolutionTime if AcquisitionType != AcquisitionTypes.CONSTANT_ANGLE!");

                // The collimation and table checks compare only against the sentinel, so any
                // finite value passes. DataCollectionDiameter below must be strictly positive: 0,
                // -5 and the NegativeInfinity default are all rejected.
                if (SingleCollimationWidth == double.NegativeInfinity)
                    throw new CTXmlContentException("Enhanced CT image must have valid SingleCollimationWidth!");

                if (TotalCollimationWidth == double.NegativeInfinity)
                    throw new CTXmlContentException("Enhanced CT image must have valid TotalCollimationWidth!");

                if (TableHeight == double.NegativeInfinity)
                    throw new CTXmlContentException("Enhanced CT image must have valid TableHeight!");

                if (DataCollectionDiameter <= 0)
                    throw new CTXmlContentException("Enhanced CT image must have valid DataCollectionDiameter > 0 in mm!");
            }
        }

        /// <summary>
        /// CT Table Dynamics Sequence
        ///
        /// This Sequence is defined in Table C.8.15-6 of the standard.
        /// </summary>
        public class CTTableDynamicsSequence : IDicomModule
        {
            /// <summary>
            /// All three fields start unset. Which of them must be set, and which must stay unset,
            /// depends on the referenced acquisition type.
            /// </summary>
            public double TableSpeed { get; set; } = double.NegativeInfinity;
            public double TableFeedPerRotation { get; set; } = double.NegativeInfinity;
            public double SpiralPitchFactor { get; set; } = double.NegativeInfinity;

            /// <summary>
            /// CT acquisition type sequence
            /// </summary>
            public CTAcquisitionTypeSequence? cTAcquisitionTypeSequence { private get; set; }

            /// <summary>
            /// Create a new CT table dynamics sequence
            /// </summary>
            public CTTableDynamicsSequence()
            {
            }

            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // Each tag is optional and is parsed whenever it is present. A tag for a field
                // that the acquisition type forbids therefore still fills the field and later
                // makes SetModule throw, for example a TableSpeed tag when the type is neither
                // CONSTANT_ANGLE nor SPIRAL.
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "TableSpeed"))
                {
                    this.TableSpeed = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "TableSpeed"), CultureInfo.InvariantCulture);
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "TableFeedPerRotation"))
                {
                    this.TableFeedPerRotation = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "TableFeedPerRotation"), CultureInfo.InvariantCulture);
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "SpiralPitchFactor"))
                {
                    this.SpiralPitchFactor = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SpiralPitchFactor"), CultureInfo.InvariantCulture);
                }
            }

            public void PrepareModule()
            {
            }

            public void SetModule(IDcmDataSet dicomItems)
            {
                // The null check sits here rather than in CheckParameters, because CheckParameters
                // takes the acquisition type as an argument that needs the reference to exist.
                if (cTAcquisitionTypeSequence == null)
                    throw new CTXmlContentException("CTTableDynamicsSequence must have a reference to CTAcquisitionTypeSequence");

                CheckParameters(cTAcquisitionTypeSequence.AcquisitionType);

                IDcmSequence CTTableDynamics = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTTableDynamicsSequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                // The write rules mirror CheckParameters. TableSpeed is written for CONSTANT_ANGLE
                // or SPIRAL, and TableFeedPerRotation and SpiralPitchFactor for SPIRAL only. For
                // any other type the item is still added, but with none of them.
                if (cTAcquisitionTypeSequence.AcquisitionType == AcquisitionTypes.CONSTANT_ANGLE ||
                    cTAcquisitionTypeSequence.AcquisitionType == AcquisitionTypes.SPIRAL)
                    item.Set(Keyword.TableSpeed, TableSpeed);
                if (cTAcquisitionTypeSequence.AcquisitionType == AcquisitionTypes.SPIRAL)
                {
                    item.Set(Keyword.TableFeedPerRotation, TableFeedPerRotation);
                    item.Set(Keyword.SpiralPitchFactor, SpiralPitchFactor);
                }
                CTTableDynamics.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.CTTableDynamicsSequence, CTTableDynamics);
            }

            /// <summary>
            /// Each field must be set exactly when the acquisition type uses it and left unset
            /// otherwise. SPIRAL needs all three. CONSTANT_ANGLE needs TableSpeed and forbids the
            /// other two. Any other type forbids all three, so a stray TableSpeed of 10 then
            /// throws.
            /// </summary>
            private void CheckParameters(AcquisitionTypes AcquisitionType)
            {
                if (AcquisitionType == AcquisitionTypes.CONSTANT_ANGLE || AcquisitionType == AcquisitionTypes.SPIRAL)
                {
                    if (TableSpeed == double.NegativeInfinity)
                        throw new CTXmlContentException("Enhanced CT image values must have valid TableSpeed if AcquisitionType == AcquisitionTypes.CONSTANT_ANGLE or AcquisitionTypes.SPIRAL!");
                }
                else
                {
                    if (TableSpeed != double.NegativeInfinity)
                        throw new CTXmlContentException("Enhanced CT image values must not have TableSpeed if AcquisitionType != AcquisitionTypes.CONSTANT_ANGLE or AcquisitionTypes.SPIRAL!");
                }

                if (AcquisitionType == AcquisitionTypes.SPIRAL)
                {
                    if (TableFeedPerRotation == double.NegativeInfinity)
                        throw new CTXmlContentException("Enhanced CT image values must have valid TableFeedPerRotation if AcquisitionType == AcquisitionTypes.SPIRAL!");
                    if (SpiralPitchFactor == double.NegativeInfinity)
                        throw new CTXmlContentException("Enhanced CT image values must have valid SpiralPitchFactor if AcquisitionType == AcquisitionTypes.SPIRAL!");
                }
                else
                {
                    if (TableFeedPerRotation != double.NegativeInfinity)
                        throw new CTXmlContentException("Enhanced CT image values must not have TableFeedPerRotation if AcquisitionType != AcquisitionTypes.SPIRAL!");
                    if (SpiralPitchFactor != double.NegativeInfinity)
                        throw new CTXmlContentException("Enhanced CT image values must not have SpiralPitchFactor if AcquisitionType != AcquisitionTypes.SPIRAL!");
                }
            }
        }

        /// <summary>
        /// CT Geometry Sequence
        ///
        /// This Sequence is defined in Table C.8.15-7 of the standard.
        /// </summary>
        public class CTGeometrySequence : IDicomModule
        {
            /// <summary>
            /// Both distances are required. ReferencedPathIndex is optional and can only be set by
            /// callers, because ConfigureModule never touches it.
            /// </summary>
            public double DistanceSourceToDataCollectionCenter { get; set; } = double.NegativeInfinity;
            public double DistanceSourceToDetector { get; set; } = double.NegativeInfinity;
            public ushort[]? ReferencedPathIndex { get; set; }

            /// <summary>
            /// Create a new CT geometry sequence
            /// </summary>
            public CTGeometrySequence()
            {
            }

            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // Both tags are read with no presence check and parsed with the invariant culture.
                this.DistanceSourceToDetector = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "DistanceSourceToDetector"), CultureInfo.InvariantCulture);
                this.DistanceSourceToDataCollectionCenter = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "DistanceSourceToDataCollectionCenter"), CultureInfo.InvariantCulture);
            }

            public void PrepareModule()
            {
            }

            /// <summary>
            /// CheckParameters runs first, so both distances hold values other than the sentinel
            /// when they are written.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                CheckParameters();

                IDcmSequence CTGeometry = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTGeometrySequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                // ReferencedPathIndex is written as an unsigned short array only when a caller
                // assigned it.
                if (ReferencedPathIndex != null)
                    item.Set<ushort[]>(Keyword.ReferencedPathIndex, ReferencedPathIndex);
                item.Set(Keyword.DistanceSourceToDetector, DistanceSourceToDetector);
                item.Set(Keyword.DistanceSourceToDataCollectionCenter, DistanceSourceToDataCollectionCenter);

                CTGeometry.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.CTGeometrySequence, CTGeometry);
            }

            private void CheckParameters()
            {
                // Only the sentinel is tested, so any other value, zero or negative included,
                // passes.
                if (DistanceSourceToDataCollectionCenter == double.NegativeInfinity)
                    throw new CTXmlContentException("Enhanced CT image must have valid DistanceSourcetoDataCollectionCenter!");

                if (DistanceSourceToDetector == double.NegativeInfinity)
                    throw new CTXmlContentException("Enhanced CT image must have valid Distance\u200BSource\u200BTo\u200BDetector!");
            }
        }

        /// <summary>
        /// CT Reconstruction Sequence
        ///
        /// This Sequence is defined in Table C.8.15-16 of the standard.
        /// </summary>
        public class CTReconstructionSequence : IDicomModule
        {
            /// <summary>
            /// The defaults are the ITERATIVE algorithm, the SOFT_TISSUE kernel group and the
            /// filter "None". ConvolutionKernel starts null and is filled in PrepareModule if it is
            /// still empty.
            /// </summary>
            public ReconstructionAlgorithms ReconstructionAlgorithm { get; set; } = ReconstructionAlgorithms.ITERATIVE;
            public ConvolutionKernelGroups ConvolutionKernelGroup { get; set; } = ConvolutionKernelGroups.SOFT_TISSUE;
            public double ReconstructionDiameter { get; set; } = double.NegativeInfinity;
            /// <summary>
            /// Both arrays hold X at index 0 and Y at index 1. The constructor sets all four
            /// entries to NegativeInfinity. Only the first field-of-view entry is tested when
            /// deciding whether a field of view was given.
            /// </summary>
            public double[] ReconstructionFieldOfView = new double[2];
            public double[] ReconstructionPixelSpacing = new double[2];
            public double ReconstructionAngle { get; set; } = double.NegativeInfinity;
            public string ConvolutionKernel { get; set; }
            public string ImageFilter { get; set; } = "None";

            /// <summary>
            /// CT acquisition type sequence
            /// </summary>
            public CTAcquisitionTypeSequence cTAcquisitionTypeSequence { private get; set; }

            /// <summary>
            /// Create a new CT reconstruction sequence
            /// </summary>
            public CTReconstructionSequence()
            {
                this.ReconstructionFieldOfView[0] = double.NegativeInfinity;
                this.ReconstructionFieldOfView[1] = double.NegativeInfinity;
                this.ReconstructionPixelSpacing[0] = double.NegativeInfinity;
                this.ReconstructionPixelSpacing[1] = double.NegativeInfinity;
            }

            public void InitModule()
            {
            }

            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // Diameter, angle and both pixel-spacing components are read with no presence
                // check; the remaining tags are optional.
                this.ReconstructionDiameter = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ReconstructionDiameter"), CultureInfo.InvariantCulture);
                this.ReconstructionAngle = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ReconstructionAngle"), CultureInfo.InvariantCulture);
                this.ReconstructionPixelSpacing[0] = Double.Parse(Configuration.GetSingleConfigChildItemByTagName(CTParametersDocument, "ReconstructionPixelSpacing", "X"), CultureInfo.InvariantCulture);
                this.ReconstructionPixelSpacing[1] = Double.Parse(Configuration.GetSingleConfigChildItemByTagName(CTParametersDocument, "ReconstructionPixelSpacing", "Y"), CultureInfo.InvariantCulture);
                // With isBin2 only the reconstruction pixel spacing is doubled, so 0.4 by 0.4
                // becomes 0.8 by 0.8. Diameter and field of view keep their parsed values.
                if (Configuration.isBin2)
                {
                    this.ReconstructionPixelSpacing[0] *= 2;
                    this.ReconstructionPixelSpacing[1] *= 2;
                }

                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ReconstructionAlgorithm"))
                {
                    String reconstructionAlgorithmString = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ReconstructionAlgorithm");
                    if (Enum.TryParse(reconstructionAlgorithmString, out ReconstructionAlgorithms val))
                        this.ReconstructionAlgorithm = val;
                    else
                        throw new CTXmlContentException("Invalid value for ReconstructionAlgorithm '" + reconstructionAlgorithmString + "' ");
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ConvolutionKernelGroup"))
                {
                    String convolutionKernelGroupString = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ConvolutionKernelGroup");
                    if (Enum.TryParse(convolutionKernelGroupString, out ConvolutionKernelGroups val))
                        this.ConvolutionKernelGroup = val;
                    else
                        throw new CTXmlContentException("Invalid value for ConvolutionKernelGroup '" + convolutionKernelGroupString + "' ");
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ConvolutionKernel"))
                {
                    // A ConvolutionKernel tag, when present, takes precedence over the name
                    // PrepareModule would derive, because PrepareModule only fills an empty value.
                    this.ConvolutionKernel = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ConvolutionKernel");
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "Reconstruction\u200BField\u200BOf\u200BView"))
                {
                    // The X and Y child elements go to indices 0 and 1 respectively.
                    this.ReconstructionFieldOfView[0] = Double.Parse(Configuration.GetSingleConfigChildItemByTagName(CTParametersDocument, "Reconstruction\u200BField\u200BOf\u200BView", "X"), CultureInfo.InvariantCulture);
                    this.ReconstructionFieldOfView[1] = Double.Parse(Configuration.GetSingleConfigChildItemByTagName(CTParametersDocument, "Reconstruction\u200BField\u200BOf\u200BView", "Y"), CultureInfo.InvariantCulture);
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ImageFilter"))
                {
                    this.ImageFilter = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ImageFilter");
                }

            }

            /// <summary>
            /// This must run after ConfigureModule. Without a ConvolutionKernel tag the kernel
            /// becomes the group's enum name, so the default group gives "SOFT_TISSUE". SetModule
            /// does not repeat this step, so skipping PrepareModule leaves the kernel null.
            /// </summary>
            public void PrepareModule()
            {
                if (String.IsNullOrEmpty(ConvolutionKernel))
                    ConvolutionKernel = ConvolutionKernelGroup.ToString();
            }

            public void SetModule(IDcmDataSet dicomItems)
            {
                CheckParameters();

                IDcmSequence CTReconstruction = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTReconstructionSequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                // Enum values are written by name through ToString, so
                // ReconstructionAlgorithms.ITERATIVE is stored as "ITERATIVE".
                item.Set<string>(Keyword.ReconstructionAlgorithm, ReconstructionAlgorithm.ToString());
                item.Set<string>(Keyword.ConvolutionKernelGroup, ConvolutionKernelGroup.ToString());
                item.Set<string>(Keyword.ConvolutionKernel, ConvolutionKernel);
                // CheckParameters has already ensured that exactly one of diameter and field of
                // view is set, so exactly one of the next two writes happens.
                if (ReconstructionDiameter != double.NegativeInfinity)
                    item.Set(Keyword.ReconstructionDiameter, ReconstructionDiameter);
                if (ReconstructionFieldOfView[0] != double.NegativeInfinity)
                    item.Set(Keyword.ReconstructionFieldOfView, ReconstructionFieldOfView);
                // Pixel spacing and angle are always written; the checks guarantee that neither is
                // still at the sentinel.
                item.Set(Keyword.ReconstructionPixelSpacing, ReconstructionPixelSpacing);
                item.Set(Keyword.ReconstructionAngle, ReconstructionAngle);
                item.Set<string>(Keyword.ImageFilter, ImageFilter);

                CTReconstruction.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.CTReconstructionSequence, CTReconstruction);
            }

            private void CheckParameters()
            {
                if (cTAcquisitionTypeSequence == null)
                    throw new CTXmlContentException("CTReconstructionSequence must have a reference to CTAcquisitionTypeSequence");

                // Exactly one of diameter and field of view must be set: neither throws and both
                // throws. Only FOV[0] stands for the field of view here, so a field of view with
                // only Y set counts as unset.
                if (ReconstructionDiameter == double.NegativeInfinity && ReconstructionFieldOfView[0] == double.NegativeInfinity)
                    throw new CTXmlContentException("Either Reconstruction Diameter or Reconstruction Field Of View must be set!");

                if (ReconstructionDiameter != double.NegativeInfinity && ReconstructionFieldOfView[0] != double.NegativeInfinity)
                    throw new CTXmlContentException("Both Reconstruction Diameter and Reconstruction Field Of View must not be set!");

                // Both spacing components must be set; one missing component is enough to throw.
                if (ReconstructionPixelSpacing[0] == double.NegativeInfinity || ReconstructionPixelSpacing[1] == double.NegativeInfinity)
                    throw new CTXmlContentException("Reconstruction Pixel Spacing must be set!");

                if (ReconstructionAngle == double.NegativeInfinity)
                    throw new CTXmlContentException("Enhanced CT image must have valid Reconstruction Angle!");

                // A non-zero angle is forbidden only for CONSTANT_ANGLE. An angle of 90 with
                // SPIRAL passes, while 90 with CONSTANT_ANGLE throws.
                if (ReconstructionAngle != 0 && cTAcquisitionTypeSequence.AcquisitionType == AcquisitionTypes.CONSTANT_ANGLE)
                    throw new CTXmlContentException("Enhanced CT image must have Reconstruction Angle == 0 if AcquisitionType == AcquisitionTypes.CONSTANT_ANGLE!");
            }
        }

        /// <summary>
        /// CT Exposure Sequence
        ///
        /// This Sequence is defined in Table C.8.15-18 of the standard.
        /// </summary>
        public class CTExposureSequence : IDicomModule
        {
            /// <summary>
            /// ExposureModulationType and CTDIvol have no sentinel. Without their tags they stay at
            /// the enum's zero value and at 0, and both are always written.
            /// </summary>
            public ExposureModulationTypes ExposureModulationType { get; set; }
            public double CTDIvol { get; set; }
            public double ExposureTimeInms { get; set; } = double.NegativeInfinity;
            public double XRayTubeCurrentInmA { get; set; } = double.NegativeInfinity;
            public double ExposureInmAs { get; set; } = double.NegativeInfinity;

            /// <summary>
            /// Create a new CT exposure sequence
            /// </summary>
            public CTExposureSequence()
            {
            }

            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // Exposure, tube current and exposure time are read with no presence check; the
                // modulation type and CTDIvol are optional.
                this.ExposureInmAs = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ExposureInmAs"), CultureInfo.InvariantCulture);
                this.XRayTubeCurrentInmA = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "XRayTubeCurrentInmA"), CultureInfo.InvariantCulture);
                this.ExposureTimeInms = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ExposureTimeInms"), CultureInfo.InvariantCulture);
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ExposureModulationType"))
                {
                    String exposureModulationTypeString = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ExposureModulationType");
                    // The modulation text must match an ExposureModulationTypes member name, or
                    // ConfigureModule throws and quotes the text.
                    if (Enum.TryParse(exposureModulationTypeString, out ExposureModulationTypes val))
                        this.ExposureModulationType = val;
                    else
                        throw new CTXmlContentException("Invalid value for ExposureModulationType '" + exposureModulationTypeString + "' ");
                }
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "CTDIvol"))
                {
                    this.CTDIvol = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "CTDIvol"), CultureInfo.InvariantCulture);
                }
            }

            public void PrepareModule()
            {
            }

            /// <summary>
            /// After the checks, the three required quantities are written as doubles, together
            /// with the modulation type and CTDIvol, in one item of CTExposureSequence.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                CheckParameters();

                IDcmSequence CTExposure = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTExposureSequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                item.Set(Keyword.XRayTubeCurrentInmA, XRayTubeCurrentInmA);
                item.Set(Keyword.ExposureInmAs, ExposureInmAs);
                item.Set<ExposureModulationTypes>(Keyword.ExposureModulationType, ExposureModulationType);
                item.Set(Keyword.CTDIvol, CTDIvol);
                if (ExposureTimeInms != double.NegativeInfinity)
                    item.Set(Keyword.ExposureTimeInms, ExposureTimeInms);

                CTExposure.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.CTExposureSequence, CTExposure);
            }

            private void CheckParameters()
            {
                // Each check tests only for the sentinel, so any finite number, zero included,
                // passes.
                if (XRayTubeCurrentInmA == double.NegativeInfinity)
                    throw new CTXmlContentException("XRay Tube Current In mA must be set!");

                if (ExposureInmAs == double.NegativeInfinity)
                    throw new CTXmlContentException("Exposure In mAs must be set!");

                if (ExposureTimeInms == double.NegativeInfinity)
                    throw new CTXmlContentException("Exposure Time In ms must be set!");
            }
        }

        /// <summary>
        /// CT X-Ray Details Sequence
        /// </summary>
        /// This Sequence is defined in Table C.8.15-19 of the standard.
        public class CTXRayDetailsSequence : IDicomModule
        {
            /// <summary>
            /// KVP and FocalSpots[0] are required. FocalSpots[1] is never read from XML and stays
            /// at NegativeInfinity unless a caller writes it. FilterTypes and FilterMaterials are
            /// lists, and SetModule joins each into one string.
            /// </summary>
            public double KVP { get; set; } = double.NegativeInfinity;
            public double[] FocalSpots = new double[2];
            public List<FilterTypes> FilterTypes = new List<FilterTypes>();
            public List<FilterMaterials> FilterMaterials = new List<FilterMaterials>();

            /// <summary>
            /// Create a new CT X-Ray details sequence
            /// </summary>
            public CTXRayDetailsSequence()
            {
                this.FocalSpots[0] = double.NegativeInfinity;
                this.FocalSpots[1] = double.NegativeInfinity;
            }

            public void InitModule()
            {
            }


            public void ConfigureModule(XmlDocument CTParametersDocument)
            {
                // KVP and the first focal spot are read with no presence check. The FocalSpots tag
                // yields one number, which is stored at index 0.
                this.KVP = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "KVP"), CultureInfo.InvariantCulture);
                this.FocalSpots[0] = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "FocalSpots"), CultureInfo.InvariantCulture);

                // A FilterType tag adds its parsed member, and without the tag NONE is added. Each
                // ConfigureModule call appends rather than replaces, so calling it twice leaves
                // two entries in the list.
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "FilterType"))
                {
                    String filterTypeString = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "FilterType");
                    if (Enum.TryParse(filterTypeString, out _fenlaVik.CTDicom.FilterTypes val))
                        this.FilterTypes.Add(val);
                    else
                        throw new CTXmlContentException("Invalid value for FilterType '" + filterTypeString + "' ");
                }
                else
                {
                    this.FilterTypes.Add(_fenlaVik.CTDicom.FilterTypes.NONE);
                }
                // FilterMaterial is optional, and when present it is appended to its list in the
                // same way as FilterType.
                if (Configuration.IsConfigItemByTagName(CTParametersDocument, "FilterMaterial"))
                {
                    String filterMaterialsString = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "FilterMaterial");
                    if (Enum.TryParse(filterMaterialsString, out _fenlaVik.CTDicom.FilterMaterials val))
                        this.FilterMaterials.Add(val);
                    else
                        throw new CTXmlContentException("Invalid value for FilterMaterial '" + filterMaterialsString + "' ");
                }
            }

            /// <summary>
            /// This guarantees at least one filter type when ConfigureModule was skipped and
            /// callers added none. A list that already holds entries is left as it is.
            /// </summary>
            public void PrepareModule()
            {
                if (this.FilterTypes.Count == 0)
                    FilterTypes.Add(_fenlaVik.CTDicom.FilterTypes.NONE);
            }

            public void SetModule(IDcmDataSet dicomItems)
            {
                CheckParameters();

                IDcmSequence CTXRayDetails = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTXRayDetailsSequence);

                IDcmDataSet item = __WrapperFactory.Instance.NewDcmDataSet();
                item.Set(Keyword.KVP, KVP);
                // Filter types are joined by enum name with "+", so a single NONE becomes "NONE"
                // and two members A and B become "A+B".
                item.Set<string>(Keyword.FilterType, string.Join("+", this.FilterTypes.ToArray()));
                // When index 1 was set, both focal spots are written as an array. Otherwise only
                // index 0 is written as a single value, so an unset second spot never appears as
                // infinity.
                if (FocalSpots[1] != double.NegativeInfinity)
                    item.Set(Keyword.FocalSpots, FocalSpots);
                else
                    item.Set(Keyword.FocalSpots, FocalSpots[0]);
                // Filter materials are joined with a backslash, the DICOM separator between values
                // of a multi-valued attribute. The attribute is omitted when the list is empty.
                if (FilterMaterials.Count > 0)
                    item.Set<string>(Keyword.FilterMaterial, string.Join("\\", this.FilterMaterials.ToArray()));

                CTXRayDetails.Add(item);

                dicomItems.Set<IDcmSequence>(Keyword.CTXRayDetailsSequence, CTXRayDetails);
            }

            /// <summary>
            /// The filter rules are as follows. Several types need at least one material. A single
            /// type other than NONE needs one as well. A single NONE must have none. So [NONE] with
            /// no material passes, while [NONE] plus a material throws.
            /// </summary>
            private void CheckParameters()
            {
                if (KVP == double.NegativeInfinity)
                    throw new CTXmlContentException("KVP must be set!");

                if (FocalSpots[0] == double.NegativeInfinity)
                    throw new CTXmlContentException("At least one value of FocalSpots must be set!");

                if (FilterTypes.Count > 1 && FilterMaterials.Count == 0)
                    throw new CTXmlContentException("Filter Material must be specified!");

                if (FilterTypes.Count == 1 && !FilterTypes.Contains(_fenlaVik.CTDicom.FilterTypes.NONE) && FilterMaterials.Count == 0)
                    throw new CTXmlContentException("Filter Material must be specified!");

                if (FilterTypes.Count == 1 && FilterTypes.Contains(_fenlaVik.CTDicom.FilterTypes.NONE) && FilterMaterials.Count > 0)
                    throw new CTXmlContentException("Filter Material must not be specified if Filter Type == NONE!");

            }
        }

        /// <summary>
        /// This class represents the Frame VOI LUT Sequence as described in Table EnhancedCT-2b in the standard.
        ///
        /// We didn't translate this module completely for use in our application; therefore it uses 2 fewer attributes
        /// than are described by the standard.
        /// </summary>
        public class FrameVOILUTSequence
        {
            /// <summary>
            /// The two lists are kept in step, so index i of WindowCenter pairs with index i of
            /// WindowWidth.
            /// </summary>
            private readonly List<double> WindowCenter = new List<double>();
            private readonly List<double> WindowWidth = new List<double>();

            /// <summary>
            /// The constructor adds the first window, so an instance never has empty lists.
            /// </summary>
            public FrameVOILUTSequence(double windowCenter, double windowWidth)
            {
                this.AddWindow(windowCenter, windowWidth);
            }

            /// <summary>
            /// Add an additional window width and center to the list of parameters in this Sequence.
            /// </summary>
            /// <param name="windowCenter">Additional window center</param>
            /// <param name="windowWidth">Additional window width</param>
            public void AddWindow(double windowCenter, double windowWidth)
            {
                // Both lists grow in the same call, so their lengths stay equal. For example, (40,
                // 400) followed by (300, 1500) gives centers [40, 300] and widths [400, 1500].
                this.WindowWidth.Add(windowWidth);
                this.WindowCenter.Add(windowCenter);
            }

            /// <summary>
            /// This class does not implement IDicomModule. All windows are written as two
            /// multi-valued attributes inside a single item, not as one item per window.
            /// </summary>
            public void SetModule(IDcmDataSet dicomItems)
            {
                IDcmSequence frameVOILUT = __WrapperFactory.Instance.NewDcmSequence(Keyword.FrameVOILUTSequence);

                IDcmDataSet windowItems = __WrapperFactory.Instance.NewDcmDataSet();
                windowItems.Set(Keyword.WindowCenter, this.WindowCenter.ToArray());
                windowItems.Set(Keyword.WindowWidth, this.WindowWidth.ToArray());
                frameVOILUT.Add(windowItems);

                dicomItems.Set<IDcmSequence>(Keyword.FrameVOILUTSequence, frameVOILUT);
            }
        }

        /// This class represents the Frame Content Sequence as described in Table EnhancedCT-2a.
        ///
        /// We didn't translate this module completely for use in our application; therefor it uses 7 fewer attributes
        /// than are described by the standard.
        public class FrameContentSequence
        {
            /// <summary>
            /// All values are fixed at construction through private setters, and StackID is always
            /// "1".
            /// </summary>
            public DateTimeOffset FrameAcquisitionDateTime { get; private set; }
            public DateTimeOffset FrameReferenceDateTime { get; private set; }
            public double FrameAcquisitionDuration { get; private set; }
            public string StackID { get; private set; } = "1";
            public uint InStackPositionNumber { get; private set; }

            /// <summary>
            /// The arguments are stored as given, with no range check on duration or position.
            /// </summary>
            public FrameContentSequence(DateTimeOffset FrameAcquisitionDateTime, DateTimeOffset FrameReferenceDateTime, double FrameAcquisitionDuration, uint InStackPositionNumber)
            {
                this.InStackPositionNumber = InStackPositionNumber;
                this.FrameAcquisitionDuration = FrameAcquisitionDuration;
                this.FrameReferenceDateTime = FrameReferenceDateTime;
                this.FrameAcquisitionDateTime = FrameAcquisitionDateTime;
            }

            public void SetFrameContentSequence(IDcmDataSet dicomItems)
            {
                IDcmSequence frameContent = __WrapperFactory.Instance.NewDcmSequence(Keyword.FrameContentSequence);

                IDcmDataSet frameItems = __WrapperFactory.Instance.NewDcmDataSet();

                // Both timestamps are turned into DICOM DT strings by
                // TypeHelper.ConvertDateTimeOffsetToDT before they are set.
                frameItems.Set<string>(Keyword.FrameAcquisitionDateTime, TypeHelper.ConvertDateTimeOffsetToDT(FrameAcquisitionDateTime));

                frameItems.Set<string>(Keyword.FrameReferenceDateTime, TypeHelper.ConvertDateTimeOffsetToDT(FrameReferenceDateTime));

                frameItems.Set(Keyword.FrameAcquisitionDuration, FrameAcquisitionDuration);

                frameItems.Set<string>(Keyword.StackID, StackID);

                frameItems.Set<uint>(Keyword.InStackPositionNumber, InStackPositionNumber);

                // DimensionIndexValues pairs the constant first index 1 with the in-stack
                // position, so position 5 gives [1, 5]. The first index is constant here, just as
                // StackID is.
                frameItems.Set<uint[]>(Keyword.DimensionIndexValues, new uint[] { 1, InStackPositionNumber });

                frameContent.Add(frameItems);

                dicomItems.Set<IDcmSequence>(Keyword.FrameContentSequence, frameContent);
            }
        }

        /// <summary>
        ///  PlanePositionSequence
        ///
        /// This Sequence is defined in Table EnhancedCT-2c of the standard.
        /// </summary>
        public class PlanePositionSequence
        {
            /// <summary>
            /// The three coordinates are stored x, y, z in that order and fixed by the constructor.
            /// </summary>
            public double[] ImagePositionPatient { get; private set; } = new double[3];

            public PlanePositionSequence(double x, double y, double z)
            {
                this.ImagePositionPatient[0] = x;
                this.ImagePositionPatient[1] = y;
                this.ImagePositionPatient[2] = z;
            }

            /// <summary>
            /// The three-element ImagePositionPatient is written into a single item of
            /// PlanePositionSequence.
            /// </summary>
            public void SetPlanePositionSequence(IDcmDataSet dicomItems)
            {
                IDcmSequence planePosition = __WrapperFactory.Instance.NewDcmSequence(Keyword.PlanePositionSequence);

                IDcmDataSet planeItems = __WrapperFactory.Instance.NewDcmDataSet();

                planeItems.Set(Keyword.ImagePositionPatient, ImagePositionPatient);

                planePosition.Add(planeItems);

                dicomItems.Set<IDcmSequence>(Keyword.PlanePositionSequence, planePosition);
            }
        }

        /// <summary>
        /// CT Position Sequence
        ///
        /// This class represents the CT Position Sequence which is described in Table C.8.15-10 of the standard.
        /// </summary>
        public class CTPositionSequence
        {
            /// <summary>
            /// Both centres are three-element arrays that the constructor fills x, y, z;
            /// TablePosition is a single value.
            /// </summary>
            public double[] DataCollectionCenterPatient { get; private set; } = new double[3];

            public double[] ReconstructionTargetCenterPatient { get; private set; } = new double[3];

            public double TablePosition { get; private set; }


            /// <summary>
            /// Creates new CTPosition sequence
            /// </summary>
            public CTPositionSequence(double dataCollectionCenterX, double dataCollectionCenterY, double dataCollectionCenterZ,
                                      double reconstructionTargetCenterX, double reconstructionTargetCenterY, double reconstructionTargetCenterZ,
                                      double tablePosition)
            {
                this.DataCollectionCenterPatient[0] = dataCollectionCenterX;
                this.DataCollectionCenterPatient[1] = dataCollectionCenterY;
                this.DataCollectionCenterPatient[2] = dataCollectionCenterZ;
                this.ReconstructionTargetCenterPatient[0] = reconstructionTargetCenterX;
                this.ReconstructionTargetCenterPatient[1] = reconstructionTargetCenterY;
                this.ReconstructionTargetCenterPatient[2] = reconstructionTargetCenterZ;
                this.TablePosition = tablePosition;
            }

            /// <summary>
            /// Both centres are written as three-value attributes, and TablePosition as one double,
            /// into a single item of CTPositionSequence.
            /// </summary>
            public void SetCTPositionSequence(IDcmDataSet dicomItems)
            {
                IDcmSequence ctPosition = __WrapperFactory.Instance.NewDcmSequence(Keyword.CTPositionSequence);

                IDcmDataSet ctItems = __WrapperFactory.Instance.NewDcmDataSet();

                ctItems.Set(Keyword.DataCollectionCenterPatient, DataCollectionCenterPatient);
                ctItems.Set(Keyword.ReconstructionTargetCenterPatient, ReconstructionTargetCenterPatient);
                ctItems.Set(Keyword.TablePosition, TablePosition);

                ctPosition.Add(ctItems);

                dicomItems.Set<IDcmSequence>(Keyword.CTPositionSequence, ctPosition);
            }

        }
    }

}
