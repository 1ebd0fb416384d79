/*
 * Holds the in-plane pixel spacing, slice thickness and optional spacing between slices, and turns
 * them into a one-item pixel measures sequence that MergeAttrsTo copies, along with every other
 * collected attribute, into a data set shared by all frames. The sequence is built on the first
 * merge only, so later merges reuse it.
 */
using _fenlaVik.Interfaces;
using System;

namespace _fenlaVik
{
    /// <summary>
    /// Necessary Dicom fragment to create Pixel measurement in Dicom file
    /// </summary>
    public class PixelMeasuresData : DicomAttributes
    {
        public PixelMeasuresData(double AdjacentRowPixelSpacing, double AdjacentColPixelSpacing, double SliceThickness, double SpacingBetweenSlices = 0)
        {
            this.AdjacentRowPixelSpacing = AdjacentRowPixelSpacing;
            this.AdjacentColPixelSpacing = AdjacentColPixelSpacing;
            this.SliceThickness = SliceThickness;
            this.SpacingBetweenSlices = SpacingBetweenSlices;
        }

        /// <summary>
        /// Because the sequence is built only when it is missing, a later call with a different
        /// XYFractionalDigitNumber keeps the rounding chosen by the first call.
        /// </summary>
        internal void MergeAttrsTo(IDcmDataSet SharedItemForAllFrames, int XYFractionalDigitNumber)
        {
            if (Attributes.Count == 0 || !Attributes.ContainsKey(Keyword.PixelMeasuresSequence))
            {
                CreatePixelMeasuresMacro(XYFractionalDigitNumber);
            }
            foreach (var item in Attributes)
            {
                SharedItemForAllFrames.Set(item.Key, item.Value);
            }
        }

        #region Properties

        internal double AdjacentRowPixelSpacing { get; private set; }

        internal double AdjacentColPixelSpacing { get; private set; }

        internal double SliceThickness { get; private set; }

        internal double SpacingBetweenSlices { get; private set; }

        #endregion
        private void CreatePixelMeasuresMacro(int XYFractionalDigitNumber)
        {
            IDcmSequence PixelMeasuresSq = __WrapperFactory.Instance.NewDcmSequence(Keyword.PixelMeasuresSequence);
            
            IDcmDataSet PixelMeasuresMacroItem = __WrapperFactory.Instance.NewDcmDataSet();
            // Both spacings are rounded to XYFractionalDigitNumber decimals, e.g. 0.000244140625
            // with 4 digits becomes 0.0002; Math.Round throws ArgumentOutOfRangeException for a
            // digit count outside 0 to 15.
            PixelMeasuresMacroItem.Set(Keyword.PixelSpacing, new double[] { Math.Round(AdjacentRowPixelSpacing, XYFractionalDigitNumber), Math.Round(AdjacentColPixelSpacing, XYFractionalDigitNumber) }); //Physical distance in the imaged volume between adjacent pixel rows
            // Slice thickness is written as given, with no rounding.
            PixelMeasuresMacroItem.Set(Keyword.SliceThickness, SliceThickness);

            // A spacing of zero or below, including the constructor default, leaves the attribute
            // out; a positive value is always rounded to 10 decimals, independent of the XY digit
            // count.
            if (SpacingBetweenSlices > 0)
                PixelMeasuresMacroItem.Set(Keyword.SpacingBetweenSlices, Math.Round(SpacingBetweenSlices, 10));

            PixelMeasuresSq.Add(PixelMeasuresMacroItem);
            Attributes.Add(Keyword.PixelMeasuresSequence, PixelMeasuresSq);
        }
    }
}
