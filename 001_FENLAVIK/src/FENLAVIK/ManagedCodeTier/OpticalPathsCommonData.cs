/*
 * Collects the optical paths of a slide microscopy dataset and writes them out as one Optical Path
 * Sequence. Paths come in through the public Add overloads or are copied from a loaded sequence by
 * AddRange, and each one is held as a keyword-to-value map. Identifiers go into a list and an
 * identifier-to-position index, and the index is what rejects duplicates. Per-path pseudo-color
 * maxima live in SegmentedPalettes, keyed by ordinal. MergeOpticalPathsTo first turns those maxima
 * into palette items in the path maps, then copies the selected maps into a new sequence. The
 * GetPseudoColor*LUT methods expand a stored palette into a full lookup array, and they read the
 * sequence that AddRange keeps only when StoreOpticalPathSQ is true, so that call must come first.
 */
using _fenlaVik.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace _fenlaVik
{
    /// <summary>
    /// This class holds optical paths common data.
    /// </summary>
    public class OpticalPathsCommonData
    {
        #region Private Constants
        /// <summary>
        /// Segment type opcodes in segmented palette data. Both parsers branch on them, throw on
        /// the indirect kind and return false on any other value, while the writer emits only
        /// discrete and linear segments.
        /// </summary>
        private const ushort c_DicomDiscreteSegmentTypeOpcode = 0;
        private const ushort c_DicomLinearSegmentTypeOpcode = 1;
        private const ushort c_DicomIndirectSegmentTypeOpcode = 2;
        #endregion
        #region Private Members
        /// <summary>
        /// Guards only the test and set of m_IsPalettesMerged in MergeSegmentedPalettes. The
        /// palette rebuild that follows runs outside this lock.
        /// </summary>
        private object m_PaletteMergeSync = new object();
        /// <summary>
        /// Selects the palette shape in MergeSegmentedPalettes: above 8 gives a 65536-entry ramp up
        /// to 65535, otherwise a 256-entry ramp up to 255. The default of 0 counts as 8 bits or
        /// fewer.
        /// </summary>
        private ushort m_BitsPerSample;
        /// <summary>
        /// Identifiers in addition order, so position N belongs to the path at m_Paths[N].
        /// SortByPathIndexes reorders this list together with m_Paths.
        /// </summary>
        private List<string> m_OpticalPathIdentifiers = new List<string>();
        /// <summary>
        /// Maps each identifier to its position at addition time. AddCommonAttrs and AddRange test
        /// it to skip or reject duplicates, and GetIndex reads it.
        /// </summary>
        private SortedList<string, uint> m_DataIndex = new SortedList<string, uint>();
        /// <summary>
        /// Set by MergeSegmentedPalettes once palette items are built, and cleared by
        /// SetSegmentedLinearPalette when a new ordinal arrives, so the next merge rebuilds them.
        /// </summary>
        private bool m_IsPalettesMerged;
        /// <summary>
        /// Direction of intensity change seen while scanning one path's palettes: 0 undecided, 1
        /// rising, -1 falling. GetMaxPseudoColors(IDcmDataSet) resets it, and the red, green and
        /// blue scans of that call share it, so all three channels must change in the same
        /// direction.
        /// </summary>
        private int m_PaletteIntensityDirection;
        /// <summary>
        /// One attribute map per path, in the same order as m_OpticalPathIdentifiers.
        /// MergeSegmentedPalettes uses the SegmentedPalettes keys as indexes into this list.
        /// </summary>
        private List<IDictionary<Keyword, object>> m_Paths = new List<IDictionary<Keyword, object>>();
        /// <summary>
        /// Kept by AddRange only when StoreOpticalPathSQ is true. Each GetPseudoColor*LUT method
        /// indexes it by ordinal, so it must be set before they are called.
        /// </summary>
        private IDcmSequence m_OpticalPathSequence;
        /// <summary>
        /// Reflects the first illumination method of the most recent accepted Add that passed a
        /// non-empty method array: true when that method is brightfield.
        /// </summary>
        private bool m_IsBrightfieldSlideDuringWriting;
        #endregion
        #region Constructor
        /// <summary>
        /// Class constructor. 
        /// </summary>
        /// <param name="BitsPerSample">Bits per sample of the original image.</param>
        public OpticalPathsCommonData(ushort BitsPerSample = 0)
        {
            m_BitsPerSample = BitsPerSample;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Adds a new optical path data.
        /// </summary>
        /// <param name="IlluminationWaveLength">The light wave length in nanometers.</param>
        /// <param name="IlluminationTypeCodeSequences">Set of available illumination methods.</param>
        /// <param name="OpticalPathIdentifier">The optical identifier value.</param>
        /// <param name="OpticalPathDescription">Optional optical path description.</param>
        /// <param name="ChannelDescriptionCodeSequence">Set of SNOMED channel descriptions.</param> 
        /// <param name="LeaveOutICCProfile">True if the ICC slide profile of the WSI should be pruned, false otherwise.</param>
        /// <param name="ICCProfile">The ICC profile data.</param>
        /// <param name="ObjectiveLensPower">The objective magnification power, for example 40x.</param>
        /// <returns>True in case of success, false otherwise (for example duplicate path).</returns>
        public bool Add(float IlluminationWaveLength,
            MicroscopyIlluminationMethods[] IlluminationTypeCodeSequences,
            string OpticalPathIdentifier,
            string OpticalPathDescription = null,
            SNOMEDMicroscopyIlluminatorAndSensorColors[] ChannelDescriptionCodeSequence = null,
            bool LeaveOutICCProfile = false, byte[] ICCProfile = null,
            ushort LightPathFilterPassThroughWavelength = 0,
            ushort ImagePathFilterPassThroughWavelength = 0,
            string ObjectiveLensPower = null
            )
        {
            // The map joins m_Paths only when AddCommonAttrs accepts the identifier. On a
            // duplicate it is dropped and the call returns false.
            SortedDictionary<Keyword, object> OpticalPath = new SortedDictionary<Keyword, object>();
            // Stored as float, which GetIlluminationWaveLength casts back. Only this overload and
            // the three-argument one record a wavelength.
            OpticalPath.Add(Keyword.IlluminationWaveLength, IlluminationWaveLength);
            if (!AddCommonAttrs(OpticalPath, IlluminationTypeCodeSequences, OpticalPathIdentifier,
                OpticalPathDescription, ChannelDescriptionCodeSequence, LeaveOutICCProfile, ICCProfile,
                LightPathFilterPassThroughWavelength,
                ImagePathFilterPassThroughWavelength,
                ObjectiveLensPower))
                return false;

            // Appending after AddCommonAttrs keeps this map at the same position as the identifier
            // it just added to m_OpticalPathIdentifiers.
            m_Paths.Add(OpticalPath);
            return true;
        }

        /// <summary>
        /// Adds a new optical path data.
        /// </summary>
        /// <param name="IlluminationColorCodeSequence">One of the SNOMED illumination colors in SNOMEDMicroscopyIlluminatorAndSensorColors.</param>
        /// <param name="IlluminationTypeCodeSequences">Set of available illumination methods.</param>
        /// <param name="OpticalPathIdentifier">The optical identifier value.</param>
        /// <param name="OpticalPathDescription">Optional optical path description.</param>
        /// <param name="ChannelDescriptionCodeSequence">Set of SNOMED channel descriptions.</param>
        /// <param name="LeaveOutICCProfile">True if the ICC slide profile of the WSI should be pruned, false otherwise.</param>
        /// <param name="ICCProfile">The ICC profile data.</param>
        /// <param name="ObjectiveLensPower">The objective magnification power, for example 40x.</param>
        /// <returns>True in case of success, false otherwise (for example duplicate path).</returns>
        public bool Add(SNOMEDMicroscopyIlluminatorAndSensorColors IlluminationColorCodeSequence,
            MicroscopyIlluminationMethods[] IlluminationTypeCodeSequences,
            string OpticalPathIdentifier,
            string OpticalPathDescription = null,
            SNOMEDMicroscopyIlluminatorAndSensorColors[] ChannelDescriptionCodeSequence = null,
            bool LeaveOutICCProfile = false, byte[] ICCProfile = null,
            ushort LightPathFilterPassThroughWavelength = 0,
            ushort ImagePathFilterPassThroughWavelength = 0,
            string ObjectiveLensPower = null
            )
        {
            SortedDictionary<Keyword, object> OpticalPath = new SortedDictionary<Keyword, object>();
            // The color becomes a one-item code sequence built from the SNOMED color table entry.
            // It is built before the duplicate check, so a rejected call discards it.
            AddCodeSQAttr<SNOMEDMicroscopyIlluminatorAndSensorColors>(OpticalPath, Keyword.IlluminationColorCodeSequence,
                ContentMapping.SNOMEDMicroscopyIlluminatorAndSensorColorTable, IlluminationColorCodeSequence);
            if (!AddCommonAttrs(OpticalPath, IlluminationTypeCodeSequences, OpticalPathIdentifier,
                OpticalPathDescription, ChannelDescriptionCodeSequence, LeaveOutICCProfile, ICCProfile, 
                LightPathFilterPassThroughWavelength,
                ImagePathFilterPassThroughWavelength,
                ObjectiveLensPower
                ))
                return false;

            m_Paths.Add(OpticalPath);
            return true;
        }

        /// <summary>
        /// Adds a new optical path data.
        /// </summary>
        /// <param name="IlluminationWaveLength">The light wave length in nanometers. Can not accepts SNOMEDMicroscopyIlluminatorAndSensorColors.FullSpectrum.</param>
        /// <param name="IlluminationColorCodeSequence">One of the SNOMED illumination colors in SNOMEDMicroscopyIlluminatorAndSensorColors.</param>
        /// <param name="IlluminationTypeCodeSequences">Set of available illumination methods.</param>
        /// <param name="OpticalPathIdentifier">The optical identifier value.</param>
        /// <param name="OpticalPathDescription">Optional optical path description.</param>
        /// <param name="ChannelDescriptionCodeSequence">Set of SNOMED channel descriptions.</param>
        /// <param name="LeaveOutICCProfile">True if the ICC slide profile of the WSI should be pruned, false otherwise.</param>
        /// <param name="ICCProfile">The ICC profile data.</param>
        /// <param name="ObjectiveLensPower">The objective magnification power, for example 40x.</param>
        /// <returns>True in case of success, false otherwise (for example duplicate path).</returns>
        public bool Add(float IlluminationWaveLength,
            SNOMEDMicroscopyIlluminatorAndSensorColors IlluminationColorCodeSequence,
            MicroscopyIlluminationMethods[] IlluminationTypeCodeSequences,
            string OpticalPathIdentifier,
            string OpticalPathDescription = null,
            SNOMEDMicroscopyIlluminatorAndSensorColors[] ChannelDescriptionCodeSequence = null,
            bool LeaveOutICCProfile = false, byte[] ICCProfile = null,
            ushort LightPathFilterPassThroughWavelength = 0,
            ushort ImagePathFilterPassThroughWavelength = 0,
            string ObjectiveLensPower = null
            )
        {
            // A wavelength together with full spectrum is refused by an exception instead of a
            // false return, before any state is touched.
            if (IlluminationColorCodeSequence == SNOMEDMicroscopyIlluminatorAndSensorColors.FullSpectrum)
                throw new ArgumentException("Wave length is senseless together with full spectrum!");

            SortedDictionary<Keyword, object> OpticalPath = new SortedDictionary<Keyword, object>();
            OpticalPath.Add(Keyword.IlluminationWaveLength, IlluminationWaveLength);
            AddCodeSQAttr<SNOMEDMicroscopyIlluminatorAndSensorColors>(OpticalPath, Keyword.IlluminationColorCodeSequence,
                ContentMapping.SNOMEDMicroscopyIlluminatorAndSensorColorTable, IlluminationColorCodeSequence);
            if (!AddCommonAttrs(OpticalPath, IlluminationTypeCodeSequences, OpticalPathIdentifier,
                OpticalPathDescription, ChannelDescriptionCodeSequence, LeaveOutICCProfile, ICCProfile, 
                LightPathFilterPassThroughWavelength,
                ImagePathFilterPassThroughWavelength,
                ObjectiveLensPower
                ))
                return false;

            m_Paths.Add(OpticalPath);
            return true;
        }

        /// <summary>
        /// Sets the segmented linear pseudo color LUT of the optical path to add.
        /// </summary>
        /// <param name="OrdinalNumber">Ordinal number implicitly representing order of addition if greater than 0.</param>
        /// <param name="Red">Red segmented pseudo color palette.</param>
        /// <param name="Green">Green segmented pseudo color palette.</param>
        /// <param name="Blue">Blue segmented pseudo color palette.</param>
        public void SetSegmentedLinearPalette(int OrdinalNumber, ushort Red, ushort Green, ushort Blue)
        {
            // Created on the first call. As a SortedList keyed by ordinal, MergeSegmentedPalettes
            // walks the entries in ascending ordinal order.
            if (SegmentedPalettes == null)
                SegmentedPalettes = new SortedList<int, ushort[]>();

            // The first palette stored for an ordinal wins. A repeat call for that ordinal changes
            // nothing and leaves the merged flag as it is.
            if (SegmentedPalettes.ContainsKey(OrdinalNumber))
                return;

            // Component order red, green, blue. GetMaxPseudoColors(int, ...) and
            // MergeSegmentedPalettes read them back at indexes 0, 1 and 2.
            ushort[] SegmentedPalette = new ushort[] { Red, Green, Blue };
            SegmentedPalettes.Add(OrdinalNumber, SegmentedPalette);

            // Forces the next MergeOpticalPathsTo to rebuild the palette items so that this
            // ordinal is included.
            m_IsPalettesMerged = false;
        }

        /// <summary>
        /// Returns the count of managed optical paths.
        /// </summary>
        public int Count
        {
            get
            {
                // Counts paths from both the Add overloads and AddRange, including ones that
                // SortByPathIndexes reordered.
                return m_Paths.Count;
            }
        }

        /// <summary>
        /// The bit depth of the original image.
        /// </summary>
        public int OriginalImageBitsPerPixel
        {
            get
            {
                return m_BitsPerSample;
            }
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Returns the string value of optical path ID at specified temporary index.
        /// </summary>
        /// <param name="OrdinalNumber">Index of optical path ID to get.</param>
        /// <returns>String value of specified optical path ID.</returns>
        internal string GetOpticalPathIdentifier(int OrdinalNumber)
        {
            // OrdinalNumber is a list position. A value outside 0..Count-1 throws
            // ArgumentOutOfRangeException from the list indexer.
            return m_OpticalPathIdentifiers[OrdinalNumber];
        }

        /// <summary>
        /// Returns null when the path was added without a description, because AddCommonAttrs
        /// stores the description only when it is non-null.
        /// </summary>
        internal string GetOpticalPathDescription(int OrdinalNumber)
        {
            object Description;
            if (!m_Paths[OrdinalNumber].TryGetValue(Keyword.OpticalPathDescription, out Description))
                return null;
            return (string)Description;
        }

        /// <summary>
        /// Returns 0 for paths added through the color-only overload, which includes paths copied
        /// by AddRange that had no wavelength.
        /// </summary>
        internal float GetIlluminationWaveLength(int OrdinalNumber)
        {
            object WaveLength;
            if (!m_Paths[OrdinalNumber].TryGetValue(Keyword.IlluminationWaveLength, out WaveLength))
                return 0;
            return (float)WaveLength;
        }

        /// <summary>
        /// AddCommonAttrs stores only non-zero filter wavelengths, so an input of 0 and an absent
        /// value both read back as 0.
        /// </summary>
        internal ushort GetLightPathFilterPassThroughWavelength(int OrdinalNumber)
        {
            object Wavelength;
            if (!m_Paths[OrdinalNumber].TryGetValue(Keyword.LightPathFilterPassThroughWavelength, out Wavelength))
                return 0;
            return (ushort)Wavelength;
        }

        /// <summary>
        /// Same rule as the light path filter: 0 both when the value was 0 and when it is missing.
        /// </summary>
        internal ushort GetImagePathFilterPassThroughWavelength(int OrdinalNumber)
        {
            object Wavelength;
            if (!m_Paths[OrdinalNumber].TryGetValue(Keyword.ImagePathFilterPassThroughWavelength, out Wavelength))
                return 0;
            return (ushort)Wavelength;
        }

        /// <summary>
        /// The power is stored as the double returned by ConvertMagnification. double.MinValue
        /// signals that the path has none.
        /// </summary>
        internal double GetObjectiveLensPower(int OrdinalNumber)
        {
            object ObjectiveLensPower;
            if (!m_Paths[OrdinalNumber].TryGetValue(Keyword.ObjectiveLensPower, out ObjectiveLensPower))
                return double.MinValue;
            return (double)ObjectiveLensPower;
        }

        /// <summary>
        /// Writes one parsed power into every path. SortedDictionary.Add throws ArgumentException
        /// on an existing key, so this fits only when no path already carries a power.
        /// </summary>
        internal void AddObjectiveLensPower(string Power)
        {
            // Parsed once before the loop, so input such as "x40" throws FormatException before
            // any path is changed.
            double ObjectiveLensPower = ConvertMagnification(Power);

            for (int i = 0; i < m_Paths.Count; i++)
            {
                m_Paths[i].Add(Keyword.ObjectiveLensPower, ObjectiveLensPower);
            }
        }

        /// <summary>
        /// Returns the components stored for this ordinal by SetSegmentedLinearPalette. Reports
        /// false with all three set to 0 when there are no palettes or none for this ordinal.
        /// </summary>
        internal bool GetMaxPseudoColors(int OrdinalNumber, out ushort Red, out ushort Green, out ushort Blue)
        {
            if (SegmentedPalettes == null || SegmentedPalettes.Count == 0)
            {
                Red = Green = Blue = 0;
                return false;
            }

            ushort[] SegmentedPalette;
            if (SegmentedPalettes.TryGetValue(OrdinalNumber, out SegmentedPalette))
            {
                Red = SegmentedPalette[0];
                Green = SegmentedPalette[1];
                Blue = SegmentedPalette[2];
                return true;
            }

            Red = Green = Blue = 0;
            return false;
        }

        /// <summary>
        /// Copies optical paths of pre-loaded WSI into the internal buffers.
        /// </summary>
        /// <param name="OpticalPathSequence">The Optical Path Sequence to copy.</param>
        /// <param name="StoreOpticalPathSQ">If true, the whole original sequence is also kept in memory for later optical path related lookups. False, otherwise.</param>
        internal void AddRange(IDcmSequence OpticalPathSequence, bool StoreOpticalPathSQ = false)
        {
            // Keeping the sequence is what lets the GetPseudoColor*LUT methods read the original
            // palette data later.
            if (StoreOpticalPathSQ)
            {
                m_OpticalPathSequence = OpticalPathSequence;
            }
            // Idx is the item's position in the source sequence. It is also the ordinal passed to
            // SetSegmentedLinearPalette below, and it advances for skipped items too.
            int Idx = 0;
            for (Idx = 0; Idx < OpticalPathSequence.GetCount(); Idx++)
            {
                IDcmDataSet OpticalPath = OpticalPathSequence[Idx];
                string OpticalPathIdentifier = OpticalPath.Get<string>(Keyword.OpticalPathIdentifier);
                // Identifiers already known are skipped, so calling AddRange again with the same
                // sequence adds nothing.
                if (m_DataIndex.ContainsKey(OpticalPathIdentifier))
                    continue;

                // Nullable so that a missing wavelength can be told apart from a stored 0.
                float? WaveLength = OpticalPath.Get<float?>(Keyword.IlluminationWaveLength);
                // A missing filter wavelength becomes 0, which AddCommonAttrs then leaves out.
                ushort LPathFilterPassThroughWavelength = OpticalPath.Get<ushort?>(Keyword.LightPathFilterPassThroughWavelength).GetValueOrDefault();
                ushort IPathFilterPassThroughWavelength = OpticalPath.Get<ushort?>(Keyword.ImagePathFilterPassThroughWavelength).GetValueOrDefault();
                string OpticalPathDescription = OpticalPath.Get<string>(Keyword.OpticalPathDescription);
                // Kept as text and parsed by ConvertMagnification inside AddCommonAttrs.
                string ObjectiveLensPower = OpticalPath.Get<string>(Keyword.ObjectiveLensPower);

                // Without a wavelength the copy is recorded as full spectrum color, and with one
                // as wavelength only. Both branches pass empty method and channel arrays with
                // LeaveOutICCProfile true, so the copied paths carry no ICC profile and leave the
                // brightfield flag unchanged.
                if (!WaveLength.HasValue)
                {
                    Add(SNOMEDMicroscopyIlluminatorAndSensorColors.FullSpectrum, new MicroscopyIlluminationMethods[] { },
                        OpticalPathIdentifier,
                        OpticalPathDescription,
                        new SNOMEDMicroscopyIlluminatorAndSensorColors[] { }, true, null,
                        LPathFilterPassThroughWavelength,
                        IPathFilterPassThroughWavelength,
                        ObjectiveLensPower);
                }
                else
                {
                    // The wavelength-only overload adds no illumination color sequence, so the
                    // copy has just the wavelength.
                    Add(WaveLength.Value,
                        new MicroscopyIlluminationMethods[] { },
                        OpticalPathIdentifier,
                        OpticalPathDescription,
                        new SNOMEDMicroscopyIlluminatorAndSensorColors[] { }, true, null,
                        LPathFilterPassThroughWavelength,
                        IPathFilterPassThroughWavelength,
                        ObjectiveLensPower);
                }

                ushort Red, Green, Blue;

                // Reduces the item's palette to one maximum intensity per channel. A palette is
                // stored only when all three channels succeed, and the reduction throws on a
                // non-monotonic or indirect palette or an inconsistent plain LUT length.
                if (GetMaxPseudoColors(OpticalPath, out Red, out Green, out Blue))
                    SetSegmentedLinearPalette(Idx, Red, Green, Blue);
            }
        }

        internal void MergeAllOpticalPathsTo(IDcmDataSet Dataset, bool SkipICCProfile = false)
        {
            // Writes every path, so no selection set is needed.
            MergeOpticalPathsTo(Dataset: Dataset, MergeAll: true, SkipICCProfile: SkipICCProfile);
        }

        internal void MergeOpticalPathsTo(IDcmDataSet Dataset, bool MergeAll, ISet<int> PathsToUse = null, bool SkipICCProfile = false)
        {
            // Palette items are merged into the path maps first, so that
            // PaletteColorLookupTableSequence entries are present when the maps are copied out
            // below.
            MergeSegmentedPalettes(Dataset);

            IDcmSequence OpticalPathSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.OpticalPathSequence);
            for (int Idx = 0; Idx < m_Paths.Count; Idx++)
            {
                IDcmDataSet OpticalPathDataset = __WrapperFactory.Instance.NewDcmDataSet();
                // PathsToUse holds positions in m_Paths and is read only when MergeAll is false,
                // since the || short-circuits.
                if (MergeAll || PathsToUse.Contains(Idx))
                {
                    // The loop enumerates a copy of the stored map, and the stored map is not
                    // changed.
                    var OpticalPath = new Dictionary<Keyword, object>(m_Paths[Idx]);
                    foreach (var Entry in OpticalPath)
                    {
                        // Drops the ICC profile from the written item only; the stored path keeps
                        // it.
                        if (SkipICCProfile && Entry.Key == Keyword.OpticalPathICCProfile) 
                        {
                            continue;
                        }
                        // Values go out as stored: float wavelength, ushort filter wavelengths,
                        // double power, strings and code sequences.
                        OpticalPathDataset.Set(Entry.Key, Entry.Value);
                    }

                    OpticalPathSequence.Add(OpticalPathDataset);
                }
            }

            // The count is the number of items actually written. For example, three paths with
            // PathsToUse {0, 2} give 2.
            Dataset.Set(Keyword.NumberOfOpticalPaths, (uint)OpticalPathSequence.Count);
            Dataset.Set(Keyword.OpticalPathSequence, OpticalPathSequence);
        }

        internal uint GetIndex(string pathId)
        {
            // Returns the position recorded when the identifier was added. An unknown identifier
            // throws KeyNotFoundException from the SortedList indexer.
            return m_DataIndex[pathId];
        }

        internal void SortByPathIndexes(SortedList<string, uint> OpticalPathsToTheirIndexes)
        {
            // A null or empty map leaves the current order as it is.
            if (OpticalPathsToTheirIndexes == null || OpticalPathsToTheirIndexes.Count <= 0)
                return;

            // Orders paths by the index the map gives their identifier. For example, paths added
            // as A then B with map {A:1, B:0} become B, A. Every identifier present must be in the
            // map, or the indexer throws.
            m_Paths.Sort(Comparer<IDictionary<Keyword, object>>.Create(
                (i1, i2) => OpticalPathsToTheirIndexes[(string)i1[Keyword.OpticalPathIdentifier]].CompareTo(
                    OpticalPathsToTheirIndexes[(string)i2[Keyword.OpticalPathIdentifier]])));

            // Sorting the identifier list by the same keys keeps it aligned, position for
            // position, with m_Paths.
            m_OpticalPathIdentifiers.Sort(Comparer<string>.Create((i1, i2) => OpticalPathsToTheirIndexes[i1].CompareTo(OpticalPathsToTheirIndexes[i2])));
        }

        internal bool GetIsBrightfieldSlideDuringWriting()
        {
            // Reports the flag that AddCommonAttrs derives from the first illumination method.
            return m_IsBrightfieldSlideDuringWriting;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Returns optical path IDs in the order they were read meaning that the could be random.
        /// </summary>
        internal IList<string> OpticalPathIdentifiers
        {
            get
            {
                // Returns the live list, so callers see later additions and any reordering by
                // SortByPathIndexes.
                return m_OpticalPathIdentifiers;
            }
        }

        /// <summary>
        /// Null until the first SetSegmentedLinearPalette call. Keys are ordinals and values are
        /// three-element red, green, blue arrays.
        /// </summary>
        internal SortedList<int, ushort[]> SegmentedPalettes { get; private set; }
        #endregion
        #region Private Methods
        /// <summary>
        /// Parses the leading run of digits, dots and commas after any leading whitespace, with
        /// commas treated as dots. Examples: "40x" gives 40.0 and " 2,5X" gives 2.5. A string
        /// without leading digits, such as "x40", parses an empty string and throws
        /// FormatException, and a null string throws on TrimStart.
        /// </summary>
        internal static double ConvertMagnification(string Power)
        {
            string TrimmedPower = Power.TrimStart();
            int Idx = 0;
            // The scan stops at the first other character, so a suffix such as "x" or " times" is
            // ignored.
            while (Idx < TrimmedPower.Length && (Char.IsDigit(TrimmedPower[Idx]) || TrimmedPower[Idx] == '.' || TrimmedPower[Idx] == ','))
                ++Idx;

            // Invariant culture makes '.' the decimal separator whatever the thread culture is.
            return double.Parse(TrimmedPower.Substring(0, Idx).Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the first palette item of path OrdinalNumber in the kept sequence. Plain red LUT
        /// data is returned as stored after an entry-count check. Segmented data is expanded into a
        /// 256- or 65536-entry array. A missing palette, a bad descriptor, a wrong length or a
        /// malformed segment list throws InvalidOperationException.
        /// </summary>
        internal void GetPseudoColorRedLUT(int OrdinalNumber, bool ReduceTo8bitIntensity, out ushort[] RedLUT)
        {
            RedLUT = null;
            // Needs m_OpticalPathSequence set by AddRange with StoreOpticalPathSQ true; otherwise
            // indexing the null field throws NullReferenceException.
            IDcmSequence OpticalPathsSequence = m_OpticalPathSequence[OrdinalNumber].GetWrappedSequence(Keyword.PaletteColorLookupTableSequence);
            if (OpticalPathsSequence == null || OpticalPathsSequence.Count == 0)
                throw new InvalidOperationException("Missing Palette Color Lookup Table Sequence!");

            IDcmDataSet OpticalPath = OpticalPathsSequence[0];
            int RedEntryCount, GreenEntryCount, BlueEntryCount;
            ushort RedFirstInputValue, GreenFirstInputValue, BlueFirstInputValue, RedBits, GreenBits, BlueBits;

            // The value representation of the red descriptor decides whether all three descriptors
            // are read as unsigned or as signed 16-bit values.
            if (OpticalPath.GetDicomVR(Keyword.RedPaletteColorLookupTableDescriptor) == "US")
            {
                if (!GetPseudoDescriptors<ushort>(OpticalPath, out RedEntryCount, out GreenEntryCount, out BlueEntryCount,
                    out RedFirstInputValue, out GreenFirstInputValue, out BlueFirstInputValue,
                    out RedBits, out GreenBits, out BlueBits))
                    throw new InvalidOperationException("Invalid pseudo descriptor!");
            }
            else if (!GetPseudoDescriptors<short>(OpticalPath, out RedEntryCount, out GreenEntryCount, out BlueEntryCount,
                out RedFirstInputValue, out GreenFirstInputValue, out BlueFirstInputValue,
                out RedBits, out GreenBits, out BlueBits))
                throw new InvalidOperationException("Invalid pseudo descriptor!");

            int Successful = 0;
            // Segmented data takes priority. Only when it is absent is the plain red LUT used.
            ushort[] OptPathSegmentedLUT = OpticalPath.GetValues<ushort>(Keyword.SegmentedRedPaletteColorLookupTableData);
            if (OptPathSegmentedLUT == null)
            {
                RedLUT = OpticalPath.GetValues<ushort>(Keyword.RedPaletteColorLookupTableData);
                // Plain data must match the descriptor's entry count, where a stored 0 means 65536
                // entries.
                if (RedLUT.Length != RedEntryCount)
                    throw new InvalidOperationException("Number of entries in red palette color LUT is inconsistent!");

                Successful++;
            }
            else
            {
                // Possibility to ignore at least one bit
                if (ReduceTo8bitIntensity && RedBits == 16)
                    RedBits = 8;
                else
                    ReduceTo8bitIntensity = false;

                // The output size depends only on whether there are more than 256 entries. For
                // example, 4096 descriptor entries give a 65536-entry array and 200 give 256.
                RedLUT = new ushort[RedEntryCount > 256 ? 65536 : 256];
                // More than 256 entries with 8-bit values means widening each value by repeating
                // its byte, so 0xAB becomes 0xABAB in GeLastIntensityFromDiscreteSegment and
                // ParseSegments.
                bool UpsampleIntensity = RedEntryCount > 256 && RedBits == 8;
                // Expansion starts writing at the descriptor's first input value. For example,
                // first input 0 with a one-record discrete segment followed by a 255-step linear
                // segment fills indexes 0 to 255.
                if (GetPaletteColorLUT(OptPathSegmentedLUT, RedFirstInputValue, ReduceTo8bitIntensity, UpsampleIntensity, RedLUT))
                    Successful++;
            }

            // One success is required, so a segmented list that fails to expand ends in this
            // exception.
            if (Successful < 1)
                throw new InvalidOperationException("The red pseudo palette coding is corrupt in the slide!");
        }

        /// <summary>
        /// Same steps as GetPseudoColorRedLUT, using the green data and the green entry count,
        /// first input value and bit depth. The descriptor type is still chosen from the red
        /// descriptor.
        /// </summary>
        internal void GetPseudoColorGreenLUT(int OrdinalNumber, bool ReduceTo8bitIntensity, out ushort[] GreenLUT)
        {
            GreenLUT = null;
            IDcmSequence OpticalPathsSequence = m_OpticalPathSequence[OrdinalNumber].GetWrappedSequence(Keyword.PaletteColorLookupTableSequence);
            if (OpticalPathsSequence == null || OpticalPathsSequence.Count == 0)
                throw new InvalidOperationException("Missing Palette Color Lookup Table Sequence!");

            IDcmDataSet OpticalPath = OpticalPathsSequence[0];
            int RedEntryCount, GreenEntryCount, BlueEntryCount;
            ushort RedFirstInputValue, GreenFirstInputValue, BlueFirstInputValue, RedBits, GreenBits, BlueBits;

            if (OpticalPath.GetDicomVR(Keyword.RedPaletteColorLookupTableDescriptor) == "US")
            {
                if (!GetPseudoDescriptors<ushort>(OpticalPath, out RedEntryCount, out GreenEntryCount, out BlueEntryCount,
                    out RedFirstInputValue, out GreenFirstInputValue, out BlueFirstInputValue,
                    out RedBits, out GreenBits, out BlueBits))
                    throw new InvalidOperationException("Invalid pseudo descriptor!");
            }
            else if (!GetPseudoDescriptors<short>(OpticalPath, out RedEntryCount, out GreenEntryCount, out BlueEntryCount,
                out RedFirstInputValue, out GreenFirstInputValue, out BlueFirstInputValue,
                out RedBits, out GreenBits, out BlueBits))
                throw new InvalidOperationException("Invalid pseudo descriptor!");

            int Successful = 0;
            // Segmented green data takes priority over the plain green LUT.
            ushort[] OptPathSegmentedLUT = OpticalPath.GetValues<ushort>(Keyword.SegmentedGreenPaletteColorLookupTableData);
            if (OptPathSegmentedLUT == null)
            {
                GreenLUT = OpticalPath.GetValues<ushort>(Keyword.GreenPaletteColorLookupTableData);
                // The plain green LUT must match the green entry count, with 0 read as 65536.
                if (GreenLUT.Length != GreenEntryCount)
                    throw new InvalidOperationException("Number of entries in green palette color LUT is inconsistent!");

                Successful++;
            }
            else
            {
                // Possibility to ignore at least one bit
                if (ReduceTo8bitIntensity && GreenBits == 16)
                    GreenBits = 8;
                else
                    ReduceTo8bitIntensity = false;

                // The output size depends only on whether there are more than 256 green entries:
                // 65536 if so, otherwise 256.
                GreenLUT = new ushort[GreenEntryCount > 256 ? 65536 : 256];
                bool UpsampleIntensity = GreenEntryCount > 256 && GreenBits == 8;
                // Green values are written starting at the green first input value.
                if (GetPaletteColorLUT(OptPathSegmentedLUT, GreenFirstInputValue, ReduceTo8bitIntensity, UpsampleIntensity, GreenLUT))
                    Successful++;
            }

            if (Successful < 1)
                throw new InvalidOperationException("The green pseudo palette coding is corrupt in the slide!");
        }

        /// <summary>
        /// Same steps as GetPseudoColorRedLUT for the blue channel. The descriptor type is still
        /// chosen from the red descriptor.
        /// </summary>
        internal void GetPseudoColorBlueLUT(int OrdinalNumber, bool ReduceTo8bitIntensity, out ushort[] BlueLUT)
        {
            BlueLUT = null;
            IDcmSequence OpticalPathsSequence = m_OpticalPathSequence[OrdinalNumber].GetWrappedSequence(Keyword.PaletteColorLookupTableSequence);
            if (OpticalPathsSequence == null || OpticalPathsSequence.Count == 0)
                throw new InvalidOperationException("Missing Palette Color Lookup Table Sequence!");

            IDcmDataSet OpticalPath = OpticalPathsSequence[0];
            int RedEntryCount, GreenEntryCount, BlueEntryCount;
            ushort RedFirstInputValue, GreenFirstInputValue, BlueFirstInputValue, RedBits, GreenBits, BlueBits;

            if (OpticalPath.GetDicomVR(Keyword.RedPaletteColorLookupTableDescriptor) == "US")
            {
                if (!GetPseudoDescriptors<ushort>(OpticalPath, out RedEntryCount, out GreenEntryCount, out BlueEntryCount,
                    out RedFirstInputValue, out GreenFirstInputValue, out BlueFirstInputValue,
                    out RedBits, out GreenBits, out BlueBits))
                    throw new InvalidOperationException("Invalid pseudo descriptor!");
            }
            else if (!GetPseudoDescriptors<short>(OpticalPath, out RedEntryCount, out GreenEntryCount, out BlueEntryCount,
                out RedFirstInputValue, out GreenFirstInputValue, out BlueFirstInputValue,
                out RedBits, out GreenBits, out BlueBits))
                throw new InvalidOperationException("Invalid pseudo descriptor!");

            int Successful = 0;
            // Segmented blue data takes priority over the plain blue LUT.
            ushort[] OptPathSegmentedLUT = OpticalPath.GetValues<ushort>(Keyword.SegmentedBluePaletteColorLookupTableData);
            if (OptPathSegmentedLUT == null)
            {
                BlueLUT = OpticalPath.GetValues<ushort>(Keyword.BluePaletteColorLookupTableData);
                // The plain blue LUT must match the blue entry count, with 0 read as 65536.
                if (BlueLUT.Length != BlueEntryCount)
                    throw new InvalidOperationException("Number of entries in blue palette color LUT is inconsistent!");

                Successful++;
            }
            else
            {
                // Possibility to ignore at least one bit
                if (ReduceTo8bitIntensity && BlueBits == 16)
                    BlueBits = 8;
                else
                    ReduceTo8bitIntensity = false;

                // The output size depends only on whether there are more than 256 blue entries:
                // 65536 if so, otherwise 256.
                BlueLUT = new ushort[BlueEntryCount > 256 ? 65536 : 256];
                bool UpsampleIntensity = BlueEntryCount > 256 && BlueBits == 8;
                // Blue values are written starting at the blue first input value.
                if (GetPaletteColorLUT(OptPathSegmentedLUT, BlueFirstInputValue, ReduceTo8bitIntensity, UpsampleIntensity, BlueLUT))
                    Successful++;
            }

            if (Successful < 1)
                throw new InvalidOperationException("The blue pseudo palette coding is corrupt in the slide!");
        }


        /// <summary>
        /// Shared tail of every Add overload. It rejects a duplicate identifier before touching
        /// shared state, then fills the map with code sequences, the ICC profile, the identifier
        /// and the optional attributes, and registers the identifier in the list and the index.
        /// </summary>
        private bool AddCommonAttrs(IDictionary<Keyword, object> OpticalPath,
                    MicroscopyIlluminationMethods[] IlluminationTypeCodeSequences,
                    string OpticalPathIdentifier,
                    string OpticalPathDescription = null,
                    SNOMEDMicroscopyIlluminatorAndSensorColors[] ChannelDescriptionCodeSequence = null,
                    bool LeaveOutICCProfile = false, byte[] ICCProfile = null,
                    ushort LightPathFilterPassThroughWavelength = 0,
                    ushort ImagePathFilterPassThroughWavelength = 0,
                    string ObjectiveLensPower = null
                    )
        {
            // Testing first means a rejected call leaves the identifier list, the index and the
            // brightfield flag unchanged.
            if (m_DataIndex.ContainsKey(OpticalPathIdentifier))
                return false;

            // Only the first illumination method counts. A null or empty array leaves the flag at
            // its previous value.
            if (IlluminationTypeCodeSequences != null && IlluminationTypeCodeSequences.Length != 0)
                m_IsBrightfieldSlideDuringWriting = IlluminationTypeCodeSequences[0] == MicroscopyIlluminationMethods.BrightfieldIllumination;

            // This call enumerates the array, so it must be non-null here even though the check
            // above tolerates null. An empty array gives an empty sequence.
            AddCodeSQAttrWithMoreItems<MicroscopyIlluminationMethods>(OpticalPath, Keyword.IlluminationTypeCodeSequence,
                ContentMapping.MicroscopyIlluminationMethodTable, IlluminationTypeCodeSequences);
            // The channel sequence is written only when an array is given. An empty array still
            // writes an empty sequence.
            if (ChannelDescriptionCodeSequence != null)
                AddCodeSQAttrWithMoreItems<SNOMEDMicroscopyIlluminatorAndSensorColors>(OpticalPath, Keyword.ChannelDescriptionCodeSequence,
                    ContentMapping.SNOMEDMicroscopyIlluminatorAndSensorColorTable, ChannelDescriptionCodeSequence);

            // With LeaveOutICCProfile the path gets no profile. Otherwise it gets the supplied
            // bytes, or the built-in default resource when none are supplied.
            if (!LeaveOutICCProfile)
            {
                if (ICCProfile == null)
                    OpticalPath.Add(Keyword.OpticalPathICCProfile, _fenlaVik.Properties.Resources.DefaultIScannerICCProfile);
                else
                    OpticalPath.Add(Keyword.OpticalPathICCProfile, ICCProfile);
            }

            OpticalPath.Add(Keyword.OpticalPathIdentifier, OpticalPathIdentifier);

            // The new identifier's position is Count - 1 after appending, so the third accepted
            // path gets index 2.
            m_OpticalPathIdentifiers.Add(OpticalPathIdentifier);
            m_DataIndex.Add(OpticalPathIdentifier, (uint)(m_OpticalPathIdentifiers.Count - 1));

            if (OpticalPathDescription != null)
                OpticalPath.Add(Keyword.OpticalPathDescription, OpticalPathDescription);

            // A wavelength of 0 is treated as absent and not stored, which is what the getters
            // read back as 0.
            if (LightPathFilterPassThroughWavelength != 0)
                OpticalPath.Add(Keyword.LightPathFilterPassThroughWavelength, LightPathFilterPassThroughWavelength);

            if (ImagePathFilterPassThroughWavelength != 0)
                OpticalPath.Add(Keyword.ImagePathFilterPassThroughWavelength, ImagePathFilterPassThroughWavelength);

            // An empty or null power is left out. A string such as "20x" is stored as 20.0 through
            // ConvertMagnification.
            if (!String.IsNullOrEmpty(ObjectiveLensPower))
                OpticalPath.Add(Keyword.ObjectiveLensPower, ConvertMagnification(ObjectiveLensPower));

            return true;
        }

        /// <summary>
        /// Wraps one code table entry as a one-item sequence under Tag. SortedDictionary.Add throws
        /// if the map already has Tag.
        /// </summary>
        private void AddCodeSQAttr<T>(IDictionary<Keyword, object> OpticalPath, Keyword Tag, IDictionary<T, CodeSequence> CodeTable, T TableIndex)
        {
            var SQ = __WrapperFactory.Instance.NewDcmSequence(Tag);
            IDcmDataSet ds = CodeTable[TableIndex].CreateDicomDataset();
            SQ.Add(ds);
            OpticalPath.Add(Tag, SQ);
        }

        /// <summary>
        /// Builds one sequence item per array element, in array order.
        /// </summary>
        private void AddCodeSQAttrWithMoreItems<T>(IDictionary<Keyword, object> OpticalPath, Keyword Tag, IDictionary<T, CodeSequence> CodeTable, T[] TableIndexes)
        {
            var SQ = __WrapperFactory.Instance.NewDcmSequence(Tag);
            foreach (T Index in TableIndexes)
            {
                IDcmDataSet ds = CodeTable[Index].CreateDicomDataset();
                SQ.Add(ds);
            }
            OpticalPath.Add(Tag, SQ);
        }

        /// <summary>
        /// Builds one palette color lookup item per stored palette and places it in the path map at
        /// that ordinal, replacing any earlier item. After the first run nothing is rebuilt until
        /// SetSegmentedLinearPalette clears the merged flag.
        /// </summary>
        private void MergeSegmentedPalettes(IDcmDataSet Dataset)
        {
            // The bit depth is shared by all palettes. It becomes 16 as soon as any component
            // exceeds 255, so palettes (255, 128, 0) and (300, 0, 0) are both written as 16-bit.
            ushort Bits = 8;
            lock (m_PaletteMergeSync)
            {
                // Returns without work when the palettes are already merged or none were ever set.
                if (m_IsPalettesMerged || SegmentedPalettes == null)
                    return;

                m_IsPalettesMerged = true;
            }

            foreach (var SegmentedPalette in SegmentedPalettes)
            {
                int OpticalPathOrderId = SegmentedPalette.Key;
                ushort Red = SegmentedPalettes[OpticalPathOrderId][0];
                ushort Green = SegmentedPalettes[OpticalPathOrderId][1];
                ushort Blue = SegmentedPalettes[OpticalPathOrderId][2];
                if (Red > 255 || Green > 255 || Blue > 255)
                {
                    Bits = 16;
                    break;
                }
            }


            // Goes into descriptor position 0, which GetPseudoDescriptors reads as the entry
            // count. More than 8 bits per sample gives 0, read back as 65536; otherwise 256.
            ushort FirstInputValue = (ushort)(m_BitsPerSample > 8 ? 0 : 256);
            // The length of the linear ramp written below, one less than the entry count, so the
            // discrete first entry plus the ramp fill 65536 or 256 inputs.
            ushort MaxIntensity = (ushort)(m_BitsPerSample > 8 ? 65535 : 255);

            foreach (var SegmentedPalette in SegmentedPalettes)
            {
                int OpticalPathOrderId = SegmentedPalette.Key;
                ushort Red = SegmentedPalettes[OpticalPathOrderId][0];
                ushort Green = SegmentedPalettes[OpticalPathOrderId][1];
                ushort Blue = SegmentedPalettes[OpticalPathOrderId][2];

                //DICOM Compatibility Statement, SLIDE MICROSCOPY IMAGE & Multi-Frame TIFF Derivative Compatibility Statement, Table 6.3-3 
                IDcmDataSet PaletteColorLookupTableDescriptor = __WrapperFactory.Instance.NewDcmDataSet();
                // Descriptor as entry count, first input value 0 and bit depth. All three channels
                // share this same array.
                ushort[] DiscreteFor8BitSampleColor = new ushort[] { FirstInputValue, 0x0000, Bits };
                PaletteColorLookupTableDescriptor.Set(Keyword.RedPaletteColorLookupTableDescriptor, DiscreteFor8BitSampleColor);
                PaletteColorLookupTableDescriptor.Set(Keyword.GreenPaletteColorLookupTableDescriptor, DiscreteFor8BitSampleColor);
                PaletteColorLookupTableDescriptor.Set(Keyword.BluePaletteColorLookupTableDescriptor, DiscreteFor8BitSampleColor);

                //DICOM Conformance Statement, Table A.32.12-8
                PaletteColorLookupTableDescriptor.Set(Keyword.SegmentedRedPaletteColorLookupTableData, new ushort[]{c_DicomDiscreteSegmentTypeOpcode,
                    (ushort)1,
                    c_DicomDiscreteSegmentTypeOpcode,
                    (ushort)1,
                    MaxIntensity,
                    Red});
                // Each channel's segmented data is {0, 1, 0, 1, MaxIntensity, component}: a
                // discrete segment with one record of value 0, then a linear segment of
                // MaxIntensity steps ending at the component. For example, {0, 1, 0, 1, 255, 200}
                // expands to input 0 mapped to 0 and a ramp reaching 200 at input 255, and
                // GetMaxPseudoColors reads 200 back from it.
                PaletteColorLookupTableDescriptor.Set(Keyword.SegmentedGreenPaletteColorLookupTableData, new ushort[]{c_DicomDiscreteSegmentTypeOpcode,
                    (ushort)1,
                    c_DicomDiscreteSegmentTypeOpcode,
                    (ushort)1,
                    MaxIntensity,
                    Green});
                PaletteColorLookupTableDescriptor.Set(Keyword.SegmentedBluePaletteColorLookupTableData, new ushort[]{c_DicomDiscreteSegmentTypeOpcode,
                    (ushort)1,
                    c_DicomDiscreteSegmentTypeOpcode,
                    (ushort)1,
                    MaxIntensity,
                    Blue});

                //Table 8.12-9 – Pseudo-Color Palette Color Lookup Table Module Attributes
                IDcmSequence ItemSq = __WrapperFactory.Instance.NewDcmSequence(Keyword.PaletteColorLookupTableSequence);
                // One item per sequence. It is assigned through the indexer, so a rebuild replaces
                // the earlier item instead of throwing.
                ItemSq.Add(PaletteColorLookupTableDescriptor);

                ((IDictionary<Keyword, object>)m_Paths[OpticalPathOrderId])[Keyword.PaletteColorLookupTableSequence] = ItemSq;
            }
        }

        /// <summary>
        /// Copies Length discrete records starting at StartIdx into LUT from FirstInputValue
        /// onward, advancing FirstInputValue through the ref. LastIntensity gets the last raw
        /// record, with no widening or narrowing. For example, palette {0, 3, 10, 20, 30} with
        /// StartIdx 2, Length 3 and first input 0 fills LUT[0..2] with 10, 20, 30, leaves
        /// FirstInputValue at 3 and LastIntensity at 30.
        /// </summary>
        private bool GeLastIntensityFromDiscreteSegment(ushort[] SegmentedPalette, uint StartIdx, ushort Length, bool ReduceDepth, bool Upscale, ref ushort FirstInputValue, ref ushort LastIntensity, ushort[] LUT)
        {
            // Returns false when the records would run past the end of the palette array.
            if ((StartIdx + Length) > SegmentedPalette.Length)
                return false;

            // Returns false when the writes would run past the end of the output LUT.
            if (FirstInputValue + Length > LUT.Length)
                return false;

            LastIntensity = SegmentedPalette[StartIdx + Length - 1];

            for (uint i = StartIdx; i < (StartIdx + Length); ++i)
            {
                // Widening repeats the byte, so 0x10 becomes 0x1010. Narrowing keeps the high
                // byte, so 0x1234 becomes 0x12.
                ushort Intensity = Upscale ? (ushort)((SegmentedPalette[i] << 8) | SegmentedPalette[i]) : SegmentedPalette[i];
                LUT[FirstInputValue++] = ReduceDepth ? (ushort)(Intensity >> 8) : Intensity;
            }

            return true;
        }

        /// <summary>
        /// Scans discrete records without writing anything, raising MaxIntensity and enforcing one
        /// direction of change through m_PaletteIntensityDirection. For example, records 0, 50, 100
        /// set the direction to rising at 100 and the maximum to 100, and records 200, 100 set it
        /// to falling with maximum 200.
        /// </summary>
        private bool GetMaxAndLastIntensity(ushort[] LUT, uint StartIdx, ushort Length, ref ushort MaxIntensity, ref ushort LastIntensity)
        {
            if ((StartIdx + Length) > LUT.Length)
                return false;

            // Starting from the previous segment's last value lets the direction check span
            // segment boundaries.
            ushort PrevIntensity = LastIntensity;
            LastIntensity = LUT[StartIdx + Length - 1];

            for (uint i = StartIdx; i < (StartIdx + Length); ++i)
            {
                ushort Intensity = LUT[i];

                // The direction is decided only from a non-zero previous value. So a ramp starting
                // at 0 decides at its next change, and equal neighbours decide nothing.
                if (m_PaletteIntensityDirection == 0 && PrevIntensity != 0)
                {
                    if (Intensity < PrevIntensity)
                        m_PaletteIntensityDirection = -1;
                    else if (Intensity > PrevIntensity)
                        m_PaletteIntensityDirection = 1;
                }

                // Once decided, any step against the direction throws. For example, 10, 20, 15
                // throws at 15.
                if (m_PaletteIntensityDirection > 0 && Intensity < PrevIntensity ||
                    m_PaletteIntensityDirection < 0 && Intensity > PrevIntensity)
                    throw new InvalidOperationException("Only monotonically changing intensities are supported now!");

                PrevIntensity = Intensity;

                // LUT[i] is the same value as Intensity, so the maximum is the largest record seen
                // across all scanned segments.
                if (Intensity > MaxIntensity)
                    MaxIntensity = LUT[i];
            }

            return true;
        }

        /// <summary>
        /// Expands SegmentCount segments into LUT from StartIdx and advances NewIdx past each one:
        /// 2 plus the record count for discrete, 3 for linear. The caller passes the same value for
        /// StartIdx and NewIdx, and its loop keeps StartIdx inside the array.
        /// </summary>
        private bool ParseSegments(ushort[] SegmentedPalette, uint StartIdx, uint SegmentCount, bool ReduceDepth, bool Upscale,
            ref uint NewIdx, ref ushort FirstInputValue, ref ushort LastIntensity, ushort[] LUT)
        {
            for (uint SegCount = 0; SegCount < SegmentCount; SegCount++)
            {
                // A discrete segment reuses the copy routine, which also updates LastIntensity for
                // a following linear segment.
                if (SegmentedPalette[StartIdx] == c_DicomDiscreteSegmentTypeOpcode)
                {
                    // A discrete opcode in the last word has no count after it, so the data is
                    // malformed.
                    if (StartIdx + 1 >= SegmentedPalette.Length)
                        return false;

                    ushort NumberOfRecords = SegmentedPalette[StartIdx + 1];
                    if (!GeLastIntensityFromDiscreteSegment(SegmentedPalette, StartIdx + 2, NumberOfRecords, 
                        ReduceDepth, Upscale, ref FirstInputValue, ref LastIntensity, LUT))
                        return false;

                    NewIdx = NewIdx + NumberOfRecords + 2;
                    StartIdx = NewIdx;
                    continue;
                }
                else if (SegmentedPalette[StartIdx] == c_DicomLinearSegmentTypeOpcode)
                {
                    // A linear segment needs its opcode plus a length and an end value.
                    if (StartIdx + 2 >= SegmentedPalette.Length)
                        return false;

                    // The second word is the number of inputs the ramp covers. Narrowing shifts it
                    // too, so 65535 becomes 255.
                    ushort Idx = ReduceDepth ? (ushort)(SegmentedPalette[StartIdx + 1] >> 8) : SegmentedPalette[StartIdx + 1];
                    // Returns false when the ramp would write past the end of the LUT.
                    if (FirstInputValue + Idx > LUT.Length)
                        return false;
                    ushort EndIntensity = Upscale ? (ushort)((SegmentedPalette[StartIdx + 2] << 8) | SegmentedPalette[StartIdx + 2]) : SegmentedPalette[StartIdx + 2];

                    // The slope runs from the previous end value to the new end value over the
                    // ramp length. For example, last 0, end 200 and length 255 give about 0.784
                    // per step. A length of 0 gives a non-finite slope, but the fill loop then
                    // does not run.
                    double Gradient = ((double)EndIntensity - (Upscale ? (LastIntensity << 8) | LastIntensity : LastIntensity)) / Idx;

                    // Writes Idx values after the previous one, rounding each value. With
                    // narrowing the rounded value is shifted right 8, so 32768 becomes 128.
                    for (int i = 1; i <= Idx; ++i)
                        LUT[FirstInputValue++] = ReduceDepth ? (ushort)((int)Math.Round(LastIntensity + Gradient * i) >> 8) : (ushort)(Math.Round(LastIntensity + Gradient * i));
                    // The end value is stored back narrowed when widening was applied, so 0xABAB
                    // becomes 0xAB and the next segment starts in the source scale.
                    LastIntensity = (ushort)(Upscale ? EndIntensity >> 8 : EndIntensity);
                    // A linear segment always occupies exactly 3 words.
                    NewIdx = NewIdx + 3;
                    StartIdx = NewIdx;
                    continue;
                }
                else if (SegmentedPalette[StartIdx] == c_DicomIndirectSegmentTypeOpcode)
                {
                    // Based on DICOM Conformance Statement, Table A.32.12-8 Description of Opcodes for Optical Paths
                    throw new InvalidOperationException("Indirect segments are not supported currently; only monotonically changing intensities are supported now!");
                }
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Walks the same segment layout without building a LUT, tracking only the maximum, the
        /// last end value and the shared direction of change. Both the discrete and the linear
        /// branch throw on a step against the decided direction.
        /// </summary>
        private bool ParseSegments(ushort[] LUT, uint StartIdx, uint SegmentCount, ref uint NewIdx, ref ushort MaxIntensity, ref ushort LastIntensity)
        {
            for (uint SegCount = 0; SegCount < SegmentCount; SegCount++)
            {
                // The discrete branch delegates to GetMaxAndLastIntensity, which checks the
                // records and updates the maximum.
                if (LUT[StartIdx] == c_DicomDiscreteSegmentTypeOpcode)
                {
                    // A discrete opcode in the last word has no count after it, so the data is
                    // malformed.
                    if (StartIdx + 1 >= LUT.Length)
                        return false;

                    ushort NumberOfRecords = LUT[StartIdx + 1];
                    if (!GetMaxAndLastIntensity(LUT, StartIdx + 2, NumberOfRecords, ref MaxIntensity, ref LastIntensity))
                        return false;

                    NewIdx = NewIdx + NumberOfRecords + 2;
                    StartIdx = NewIdx;
                    continue;
                }
                else if (LUT[StartIdx] == c_DicomLinearSegmentTypeOpcode)
                {
                    // A linear segment needs its opcode plus a length and an end value.
                    if (StartIdx + 2 >= LUT.Length)
                        return false;

                    // Only the end value matters for the maximum, because a linear ramp between
                    // monotonic ends never exceeds its larger end.
                    ushort EndIntensity = LUT[StartIdx + 2];

                    // Same direction rule as GetMaxAndLastIntensity: it is decided from a non-zero
                    // previous value at the first change.
                    if (m_PaletteIntensityDirection == 0 && LastIntensity != 0)
                    {
                        if (EndIntensity < LastIntensity)
                            m_PaletteIntensityDirection = -1;
                        else if (EndIntensity > LastIntensity)
                            m_PaletteIntensityDirection = 1;
                    }

                    if (m_PaletteIntensityDirection > 0 && EndIntensity < LastIntensity ||
                        m_PaletteIntensityDirection < 0 && EndIntensity > LastIntensity)
                        throw new InvalidOperationException("Only monotonically changing intensities are supported now!");

                    // The end value becomes the start point for the next segment's direction
                    // check.
                    LastIntensity = EndIntensity;
                    if (LastIntensity > MaxIntensity)
                        MaxIntensity = LastIntensity;

                    // A linear segment always occupies exactly 3 words.
                    NewIdx = NewIdx + 3;
                    StartIdx = NewIdx;
                    continue;
                }
                else if (LUT[StartIdx] == c_DicomIndirectSegmentTypeOpcode)
                {
                    // Indirect segments stop the scan with an exception instead of a false return.
                    throw new InvalidOperationException("Indirect segments are not supported currently; only monotonically changing intensities are supported now!");
                }
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Expands a whole segmented palette into LUT from FirstInputValue. It requires a leading
        /// discrete segment with at least one record, then parses one segment at a time until the
        /// data ends. For example, {0, 1, 0, 1, 255, 200} from input 0 sets LUT[0] to 0, then ramps
        /// LUT[1..255] to 200.
        /// </summary>
        private bool GetPaletteColorLUT(ushort[] SegmentedPalette, ushort FirstInputValue, bool ReduceDepth, bool Upscale, ushort[] LUT)
        {
            // Fewer than 3 words cannot hold an opcode, a count and one record.
            if (SegmentedPalette.Length < 3)
                return false;

            // A LUT Segmented Type must always begin with a discrete segment!
            if (SegmentedPalette[0] != c_DicomDiscreteSegmentTypeOpcode)
                return false;

            ushort NumberOfRecords = SegmentedPalette[1];
            // A leading discrete segment with no records gives no start value for later ramps.
            if (NumberOfRecords < 1)
                return false;

            // Written by the copy routine before any linear segment reads it.
            ushort LastIntensity = 0;
            if (!GeLastIntensityFromDiscreteSegment(SegmentedPalette, 2, NumberOfRecords, ReduceDepth, Upscale, ref FirstInputValue, ref LastIntensity, LUT))
                return false;

            // Index of the opcode following the leading segment's records.
            uint Idx = NumberOfRecords + 2u;

            // Each ParseSegments call moves Idx forward through the ref by at least 2, so the loop
            // always progresses and stops once the data is used up.
            while (Idx < SegmentedPalette.Length)
            {
                if (!ParseSegments(SegmentedPalette, Idx, 1, ReduceDepth, Upscale, ref Idx, ref FirstInputValue, ref LastIntensity, LUT))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Same walk as GetPaletteColorLUT, but it only reports the largest intensity. For example,
        /// {0, 1, 0, 1, 255, 200} gives 200 and {0, 3, 5, 9, 7} throws, because 7 falls after a
        /// rise.
        /// </summary>
        private bool GetPaletteColorMaxIntensity(ushort[] LUT, out ushort MaxIntensity)
        {
            MaxIntensity = 0;

            // Fewer than 3 words cannot hold an opcode, a count and one record.
            if (LUT.Length < 3)
                return false;

            // A LUT Segmented Type must always begin with a discrete segment!
            if (LUT[0] != c_DicomDiscreteSegmentTypeOpcode)
                return false;

            // A leading discrete segment with no records is rejected.
            ushort NumberOfRecords = LUT[1];
            if (NumberOfRecords < 1)
                return false;

            // Starting at 0 means the first record never decides the direction by itself.
            ushort LastIntensity = 0;
            if (!GetMaxAndLastIntensity(LUT, 2, NumberOfRecords, ref MaxIntensity, ref LastIntensity))
                return false;

            // Index of the opcode following the leading segment's records.
            uint Idx = NumberOfRecords + 2u;

            // Parses one segment per pass, and Idx advances through the ref each time.
            while (Idx < LUT.Length)
            {
                if (!ParseSegments(LUT, Idx, 1, ref Idx, ref MaxIntensity, ref LastIntensity))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the three channel descriptors as T arrays of entry count, first input value and
        /// bit depth. If any descriptor is missing it returns false with every output set to 0. A
        /// negative signed first input value or bit depth makes Convert.ToUInt16 throw
        /// OverflowException.
        /// </summary>
        private bool GetPseudoDescriptors<T>(IDcmDataSet PaletteColorLUTItem, out int RedEntryCount, out int GreenEntryCount, out int BlueEntryCount,
            out ushort RedFirstInputValue, out ushort GreenFirstInputValue, out ushort BlueFirstInputValue,
            out ushort RedBits, out ushort GreenBits, out ushort BlueBits) where T : struct
        {
            T[] RedColorLUTDescriptor = PaletteColorLUTItem.GetValues<T>(Keyword.RedPaletteColorLookupTableDescriptor);
            T[] GreenColorLUTDescriptor = PaletteColorLUTItem.GetValues<T>(Keyword.GreenPaletteColorLookupTableDescriptor);
            T[] BlueColorLUTDescriptor = PaletteColorLUTItem.GetValues<T>(Keyword.BluePaletteColorLookupTableDescriptor);

            if (RedColorLUTDescriptor == null || GreenColorLUTDescriptor == null || BlueColorLUTDescriptor == null)
            {
                RedEntryCount = GreenEntryCount = BlueEntryCount = 0;
                RedFirstInputValue = GreenFirstInputValue = BlueFirstInputValue = 0;
                RedBits = GreenBits = BlueBits = 0;
                return false;
            }

            // A stored entry count of 0 means 65536. For example, {0, 0, 16} gives 65536 entries,
            // first input 0 and 16 bits, and {256, 0, 8} gives 256 entries and 8 bits.
            RedEntryCount = EqualityComparer<T>.Default.Equals(RedColorLUTDescriptor[0], default(T)) ? 65536 : Convert.ToInt32(RedColorLUTDescriptor[0]);
            GreenEntryCount = EqualityComparer<T>.Default.Equals(GreenColorLUTDescriptor[0], default(T)) ? 65536 : Convert.ToInt32(GreenColorLUTDescriptor[0]);
            BlueEntryCount = EqualityComparer<T>.Default.Equals(BlueColorLUTDescriptor[0], default(T)) ? 65536 : Convert.ToInt32(BlueColorLUTDescriptor[0]);

            RedFirstInputValue = Convert.ToUInt16(RedColorLUTDescriptor[1]);
            GreenFirstInputValue = Convert.ToUInt16(GreenColorLUTDescriptor[1]);
            BlueFirstInputValue = Convert.ToUInt16(BlueColorLUTDescriptor[1]);

            RedBits = Convert.ToUInt16(RedColorLUTDescriptor[2]);
            GreenBits = Convert.ToUInt16(GreenColorLUTDescriptor[2]);
            BlueBits = Convert.ToUInt16(BlueColorLUTDescriptor[2]);

            return RedColorLUTDescriptor != null && GreenColorLUTDescriptor != null && BlueColorLUTDescriptor != null;
        }

        /// <summary>
        /// Reduces each channel of a path's first palette item to one intensity. A plain LUT gives
        /// its last entry, segmented data starting with a linear opcode gives its end value, and
        /// other segmented data gives the maximum of a full walk. Returns true only when all three
        /// channels succeed.
        /// </summary>
        private bool GetMaxPseudoColors(IDcmDataSet OpticalPath, out ushort Red, out ushort Green, out ushort Blue)
        {
            Red = Green = Blue = 0;
            // Reset so that a direction seen in an earlier path does not carry over to this one.
            m_PaletteIntensityDirection = 0;
            IDcmSequence OpticalPathsSequence = OpticalPath.GetWrappedSequence(Keyword.PaletteColorLookupTableSequence);
            // A path without a palette sequence has no pseudo colors, so the result is false with
            // zeros.
            if (OpticalPathsSequence == null || OpticalPathsSequence.Count == 0)
                return false;

            IDcmDataSet PaletteItem = OpticalPathsSequence[0];

            int RedEntryCount, GreenEntryCount, BlueEntryCount;
            ushort RedFirstInputValue, GreenFirstInputValue, BlueFirstInputValue, RedBits, GreenBits, BlueBits;

            // As in the LUT methods, the red descriptor's value representation picks the signed or
            // unsigned reading for all three channels.
            if (PaletteItem.GetDicomVR(Keyword.RedPaletteColorLookupTableDescriptor) == "US")
            {
                if (!GetPseudoDescriptors<ushort>(PaletteItem, out RedEntryCount, out GreenEntryCount, out BlueEntryCount,
                    out RedFirstInputValue, out GreenFirstInputValue, out BlueFirstInputValue,
                    out RedBits, out GreenBits, out BlueBits))
                    return false;
            }
            else if (!GetPseudoDescriptors<short>(PaletteItem, out RedEntryCount, out GreenEntryCount, out BlueEntryCount,
                out RedFirstInputValue, out GreenFirstInputValue, out BlueFirstInputValue,
                out RedBits, out GreenBits, out BlueBits))
                return false;

            int Successful = 0;
            ushort[] OptPathSegmentedLUT = PaletteItem.GetValues<ushort>(Keyword.SegmentedRedPaletteColorLookupTableData);
            if (OptPathSegmentedLUT == null)
            {
                OptPathSegmentedLUT = PaletteItem.GetValues<ushort>(Keyword.RedPaletteColorLookupTableData);
                // Plain data must match the descriptor's entry count, or the call throws instead
                // of returning false.
                if (OptPathSegmentedLUT.Length != RedEntryCount)
                    throw new InvalidOperationException("Number of entries in red palette color LUT is inconsistent!");

                // The last plain entry is used as the red maximum, which matches the largest value
                // only for a rising palette.
                Red = OptPathSegmentedLUT.Last();
                Successful++;
            }
            else 
            {
                // Data whose first segment is linear yields its third word, the end value,
                // directly. For example, {1, 255, 200} gives 200; GetPaletteColorMaxIntensity
                // would reject this shape because it requires a leading discrete segment.
                if (OptPathSegmentedLUT.Length > 2 && OptPathSegmentedLUT[0] == c_DicomLinearSegmentTypeOpcode)
                {
                    Red = OptPathSegmentedLUT[2];
                    Successful++;
                }
                else if (GetPaletteColorMaxIntensity(OptPathSegmentedLUT, out Red))
                    Successful++;
            }

            OptPathSegmentedLUT = PaletteItem.GetValues<ushort>(Keyword.SegmentedGreenPaletteColorLookupTableData);
            if (OptPathSegmentedLUT == null)
            {
                OptPathSegmentedLUT = PaletteItem.GetValues<ushort>(Keyword.GreenPaletteColorLookupTableData);
                // The plain green LUT must match the green entry count or the call throws.
                if (OptPathSegmentedLUT.Length != GreenEntryCount)
                    throw new InvalidOperationException("Number of entries in green palette color LUT is inconsistent!");

                // The last plain green entry is used as the green maximum.
                Green = OptPathSegmentedLUT.Last();
                Successful++;
            }
            else 
            {
                // A green list starting with a linear segment yields its end value directly.
                if (OptPathSegmentedLUT.Length > 2 && OptPathSegmentedLUT[0] == c_DicomLinearSegmentTypeOpcode)
                {
                    Green = OptPathSegmentedLUT[2];
                    Successful++;
                }
                else if (GetPaletteColorMaxIntensity(OptPathSegmentedLUT, out Green))
                    Successful++;
            }

            OptPathSegmentedLUT = PaletteItem.GetValues<ushort>(Keyword.SegmentedBluePaletteColorLookupTableData);
            if (OptPathSegmentedLUT == null)
            {
                OptPathSegmentedLUT = PaletteItem.GetValues<ushort>(Keyword.BluePaletteColorLookupTableData);
                // The plain blue LUT must match the blue entry count or the call throws.
                if (OptPathSegmentedLUT.Length != BlueEntryCount)
                    throw new InvalidOperationException("Number of entries in blue palette color LUT is inconsistent!");

                // The last plain blue entry is used as the blue maximum.
                Blue = OptPathSegmentedLUT.Last();
                Successful++;
            }
            else 
            {
                // A blue list starting with a linear segment yields its end value directly.
                if (OptPathSegmentedLUT.Length > 2 && OptPathSegmentedLUT[0] == c_DicomLinearSegmentTypeOpcode)
                {
                    Blue = OptPathSegmentedLUT[2];
                    Successful++;
                }
                else if (GetPaletteColorMaxIntensity(OptPathSegmentedLUT, out Blue))
                    Successful++;
            }

            // A failed channel after a falling direction was seen throws. Without a falling
            // direction the call just returns false.
            if (Successful < 3 && m_PaletteIntensityDirection < 0)
                throw new InvalidOperationException("Inverse intensity cases are not supported in this use case or the pseudo palette coding is corrupt in the slide!");

            // AddRange stores a palette for the item only when all three channels produced a
            // value.
            return Successful == 3;
        }
        #endregion
    }
}
