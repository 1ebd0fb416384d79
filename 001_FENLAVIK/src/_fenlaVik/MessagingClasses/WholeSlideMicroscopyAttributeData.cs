/*
 * Collects the whole slide image attributes shared by every frame into the inherited Attributes
 * dictionary. These are the imaged volume size, an optional TILED_FULL organization, the slide
 * orientation cosines, the acquisition date-time and the acquisition duration. The constructor
 * stamps the current local time as the acquisition date-time. Both setters overwrite that entry
 * through the indexer, so either can be called later to change it.
 */
using System;

namespace _fenlaVik
{
    public class WholeSlideMicroscopyImageCommonData : DicomAttributes
    {
        public const int c_NumberOfCosinusesInOrientationMatrix = 6;
        
        // Direction cosines: [-1, 0, 0, 0, 1, 0] Treat X towards left,
        //  Y increasing downwards.
        public double[] c_DefaultImageOrientation = new double[] { -1.0, 0.0, 0.0, 0.0, 1.0, 0.0 };
        public WholeSlideMicroscopyImageCommonData(float ImagedVolumeWidth, float ImagedVolumeHeight, float ImagedVolumeDepth, bool IsTiledFull = false, Double[] ImageOrientationSlide = null, Double AcquisitionDuration = 0)
        {
            Attributes.Add(Keyword.ImagedVolumeWidth, ImagedVolumeWidth);
            Attributes.Add(Keyword.ImagedVolumeHeight, ImagedVolumeHeight);
            Attributes.Add(Keyword.ImagedVolumeDepth, ImagedVolumeDepth);
            if (IsTiledFull)
            {
                Attributes.Add(Keyword.DimensionOrganizationType, "TILED_FULL");
            }
            // A null orientation falls back to the default array, so from here on only a wrong
            // length can fail, e.g. 9 values throws ArgumentException.
            if (ImageOrientationSlide == null)
            {
                ImageOrientationSlide = c_DefaultImageOrientation;
            }
            if (ImageOrientationSlide == null || ImageOrientationSlide.Length != c_NumberOfCosinusesInOrientationMatrix)
            {
                throw new ArgumentException("The Slide Image Orientation Direction Cosinuses matrix is corrupt!");
            }
            Attributes.Add(Keyword.ImageOrientationSlide, ImageOrientationSlide);
            // The date-time comes from DateTimeOffset.Now, i.e. local time with the machine's UTC
            // offset.
            SetAcquisitionDateTime(DateTimeOffset.Now);
            // The duration is always written, so the default of 0 is stored as well.
            this.AcquisitionDuration = AcquisitionDuration;
        }

        public void SetAcquisitionDateTime(Int64 UTCTicks, int OffsetFromUTCInMinutes)
        {
            Attributes[Keyword.AcquisitionDateTime] = _fenlaVik.VRs.TypeHelper.ConvertTicksToDT(UTCTicks, OffsetFromUTCInMinutes);
        }

        public void SetAcquisitionDateTime(DateTimeOffset DateTime)
        {
            Attributes[Keyword.AcquisitionDateTime] = _fenlaVik.VRs.TypeHelper.ConvertDateTimeOffsetToDT(DateTime);
        }

        /// <summary>
        /// Write-only: the value goes straight into Attributes and can't be read back through this
        /// property.
        /// </summary>
        public double AcquisitionDuration { set => Attributes[Keyword.AcquisitionDuration] = value; }
    }
}
