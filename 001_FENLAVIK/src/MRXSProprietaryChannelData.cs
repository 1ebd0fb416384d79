/*
 * Holds optional per-channel settings, each stored as a value plus a companion boolean that
 * records whether the value was ever assigned. Every value setter writes its backing field and
 * then sets its flag to true, so a reader can tell an assigned zero, false or null from a setting
 * that was never set. The flags have public setters too, so a caller can clear one without
 * touching the value. Nothing in the class checks ranges or relates one setting to another.
 */
namespace _fenlaVik
{
    public class MRXSProprietaryChannelData
    {
        #region Members
        /// <summary>
        /// Backing fields start at 0, 0.0, false or null; while the matching flag is still false,
        /// those defaults mean the setting was not supplied.
        /// </summary>
        private double m_ZDiff;
        private double m_XDiff;
        private double m_YDiff;
        private int m_FilterRealPosition;
        private bool m_IsMasterFilter;
        private int m_StoringChannelNumber;
        private int m_ExposurePercentage;
        private int m_ExcitationPercentage;
        private int m_DigitalGain;
        private double m_ConfocalGain;
        private int m_ZStackStepCount;
        private int m_FirstZStackLevel;
        private int m_ExtendedStepSize;
        private int m_ExtendedStepCount;
        private int m_ExposureTime;
        private int m_ExcitationBandwidth;
        private int m_EmissionBandwidth;
        private string m_Active;
        private string m_Modify;
        private int m_Threshold;
        private double m_RatioOfFovsContainingSample;
        private double m_AverageOfFocusQualityWithinNonemptyFovs;
        private double m_AverageOfFocusQualityWithinWholeSlide;
        #endregion
        #region Properties
        /// <summary>
        /// IsZDiff turns true on any ZDiff assignment, including an assignment of 0, and stays true
        /// until it is set back to false by hand.
        /// </summary>
        public bool IsZDiff { get; set; }
        public double ZDiff
        {
            get => m_ZDiff;
            set
            {
                // The value is stored before the flag, so once a flag reads true its field already
                // holds the assigned value; every setter below uses the same order.
                m_ZDiff = value;
                IsZDiff = true;
            }
        }
        public bool IsXDiff { get; set; }
        public double XDiff
        {
            get => m_XDiff;
            set
            {
                m_XDiff = value;
                IsXDiff = true;
            }
        }
        public bool IsYDiff { get; set; }
        public double YDiff
        {
            get => m_YDiff;
            set
            {
                m_YDiff = value;
                IsYDiff = true;
            }
        }
        public bool IsFilterRealPosition { get; set; }
        public int FilterRealPosition
        {
            get => m_FilterRealPosition;
            set
            {
                m_FilterRealPosition = value;
                IsFilterRealPosition = true;
            }
        }
        /// <summary>
        /// IsIsMasterFilter is the assigned-flag for IsMasterFilter, while IsMasterFilter itself is
        /// the stored value. A false IsMasterFilter can mean either an assigned false or no
        /// assignment at all, and only IsIsMasterFilter tells which.
        /// </summary>
        public bool IsIsMasterFilter { get; set; }
        public bool IsMasterFilter
        {
            get => m_IsMasterFilter;
            set
            {
                m_IsMasterFilter = value;
                IsIsMasterFilter = true;
            }
        }
        /// <summary>
        /// Integer settings such as this one accept any int, negative values included; the setter
        /// only records the value and marks it as assigned.
        /// </summary>
        public bool IsStoringChannelNumber { get; set; }
        public int StoringChannelNumber
        {
            get => m_StoringChannelNumber;
            set
            {
                m_StoringChannelNumber = value;
                IsStoringChannelNumber = true;
            }
        }
        public bool IsExposurePercentage { get; set; }
        public int ExposurePercentage
        {
            get => m_ExposurePercentage;
            set
            {
                m_ExposurePercentage = value;
                IsExposurePercentage = true;
            }
        }
        public bool IsExcitationPercentage { get; set; }
        public int ExcitationPercentage
        {
            get => m_ExcitationPercentage;
            set
            {
                m_ExcitationPercentage = value;
                IsExcitationPercentage = true;
            }
        }
        public bool IsDigitalGain { get; set; }
        public int DigitalGain
        {
            get => m_DigitalGain;
            set
            {
                m_DigitalGain = value;
                IsDigitalGain = true;
            }
        }
        /// <summary>
        /// ConfocalGain is a double, unlike DigitalGain above, so fractional values are kept as
        /// given without rounding.
        /// </summary>
        public bool IsConfocalGain { get; set; }
        public double ConfocalGain
        {
            get => m_ConfocalGain;
            set
            {
                m_ConfocalGain = value;
                IsConfocalGain = true;
            }
        }
        public bool IsZStackStepCount { get; set; }
        public int ZStackStepCount
        {
            get => m_ZStackStepCount;
            set
            {
                m_ZStackStepCount = value;
                IsZStackStepCount = true;
            }
        }
        /// <summary>
        /// FirstZStackLevel and ZStackStepCount are independent fields; setting one neither sets
        /// nor checks the other.
        /// </summary>
        public bool IsFirstZStackLevel { get; set; }
        public int FirstZStackLevel
        {
            get => m_FirstZStackLevel;
            set
            {
                m_FirstZStackLevel = value;
                IsFirstZStackLevel = true;
            }
        }
        public bool IsExtendedStepSize { get; set; }
        public int ExtendedStepSize
        {
            get => m_ExtendedStepSize;
            set
            {
                m_ExtendedStepSize = value;
                IsExtendedStepSize = true;
            }
        }
        public bool IsExtendedStepCount { get; set; }
        public int ExtendedStepCount
        {
            get => m_ExtendedStepCount;
            set
            {
                m_ExtendedStepCount = value;
                IsExtendedStepCount = true;
            }
        }
        /// <summary>
        /// ExposureTime and ExposurePercentage are separate values with separate flags; assigning
        /// one leaves the other's flag untouched.
        /// </summary>
        public bool IsExposureTime { get; set; }
        public int ExposureTime
        {
            get => m_ExposureTime;
            set
            {
                m_ExposureTime = value;
                IsExposureTime = true;
            }
        }
        public bool IsExcitationBandwidth { get; set; }
        public int ExcitationBandwidth
        {
            get => m_ExcitationBandwidth;
            set
            {
                m_ExcitationBandwidth = value;
                IsExcitationBandwidth = true;
            }
        }
        public bool IsEmissionBandwidth { get; set; }
        public int EmissionBandwidth
        {
            get => m_EmissionBandwidth;
            set
            {
                m_EmissionBandwidth = value;
                IsEmissionBandwidth = true;
            }
        }
        /// <summary>
        /// Active and Modify are strings, and assigning null still sets the flag to true. A reader
        /// must check both the flag and the value to see whether text was supplied.
        /// </summary>
        public bool IsActive { get; set; }
        public string Active
        {
            get => m_Active;
            set
            {
                m_Active = value;
                IsActive = true;
            }
        }
        public bool IsModify { get; set; }
        public string Modify
        {
            get => m_Modify;
            set
            {
                m_Modify = value;
                IsModify = true;
            }
        }
        /// <summary>
        /// Threshold accepts any int, and the setter neither clamps nor validates it.
        /// </summary>
        public bool IsThreshold { get; set; }
        public int Threshold
        {
            get => m_Threshold;
            set
            {
                m_Threshold = value;
                IsThreshold = true;
            }
        }
        /// <summary>
        /// The ratio and the two focus-quality averages are plain doubles; the setters do not keep
        /// them between 0 and 1 and do not reject NaN.
        /// </summary>
        public bool IsRatioOfFovsContainingSample { get; set; }
        public double RatioOfFovsContainingSample
        {
            get => m_RatioOfFovsContainingSample;
            set
            {
                m_RatioOfFovsContainingSample = value;
                IsRatioOfFovsContainingSample = true;
            }
        }
        public bool IsAverageOfFocusQualityWithinNonemptyFovs { get; set; }
        public double AverageOfFocusQualityWithinNonemptyFovs
        {
            get => m_AverageOfFocusQualityWithinNonemptyFovs;
            set
            {
                m_AverageOfFocusQualityWithinNonemptyFovs = value;
                IsAverageOfFocusQualityWithinNonemptyFovs = true;
            }
        }
        public bool IsAverageOfFocusQualityWithinWholeSlide { get; set; }
        /// <summary>
        /// As with the other settings, this flag cannot be reset through the value setter; only
        /// assigning IsAverageOfFocusQualityWithinWholeSlide = false clears it.
        /// </summary>
        public double AverageOfFocusQualityWithinWholeSlide
        {
            get => m_AverageOfFocusQualityWithinWholeSlide;
            set
            {
                m_AverageOfFocusQualityWithinWholeSlide = value;
                IsAverageOfFocusQualityWithinWholeSlide = true;
            }
        } 
        #endregion
    }
}
