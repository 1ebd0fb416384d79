/*
 * Represents the slide label picture as a whole-slide image instance. The constructor hands the
 * picture and pixel parameters to the base class. It then stores the barcode and label text in the
 * dataset unless the shared common metadata already carries them, and finally marks the image type
 * as an original label with no derived pixels.
 */
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System;

namespace _fenlaVik
{
    public class WSILabelImage : WSISingleImageBase
    {
        private string BarCode
        {
            get
            {
                return DataSet.Get<string>(Keyword.BarcodeValue);
            }
            set
            {
                DataSet.Set(Keyword.BarcodeValue, value);
            }
        }
        private string LabelText
        {
            get
            {
                return DataSet.Get<string>(Keyword.LabelText);
            }
            set
            {
                DataSet.Set(Keyword.LabelText, value);
            }
        }

        /// <summary>
        /// Per-image barcode and label text are written only where the common metadata has none. If
        /// the common metadata has a value, passing a non-null one throws RedundantDataError, while
        /// passing null leaves the dataset as it is. The two fields are checked independently, so
        /// the barcode may come from the common data and the label text from here.
        /// </summary>
        private void SetLabelInfo(string BarCode, string LabelText, CommonWSIMetadata CommonData)
        {
            if (CommonData.BarCode == null)
            {
                this.BarCode = BarCode;
            }
            else
            {
                if (BarCode != null)
                {
                    throw new DicomWSIWriterException("The barcode is already contained by the common metadata. Overwriting is not supported to avoid possible errors", Errors.RedundantDataError);
                }
            }
            if (CommonData.LabelText == null)
            {
                this.LabelText = LabelText;
            }
            else
            {
                if (LabelText != null)
                {
                    throw new DicomWSIWriterException("The label text is already contained by the common metadata. Overwriting is not supported to avoid possible errors", Errors.RedundantDataError);
                }
            }

        }


        internal WSILabelImage(CommonWSIMetadata CommonData, WholeSlideMicroscopyImageData ImageData, PixelMeasuresData MeasuresGroup, FunctionalGroupsData FunctionalGroupsData, byte[] LabelPicture, string BarCode, string LabelText, int lWidth, int lHeight, Int64 lBitDepth, Int64 lChannelsPerImage, string strPhotometricInterpretation, WSITransferSyntaxes eTransferSyntax, float OriginalCompressionRatio, Int32 InstanceNumber = Int32.MinValue) : base(CommonData, MeasuresGroup, FunctionalGroupsData, LabelPicture, lWidth, lHeight, lBitDepth, lChannelsPerImage, strPhotometricInterpretation, eTransferSyntax, OriginalCompressionRatio, ImageData, InstanceNumber, TypeHelper.WSIUsableTransferSyntaxesTable[eTransferSyntax])
        {
            SetLabelInfo(BarCode, LabelText, CommonData);
            // Runs after SetLabelInfo. SetImageTypeAttr later turns these three values into
            // ORIGINAL\PRIMARY\LABEL\NONE.
            SetDefaultImageType(ImageOriginTypes.ORIGINAL, ImageFlavorTypes.LABEL, DerivedPixelTypes.NONE);
        }
    }
}
