using System;
using _fenlaVik.Interfaces;
using System.Collections.Generic;
using System.Globalization;

namespace _fenlaVik
{

    /// <summary>
    /// Functional Group Data.
    /// </summary>
    public class FunctionalGroupsData : IFunctionalGroupsDataType
    {
        /// <summary>
        /// Default XY dimension digit number.
        /// </summary>
        public const int c_DefaultXYFractionalDigitsNumber = 5;

        /// <summary>
        /// Default Z dimension digit number.
        /// </summary>
        public const int c_DefaultZFractionalDigitsNumber = 3;

        /// <summary>
        /// The smallest index value of the Dicom Pixel position.
        /// </summary>
        public const int c_MinIndexValue = 1;

        private float m_XOffsetinSlideCoordinateSystem;
        private float m_YOffsetinSlideCoordinateSystem;
        private double m_ZOffsetinSlideCoordinateSystem;

        /// <summary>
        /// Constructor for Functional Group Data.
        /// </summary>
        /// <param name="XOffsetinSlideCoordinateSystem">Position in x dimension.</param>
        /// <param name="YOffsetinSlideCoordinateSystem">Position in y dimension.</param>
        /// <param name="ZOffsetinSlideCoordinateSystem">Position in z dimension.</param>
        /// <param name="ColumnPositionInTotalImagePixelMatrix">Column position in the Dicom matrix.</param>
        /// <param name="RowPositionInTotalImagePixelMatrix">Row position in the Dicom matrix.</param>
        /// <param name="OpticalPathIdentificationSequence">OpticalPath.</param>
        /// <param name="ZStackId">Z stack Id.</param>
        /// <param name="InStackPositionNumber">Position in the Z stack.</param>
        public FunctionalGroupsData(float XOffsetinSlideCoordinateSystem, float YOffsetinSlideCoordinateSystem, float ZOffsetinSlideCoordinateSystem,
                                    int ColumnPositionInTotalImagePixelMatrix = c_MinIndexValue, int RowPositionInTotalImagePixelMatrix = c_MinIndexValue,
                                    int[] OpticalPathIdentificationSequence = null,
                                    bool IsFillerTile = false, string ZStackId = null, UInt32 InStackPositionNumber = 0)
        {
            XYFractionalDigitNumber = c_DefaultXYFractionalDigitsNumber;
            ZFractionalDigitNumber = c_DefaultZFractionalDigitsNumber;

            m_XOffsetinSlideCoordinateSystem = XOffsetinSlideCoordinateSystem;
            m_YOffsetinSlideCoordinateSystem = YOffsetinSlideCoordinateSystem;
            m_ZOffsetinSlideCoordinateSystem = ZOffsetinSlideCoordinateSystem;
            if (ColumnPositionInTotalImagePixelMatrix < c_MinIndexValue || RowPositionInTotalImagePixelMatrix < c_MinIndexValue)
            {
                throw new ArgumentException("Dicom pixel coords start with 1");
            }
            this.ColumnPositionInTotalImagePixelMatrix = ColumnPositionInTotalImagePixelMatrix;
            this.RowPositionInTotalImagePixelMatrix = RowPositionInTotalImagePixelMatrix;
            if (OpticalPathIdentificationSequence == null)
            {
                this.OpticalPathIdentificationSequence = new[] { -1 };
            }
            else
            {
                this.OpticalPathIdentificationSequence = OpticalPathIdentificationSequence;
            }
            StackID = ZStackId;
            this.InStackPositionNumber = InStackPositionNumber;
            this.IsFillerTile = IsFillerTile;

            return;
        }

        /// <summary>
        /// XY decimal digit size.
        /// </summary>
        public int XYFractionalDigitNumber { get; set; }

        /// <summary>
        /// Z decimal digit size.
        /// </summary>
        public int ZFractionalDigitNumber { get; set; }

        /// <summary>
        /// Sips that can be used during scanning.
        /// </summary>
        public int[] OpticalPathIdentificationSequence { internal get; set; }

        /// <summary>
        /// Sets up the Optical Path identificatior.
        /// </summary>
        public int OpticalPathIdentifier
        {
            get { return OpticalPathIdentificationSequence[0]; }
            set { OpticalPathIdentificationSequence = new[] { value }; }
        }

        /// <summary>
        /// Dimension index values of the frame.
        /// </summary>
        public uint[] DimensionIndexValues { internal get; set; }

        /// <summary>
        /// Returns the Id of the current stack.
        /// </summary>
        public string StackID { internal get; set; }

        /// <summary>
        /// Returns the Z poisition.
        /// </summary>
        public UInt32 InStackPositionNumber { internal get; set; }

        /// <summary>
        /// XY precision will be used for the position.
        /// </summary>
        public double Precision { get; set; }

        /// <summary>
        /// Dicom pixel matrix column position.
        /// </summary>
        public int ColumnPositionInTotalImagePixelMatrix { get; private set; }

        /// <summary>
        /// Dicom pixel matrix row position.
        /// </summary>
        public int RowPositionInTotalImagePixelMatrix { get; private set; }

        /// <summary>
        /// The tile will be empty.
        /// </summary>
        internal bool IsFillerTile { get; private set; }

        internal double ZOffsetinSlideCoordinateSystem
        {
            get { return (float)System.Math.Round(m_ZOffsetinSlideCoordinateSystem, ZFractionalDigitNumber); }
            private set { m_ZOffsetinSlideCoordinateSystem = value; }
        }
        /// <summary>
        /// Returns the X position as a string to be able to pass it to the attribute.
        /// </summary>
        public string XOffsetinSlideCoordinateSystemAsString
        {
            get { return ((float)System.Math.Round(m_XOffsetinSlideCoordinateSystem, XYFractionalDigitNumber)).ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Returns the Y position as a string to be able to pass it to the attribute.
        /// </summary>
        public string YOffsetinSlideCoordinateSystemAsString
        {
            get { return ((float)System.Math.Round(m_YOffsetinSlideCoordinateSystem, XYFractionalDigitNumber)).ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Returns the Z position as a string to be able to pass it to the attribute.
        /// </summary>
        public string ZOffsetinSlideCoordinateSystemAsString
        {
            get { return ((float)System.Math.Round(m_ZOffsetinSlideCoordinateSystem, ZFractionalDigitNumber)).ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Merge Function Group Data to dataset.
        /// </summary>
        /// <param name="SharedFrameItem">Shared item.</param>
        /// <param name="PerFrameGroupFrameItem">Item merged per frame.</param>
        /// <param name="TopLevel">TopLevel dataset.</param>
        /// <param name="OpticalPathIdentifiers">OpticalPath.</param>
        /// <param name="PositionIsShared">Position shared or not.</param>
        /// <param name="OptPathIsShared">Optical path shared or not.</param>
        /// <param name="IsFrameContentMacroNeeded">Frame content macro is needed.</param>
        internal virtual void MergeAttrsTo(IDcmDataSet SharedFrameItem, IDcmDataSet PerFrameGroupFrameItem, IDcmDataSet TopLevel, IList<string> OpticalPathIdentifiers,
                                           bool PositionIsShared, bool OptPathIsShared,
                                           bool IsFrameContentMacroNeeded, bool ZStackDimIsDefined)
        {
            if (PositionIsShared)
            {
                SharedFrameItem.Set(Keyword.PlanePositionSlideSequence, CreatePlanePositionMacro());
            }
            else
            {
                PerFrameGroupFrameItem.Set(Keyword.PlanePositionSlideSequence, CreatePlanePositionMacro());
            }

            if (OptPathIsShared)
            {
                SharedFrameItem.Set(Keyword.OpticalPathIdentificationSequence, CreateOpticalPathIdentificationMacro(OpticalPathIdentificationSequence, OpticalPathIdentifiers));
            }
            else
            {
                PerFrameGroupFrameItem.Set(Keyword.OpticalPathIdentificationSequence, CreateOpticalPathIdentificationMacro(OpticalPathIdentificationSequence, OpticalPathIdentifiers));
            }

            if (IsFrameContentMacroNeeded)
            {
                if (string.IsNullOrEmpty(StackID))
                {
                    StackID = "0";
                    InStackPositionNumber = 1;
                }
                else if (InStackPositionNumber == 0)
                {
                    InStackPositionNumber = 1;
                }

                PerFrameGroupFrameItem.Set(Keyword.FrameContentSequence, CreateFrameContentMacro(TopLevel, false, ZStackDimIsDefined, InStackPositionNumber));
            }
        }

        internal void MergeOpticalPathIdentificationAttrsTo(IDcmDataSet FunctionalGroupsSequenceFrameItem, IList<string> OpticalPathIdentifiers)
        {
            FunctionalGroupsSequenceFrameItem.Set(Keyword.OpticalPathIdentificationSequence, CreateOpticalPathIdentificationMacro(OpticalPathIdentificationSequence, OpticalPathIdentifiers));
        }

        internal void MergePlanePositionAttrsTo(IDcmDataSet FunctionalGroupsSequenceFrameItem)
        {
            FunctionalGroupsSequenceFrameItem.Set(Keyword.PlanePositionSlideSequence, CreatePlanePositionMacro());
        }

        internal void MergeFrameContentAttrsTo(IDcmDataSet FunctionalGroupsSequenceFrameItem, IDcmDataSet TopLevel,
                                               bool AutoIndexingMode, bool ZStackDimIsDefined, UInt32 InStackPositionNumber)
        {
            FunctionalGroupsSequenceFrameItem.Set(Keyword.FrameContentSequence, CreateFrameContentMacro(TopLevel, AutoIndexingMode, ZStackDimIsDefined, InStackPositionNumber));
        }

        private IDcmSequence CreateFrameContentMacro(IDcmDataSet TopLevel, bool AutoIndexingMode,
                                                     bool ZStackDimIsDefined, UInt32 InStackPositionNumber)
        {
            IDcmSequence FrameContentSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.FrameContentSequence);

            IDcmDataSet FrameItem = __WrapperFactory.Instance.NewDcmDataSet();
            FrameItem.DataSetWithSpecificCharacterSet = TopLevel;

            if (!AutoIndexingMode)
            {
                FrameItem.Set(Keyword.DimensionIndexValues, DimensionIndexValues);
            }

            if (ZStackDimIsDefined)
            {
                FrameItem.Set(Keyword.StackID, StackID);
                FrameItem.Set(Keyword.InStackPositionNumber, InStackPositionNumber);
            }

            FrameContentSequence.Add(FrameItem);

            return FrameContentSequence;
        }

        private IDcmSequence CreatePlanePositionMacro()
        {
            IDcmSequence PlanePositionSlideSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.PlanePositionSlideSequence);

            IDcmDataSet PlanePositionSlideSequenceFrameItem = __WrapperFactory.Instance.NewDcmDataSet();
            PlanePositionSlideSequenceFrameItem.Set(Keyword.ColumnPositionInTotalImagePixelMatrix, ColumnPositionInTotalImagePixelMatrix);
            PlanePositionSlideSequenceFrameItem.Set(Keyword.RowPositionInTotalImagePixelMatrix, RowPositionInTotalImagePixelMatrix);
            PlanePositionSlideSequenceFrameItem.Set(Keyword.XOffsetInSlideCoordinateSystem, (float)System.Math.Round(m_XOffsetinSlideCoordinateSystem, XYFractionalDigitNumber));
            PlanePositionSlideSequenceFrameItem.Set(Keyword.YOffsetInSlideCoordinateSystem, (float)System.Math.Round(m_YOffsetinSlideCoordinateSystem, XYFractionalDigitNumber));
            PlanePositionSlideSequenceFrameItem.Set(Keyword.ZOffsetInSlideCoordinateSystem, (float)System.Math.Round(ZOffsetinSlideCoordinateSystem, ZFractionalDigitNumber));
            PlanePositionSlideSequence.Add(PlanePositionSlideSequenceFrameItem);

            return PlanePositionSlideSequence;
        }

        internal static IDcmSequence CreateOpticalPathIdentificationMacro(IEnumerable<int> OpticalPathIdentificationSequence, IList<string> OpticalPathIdentifiers)
        {
            IDcmSequence OpticalPathSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.OpticalPathIdentificationSequence);
            foreach (var OpticalPath in OpticalPathIdentificationSequence)
            {
                IDcmDataSet OpticalPathIdentificationFrameItem = __WrapperFactory.Instance.NewDcmDataSet();
                OpticalPathIdentificationFrameItem.Set(Keyword.OpticalPathIdentifier, OpticalPathIdentifiers[OpticalPath]);
                OpticalPathSequence.Add(OpticalPathIdentificationFrameItem);
            }

            return OpticalPathSequence;
        }
    }
}
