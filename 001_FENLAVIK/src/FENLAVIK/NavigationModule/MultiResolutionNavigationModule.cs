/*
 * Queues frame references and keeps size data for each referenced instance, then turns each queued
 * reference into a DICOM data set that maps one volume frame onto a rectangle of a localizer
 * image. Register each instance's sizes before asking for a reference, because GetFrameReference
 * looks them up by the frame's referenced SOP instance UID and throws KeyNotFoundException if they
 * are absent. References come out first in, first out, one per call. In binary mode the size ratio
 * is rounded to a whole number before coordinates are mapped.
 */
using System;
using System.Collections.Generic;
using _fenlaVik.Interfaces;

namespace _fenlaVik
{
    internal class MultiResolutionNavigationModule
    {
        public const uint c_DICOMFirstCoord = 1;


        /// <summary>
        /// Holds one frame's attributes; the top-left column and row are 1-based pixel positions in
        /// the volume's total pixel matrix.
        /// </summary>
        internal class FrameReference
        {
            internal string ReferencedSOPClassUID { get; set; }
            internal string ReferencedSOPInstanceUID { get; set; }
            internal uint ReferencedFrameNumber { get; set; }
            internal double AdjacentRowPixelSpacing { get; set; }
            internal double AdjacentColPixelSpacing { get; set; }
            internal double ZOffsetinSlideCoordinateSystem { get; set; }
            internal ushort SamplesperPixel { get; set; }
            internal int OpticalPathIdentifier { get; set; }
            internal int TopLeftColOfVolFrame { get; set; }
            internal int TopLeftRowOfVolFrame { get; set; }
            internal bool IsFillerTile { get; set; }
        }

        private bool m_IsBinaryMode;

        private Queue<FrameReference> m_FrameReferences = new Queue<FrameReference>();
        private SortedList<string, Size<uint>> m_VolSizeVolumeInstancePairs = new SortedList<string, Size<uint>>();
        private SortedList<string, Size<ushort>> m_FrameSizeVolumeInstancePairs = new SortedList<string, Size<ushort>>();
        private SortedList<string, double> m_VolImgLocalizerSizeRatios = new SortedList<string, double>();
        /// <summary>
        /// Held while the three size lists are filled, so that one instance's entries are added
        /// together.
        /// </summary>
        private object m_SizesSyncObj = new object();

        internal MultiResolutionNavigationModule(bool IsBinaryMode = false)
        {
            m_IsBinaryMode = IsBinaryMode;
        }



        internal int FrameReferenceCount => m_FrameReferences.Count;




        internal void AddFrameReference(FrameReference frameData)
        {
            m_FrameReferences.Enqueue(frameData);
        }

        /// <summary>
        /// SortedList.Add throws ArgumentException on a duplicate InstanceUID; the first Add fails
        /// before anything is stored. The ratio uses the longer axis of TotalSizes and puts the
        /// larger value over the smaller, so it is at least 1 whichever side is bigger. For
        /// example, a total width of 4000 with a height of 3000 and 1000 columns gives 4000 / 1000
        /// = 4. A zero dimension makes the ratio infinite.
        /// </summary>
        internal void AddInstanceUIDVolSizePairAndInstanceUIDFrameSizePair(string InstanceUID, Size<uint> TotalSizes, Size<ushort> FrameSizes, uint TotalPixelMatrixColumns, uint TotalPixelMatrixRows)
        {
            lock (m_SizesSyncObj)
            {
                m_VolSizeVolumeInstancePairs.Add(InstanceUID, TotalSizes);
                m_FrameSizeVolumeInstancePairs.Add(InstanceUID, FrameSizes);
                double sizeRatio;
                if (TotalSizes.Height > TotalSizes.Width)
                    sizeRatio = (double)Math.Max(TotalSizes.Height, TotalPixelMatrixRows) / (double)Math.Min(TotalSizes.Height, TotalPixelMatrixRows);
                else
                    sizeRatio = (double)Math.Max(TotalSizes.Width, TotalPixelMatrixColumns) / (double)Math.Min(TotalSizes.Width, TotalPixelMatrixColumns);
                m_VolImgLocalizerSizeRatios.Add(InstanceUID, sizeRatio);
            }
        }



        /// <summary>
        /// Returns null with ReferenceCount 0 when nothing is queued. Otherwise it removes one
        /// reference and builds its data set. It then maps the frame's corners into localizer
        /// coordinates and reports how many references remain.
        /// </summary>
        internal IDcmDataSet GetFrameReference(uint LocalizerSizeX, uint LocalizerSizeY, out int ReferenceCount)
        {
            ReferenceCount = m_FrameReferences.Count;
            if (ReferenceCount == 0)
                return null;

            IDcmDataSet framesequence = __WrapperFactory.Instance.NewDcmDataSet();

            FrameReference data = m_FrameReferences.Dequeue();
            framesequence.Set<string>(Keyword.ReferencedSOPClassUID, data.ReferencedSOPClassUID, false);
            framesequence.Set<string>(Keyword.ReferencedSOPInstanceUID, data.ReferencedSOPInstanceUID, false);
            framesequence.Set<int>(Keyword.ReferencedFrameNumber, (int)data.ReferencedFrameNumber, false);
            framesequence.Set(Keyword.PixelSpacing, new double[] { data.AdjacentRowPixelSpacing, data.AdjacentColPixelSpacing }, false);
            framesequence.Set(Keyword.ZOffsetInSlideCoordinateSystem, data.ZOffsetinSlideCoordinateSystem, false);
            framesequence.Set<ushort>(Keyword.SamplesPerPixel, data.SamplesperPixel, false);
            framesequence.Set<string>(Keyword.OpticalPathIdentifier, Convert.ToString(data.OpticalPathIdentifier), false);

            string refUid = data.ReferencedSOPInstanceUID;

            ushort topLeftFrameOfLocalizerLeftCol, topLeftFrameOfLocalizerTopRow;
            double topLeftLocalizerCol, topLeftLocalizerRow;

            double LocalizerToVolSizeRatio = m_VolImgLocalizerSizeRatios[refUid];
            // Convert.ToUInt16 rounds to the nearest integer, with ties going to even. So 4.3
            // becomes 4 and 2.5 becomes 2; a ratio above 65535 throws OverflowException.
            double roundedLocalizerToVolSizeRatio = m_IsBinaryMode ? Convert.ToUInt16(m_VolImgLocalizerSizeRatios[refUid]) : m_VolImgLocalizerSizeRatios[refUid];

            // A volume wider than the localizer is shrunk by dividing by the ratio; otherwise
            // coordinates are enlarged by multiplying. Positions are shifted to 0-based before
            // scaling and back to 1-based afterwards.
            if(m_VolSizeVolumeInstancePairs[refUid].Width > LocalizerSizeX)
            {
                // Example with ratio 4 and column 513: (512 / 4) + 1 = 129. The int is promoted to
                // double, so the division keeps fractions. The ushort cast on the next line
                // truncates them.
                topLeftLocalizerCol = ((data.TopLeftColOfVolFrame - 1) / roundedLocalizerToVolSizeRatio) + 1;
                topLeftFrameOfLocalizerLeftCol = (ushort)((data.TopLeftColOfVolFrame - 1) / roundedLocalizerToVolSizeRatio + 1);
                topLeftLocalizerRow = ((data.TopLeftRowOfVolFrame - 1) / roundedLocalizerToVolSizeRatio) + 1;
                topLeftFrameOfLocalizerTopRow = (ushort)((data.TopLeftRowOfVolFrame - 1) / roundedLocalizerToVolSizeRatio + 1);
            }
            else
            {
                topLeftLocalizerCol = (data.TopLeftColOfVolFrame - 1) * roundedLocalizerToVolSizeRatio + 1;
                topLeftFrameOfLocalizerLeftCol = (ushort)((data.TopLeftColOfVolFrame - 1) * roundedLocalizerToVolSizeRatio + 1);
                topLeftFrameOfLocalizerTopRow = (ushort)((data.TopLeftRowOfVolFrame - 1) * roundedLocalizerToVolSizeRatio + 1);
                topLeftLocalizerRow= (ushort)((data.TopLeftRowOfVolFrame - 1) * roundedLocalizerToVolSizeRatio + 1);
            }
                

            framesequence.Set<ushort[]>(Keyword.TopLeftHandCornerOfLocalizerArea, new ushort[] { topLeftFrameOfLocalizerLeftCol, topLeftFrameOfLocalizerTopRow }, false);


            double localizerRightCol, localizerBottomRow;
            ushort bottomRightFrameOfLocalizerLeftCol, bottomRightFrameOfLocalizerBottomRow;
            if (m_VolSizeVolumeInstancePairs[refUid].Width > LocalizerSizeX)
            {
                // Binary mode uses integer division of the frame size by the rounded ratio and
                // subtracts 1 for an inclusive end. With left 129, width 256 and ratio 4: 129 + 64
                // - 1 = 192.
                if (m_IsBinaryMode)
                {
                    ushort roundedLocalizerToVolSizeRatioTemp = Convert.ToUInt16(LocalizerToVolSizeRatio);
                    localizerRightCol = topLeftFrameOfLocalizerLeftCol + (m_FrameSizeVolumeInstancePairs[refUid].Width / roundedLocalizerToVolSizeRatioTemp) - 1;
                    localizerBottomRow = topLeftFrameOfLocalizerTopRow + (m_FrameSizeVolumeInstancePairs[refUid].Height / roundedLocalizerToVolSizeRatioTemp) - 1;
                }
                else
                {
                    // Non-binary mode starts from the unrounded top-left position and adds the
                    // exact scaled frame size, with no subtraction.
                    localizerRightCol = topLeftLocalizerCol + (m_FrameSizeVolumeInstancePairs[refUid].Width / LocalizerToVolSizeRatio);
                    localizerBottomRow = topLeftLocalizerRow + (m_FrameSizeVolumeInstancePairs[refUid].Height / LocalizerToVolSizeRatio);
                }
            }
            else
            {
                if (m_IsBinaryMode)
                {
                    ushort roundedLocalizerToVolSizeRatioTemp = Convert.ToUInt16(LocalizerToVolSizeRatio);
                    // The frame is enlarged by the whole ratio, and 1 is subtracted so the end
                    // column is inclusive.
                    localizerRightCol = topLeftFrameOfLocalizerLeftCol + (m_FrameSizeVolumeInstancePairs[refUid].Width * roundedLocalizerToVolSizeRatioTemp) - 1;
                    localizerBottomRow = topLeftFrameOfLocalizerTopRow + (m_FrameSizeVolumeInstancePairs[refUid].Height * roundedLocalizerToVolSizeRatioTemp) - 1;
                }
                else
                {
                    // Example with top-left 1, width 256 and ratio 2: 1 + 255 * 2 + 1 = 512.
                    localizerRightCol = topLeftLocalizerCol + (m_FrameSizeVolumeInstancePairs[refUid].Width - 1) * LocalizerToVolSizeRatio + 1;
                    localizerBottomRow = topLeftLocalizerRow + (m_FrameSizeVolumeInstancePairs[refUid].Height - 1) * LocalizerToVolSizeRatio + 1;
                }
            }

            // The cast truncates; adding 1 when a fraction remains rounds positive values up, so
            // 192.25 becomes 193. Values above 65535 wrap in the unchecked cast.
            bottomRightFrameOfLocalizerLeftCol = (ushort)localizerRightCol;
            if (localizerRightCol - bottomRightFrameOfLocalizerLeftCol > 0)
                bottomRightFrameOfLocalizerLeftCol++;

            bottomRightFrameOfLocalizerBottomRow = (ushort)localizerBottomRow;
            if (localizerBottomRow - bottomRightFrameOfLocalizerBottomRow > 0)
                bottomRightFrameOfLocalizerBottomRow++;

            framesequence.Set<ushort[]>(Keyword.BottomRightHandCornerOfLocalizerArea, new ushort[] { bottomRightFrameOfLocalizerLeftCol, bottomRightFrameOfLocalizerBottomRow }, false);

            // The count is read again because the Dequeue above lowered it by one.
            ReferenceCount = m_FrameReferences.Count;

            return framesequence;
        }
    }
}
