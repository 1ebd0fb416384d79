using _fenlaVik.Interfaces;

namespace _fenlaVik
{
    /// <summary>
    /// This function helps no avail to end users on its own.
    /// Builds a Histogram Sequence whose items describe intensity histograms.
    ///
    /// Follows the implementation specified in https://dicom.nema.org/medical/dicom/current/output/html/part03.html#sect_C.8.12.9
    /// </summary>
    internal class Histogram
    {
        /// <summary>
        /// Created once in the constructor; items are only ever added, never removed.
        /// </summary>
        public IDcmSequence dcmSequenceHistogram { get; private set; }

        /// <summary>
        /// Instantiates an <see cref="IDcmSequence"/> for the Histogram Sequence data element.
        /// </summary>
        public Histogram()
        {
            dcmSequenceHistogram = __WrapperFactory.Instance.NewDcmSequence(Keyword.HistogramSequence);
        }

        /// <summary>
        /// Adds and <see cref="IDcmDataSet"/> to the <see cref="IDcmSequence"/>.
        /// It also adds the histogram values in the Histogram Data element.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="meaning"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="numberOfBins"></param>
        public void AddSignedHistogram(uint[] values, string meaning, short minValue, short maxValue, ushort numberOfBins)
        {
            // The short bounds let First and Last Bin Value hold signed pixel values; otherwise
            // this matches AddUnSignedHistogram. Bin Width is fixed at 1, so numberOfBins should
            // equal maxValue - minValue + 1 (e.g. -1024 to 3071 gives 4096), and values should
            // hold one count per bin.
            IDcmDataSet internalSequence = __WrapperFactory.Instance.NewDcmDataSet();

            // Add attribute 'Number of Bins'
            internalSequence.Set(Keyword.HistogramNumberOfBins, numberOfBins, false);

            // Add attribute 'First Bin Value'
            internalSequence.Set(Keyword.HistogramFirstBinValue, minValue, false);

            // Add attribute 'Last Bin Value'
            internalSequence.Set(Keyword.HistogramLastBinValue, maxValue, false);

            // Add attribute 'Bin Width'
            internalSequence.Set(Keyword.HistogramBinWidth, (ushort)1, false);

            // Add attribute 'Histogram Explanation'
            internalSequence.Set(Keyword.HistogramExplanation, meaning, false);

            // Add attribute 'Histogram Data'
            internalSequence.Set(Keyword.HistogramData, values, false);

            // Each call appends a new item, so repeating a call with the same meaning adds a
            // duplicate item rather than replacing the earlier one.
            dcmSequenceHistogram.Add(internalSequence, false);
        }

        /// <summary>
        /// Intensity histograms:
        /// </summary>
        /// <param name="values"></param>
        /// <param name="meaning"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="numberOfBins"></param>
        public void AddUnSignedHistogram(uint[] values, string meaning, ushort minValue, ushort maxValue, ushort numberOfBins)
        {
            // Same item layout as the signed variant but with ushort bounds; with width 1, bounds
            // 0 to 255 give 256 bins.
            IDcmDataSet internalSequenceItem = __WrapperFactory.Instance.NewDcmDataSet();

            // Add attribute 'Number of Bins'
            internalSequenceItem.Set(Keyword.HistogramNumberOfBins, numberOfBins, false);

            // Add attribute 'First Bin Value'
            internalSequenceItem.Set(Keyword.HistogramFirstBinValue, minValue, false);

            // Add attribute 'Last Bin Value'
            internalSequenceItem.Set(Keyword.HistogramLastBinValue, maxValue, false);

            // Add attribute 'Bin Width'
            internalSequenceItem.Set(Keyword.HistogramBinWidth, (ushort)1, false);

            // Add attribute 'Histogram Explanation'
            internalSequenceItem.Set(Keyword.HistogramExplanation, meaning, false);

            // Add attribute 'Histogram Data'
            internalSequenceItem.Set(Keyword.HistogramData, values, false);

            dcmSequenceHistogram.Add(internalSequenceItem, false);
        }
    }
}
