/*
 * Holds the image-level attributes of an Enhanced CT image and writes them into a DICOM dataset.
 * The constructor applies defaults through InitModule, and ConfigureModule then overrides any of
 * them found as tags in an XML parameter document. PrepareModule assembles the multi-valued
 * ImageType text from the origin, flavor and contrast enums. SetModule validates the values and
 * writes them together with fixed pixel-format attributes. The calls must come in that order:
 * ImageTypeString is assigned only in PrepareModule, so calling SetModule first writes an unset
 * string. Changes to the three enums made after PrepareModule are not reflected until it runs
 * again.
 */
using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;
using System;
using System.Globalization;
using System.Xml;


namespace _fenlaVik.CTDicom.DICOMModules
{
    public class EnhancedCTImageModule : IDicomModule
    {
        /// <summary>
        /// Values written to LossyImageCompression: "01" when the LossyImageCompression property is
        /// true and "00" otherwise.
        /// </summary>
        const string c_lossyCompression = "01";
        const string c_losslessCompression = "00";

        public ImageFlavorTypes ImageFlavorType { get; set; }
        public ImageOriginTypes ImageOriginType { get; set; }
        public DerivedPixelContrast DerivedPixelContrast { get; set; }
        public PixelPresentationTypes PixelPresentation { get; set; }
        public VolumetricPropertiesType VolumetricProperties { get; set; }
        public VolumeBasedCalculationTechniqueTypes VolumeBasedCalculationTechnique { get; set; }
        /// <summary>
        /// Backslash-separated ImageType value, built only by PrepareModule; it stays null after
        /// construction and configuration.
        /// </summary>
        public string ImageTypeString { get; private set; }
        public DateTimeOffset AcquisitionDateTime { get; set; }
        public double AcquisitionDuration { get; set; }
        public ContentQualificationTypes ContentQualification { get; set; }
        public bool BurnedInAnnotation { get; set; }
        /// <summary>
        /// Neither this flag nor the ratio below is read by ConfigureModule or set by InitModule.
        /// The flag starts false, so no compression method or ratio is written unless a caller sets
        /// it.
        /// </summary>
        public bool LossyImageCompression { get; set; }
        public Int64 LossyImageCompressionRatio { get; set; }
        public UInt16 Rows { get; set; }
        public UInt16 Columns { get; set; }

        /// <summary>
        /// Calls InitModule so every configurable property already has its default before
        /// ConfigureModule runs; tags absent from the XML keep these values.
        /// </summary>
        public EnhancedCTImageModule()
        {
            this.InitModule();
        }

        /// <summary>
        /// Each optional tag is checked for presence first, so a missing tag leaves the current
        /// value in place. Enum tags use Enum.TryParse, which is case-sensitive here and also
        /// accepts numeric text. A member's name and its number both parse, and so does a number
        /// with no named member; for the flavor and contrast enums that case is caught only later
        /// by PrepareModule. Text that fits neither form raises CTXmlContentException naming the
        /// tag and value.
        /// </summary>
        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ImageFlavorType"))
            {
                string sImageFlavorType = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ImageFlavorType");
                if (Enum.TryParse(sImageFlavorType, out ImageFlavorTypes enum_ImageFlavorTypes))
                {
                    this.ImageFlavorType = enum_ImageFlavorTypes;
                }
                else
                {
                    throw new CTXmlContentException("Invalid value for ImageFlavorType '" + sImageFlavorType + "' ");
                }
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ImageOriginType"))
            {
                string sImageOriginType = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ImageOriginType");
                if (Enum.TryParse(sImageOriginType, out ImageOriginTypes enum_ImageOriginTypes))
                {
                    this.ImageOriginType = enum_ImageOriginTypes;
                }
                else
                {
                    throw new CTXmlContentException("Invalid value for ImageOriginType '" + sImageOriginType + "' ");
                }
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "DerivedPixelContrast"))
            {
                string sDerivedPixelContrast = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "DerivedPixelContrast");
                if (Enum.TryParse(sDerivedPixelContrast, out DerivedPixelContrast enum_DerivedPixelContrast))
                {
                    this.DerivedPixelContrast = enum_DerivedPixelContrast;
                }
                else
                {
                    throw new CTXmlContentException("Invalid value for DerivedPixelContrast '" + sDerivedPixelContrast + "' ");
                }
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "PixelPresentation"))
            {
                string sPixelPresentation = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "PixelPresentation");
                if (Enum.TryParse(sPixelPresentation, out PixelPresentationTypes enum_PixelPresentation))
                {
                    this.PixelPresentation = enum_PixelPresentation;
                }
                else
                {
                    throw new CTXmlContentException("Invalid value for PixelPresentation '" + sPixelPresentation + "' ");
                }
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "VolumetricProperties"))
            {
                string sVolumetricProperties = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "VolumetricProperties");
                if (Enum.TryParse(sVolumetricProperties, out VolumetricPropertiesType enum_VolumetricProperties))
                {
                    this.VolumetricProperties = enum_VolumetricProperties;
                }
                else
                {
                    throw new CTXmlContentException("Invalid value for VolumetricProperties '" + sVolumetricProperties + "' ");
                }
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "VolumeBasedCalculationTechnique"))
            {
                string sVolumeBasedCalculationTechnique = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "VolumeBasedCalculationTechnique");
                if (Enum.TryParse(sVolumeBasedCalculationTechnique, out VolumeBasedCalculationTechniqueTypes enum_VolumeBasedCalculationTechnique))
                {
                    this.VolumeBasedCalculationTechnique = enum_VolumeBasedCalculationTechnique;
                }
                else
                {
                    throw new CTXmlContentException("Invalid value for VolumeBasedCalculationTechnique '" + sVolumeBasedCalculationTechnique + "' ");
                }
            }
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "AcquisitionDateTime"))
            {
                // The format has no offset, so the parsed value takes the machine's local offset.
                // The text must be exactly 14 digits from year to second; anything else throws
                // FormatException rather than CTXmlContentException.
                DateTimeOffset newDateTime = DateTimeOffset.ParseExact(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "AcquisitionDateTime"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                this.AcquisitionDateTime = newDateTime;
            }
            // Unlike the other tags, this one is read without a presence check. The invariant
            // culture means "2.5" gives 2.5 whatever the machine's locale, and non-numeric text
            // throws FormatException.
            this.AcquisitionDuration = Double.Parse(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "AcquisitionDuration"), CultureInfo.InvariantCulture);
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ContentQualification"))
            {
                string sContentQualification = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ContentQualification");
                if (Enum.TryParse(sContentQualification, out ContentQualificationTypes enum_ContentQualification))
                {
                    this.ContentQualification = enum_ContentQualification;
                }
                else
                {
                    throw new CTXmlContentException("Invalid value for ContentQualification '" + sContentQualification + "' ");
                }
            }
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "BurnedInAnnotation"))
            {
                // The comparison is lower-cased, so "YES" or "Yes" give true, and any other text,
                // including "true", gives false. A true value is later rejected by
                // CheckParameters.
                this.BurnedInAnnotation = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "BurnedInAnnotation").ToLower().Equals("yes");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "Rows"))
            {
                // Convert.ToUInt16 throws FormatException for non-numeric text and
                // OverflowException for values above 65535 or below 0. "0" converts but is
                // rejected later by CheckParameters.
                this.Rows = Convert.ToUInt16(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "Rows"));
            }
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "Columns"))
            {
                this.Columns = Convert.ToUInt16(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "Columns"));
            }

        }

        /// <summary>
        /// Builds ImageType from the current enums; the defaults give ORIGINAL\PRIMARY\VOLUME\NONE.
        /// Origin must be ORIGINAL or DERIVED, while flavor and contrast need only be named
        /// members, since their names are written as text. A failure after the origin step leaves
        /// the partly built string in ImageTypeString.
        /// </summary>
        public void PrepareModule()
        {
            switch (this.ImageOriginType)
            {
                case ImageOriginTypes.ORIGINAL:
                case ImageOriginTypes.DERIVED:
                    this.ImageTypeString = this.ImageOriginType.ToString();
                    break;
                default:
                    throw new System.NotImplementedException("Unhandled image origin type");
            }
            // The second value is always PRIMARY, whatever the origin or flavor.
            this.ImageTypeString += "\\PRIMARY\\";
            // IsDefined catches numeric values that Enum.TryParse accepted in ConfigureModule but
            // that name no member.
            if (Enum.IsDefined(typeof(ImageFlavorTypes), this.ImageFlavorType))
            {
                this.ImageTypeString += this.ImageFlavorType.ToString();
            }
            else
            {
                throw new System.NotImplementedException("Unhandled image flavor");
            }
            this.ImageTypeString += "\\";
            if (Enum.IsDefined(typeof(DerivedPixelContrast), this.DerivedPixelContrast))
            {
                this.ImageTypeString += this.DerivedPixelContrast.ToString();
            }
            else
            {
                throw new System.NotImplementedException("Unhandled derived pixel contrast");
            }
        }

        /// <summary>
        /// CheckParameters runs before anything is written, so invalid burned-in, row or column
        /// settings leave the dataset untouched by this module. The pixel format is fixed
        /// regardless of configuration: one sample per pixel, MONOCHROME2, and 16 bits allocated
        /// and stored.
        /// </summary>
        public void SetModule(IDcmDataSet dicomItems)
        {
            this.CheckParameters();

            this.SetImageTypeAttr(dicomItems);

            dicomItems.Set(Keyword.SamplesPerPixel, (UInt16)1);
            dicomItems.Set(Keyword.PhotometricInterpretation, "MONOCHROME2");

            dicomItems.Set(Keyword.BitsAllocated, (UInt16)16);
            dicomItems.Set(Keyword.BitsStored, (UInt16)16);
            // HighBit is BitsStored minus one: 16 − 1 = 15, so the stored bits fill the whole
            // 16-bit word.
            dicomItems.Set(Keyword.HighBit, (UInt16)15);

            dicomItems.Set(Keyword.AcquisitionDateTime, TypeHelper.ConvertDateTimeOffsetToDT(this.AcquisitionDateTime));
            dicomItems.Set(Keyword.AcquisitionDuration, this.AcquisitionDuration);
            dicomItems.Set(Keyword.ContentQualification, this.ContentQualification);
            // Written from the constant false rather than from the property; CheckParameters has
            // already thrown if the property was true, so the two agree.
            dicomItems.Set(Keyword.BurnedInAnnotation, TypeHelper.YesNo(false));
            dicomItems.Set(Keyword.LossyImageCompression, (this.LossyImageCompression) ? c_lossyCompression : c_losslessCompression);
            if (this.LossyImageCompression)
            {
                // Only for lossy images. The method comes from
                // TypeHelper.CTUsableImageCompressionDICOM, indexed by
                // Configuration.JpegCompressionMethod, which is a global setting rather than a
                // property of this module.
                dicomItems.Set(Keyword.LossyImageCompressionMethod, TypeHelper.CTUsableImageCompressionDICOM[Configuration.JpegCompressionMethod]);
                // Any exception while writing the ratio is caught and discarded, so SetModule
                // still completes and the dataset may lack the ratio.
                try
                {
                    dicomItems.Set(Keyword.LossyImageCompressionRatio, this.LossyImageCompressionRatio.ToString());
                }
                catch (Exception) { }
            }
            dicomItems.Set(Keyword.PresentationLUTShape, "IDENTITY");
            dicomItems.Set(Keyword.Rows, this.Rows);
            dicomItems.Set(Keyword.Columns, this.Columns);
            // 0 marks pixel values as unsigned integers, matching the 16-bit samples declared
            // above.
            dicomItems.Set(Keyword.PixelRepresentation, (UInt16)0);
            dicomItems.Set(Keyword.PixelPresentation, this.PixelPresentation);
            dicomItems.Set(Keyword.VolumetricProperties, this.VolumetricProperties);
            dicomItems.Set(Keyword.VolumeBasedCalculationTechnique, this.VolumeBasedCalculationTechnique);

        }

        /// <summary>
        /// Resets only the values listed here; Rows, Columns, the lossy flag and ratio, and
        /// ImageTypeString keep whatever they held. AcquisitionDateTime defaults to the moment this
        /// runs, so a module built early and written later carries that time unless the XML
        /// supplies one.
        /// </summary>
        public void InitModule()
        {
            this.SetDefaultImageType(ImageOriginTypes.ORIGINAL, ImageFlavorTypes.VOLUME, _fenlaVik.CTDicom.DerivedPixelContrast.NONE);
            this.AcquisitionDateTime = DateTimeOffset.Now;
            this.AcquisitionDuration = 0.0;
            this.ContentQualification = ContentQualificationTypes.PRODUCT;
            this.BurnedInAnnotation = false;
            this.PixelPresentation = PixelPresentationTypes.MONOCHROME;
            this.VolumetricProperties = VolumetricPropertiesType.VOLUME;
            this.VolumeBasedCalculationTechnique = VolumeBasedCalculationTechniqueTypes.NONE;
        }

        /// <summary>
        /// Only stores the three ImageType parts; the text is assembled later by PrepareModule.
        /// </summary>
        private void SetDefaultImageType(ImageOriginTypes OriginType, ImageFlavorTypes FlavorType, DerivedPixelContrast DerivedPixelContrast)
        {
            this.ImageFlavorType = FlavorType;
            this.ImageOriginType = OriginType;
            this.DerivedPixelContrast = DerivedPixelContrast;

        }

        private void SetImageTypeAttr(IDcmDataSet dicomItems)
        {
            dicomItems.Set(Keyword.ImageType, this.ImageTypeString);
        }

        /// <summary>
        /// Rejects a true BurnedInAnnotation and zero Rows or Columns with CTXmlContentException.
        /// Zero is the starting value for both dimensions, so a configuration without Rows and
        /// Columns tags fails here.
        /// </summary>
        private void CheckParameters()
        {
            if (this.BurnedInAnnotation)
            {
                throw new CTXmlContentException("Enhanced CT images must not contain burned in annotations!");
            }

            if (this.Rows == 0)
            {
                throw new CTXmlContentException("Image row number cannot be 0!");
            }

            if (this.Columns == 0)
            {
                throw new CTXmlContentException("Image column number cannot be 0!");
            }

        }


    }
}
