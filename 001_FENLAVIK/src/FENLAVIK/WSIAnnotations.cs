/*
 * Builds, edits, loads and saves a set of slide annotations as a DICOM annotation instance.
 * Between those steps the annotations live in a sorted three-level index: graphic type and colour,
 * then label and note, then an ordinal. Each leaf of that index is an attribute dictionary that
 * mirrors one item of the AnnotationGroupSequence. The Add, CreateAndAdd and group methods and
 * AddAnnotations fill the index through AddAnnotationData, while the loading constructors parse a
 * stored dataset into it on a background task that readers and writers wait for. GetAnnotations
 * and the Get...Groups methods turn the leaves back into per-annotation lists in pixel units, and
 * the MergeAttrsTo pair rebuilds the sequence into DataSet just before each write to a file, a
 * path or a network node. In 2D mode coordinates are stored as pixels plus one; in 3D mode they
 * are millimetres in the slide frame, with Z passed through the MRXS_Z_ToDcm_Z pair and the Z
 * stack captured by StoreZCoords.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using _fenlaVik.Interfaces;
using _fenlaVik.Colors;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using _fenlaVik.VRs;


namespace _fenlaVik
{
    /// <summary>
    /// Every Add or CreateAndAdd call lands in m_AnnotationGroups, and nothing reaches DataSet
    /// until a write or send method runs MergeAttrsTo, so between writes DataSet and the index can
    /// differ.
    /// </summary>
    public class WSIAnnotations : CompositeInstance
    {
        /// <summary>
        /// Labels of XML polygons that AddAnnotations skipped because DecomposeAndCorrectWindings
        /// returned a non-null list for them; no other code adds to or clears this list.
        /// </summary>
        public List<string> IgnoredAnnotations { get; } = new List<string>();

        /// <summary>
        /// Colour given to a loaded group whose item has no RecommendedDisplayCIELabValue; since
        /// colour is part of LargerGroupKey, such groups share a larger group with any other group
        /// of the same type and this colour.
        /// </summary>
        public readonly Color c_DefaultLineColor = Color.FromArgb(0, 0, 255);

        /// <summary>
        /// Written as ContentLabel by InitWSMicroscopyBulkAnnotationsModuleAttrs when the given
        /// content identification carries no label.
        /// </summary>
        public const string c_UnknownLabel = "UNKNOWN";

        /// <summary>
        /// Set as SOPClassUID when writing and sending, written as ReferencedSOPClassUID by
        /// AddEarlierIDsToInstanceReferences, and used by GetHistory to tell earlier annotation
        /// versions apart from referenced images.
        /// </summary>
        public const string c_WholeSlideAnnotationsSOPClassUID = "1.2.840.10008.5.1.4.1.1.91.1";

        /// <summary>
        /// Created only by CreateCommonInstanceReferenceModule; OnNewConcatenationInstanceCreated
        /// and OnNativeZStacksImageCreated append to it, so that method has to have run before
        /// those handlers fire.
        /// </summary>
        private IDcmSequence m_ReferencedInstanceSequence;

        /// <summary>
        /// The single item of ReferencedImageSequence, which is placed into DataSet only in 2D
        /// mode; OnConcatenationSourceUIDCreated replaces its ReferencedSOPInstanceUID after
        /// creation.
        /// </summary>
        private IDcmDataSet m_ReferencedImageSequenceItem;

        /// <summary>
        /// Key order is LargerGroupKey (graphic type and colour), SmallerGroupKey (label and note),
        /// then an int ordinal; each leaf holds the attributes of one AnnotationGroupSequence item,
        /// with nested sequences stored as an IList of dictionaries. Sorted lists make the written
        /// order stable: groups come out by type, colour, label, note and ordinal. A SortedList
        /// treats two keys as the same when CompareTo returns zero.
        /// </summary>
        private IDictionary<LargerGroupKey, IDictionary<SmallerGroupKey, IDictionary<int, IDictionary<Keyword, object>>>> m_AnnotationGroups =
                new SortedList<LargerGroupKey, IDictionary<SmallerGroupKey, IDictionary<int, IDictionary<Keyword, object>>>>();
        /// <summary>
        /// Maps each identifier passed to AddAnnotationData, or read back from a group UID, to the
        /// three keys of its leaf, so RemoveAnnotation finds the leaf without a scan;
        /// SortedList.Add throws when the same identifier is added twice.
        /// </summary>
        private SortedList<string, GroupKeys> m_AnnotationIndex = new SortedList<string, GroupKeys>();

        /// <summary>
        /// Held by Write for the whole wait-and-write step and by Stop while it flags and cleans
        /// up, so a stop cannot interleave with a write that is under way.
        /// </summary>
        private object m_StopSync = new object();
        private string m_SlidePath;
        /// <summary>
        /// Path of the file last read or written; WriteNewVersion derives the target folder from
        /// it, OverwriteSameVersion rewrites it, and CleanUp deletes it.
        /// </summary>
        private string m_AnnotationFilePath;
        /// <summary>
        /// Set by Stop; AddAnnotations, Write and both MergeAttrsTo overloads check it and return
        /// early.
        /// </summary>
        private bool m_Stopped;
        /// <summary>
        /// Task started by InitReading that runs CreateInternalRepresentation; public readers and
        /// writers call Wait on it before touching the index or DataSet.
        /// </summary>
        private Task m_LoaderTask;
        /// <summary>
        /// Copied from the IsFinalWriting argument of each write; while it is true MergeAttrsTo
        /// removes every entry it serializes, so the index is empty after a final write.
        /// </summary>
        private bool m_IsFinalWriting;
        /// <summary>
        /// Number of the Marks file picked by the last WriteNewVersion attempt, zero before any;
        /// comparing the next free number with it shows whether other files appeared in between.
        /// </summary>
        private uint m_PrevNewAnnotationFileIndex;

        /// <summary>
        /// Series UID, series number and content identification given at construction; InitWriting
        /// uses them, and OverwriteSameVersion passes them on when it writes a new version instead.
        /// </summary>
        private string m_GivenSeriesInstanceUID;
        private int m_GivenSeriesNumber;
        private ContentIdentification m_GivenContentIdentification;
        /// <summary>
        /// Directory source of the slide; it supplies optical paths, slide-frame offsets and
        /// orientation, the Z stack, zoom level UIDs and the list of stored annotation versions.
        /// </summary>
        private DirectorySource m_Source;
        /// <summary>
        /// When true, the first OverwriteSameVersion call writes a new version and clears the flag,
        /// so later calls overwrite that new file.
        /// </summary>
        private bool m_IsNewInsteadOverwrite;

        #region for slide to image pixel coordinate transformation
        /// <summary>
        /// Lock taken by StoreZCoords while it replaces the Z stack fields.
        /// </summary>
        private object m_ZCoordsSyncObject = new object();
        /// <summary>
        /// Translation of the slide frame from the source; in 3D mode XYToPixel subtracts it before
        /// inverting the orientation matrix.
        /// </summary>
        private double m_XOffsetinSlideCoordinateSystem;
        private double m_YOffsetinSlideCoordinateSystem;
        /// <summary>
        /// Direction values from the source; XYToPixel uses elements 0, 1, 3 and 4 as the 2x2
        /// matrix it inverts.
        /// </summary>
        private double[] m_ImageOrientationSlide;
        /// <summary>
        /// Z stack positions kept by StoreZCoords when there is more than one plane;
        /// AddAnnotationData scans them to build CommonZCoordinateValue lists.
        /// </summary>
        private double[] m_DcmZCoords;
        /// <summary>
        /// True when the Z stack has at most one entry; the 3D add methods then store XY pairs
        /// only, and loaded per-point Z data is cut down to pairs.
        /// </summary>
        private bool m_IsOnlyOnePlain;
        /// <summary>
        /// Taken from the last and first entries of the stored Z stack, so the stack is read as
        /// running from highest to lowest; both feed the two Z conversions.
        /// </summary>
        private double m_MinDcmZ, m_MaxDcmZ;
        /// <summary>
        /// Set by StoreZCoords; CreateInternalRepresentation fetches the Z stack only while this is
        /// false, which is at the first group with coordinates.
        /// </summary>
        private bool m_IsZCoordsInited;
        /// <summary>
        /// For an even number of planes, first Z minus second Z; zero otherwise. It shifts the
        /// centre used by MRXS_Z_ToDcm_Z and Dcm_Z_ToMrxs_Z.
        /// </summary>
        private double m_EvenZOffset;
        /// <summary>
        /// Holds up to two distinct Z values of a per-point-Z group in
        /// AllocateGroupCoordsAndMeasurements; fewer than two means every point lies on one plane
        /// and the group is refused.
        /// </summary>
        private SortedSet<double> m_ZChecker = new SortedSet<double>();
        #endregion

        #region For deferred ReferencedImageSequence attribute registration
        /// <summary>
        /// Write blocks on this before writing. It starts set when no concatenation is expected and
        /// there is a single kind of Z stack; otherwise OnNoMoreConcatenationInstance or Stop sets
        /// it.
        /// </summary>
        private ManualResetEvent m_AllReferencedImageUIDSComeEvent = new ManualResetEvent(false);
        #endregion

        /// <summary>
        /// Static code items inserted by reference into many groups; MergeAttrsTo recognises the
        /// unknown and micrometre items by reference and does not drain them, since other groups
        /// and instances still point at them.
        /// </summary>
        private static readonly IDictionary<Keyword, object> s_LengthCodeSequenceItem = ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Length].CreateDataset();
        private static readonly IDictionary<Keyword, object> s_UnknownCodeSequenceItem = ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Unknown].CreateDataset();
        private static readonly IDictionary<Keyword, object> s_MicrometerCodeSequenceItem = ContentMapping.MeasurementUnitTable[MeasurementUnits.um].CreateDataset();

        /// <summary>
        /// True when the instance uses 3D slide coordinates; it decides which Add methods are
        /// allowed and whether stored coordinates are pixels or millimetres.
        /// </summary>
        private bool m_Is3DMode;
        /// <summary>
        /// Set while loading: true in 3D mode when the first group with coordinates is not planar,
        /// or is planar but limited to some planes of a multi-plane stack.
        /// </summary>
        private bool m_IsReal3DMode;
        /// <summary>
        /// True after a load or a successful WriteNewVersion; while false, the write paths first
        /// fill the SOP, series and module attributes through InitWriting.
        /// </summary>
        private bool m_WasPersisted;

        /// <summary>
        /// Kept when the constructor could not yet build the instance references;
        /// UpdateHeaderAttributesForNewVersion builds them from it before each new version.
        /// </summary>
        private WSIZoomImage m_SourceInstance;
        /// <summary>
        /// Optical path table from the source; it maps between the index strings callers use and
        /// the identifiers stored in the dataset, in both directions.
        /// </summary>
        private OpticalPathsCommonData m_OpticalPaths;

        /// <summary>
        /// Constructor flags; only when concatenation is ruled out and there is a single kind of Z
        /// stack does Write need no further referenced image UIDs.
        /// </summary>
        private bool m_IsSureNoConcatenation;
        /// <summary>
        /// When true, OnNoMoreConcatenationInstance needs two calls before it releases Write.
        /// </summary>
        private bool m_IsBothExtendedAndNormalZStacks;

        /// <summary>
        /// Builds a new, empty annotation instance for a slide image. The Z stack and source
        /// geometry are read first, then the dataset is created or taken from OriginalData,
        /// patient, study and equipment data are copied in, and finally the instance references are
        /// built or deferred. AttachToSlide reuses this path to restamp an existing dataset.
        /// </summary>
        internal WSIAnnotations(WSIZoomImage SourceInstance, bool IsSureNoConcatenation, bool IsBothExtendedAndNormalZStacks, bool Is3DMode = false, string SlidePath = null, double XResolutionInMicrometer = 0, double YResolutionInMicrometer = 0,
            string SeriesInstanceUID = null, int SeriesNumber = 0, ContentIdentification ContentIdentification = new ContentIdentification(),
            EnhancedGeneralEquipmentData EquipmentData = null, DirectorySource Source = null, IDcmDataSet OriginalData = null, bool IsNewInsteadOverwrite = false
            )
        {
            m_Is3DMode = Is3DMode;
            m_IsSureNoConcatenation = IsSureNoConcatenation;
            m_IsBothExtendedAndNormalZStacks = IsBothExtendedAndNormalZStacks;
            // Nothing will announce further referenced image UIDs in this case, so the event is
            // set now and Write will not wait.
            if (m_IsSureNoConcatenation && !m_IsBothExtendedAndNormalZStacks)
            {
                m_AllReferencedImageUIDSComeEvent.Set();
            }
            m_IsNewInsteadOverwrite = IsNewInsteadOverwrite;
            this.XResolutionInMicrometer = XResolutionInMicrometer;
            this.YResolutionInMicrometer = YResolutionInMicrometer;
            m_SlidePath = SlidePath;
            if (Source != null)
            {
                if (Is3DMode)
                {
                    // Stored before any annotation is added, because the 3D add methods read
                    // m_IsOnlyOnePlain and the Z conversions read the stack bounds.
                    StoreZCoords(SourceInstance.GetZStackCoords());
                }
                m_Source = Source;
                InitFromSource();
            }
            m_GivenSeriesInstanceUID = SeriesInstanceUID;
            // A negative series number is made positive and raised to at least the shared counter:
            // with the counter at 5008, -3 becomes 5008 and -6000 becomes 6000. Positive numbers
            // pass unchanged.
            if (SeriesNumber < 0)
            {
                SeriesNumber = -SeriesNumber;
                if (SeriesNumber < SeriesNumberStartingValue)
                {
                    SeriesNumber = SeriesNumberStartingValue;
                }
            }
            m_GivenSeriesNumber = SeriesNumber;
            m_GivenContentIdentification = ContentIdentification;
            // OriginalData is adopted as it is; without it an empty explicit VR little endian
            // dataset is created.
            if (OriginalData == null)
            {
                CreateTheDataset();
            }
            else
            {
                DataSet = OriginalData;
            }
            // Character set, patient and study data are taken from the source image, so the
            // annotation carries the same patient and study identity.
            SpecificCharacterSet = SourceInstance.SpecificCharacterSet;
            CopyPatientData(SourceInstance);
            // Without equipment data the fixed defaults of CreateEnhancedEquipmentModule are
            // written, including the manufacturer string that GetAnnotations later tests.
            if (EquipmentData == null)
            {
                CreateEnhancedEquipmentModule();
            }
            else
            {
                EquipmentData.MergeAttrsTo(DataSet);
            }
            // References are built now when neither a slide path nor a source is given, or when
            // the source can name a largest-zoom image; otherwise the source image is kept and
            // UpdateHeaderAttributesForNewVersion builds them before the first new version.
            if (SlidePath == null && Source == null || m_Source != null && m_Source.GetOneOfLargestZoomimagesUIDFromSlideDescriptor() != null)
            {
                CreateCommonInstanceReferenceModule(SourceInstance);
            }
            else
            {
                m_SourceInstance = SourceInstance;
            }
        }

        /// <summary>
        /// Shared next series number. The getter is private and reads under the lock; the public
        /// setter swaps the value atomically, so a caller can lower it as well as raise it.
        /// </summary>
        public static int SeriesNumberStartingValue
        {
            private get
            {
                lock (s_SeriesNumberSynchronizer)
                {
                    return s_CurrentSeriesNumber;
                }
            }

            set
            {
                Interlocked.Exchange(ref s_CurrentSeriesNumber, value);
            }
        }

        /// <summary>
        /// Micrometres per pixel at the native level; ToMM, ToMM3D and XYToPixel multiply or divide
        /// by these values.
        /// </summary>
        public double XResolutionInMicrometer { get; private set; }

        public double YResolutionInMicrometer { get; private set; }

        /// <summary>
        /// Disposes DataSet when one is present; the index is left untouched.
        /// </summary>
        public void Close()
        {
            if (DataSet != null)
            {
                DataSet.Dispose();
            }
        }

        /// <summary>
        /// Adds a whole 2D group as one DICOM group. AllocateGroupCoordsAndMeasurements first packs
        /// all coordinates and measurements into the group object, then each element goes through
        /// AddAnnotationData with IsNewSmallestGroup true only for the first. Because the group is
        /// passed along, the first call stores the packed buffer and the later calls only raise
        /// NumberOfAnnotations.
        /// </summary>
        public void AddAnnotationGroup(AnnotationGroup Group)
        {
            CheckIs2DMode();
            AllocateGroupCoordsAndMeasurements(Group, 2);
            bool _isFirst = true;
            foreach (Annotation _annotation in Group.GetAnnotationExpressionElements())
            {
                AddAnnotationData(Group.GroupID, _annotation.GraphicType, _annotation.FlatXYCoords, Group.GroupLineColor, Group.GroupLabel, Group.GroupNote, Group.GroupOnOpticalPaths, true, 0, 0, _isFirst, _annotation.Measurements, Group.Codes, Group);
                _isFirst = false;
            }
        }

        /// <summary>
        /// 3D counterpart for elements with their own Z values: double.MinValue as FromCommonZ
        /// marks per-point Z, and tuples are XYZ unless the stack has a single plane. FlatCoords is
        /// null because the packed group buffer is used instead.
        /// </summary>
        public void AddAnnotationGroup3D(AnnotationGroup3D Group)
        {
            CheckIs3DMode();
            AllocateGroupCoordsAndMeasurements(Group, m_IsOnlyOnePlain ? 2 : 3);
            bool _isFirst = true;
            foreach (Annotation3D _annotation in Group.GetAnnotationExpressionElements())
            {
                AddAnnotationData(Group.GroupID, _annotation.GraphicType, null, Group.GroupLineColor, Group.GroupLabel, Group.GroupNote, Group.GroupOnOpticalPaths, false, double.MinValue, 0, _isFirst, _annotation.Measurements, Group.Codes, Group);
                _isFirst = false;
            }
        }

        /// <summary>
        /// Planar 3D group: coordinates are packed as XY pairs, and the group's all-planes flag and
        /// Z range go to the first AddAnnotationData call, which writes them once for the whole
        /// group.
        /// </summary>
        public void AddPlanarAnnotationGroup3D(PlanarAnnotationGroup3D Group)
        {
            CheckIs3DMode();
            AllocateGroupCoordsAndMeasurements(Group, 2);
            bool _isFirst = true;
            foreach (PlanarAnnotation3D _annotation in Group.GetAnnotationExpressionElements())
            {
                AddAnnotationData(Group.GroupID, _annotation.GraphicType, null, Group.GroupLineColor, Group.GroupLabel, Group.GroupNote, Group.GroupOnOpticalPaths, Group.GroupIsAppliedtoAllZPlanes, Group.GroupFromCommonZ, Group.GroupToCommonZ, _isFirst, _annotation.Measurements, Group.Codes, Group);
                _isFirst = false;
            }
        }

        /// <summary>
        /// Packs a group for AddAnnotationData in two passes. The first pass sizes one flat buffer
        /// and counts, per measurement code, how many annotations supply each value position; codes
        /// present on only some annotations get per-position index lists. The second pass copies
        /// the coordinates (in millimetres in 3D), computes own linear lengths and fills
        /// GroupMeasurements and the index lists.
        /// </summary>
        private void AllocateGroupCoordsAndMeasurements(AnnotationGroupBase Group, int CoordTupleSize = 2)
        {
            IList<object> _elements = Group.GetAnnotationExpressionElements();
            uint _coordCount = 0;
            SortedList<MeasurementCodes, List<uint>> _valueCounts = null;

            for (int ie = 0; ie < _elements.Count; ie++)
            {
                AnnotationBase _annotation = _elements[ie] as AnnotationBase;
                // An XYZ buffer needs three slots per XY pair, so 8 XY values (4 points) take 12
                // slots; with pairs the XY length is used as it is.
                uint _length = (uint)(CoordTupleSize == 3 ? (_annotation.FlatXYCoords.Length >> 1) * 3 : _annotation.FlatXYCoords.Length);
                _coordCount += _length;
                if (_annotation.Measurements != null)
                {
                    if (_valueCounts == null)
                    {
                        _valueCounts = new SortedList<MeasurementCodes, List<uint>>();
                        // Both group tables are created together the first time any element
                        // carries measurements, so they stay null for groups without measurements.
                        Group.AnnotationIndexList = new SortedList<MeasurementCodes, List<uint>[]>();
                        Group.GroupMeasurements = new SortedList<MeasurementCodes, List<Measurement>>();
                    }
                    for (int im = 0; im < _annotation.Measurements.Length; im++)
                    {
                        Measurement _measurement = _annotation.Measurements[im];
                        // An own linear measurement counts as one value whatever its Values array
                        // holds, since its length is only computed in the second pass.
                        int _valueCount = _measurement.IsOwnLinearMeasurement ? 1 : _measurement.Values.Length;
                        MeasurementCodes _codes = new MeasurementCodes(_measurement.ConceptName, _measurement.Unit);
                        // For a code seen before, every existing position count is raised by one
                        // and positions beyond the list are appended with count 1; a code seen for
                        // the first time starts with a single position counted once.
                        if (_valueCounts.ContainsKey(_codes))
                        {
                            List<uint> _counts = _valueCounts[_codes];
                            for (int ic = 0; ic < _counts.Count; ic++)
                            {
                                _counts[ic]++;
                            }
                            for (int ic = _counts.Count; ic < _valueCount; ic++)
                            {
                                _counts.Add(1);
                            }
                        }
                        else
                        {
                            _valueCounts.Add(_codes, new List<uint>() { 1 });
                        }
                    }
                }
            }

            if (_valueCounts != null)
            {
                foreach (KeyValuePair<MeasurementCodes, List<uint>> _entry in _valueCounts)
                {
                    // A measurement without a concept name is keyed as Length in micrometres, the
                    // same codes SetLinearMeasurement gives own linear measurements in the second
                    // pass, so both passes agree on the key.
                    KeyValuePair<MeasurementCodes, List<uint>> _pair = _entry.Key.ConceptName == null
                        ? new KeyValuePair<MeasurementCodes, List<uint>>(new MeasurementCodes(ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Length], ContentMapping.MeasurementUnitTable[MeasurementUnits.um]), _entry.Value)
                        : _entry;
                    // A position count between 1 and the element count minus one means only some
                    // annotations carry that value, so the group needs AnnotationIndexList entries
                    // for it; with 3 elements a count of 2 is partial and a count of 3 is not.
                    bool _isPartial = false;
                    foreach (uint _count in _pair.Value)
                    {
                        if (_count > 0 && _count < _elements.Count)
                        {
                            _isPartial = true;
                            break;
                        }
                    }
                    if (_isPartial)
                    {
                        List<uint>[] _indexLists = new List<uint>[_pair.Value.Count];
                        for (int il = 0; il < _indexLists.Length; il++)
                        {
                            _indexLists[il] = new List<uint>();
                        }
                        Group.AnnotationIndexList.Add(_pair.Key, _indexLists);
                    }
                    Group.GroupMeasurements.Add(_pair.Key, new List<Measurement>());
                }
            }

            // _index is pre-incremented on each store, so it starts at -1 and the first value
            // lands in slot 0.
            int _index = -1;
            double[] _flatCoords = new double[_coordCount];
            if (CoordTupleSize == 3)
            {
                // The Z checker is instance state, so it is reset before each per-point-Z group.
                m_ZChecker.Clear();
            }
            for (uint ia = 0; ia < _elements.Count; ia++)
            {
                AnnotationBase _annotation = _elements[(int)ia] as AnnotationBase;
                // In 3D the element's pixels become slide millimetres: ToMM3D interleaves the Z
                // values into triples, ToMM converts pairs in place. In 2D the pixel array is used
                // directly.
                double[] _coords = m_Is3DMode
                    ? (CoordTupleSize == 3 ? ToMM3D(_annotation.FlatXYCoords, (_annotation as Annotation3D).ZMicrometerCoords) : ToMM(_annotation.FlatXYCoords))
                    : _annotation.FlatXYCoords;
                uint _length = (uint)_coords.Length;
                if (CoordTupleSize == 3)
                {
                    for (int ic = 0; ic < _length; ic++)
                    {
                        // Every third value (slots 2, 5, 8 and so on) is a Z; collecting stops
                        // once two distinct values are held, which is all the final check needs.
                        if (m_ZChecker.Count < 2 && (ic + 1) % 3 == 0)
                        {
                            m_ZChecker.Add(_coords[ic]);
                        }
                        // Values pass through float before being stored as double, so the buffer
                        // carries single precision.
                        _flatCoords[++_index] = (float)_coords[ic];
                    }
                }
                else
                {
                    for (int ic = 0; ic < _length; ic++)
                    {
                        _flatCoords[++_index] = (float)_coords[ic];
                    }
                }

                if (_annotation.Measurements != null)
                {
                    // Only the first measurement is checked for the own-length marker, so that
                    // marker has to sit at index 0.
                    if (_annotation.Measurements[0].IsOwnLinearMeasurement)
                    {
                        // In 2D the pixel array is turned into millimetres in place here, after
                        // its pixel values were copied into the buffer, so the caller's element
                        // array holds millimetres afterwards.
                        if (!m_Is3DMode)
                        {
                            ToMM(_coords);
                        }
                        // The length is the perimeter in micrometres: pixels (0,0) and (3,4) at 1
                        // micrometre per pixel become 0.003 and 0.004 mm, and the scaled squares 9
                        // and 16 give a root of 5.
                        _annotation.Measurements[0].SetLinearMeasurement(ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Length],
                            ContentMapping.MeasurementUnitTable[MeasurementUnits.um],
                            CoordTupleSize == 3 ? (float)CalcPolygonPerimeter3D(_coords) : (float)CalcPolygonPerimeter(_coords));
                    }
                    foreach (Measurement _measurement in _annotation.Measurements)
                    {
                        MeasurementCodes _codes = new MeasurementCodes(_measurement.ConceptName, _measurement.Unit);
                        Group.GroupMeasurements[_codes].Add(_measurement);
                        // For a partial code the 1-based element number is added once per value of
                        // this measurement; element 2 with two values adds 2 to the first two
                        // position lists.
                        if (Group.AnnotationIndexList != null && Group.AnnotationIndexList.TryGetValue(_codes, out List<uint>[] _partialIndexLists))
                        {
                            for (int iv = 0; iv < _measurement.Values.Length; iv++)
                            {
                                _partialIndexLists[iv].Add(ia + 1);
                            }
                        }
                    }
                }
            }
            // A per-point-Z group whose points all share one Z value is refused with an exception.
            if (CoordTupleSize == 3 && m_ZChecker.Count < 2)
            {
                throw new InvalidOperationException("Common Z coordinates are not used!");
            }
            // The packed buffer is handed over by reference; AddAnnotationData later shifts or
            // converts it in place before storing it.
            Group.GroupFlatCoords = _flatCoords;
        }

        /// <summary>
        /// Removes each identifier in turn; unknown identifiers are skipped without an error.
        /// </summary>
        public void RemoveAnnotations(string[] Identifiers)
        {
            foreach (string _identifier in Identifiers)
            {
                RemoveAnnotation(_identifier);
            }
        }

        /// <summary>
        /// Removes the whole leaf of the identifier, which may hold several annotations (both TMA
        /// rings, or every element of a group), then prunes containers left empty so later walks
        /// and writes see no empty groups. The remaining ordinals are not renumbered.
        /// </summary>
        public void RemoveAnnotation(string Identifier)
        {
            if (!m_AnnotationIndex.TryGetValue(Identifier, out GroupKeys _keys))
            {
                return;
            }
            m_AnnotationIndex.Remove(Identifier);
            IDictionary<SmallerGroupKey, IDictionary<int, IDictionary<Keyword, object>>> _smallerGroups = m_AnnotationGroups[_keys.LargerGroupKey];
            IDictionary<int, IDictionary<Keyword, object>> _smallestGroups = _smallerGroups[_keys.SmallerGroupKey];
            _smallestGroups.Remove(_keys.SmallestGroupKey);
            if (_smallestGroups.Count == 0)
            {
                _smallerGroups.Remove(_keys.SmallerGroupKey);
            }
            if (_smallerGroups.Count == 0)
            {
                m_AnnotationGroups.Remove(_keys.LargerGroupKey);
            }
        }

        /// <summary>
        /// Fixed at construction, or by InitReading from AnnotationCoordinateType.
        /// </summary>
        public bool GetIs3DMode()
        {
            return m_Is3DMode;
        }

        /// <summary>
        /// Waits for the loader first, since the loader is what sets this flag.
        /// </summary>
        public bool GetIsReal3DMode()
        {
            if (m_LoaderTask != null)
            {
                m_LoaderTask.Wait();
            }
            return m_IsReal3DMode;
        }

        /// <summary>
        /// Rebuilds 2D groups from the parallel lists of GetAnnotations: a true IsNewGroup entry
        /// opens a new group, and every entry, that one included, adds one annotation to the
        /// current group. Property codes are not carried over, since each group is built with null
        /// codes.
        /// </summary>
        public AnnotationGroup[] GetAnnotationGroups()
        {
            GetAnnotations(out List<bool> _isNewGroup, out List<string> _identifiers, out List<GraphicType> _graphicTypes, out List<Color> _colors, out List<string> _labels,
                out List<string> _notes, out List<double[]> _xyCoords, out List<string[]> _onOpticalPaths, out List<bool> _isAppliedtoAllZPlanes, out List<double> _fromCommonZs,
                out List<double> _toCommonZs, out List<double[]> _zCoords, out List<Measurement[]> _measurements, out List<GroupCodes> _groupCodes);
            uint _groupCount = 0;
            for (int i = 0; i < _isNewGroup.Count; i++)
            {
                if (_isNewGroup[i])
                {
                    _groupCount++;
                }
            }
            // The group count equals the number of true flags, and GetAnnotations emits exactly
            // one true flag per leaf.
            AnnotationGroup[] _groups = new AnnotationGroup[_groupCount];
            AnnotationGroup _group = null;
            int _groupIndex = -1;
            for (int i = 0; i < _isNewGroup.Count; i++)
            {
                if (_isNewGroup[i])
                {
                    _group = new AnnotationGroup(_labels[i], _notes[i], _identifiers[i], _onOpticalPaths[i], (GroupCodes)null);
                    _group.GroupLineColor = _colors[i];
                    _group.GroupNote = _notes[i];
                    _groups[++_groupIndex] = _group;
                }
                _group.AddAnnotationData(new Annotation(_graphicTypes[i], _xyCoords[i], _colors[i], null, _measurements[i]));
            }
            return _groups;
        }

        /// <summary>
        /// Rebuilds only the entries whose From Z is not double.MinValue, which are planar groups
        /// and groups applied to all planes (reported as 0 and 0); group-wide Z settings are taken
        /// from the group's first entry.
        /// </summary>
        public PlanarAnnotationGroup3D[] GetPlanarAnnotationGroups3D()
        {
            CheckIs3DMode();
            GetAnnotations(out List<bool> _isNewGroup, out List<string> _identifiers, out List<GraphicType> _graphicTypes, out List<Color> _colors, out List<string> _labels,
                out List<string> _notes, out List<double[]> _xyCoords, out List<string[]> _onOpticalPaths, out List<bool> _isAppliedtoAllZPlanes, out List<double> _fromCommonZs,
                out List<double> _toCommonZs, out List<double[]> _zCoords, out List<Measurement[]> _measurements, out List<GroupCodes> _groupCodes);
            uint _groupCount = 0;
            for (int i = 0; i < _isNewGroup.Count; i++)
            {
                if (_isNewGroup[i] && _fromCommonZs[i] != double.MinValue)
                {
                    _groupCount++;
                }
            }
            PlanarAnnotationGroup3D[] _groups = new PlanarAnnotationGroup3D[_groupCount];
            PlanarAnnotationGroup3D _group = null;
            int _groupIndex = -1;
            for (int i = 0; i < _isNewGroup.Count; i++)
            {
                if (_fromCommonZs[i] != double.MinValue)
                {
                    if (_isNewGroup[i])
                    {
                        _group = new PlanarAnnotationGroup3D(_labels[i], _notes[i], _identifiers[i], _onOpticalPaths[i], true, 0, 0, (GroupCodes)null);
                        _group.GroupLineColor = _colors[i];
                        _group.GroupNote = _notes[i];
                        _groups[++_groupIndex] = _group;
                        _group.GroupIsAppliedtoAllZPlanes = _isAppliedtoAllZPlanes[i];
                        _group.GroupFromCommonZ = _fromCommonZs[i];
                        _group.GroupToCommonZ = _toCommonZs[i];
                    }
                    _group.AddAnnotationData(new PlanarAnnotation3D(_graphicTypes[i], _xyCoords[i], _colors[i], _onOpticalPaths[i], _measurements[i], true, 0, 0));
                }
            }
            return _groups;
        }

        /// <summary>
        /// Complement of GetPlanarAnnotationGroups3D: only entries reporting double.MinValue, which
        /// GetAnnotations gives to per-point-Z data, are rebuilt, each annotation keeping its own Z
        /// array.
        /// </summary>
        public AnnotationGroup3D[] GetAnnotationGroups3D()
        {
            CheckIs3DMode();
            GetAnnotations(out List<bool> _isNewGroup, out List<string> _identifiers, out List<GraphicType> _graphicTypes, out List<Color> _colors, out List<string> _labels,
                out List<string> _notes, out List<double[]> _xyCoords, out List<string[]> _onOpticalPaths, out List<bool> _isAppliedtoAllZPlanes, out List<double> _fromCommonZs,
                out List<double> _toCommonZs, out List<double[]> _zCoords, out List<Measurement[]> _measurements, out List<GroupCodes> _groupCodes);
            uint _groupCount = 0;
            for (int i = 0; i < _isNewGroup.Count; i++)
            {
                if (_isNewGroup[i] && _fromCommonZs[i] == double.MinValue)
                {
                    _groupCount++;
                }
            }
            AnnotationGroup3D[] _groups = new AnnotationGroup3D[_groupCount];
            AnnotationGroup3D _group = null;
            int _groupIndex = -1;
            for (int i = 0; i < _isNewGroup.Count; i++)
            {
                if (_fromCommonZs[i] == double.MinValue)
                {
                    if (_isNewGroup[i])
                    {
                        _group = new AnnotationGroup3D(_labels[i], _notes[i], _identifiers[i], _onOpticalPaths[i], (GroupCodes)null);
                        _group.GroupLineColor = _colors[i];
                        _group.GroupNote = _notes[i];
                        _groups[++_groupIndex] = _group;
                    }
                    _group.AddAnnotationData(new Annotation3D(_graphicTypes[i], _xyCoords[i], _zCoords[i], _colors[i], _measurements[i], _onOpticalPaths[i]));
                }
            }
            return _groups;
        }

        /// <summary>
        /// Flattens the index into parallel lists with one entry per annotation, index-aligned
        /// across all lists and in index sort order. For each leaf it decodes the stored
        /// coordinates by graphic type and tuple size, converts them to pixels with XYToPixel, then
        /// repeats the leaf-wide colour, label, codes, Z range, optical paths and measurements once
        /// per annotation. ZCoords is null in 2D.
        /// </summary>
        public void GetAnnotations(out List<bool> IsNewGroup, out List<string> Identifiers, out List<GraphicType> GraphicTypes, out List<Color> Colors, out List<string> Labels,
            out List<string> Notes, out List<double[]> XYCoords, out List<string[]> OnOpticalPaths, out List<bool> IsAppliedtoAllZPlanesFlags, out List<double> FromCommonZCoords,
            out List<double> ToCommonZCoords, out List<double[]> ZCoords, out List<Measurement[]> Measurements, out List<GroupCodes> GroupCodes)
        {
            ZCoords = m_Is3DMode ? new List<double[]>() : null;
            IsNewGroup = new List<bool>();
            Identifiers = new List<string>();
            GraphicTypes = new List<GraphicType>();
            Colors = new List<Color>();
            Labels = new List<string>();
            Notes = new List<string>();
            XYCoords = new List<double[]>();
            OnOpticalPaths = new List<string[]>();
            IsAppliedtoAllZPlanesFlags = new List<bool>();
            FromCommonZCoords = new List<double>();
            ToCommonZCoords = new List<double>();
            Measurements = new List<Measurement[]>();
            GroupCodes = new List<GroupCodes>();

            // The loader fills m_AnnotationGroups in the background, so reading before it ends
            // would see a partial index.
            if (m_LoaderTask != null)
            {
                m_LoaderTask.Wait();
            }

            foreach (var _largerGroup in m_AnnotationGroups)
            {
                foreach (var _smallerGroup in _largerGroup.Value)
                {
                    foreach (KeyValuePair<int, IDictionary<Keyword, object>> _smallestGroup in _smallerGroup.Value)
                    {
                        // The first annotation of a leaf is flagged here; the others get false in
                        // the optical path loop further down.
                        IsNewGroup.Add(true);
                        uint _annotationCount = 1;
                        IDictionary<Keyword, object> _group = _smallestGroup.Value;
                        double[] _coords;
                        if (_group.TryGetValue(Keyword.DoublePointCoordinatesData, out object _rawCoords))
                        {
                            _coords = _rawCoords as double[];
                        }
                        else
                        {
                            float[] _floatCoords = _group[Keyword.DoublePointCoordinatesData] as float[];
                            _coords = new double[_floatCoords.Length];
                            for (int ic = 0; ic < _floatCoords.Length; ic++)
                            {
                                _coords[ic] = _floatCoords[ic];
                            }
                        }

                        GraphicType _graphicType = _largerGroup.Key.GraphicType;
                        double[] _xy = null;
                        double[] _z = null;
                        double[] _commonZs = null;
                        if (_group.TryGetValue(Keyword.CommonZCoordinateValue, out object _rawCommonZs))
                        {
                            _commonZs = _rawCommonZs as double[];
                        }
                        // The || stops before the AnnotationAppliesToAllZPlanes lookup in 2D or
                        // single-plane mode; 2D leaves do not carry that key, and the indexer
                        // would throw for a missing key.
                        bool _isAppliedtoAllZPlanes = m_IsOnlyOnePlain || !m_Is3DMode || _group[Keyword.AnnotationAppliesToAllZPlanes] as string == "YES";
                        // Stored tuples are XYZ only for per-point-Z leaves, meaning no
                        // CommonZCoordinateValue list and not applied to all planes.
                        uint _tupleSize = (uint)(_commonZs == null && !_isAppliedtoAllZPlanes ? 3 : 2);

                        //////////////////////////    POLYGONS    //////////////////////////
                        if (_graphicType == GraphicType.POLYGON || _graphicType == GraphicType.POLYLINE)
                        {
                            // LongPrimitivePointIndexList holds the 1-based number of the first
                            // point of each annotation, so its length is the annotation count.
                            uint[] _firstIndices = _group[Keyword.LongPrimitivePointIndexList] as uint[];
                            _annotationCount = (uint)_firstIndices.Length;
                            int _xyIndex = -1;
                            int _coordIndex = 0;
                            for (int ia = 1; ia <= _firstIndices.Length; ia++)
                            {
                                GraphicTypes.Add(_graphicType);
                                // An annotation ends where the next one's first point starts,
                                // turned from a point number into a value slot; the last ends at
                                // the buffer's end. With first points {1, 5}, pairs and 16 values,
                                // annotation 1 takes slots 0 to 7 and annotation 2 slots 8 to 15.
                                uint _end = (uint)(ia < _firstIndices.Length ? ((int)_firstIndices[ia] - 1) * (int)_tupleSize : _coords.Length);
                                long _span = (long)_end - _coordIndex;
                                // The output holds XY only: a polygon gets one extra pair that
                                // repeats its first point, and XYZ input loses one value per
                                // point. Four XYZ points (span 12) give 12 + 2 - 4 = 10 values,
                                // five pairs.
                                _xy = new double[_span + (_graphicType == GraphicType.POLYGON ? 2 : 0) - (_tupleSize == 3 ? _span / _tupleSize : 0)];
                                XYCoords.Add(_xy);
                                _xyIndex = -1;
                                if (_tupleSize == 3)
                                {
                                    _z = new double[_xy.Length >> 1];
                                }
                                while (_coordIndex < _end)
                                {
                                    // Arguments are evaluated left to right, so the first one
                                    // reads the X slot before the ++ in the second moves to the Y
                                    // slot.
                                    XYToPixel(_coords[_coordIndex], _coords[++_coordIndex], out double _x, out double _y);
                                    _xy[++_xyIndex] = _x;
                                    _xy[++_xyIndex] = _y;
                                    if (_tupleSize == 3)
                                    {
                                        // Stored Z values were divided by 1000 on writing;
                                        // multiplying restores the scale that AddZCoords then
                                        // converts back.
                                        _z[_xyIndex >> 1] = _coords[++_coordIndex] * 1000;
                                    }
                                    _coordIndex++;
                                }
                                if (_graphicType == GraphicType.POLYGON)
                                {
                                    // Closes the polygon by repeating its first pair, and its
                                    // first Z when there are Z values.
                                    _xy[++_xyIndex] = _xy[0];
                                    _xy[++_xyIndex] = _xy[1];
                                    if (_tupleSize == 3)
                                    {
                                        _z[_xyIndex >> 1] = _z[0];
                                    }
                                }
                                AddZCoords(ZCoords, _z);
                            }
                        }
                        //////////////////////////    ELLIPSES OR TMA SPOTS    //////////////////////////
                        else if (_graphicType == GraphicType.ELLIPSE)
                        {
                            // Four points make one ellipse: 16 pair values give (16 / 2) >> 2 = 2
                            // ellipses.
                            _annotationCount = (uint)_coords.Length / _tupleSize >> 2;
                            _graphicType = GraphicType.TMA;
                            for (uint ie = 0; ie < _annotationCount; ie += 2)
                            {
                                // Ellipse pairs can be read as TMA markers only when the dataset's
                                // Manufacturer equals the value CreateEnhancedEquipmentModule
                                // writes and the ellipse count is even; each pair must also pass
                                // the shape test below.
                                if (DataSet.Get<string>(Keyword.Manufacturer) == "CALVONOR Kft." && (_annotationCount & 1) == 0)
                                {
                                    // Each pair of ellipses spans 16 values, so pair ie (stepping
                                    // by 2) starts at slot ie * 8.
                                    int _base = (int)ie << 3;
                                    // The test holds for pair layouts whose two rings share their
                                    // major axis Y (slots 1, 3, 9, 11) and their minor axis X
                                    // (slots 4, 6, 12, 14), which is how AddTMAMarker writes
                                    // concentric circles; a single failing pair turns the whole
                                    // leaf back into plain ellipses.
                                    if (!(_coords.Length == 16 * (_annotationCount >> 1)
                                        && _coords[_base + 1] == _coords[_base + 3] && _coords[_base + 1] == _coords[_base + 9] && _coords[_base + 1] == _coords[_base + 11]
                                        && _coords[_base + 4] == _coords[_base + 6] && _coords[_base + 4] == _coords[_base + 12] && _coords[_base + 4] == _coords[_base + 14]))
                                    {
                                        _graphicType = GraphicType.ELLIPSE;
                                    }
                                }
                                else
                                {
                                    _graphicType = GraphicType.ELLIPSE;
                                }
                            }
                            // A TMA marker covers two ellipses, so the count halves.
                            if (_graphicType == GraphicType.TMA)
                            {
                                _annotationCount >>= 1;
                            }
                        }
                        //////////////////////////    POINTS    //////////////////////////
                        else if (_graphicType == GraphicType.POINT)
                        {
                            // One tuple per point, so a leaf of 6 pair values holds 3 points.
                            _annotationCount = (uint)_coords.Length / _tupleSize;
                            for (uint ip = 0; ip < _annotationCount; ip++)
                            {
                                GraphicTypes.Add(GraphicType.POINT);
                                XYToPixel(_coords[ip * _tupleSize], _coords[ip * _tupleSize + 1], out double _x, out double _y);
                                XYCoords.Add(new double[] { _x, _y });
                                if (_tupleSize == 3)
                                {
                                    // Per-point Z is rescaled and converted; 3D leaves without
                                    // per-point Z add null so ZCoords stays aligned with XYCoords.
                                    ZCoords.Add(Dcm_Zs_ToMRXS_Zs(new double[] { _coords[ip * _tupleSize + 2] * 1000 }));
                                }
                                else if (m_Is3DMode)
                                {
                                    ZCoords.Add(null);
                                }
                            }
                        }

                        if (_graphicType == GraphicType.ELLIPSE || _graphicType == GraphicType.TMA || _graphicType == GraphicType.RECTANGLE)
                        {
                            // Rectangles and ellipses take 4 points per annotation, a TMA marker 8
                            // (outer and inner ellipse).
                            uint _pointsPerAnnotation = (uint)(_graphicType == GraphicType.TMA ? 8 : 4);
                            _annotationCount = (uint)_coords.Length / _tupleSize / _pointsPerAnnotation;
                            for (uint ia = 0; ia < _annotationCount; ia++)
                            {
                                GraphicTypes.Add(_graphicType);
                                // XY length per annotation: its share of the buffer for pairs, or
                                // two thirds of it for triples; a 12-value XYZ rectangle gives 8
                                // XY values and 4 Z values.
                                _xy = new double[_tupleSize == 2 ? _coords.Length / _annotationCount : _coords.Length / _annotationCount / 3 << 1];
                                if (_tupleSize == 3)
                                {
                                    _z = new double[_xy.Length >> 1];
                                }
                                int _zIndex = -1;
                                int _sourceIndex = -1;
                                int _xyIndex = -1;
                                // Value offset of annotation ia is points per annotation times
                                // tuple size times ia, so the third XYZ rectangle starts at 4 * 3
                                // * 2 = 24.
                                uint _offset = _pointsPerAnnotation * ia * _tupleSize;
                                while (_xyIndex < _xy.Length - 1)
                                {
                                    double _mmX = _coords[++_sourceIndex + _offset];
                                    XYToPixel(_mmX, _coords[++_sourceIndex + _offset], out double _x, out double _y);
                                    _xy[++_xyIndex] = _x;
                                    _xy[++_xyIndex] = _y;
                                    if (_tupleSize == 3)
                                    {
                                        _z[++_zIndex] = _coords[++_sourceIndex + _offset] * 1000;
                                    }
                                }
                                XYCoords.Add(_xy);
                                AddZCoords(ZCoords, _z);
                            }
                        }

                        CodeSequence _category = null;
                        CodeSequence _type = null;
                        CodeSequence _modifier = null;
                        // Type and modifier are looked for only when a category exists, and the
                        // first item of each sequence is used.
                        if (_group.TryGetValue(Keyword.AnnotationPropertyCategoryCodeSequence, out object _codeItems))
                        {
                            _category = new CodeSequence((_codeItems as IList<IDictionary<Keyword, object>>)[0]);
                            if (_group.TryGetValue(Keyword.AnnotationPropertyTypeCodeSequence, out _codeItems))
                            {
                                IDictionary<Keyword, object> _typeItem = (_codeItems as IList<IDictionary<Keyword, object>>)[0];
                                _type = new CodeSequence(_typeItem);
                                if (_typeItem.TryGetValue(Keyword.AnnotationPropertyTypeModifierCodeSequence, out _codeItems))
                                {
                                    _modifier = new CodeSequence((_codeItems as IList<IDictionary<Keyword, object>>)[0]);
                                }
                            }
                        }

                        // Stored group UIDs that encode a GUID come back as GUID strings, the form
                        // the CreateAndAdd methods hand out.
                        string _identifier = TypeHelper.ConvertUIDToGuidStringIfGuid(_group[Keyword.AnnotationGroupUID] as string);
                        for (int ia = 0; ia < _annotationCount; ia++)
                        {
                            Identifiers.Add(_identifier);
                            Colors.Add(_largerGroup.Key.LineColor);
                            Labels.Add(_smallerGroup.Key.Label);
                            Notes.Add(_smallerGroup.Key.Note);
                            GroupCodes.Add(new GroupCodes(_category, _type, _modifier));
                        }

                        // Z range per annotation: planar leaves report the converted highest and
                        // lowest common Z, per-point-Z leaves double.MinValue twice, and leaves on
                        // all planes 0 and 0.
                        for (int ia = 0; ia < _annotationCount; ia++)
                        {
                            IsAppliedtoAllZPlanesFlags.Add(_isAppliedtoAllZPlanes);
                            if (!_isAppliedtoAllZPlanes)
                            {
                                if (_commonZs != null)
                                {
                                    double _min = double.MaxValue;
                                    double _max = double.MinValue;
                                    foreach (double _commonZ in _commonZs)
                                    {
                                        if (_commonZ < _min)
                                        {
                                            _min = _commonZ;
                                        }
                                        if (_commonZ > _max)
                                        {
                                            _max = _commonZ;
                                        }
                                    }
                                    // Dcm_Z_ToMrxs_Z reverses order, so the largest stored Z gives
                                    // the smaller From value; From stays at or below To, matching
                                    // the order AddAnnotationData sets with its swap.
                                    FromCommonZCoords.Add(Dcm_Z_ToMrxs_Z(_max * 1000));
                                    ToCommonZCoords.Add(Dcm_Z_ToMrxs_Z(_min * 1000));
                                }
                                else
                                {
                                    FromCommonZCoords.Add(double.MinValue);
                                    ToCommonZCoords.Add(double.MinValue);
                                }
                            }
                            else
                            {
                                FromCommonZCoords.Add(0);
                                ToCommonZCoords.Add(0);
                            }
                        }

                        // All optical paths are reported as null; otherwise the stored
                        // identifiers, a single string or an array, are mapped back to index
                        // strings.
                        bool _isOnAllOpticalPaths = _group[Keyword.AnnotationAppliesToAllOpticalPaths] as string == "YES";
                        for (uint ia = 0; ia < _annotationCount; ia++)
                        {
                            if (_isOnAllOpticalPaths)
                            {
                                OnOpticalPaths.Add(null);
                            }
                            else
                            {
                                string[] _paths = _group[Keyword.ReferencedOpticalPathIdentifier] as string[];
                                if (_paths == null)
                                {
                                    _paths = new string[] { _group[Keyword.ReferencedOpticalPathIdentifier] as string };
                                }
                                else
                                {
                                    // Cloned so mapping to index strings does not overwrite the
                                    // identifiers kept in the leaf.
                                    _paths = (string[])_paths.Clone();
                                }
                                for (int ip = 0; ip < _paths.Length; ip++)
                                {
                                    _paths[ip] = m_OpticalPaths.GetIndex(_paths[ip]).ToString();
                                }
                                OnOpticalPaths.Add(_paths);
                            }
                            // Each annotation after the first of the leaf gets a false flag, which
                            // keeps IsNewGroup aligned with the other lists.
                            if (ia > 0)
                            {
                                IsNewGroup.Add(false);
                            }
                        }

                        // Measurement values are gathered per annotation number into a table of
                        // value item by column, then turned into one Measurement array per
                        // annotation; the column counter moves on once per value item across all
                        // measurement items.
                        if (_group.TryGetValue(Keyword.MeasurementsSequence, out object _rawMeasurements))
                        {
                            IList<IDictionary<Keyword, object>> _measurementItems = _rawMeasurements as IList<IDictionary<Keyword, object>>;
                            CodeSequence[] _units = new CodeSequence[_measurementItems.Count];
                            CodeSequence[] _conceptNames = new CodeSequence[_measurementItems.Count];
                            SortedList<int, double[][]> _valuesByAnnotation = new SortedList<int, double[][]>();
                            int _measurementIndex = -1;
                            int _column = 0;
                            foreach (IDictionary<Keyword, object> _measurementItem in _measurementItems)
                            {
                                IList<IDictionary<Keyword, object>> _unitItems = _measurementItem[Keyword.MeasurementUnitsCodeSequence] as IList<IDictionary<Keyword, object>>;
                                _units[++_measurementIndex] = new CodeSequence(_unitItems[0]);
                                IList<IDictionary<Keyword, object>> _nameItems = _measurementItem[Keyword.ConceptNameCodeSequence] as IList<IDictionary<Keyword, object>>;
                                _conceptNames[_measurementIndex] = new CodeSequence(_nameItems[0]);
                                IList<IDictionary<Keyword, object>> _valueItems = _measurementItem[Keyword.MeasurementValuesSequence] as IList<IDictionary<Keyword, object>>;
                                int _valueItemCount = _valueItems.Count;
                                for (int iv = 0; iv < _valueItemCount; iv++)
                                {
                                    IDictionary<Keyword, object> _valueItem = _valueItems[iv];
                                    float[] _values = _valueItem[Keyword.FloatingPointValues] as float[];
                                    if (_valueItem.TryGetValue(Keyword.AnnotationIndexList, out object _rawIndices))
                                    {
                                        uint[] _indices = _rawIndices as uint[];
                                        // Each value has to have exactly one annotation number in
                                        // the index list, otherwise loading stops with an
                                        // exception.
                                        if (_indices.Length != _values.Length)
                                        {
                                            throw new InvalidOperationException("Erroneous annotation instance: The count of measurement values should have been equal to the count of annotation list indexes");
                                        }
                                        int _valueIndex = 0;
                                        // The index list is walked alongside the 1-based
                                        // annotation numbers, so it has to be ascending for every
                                        // value to find its annotation.
                                        for (int ia = 1; ia <= _annotationCount; ia++)
                                        {
                                            if (_valueIndex >= _indices.Length)
                                            {
                                                break;
                                            }
                                            if (ia == _indices[_valueIndex])
                                            {
                                                if (_measurementIndex == 0)
                                                {
                                                    double[][] _table = new double[_valueItemCount][];
                                                    _table[iv] = new double[_measurementItems.Count];
                                                    _valuesByAnnotation.Add(ia, _table);
                                                }
                                                _valuesByAnnotation[ia][iv][_column] = _values[_valueIndex];
                                                _valueIndex++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without an index list, value ia belongs to annotation
                                        // ia.
                                        for (int ia = 0; ia < _annotationCount; ia++)
                                        {
                                            if (_measurementIndex == 0)
                                            {
                                                double[][] _table = new double[_valueItemCount][];
                                                _table[iv] = new double[_measurementItems.Count];
                                                _valuesByAnnotation.Add(ia, _table);
                                            }
                                            _valuesByAnnotation[ia][iv][_column] = _values[ia];
                                        }
                                    }
                                    _column++;
                                }
                            }

                            // Annotation numbers missing from the table get null so that the
                            // Measurements list lines up with the other lists.
                            int _previousKey = 0;
                            foreach (KeyValuePair<int, double[][]> _entry in _valuesByAnnotation)
                            {
                                for (int ia = _previousKey + 1; ia < _entry.Key; ia++)
                                {
                                    Measurements.Add(null);
                                }
                                int _measurementCount = _entry.Value[0].Length;
                                Measurement[] _annotationMeasurements = new Measurement[_measurementCount];
                                for (int im = 0; im < _measurementCount; im++)
                                {
                                    int _valueCount = _entry.Value.Length;
                                    double[] _annotationValues = new double[_valueCount];
                                    for (int iv = 0; iv < _valueCount; iv++)
                                    {
                                        _annotationValues[iv] = _entry.Value[iv][im];
                                    }
                                    // Values are read back column by column to form each
                                    // Measurement; the trailing false marks it as not an own
                                    // linear measurement.
                                    _annotationMeasurements[im] = new Measurement(_conceptNames[im], _units[im], _annotationValues, false);
                                }
                                Measurements.Add(_annotationMeasurements);
                                _previousKey = _entry.Key;
                            }
                            for (int ia = _previousKey; ia < _annotationCount; ia++)
                            {
                                Measurements.Add(null);
                            }
                        }
                        else
                        {
                            // A leaf without measurements adds one null per annotation.
                            for (int ia = 0; ia < _annotationCount; ia++)
                            {
                                Measurements.Add(null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only 3D output carries Z arrays; the values are converted in place and that same array
        /// is added.
        /// </summary>
        private void AddZCoords(List<double[]> ZCoordsList, double[] ZCoords)
        {
            if (m_Is3DMode)
            {
                ZCoordsList.Add(Dcm_Zs_ToMRXS_Zs(ZCoords));
            }
        }

        /// <summary>
        /// Binds a loaded or template instance to the source slide: the resolution is taken from
        /// the slide metadata, and a temporary instance built around the current DataSet rewrites
        /// its patient, study, equipment and reference data. The dataset is then taken back and the
        /// earlier series and instance UIDs are added as a reference.
        /// </summary>
        public void AttachToSlide(string SeriesInstanceUID = null, int SeriesNumber = 0, ContentIdentification ContentIdentification = new ContentIdentification(), EnhancedGeneralEquipmentData EquipmentData = null)
        {
            WSIZoomImage _slideMetadata = m_Source.GetSlideMetadata(out int _zoom);
            // Spacing in millimetres times 1000, halved once per zoom step of the metadata level:
            // 0.0005 mm at zoom 1 gives 0.5 / 2 = 0.25 micrometres per pixel.
            XResolutionInMicrometer = _slideMetadata.AdjacentColPixelSpacing * 1000 / (1 << _zoom);
            YResolutionInMicrometer = _slideMetadata.AdjacentRowPixelSpacing * 1000 / (1 << _zoom);
            if (m_LoaderTask != null)
            {
                m_LoaderTask.Wait();
            }
            if (!ContentIdentification.IsInstanceUIDEmpty)
            {
                // With a given instance UID the dataset is cloned first, so the following changes
                // go to a new dataset object.
                DataSet = DataSet.Clone(true, null) as IDcmDataSet;
            }
            string _prevSeriesUID = DataSet.Get<string>(Keyword.SeriesInstanceUID);
            string _prevInstanceUID = DataSet.Get<string>(Keyword.SOPInstanceUID);
            // OriginalData is this DataSet, so the constructor writes straight into it.
            WSIAnnotations _attached = new WSIAnnotations(_slideMetadata, false, false, m_Is3DMode, m_Source.DirPath, XResolutionInMicrometer, YResolutionInMicrometer,
                SeriesInstanceUID, SeriesNumber, ContentIdentification, EquipmentData, m_Source, DataSet, false);
            DataSet = _attached.DataSet;
            // Detached from the temporary instance so that a Close on it cannot dispose the
            // dataset now held here.
            _attached.DataSet = null;
            AddEarlierIDsToInstanceReferences(DataSet, _prevSeriesUID, _prevInstanceUID);
        }

        /// <summary>
        /// Writes the current dataset with the index merged in; unlike WriteToPath it changes no
        /// UID, number or content time.
        /// </summary>
        public void WriteAttachedToPath(string Path, bool IsFinalWriting = false)
        {
            m_IsFinalWriting = IsFinalWriting;
            MergeAttrsTo(DataSet, DataSet);
            FileTarget.Write(DataSet, Path, false);
        }

        /// <summary>
        /// Writes a copy of the dataset with a new instance identity to any path. Instance number
        /// is the given one, else 1 when a new series UID is given, else the current number plus
        /// one (3 becomes 4).
        /// </summary>
        public void WriteToPath(string Path, bool IsFinalWriting = false, string SeriesInstanceUID = null, int SeriesNumber = 0, ContentIdentification ContentIdentification = new ContentIdentification())
        {
            if (m_LoaderTask != null)
            {
                m_LoaderTask.Wait();
            }
            DataSet = DataSet.Clone(true, null) as IDcmDataSet;
            DataSet.Set<string>(Keyword.SOPInstanceUID, ContentIdentification.IsInstanceUIDEmpty ? TypeHelper.GetNewDicomUID() : ContentIdentification.InstanceUID);
            CreateNewContentDateTime();
            if (!string.IsNullOrEmpty(SeriesInstanceUID))
            {
                DataSet.Set<string>(Keyword.SeriesInstanceUID, SeriesInstanceUID);
            }
            if (SeriesNumber != 0)
            {
                // The shared counter is moved past an explicit series number so numbers generated
                // later do not repeat it.
                SetCurrentSeriesNumberIfGreaterExists(SeriesNumber);
                DataSet.Set<int>(Keyword.SeriesNumber, SeriesNumber);
            }
            if (ContentIdentification.IsInstanceNumberEmpty)
            {
                if (!string.IsNullOrEmpty(SeriesInstanceUID))
                {
                    DataSet.Set<int>(Keyword.InstanceNumber, 1);
                }
                else
                {
                    DataSet.Set<int>(Keyword.InstanceNumber, DataSet.Get<int>(Keyword.InstanceNumber) + 1);
                }
            }
            else
            {
                DataSet.Set<int>(Keyword.InstanceNumber, ContentIdentification.InstanceNumber);
            }
            SetContentDescriptors(ContentIdentification);
            m_IsFinalWriting = IsFinalWriting;
            MergeAttrsTo(DataSet, DataSet);
            FileTarget.Write(DataSet, Path, false);
        }

        /// <summary>
        /// Rewrites the file the instance was loaded from or last written to, with a fresh content
        /// date and time, calling FileTarget.Write with overwrite set. When m_IsNewInsteadOverwrite
        /// is set, a new version is written once instead.
        /// </summary>
        public void OverwriteSameVersion(bool IsFinalWriting = false)
        {
            if (m_LoaderTask != null)
            {
                m_LoaderTask.Wait();
            }
            if (m_IsNewInsteadOverwrite)
            {
                WriteNewVersion(IsFinalWriting, m_GivenSeriesInstanceUID, m_GivenSeriesNumber, m_GivenContentIdentification);
                m_IsNewInsteadOverwrite = false;
                return;
            }
            m_IsFinalWriting = IsFinalWriting;
            CreateNewContentDateTime();
            MergeAttrsTo(DataSet, DataSet);
            FileTarget.Write(DataSet, m_AnnotationFilePath, true);
        }

        /// <summary>
        /// Writes the index as the next free Marks file in the source folder. It scans existing
        /// names, stamps a new identity through UpdateHeaderAttributesForNewVersion, and rescans
        /// when another writer takes the same name, giving up with an IOException after four failed
        /// attempts.
        /// </summary>
        public void WriteNewVersion(bool IsFinalWriting = false, string NewSeriesUID = null, int NewSeriesNumber = 0, ContentIdentification NewContentIdentification = new ContentIdentification())
        {
            if (m_LoaderTask != null)
            {
                m_LoaderTask.Wait();
            }
            m_IsFinalWriting = IsFinalWriting;
            if (!m_WasPersisted)
            {
                // The first write of a new object fills the SOP, series and annotation module
                // attributes.
                InitWriting();
            }
            if (m_AnnotationFilePath == null)
            {
                m_AnnotationFilePath = m_SlidePath + Path.DirectorySeparatorChar + "Marks";
            }
            string _dir = Directory.GetParent(m_AnnotationFilePath).FullName;
            // Whenever the previous file's folder differs from the source folder, the source
            // folder is used.
            if (_dir != m_Source.DirPath)
            {
                _dir = m_Source.DirPath;
            }
            int _collisions = 0;
            do
            {
                uint _nextIndex = 0;
                // Next index: a file named Marks alone counts as version 1 and asks for at least
                // 2, and MarksN asks for N + 1. With Marks and Marks3 present the new file is
                // Marks4; with no matching file it is plain Marks.
                foreach (string _file in Directory.EnumerateFiles(_dir, "Marks*"))
                {
                    // The digits must run to the end of the name, so a name like Marks3.tmp does
                    // not count.
                    Match _match = Regex.Match(Path.GetFileName(_file), "Marks(\\d*$)");
                    if (_match.Success)
                    {
                        string _number = _match.Groups[1].ToString();
                        if (_number.Length > 0)
                        {
                            uint _index = Convert.ToUInt32(_number);
                            if (_index >= _nextIndex)
                            {
                                _nextIndex = _index + 1;
                            }
                        }
                        else if (_nextIndex < 2)
                        {
                            _nextIndex = 2;
                        }
                    }
                }
                string _filePath = _dir + Path.DirectorySeparatorChar + "Marks";
                if (_nextIndex > 0)
                {
                    _filePath += _nextIndex.ToString();
                    // On a retry a new series is required when the number moved past the one tried
                    // last; on the first try when it skips beyond the number after the last
                    // written one, e.g. last 3 and now 5.
                    if (_collisions > 0)
                    {
                        UpdateHeaderAttributesForNewVersion(_nextIndex > m_PrevNewAnnotationFileIndex && m_PrevNewAnnotationFileIndex != 0, false, NewSeriesUID, NewSeriesNumber, NewContentIdentification);
                    }
                    else
                    {
                        bool _hasToCreateNewSeries = _nextIndex - 1 > m_PrevNewAnnotationFileIndex && m_PrevNewAnnotationFileIndex != 0;
                        UpdateHeaderAttributesForNewVersion(_hasToCreateNewSeries, false, NewSeriesUID, NewSeriesNumber, NewContentIdentification);
                    }
                }
                else
                {
                    // No Marks file exists yet, so the known versions are queried and the instance
                    // number is derived from them.
                    UpdateHeaderAttributesForNewVersion(false, true, NewSeriesUID, NewSeriesNumber, NewContentIdentification);
                }
                // Remembered before the write, so a retry compares against this attempt.
                m_PrevNewAnnotationFileIndex = _nextIndex;
                MergeAttrsTo(DataSet, DataSet);
                try
                {
                    FileTarget.Write(DataSet, _filePath, false);
                    m_Source.TryRegisterKnownFile(_filePath);
                    m_AnnotationFilePath = _filePath;
                    m_WasPersisted = true;
                    return;
                }
                catch (FilePathCollisionException)
                {
                    // A reported collision means the name was taken; the loop rescans the folder
                    // and picks a new number.
                    _collisions++;
                }
                catch
                {
                    // Other failures count as collisions only when the file now exists; otherwise
                    // they propagate.
                    if (File.Exists(_filePath))
                    {
                        _collisions++;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            while (_collisions <= 3);
            // Reached after the fourth failed attempt, when the collision count passes 3.
            throw new IOException("Cannot write file!");
        }

        /// <summary>
        /// Sends the dataset to a DICOM node in explicit VR little endian. Header and index are
        /// merged only when the object was never persisted; otherwise the dataset goes out as last
        /// merged.
        /// </summary>
        public void SendSameVersion(string NameOrIP, int Port, string ThisAET, string CalledAET, bool IsFinalWriting = false)
        {
            m_IsFinalWriting = IsFinalWriting;
            if (!m_WasPersisted)
            {
                InitWriting();
                MergeAttrsTo(DataSet, DataSet);
            }
            DicomNodeTarget _target = new DicomNodeTarget(NameOrIP, Port, ThisAET, CalledAET, 1, true, false, false, null);
            _target.Write(DataSet, -2, TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.ExplicitVRLittleEndian], "", 0, "");
        }

        /// <summary>
        /// Stamps a new identity, querying known versions for the instance number, and sends it;
        /// nothing is written to disk and m_WasPersisted stays as it was.
        /// </summary>
        public void SendNewVersion(string NameOrIP, int Port, string ThisAET, string CalledAET, bool IsFinalWriting = false, string NewSeriesUID = null, int NewSeriesNumber = 0,
            ContentIdentification NewContentIdentification = new ContentIdentification())
        {
            m_IsFinalWriting = IsFinalWriting;
            if (!m_WasPersisted)
            {
                InitWriting();
            }
            UpdateHeaderAttributesForNewVersion(false, true, NewSeriesUID, NewSeriesNumber, NewContentIdentification);
            MergeAttrsTo(DataSet, DataSet);
            DicomNodeTarget _target = new DicomNodeTarget(NameOrIP, Port, ThisAET, CalledAET, 1, true, false, false, null);
            DataSet.Set<string>(Keyword.SOPClassUID, c_WholeSlideAnnotationsSOPClassUID);
            _target.Write(DataSet, -2, TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.ExplicitVRLittleEndian], "", 0, "");
        }

        /// <summary>
        /// Lists earlier versions named in ReferencedSeriesSequence. Each reference of the
        /// annotation SOP class is matched by instance UID against the versions the source knows
        /// for that series; unknown ones get a placeholder with only the UID and series. Optional
        /// sorting groups by series UID and orders by ContentTime, and reversal is applied last.
        /// </summary>
        public List<ContentIdentification> GetHistory(bool IsToBeOrderedByContentTime = false, bool IsAscendingTime = true, bool isOrderToBeReversed = false, bool isToBeGroupedBySeriesUID = false)
        {
            List<ContentIdentification> _history = new List<ContentIdentification>();
            if (m_LoaderTask != null)
            {
                m_LoaderTask.Wait();
            }
            if (DataSet == null)
            {
                throw new InvalidOperationException("No data set!");
            }
            IDcmSequence _refSeriesSeq = DataSet.GetWrappedSequence(Keyword.ReferencedSeriesSequence);
            if (_refSeriesSeq == null)
            {
                return _history;
            }
            bool _areVersionsLoaded = false;
            SortedList<string, ContentIdentification[]> _versions = null;
            for (int isr = 0; isr < _refSeriesSeq.Count; isr++)
            {
                IDcmDataSet _refSeries = _refSeriesSeq[isr];
                string _seriesUID = _refSeries.Get<string>(Keyword.SeriesInstanceUID);
                IDcmSequence _refInstSeq = _refSeries.GetWrappedSequence(Keyword.ReferencedInstanceSequence);
                for (int ii = 0; ii < _refInstSeq.Count; ii++)
                {
                    IDcmDataSet _refInstance = _refInstSeq[ii];
                    if (_refInstance.Get<string>(Keyword.ReferencedSOPClassUID) != c_WholeSlideAnnotationsSOPClassUID)
                    {
                        continue;
                    }
                    if (!_areVersionsLoaded)
                    {
                        // Versions are read from the source lazily, at most once, and only when an
                        // annotation reference is present.
                        _versions = m_Source.GetAnnotationVersions(out _, out _, out _, out _, out _);
                        _areVersionsLoaded = true;
                    }
                    ContentIdentification _content;
                    if (_versions.TryGetValue(_seriesUID, out ContentIdentification[] _seriesVersions))
                    {
                        string _instanceUID = _refInstance.Get<string>(Keyword.ReferencedSOPInstanceUID);
                        IEnumerable<ContentIdentification> _matches = _seriesVersions.Where(item => item.InstanceUID == _instanceUID);
                        // An instance UID listed more than once for a series raises an exception.
                        if (_matches.Count() > 1)
                        {
                            throw new InvalidOperationException("The same instance UID found more times!");
                        }
                        if (_matches.Count() == 0)
                        {
                            _content = new ContentIdentification(_instanceUID, default(DateTime), 0, null, null, null, AnnotationCoordinateTypes.Empty);
                        }
                        else
                        {
                            _content = _matches.First();
                        }
                        _content.SeriesInstanceUID = _seriesUID;
                    }
                    else
                    {
                        _content = new ContentIdentification(_refInstance.Get<string>(Keyword.ReferencedSOPInstanceUID), default(DateTime), 0, null, null, null, AnnotationCoordinateTypes.Empty);
                        _content.SeriesInstanceUID = _seriesUID;
                    }
                    _history.Add(_content);
                }
            }
            if (isToBeGroupedBySeriesUID || IsToBeOrderedByContentTime)
            {
                // With grouping alone, entries within one series keep no defined order, since
                // List.Sort is not a stable sort.
                _history.Sort((i1, i2) =>
                {
                    if (isToBeGroupedBySeriesUID)
                    {
                        int _seriesOrder = i1.SeriesInstanceUID.CompareTo(i2.SeriesInstanceUID);
                        if (_seriesOrder != 0 || !IsToBeOrderedByContentTime)
                        {
                            return _seriesOrder;
                        }
                    }
                    if (!IsAscendingTime)
                    {
                        return i2.ContentTime.CompareTo(i1.ContentTime);
                    }
                    return i1.ContentTime.CompareTo(i2.ContentTime);
                });
            }
            if (isOrderToBeReversed)
            {
                _history.Reverse();
            }
            return _history;
        }

        /// <summary>
        /// Loads a stored annotation file as a template: no pixel-size or reference adaptation is
        /// done, and FRAME-based files are refused.
        /// </summary>
        public static WSIAnnotations LoadTemplate(string Path, double XResolutionInMicrometer, double YResolutionInMicrometer,
            DirectorySource Source, bool IsNewInsteadOverwrite = false, ContentIdentification NewContentIdentification = new ContentIdentification()
            )
        {
            return new WSIAnnotations(Path, XResolutionInMicrometer, YResolutionInMicrometer, Source, true, IsNewInsteadOverwrite, NewContentIdentification);
        }

        /// <summary>
        /// Loading constructor: the source geometry is set before InitReading starts the background
        /// parse, which relies on it.
        /// </summary>
        internal WSIAnnotations(string Path, double XResolutionInMicrometer, double YResolutionInMicrometer, DirectorySource Source, bool IsTemplateLoading = false, bool IsNewInsteadOverwrite = false,
            ContentIdentification NewContentIdentification = new ContentIdentification()
            )
        {
            m_IsNewInsteadOverwrite = IsNewInsteadOverwrite;
            if (IsNewInsteadOverwrite)
            {
                m_GivenContentIdentification = NewContentIdentification;
            }
            this.XResolutionInMicrometer = XResolutionInMicrometer;
            this.YResolutionInMicrometer = YResolutionInMicrometer;
            m_AnnotationFilePath = Path;
            m_Source = Source;
            InitFromSource();
            InitReading(IsTemplateLoading);
        }

        /// <summary>
        /// Marks the object as persisted, opens the file when a path is known (otherwise DataSet
        /// must already be set), reads the coordinate type, and starts the background parse.
        /// </summary>
        private void InitReading(bool IsTemplateLoading = false)
        {
            m_WasPersisted = true;
            if (!string.IsNullOrEmpty(m_AnnotationFilePath))
            {
                DataSet = __WrapperFactory.Instance.NewDcmDataSet(m_AnnotationFilePath, false);
            }
            m_Is3DMode = DataSet.Get<string>(Keyword.AnnotationCoordinateType) == "3D" ? true : false;
            m_LoaderTask = Task.Factory.StartNew(() => { CreateInternalRepresentation(IsTemplateLoading); });
        }

        /// <summary>
        /// Captures the Z stack; with 0 or 1 entries the slide counts as single-plane. For {2, 1,
        /// 0, -1}: four planes, even offset 2 - 1 = 1, maximum 2, minimum -1.
        /// </summary>
        private void StoreZCoords(double[] ZCoords)
        {
            lock (m_ZCoordsSyncObject)
            {
                if (ZCoords == null || ZCoords.Length <= 1)
                {
                    m_IsOnlyOnePlain = true;
                }
                else
                {
                    m_IsOnlyOnePlain = false;
                    m_DcmZCoords = ZCoords;
                    if (((ZCoords.Length >> 1) << 1) == ZCoords.Length)
                    {
                        m_EvenZOffset = ZCoords[0] - ZCoords[1];
                    }
                }
                m_MinDcmZ = ZCoords.Last();
                m_MaxDcmZ = ZCoords.First();
                m_IsZCoordsInited = true;
            }
        }

        /// <summary>
        /// Copies the source geometry XYToPixel needs and the optical path table used for path
        /// mapping in both directions.
        /// </summary>
        private void InitFromSource()
        {
            m_OpticalPaths = m_Source.GetOpticalPaths();
            m_XOffsetinSlideCoordinateSystem = m_Source.XOffsetinSlideCoordinateSystem;
            m_YOffsetinSlideCoordinateSystem = m_Source.YOffsetinSlideCoordinateSystem;
            m_ImageOrientationSlide = m_Source.ImageOrientationSlide;
        }

        /// <summary>
        /// Wraps an already opened dataset; InitReading then parses it in the background without
        /// opening a file.
        /// </summary>
        internal WSIAnnotations(IDcmDataSet DicomData, double XResolutionInMicrometer, double YResolutionInMicrometer, DirectorySource Source)
        {
            this.XResolutionInMicrometer = XResolutionInMicrometer;
            this.YResolutionInMicrometer = YResolutionInMicrometer;
            DataSet = DicomData;
            m_Source = Source;
            InitFromSource();
            InitReading();
        }

        /// <summary>
        /// Reads an XML annotation description into the index using the 2D add methods, so the
        /// instance has to be in 2D mode. It requires native-level source coordinates, takes the
        /// resolution from the destination element, then walks each annotation element: its
        /// attributes, then its p children, then one add call for its type. Returns false for an
        /// empty annotations element or when stopped.
        /// </summary>
        internal bool AddAnnotations(Byte[] UniversalAnnotationDescription)
        {
            XmlReader r = XmlReader.Create(new MemoryStream(UniversalAnnotationDescription));

            #region First the coordinate system is determined
            r.ReadToDescendant("source");
            r.MoveToAttribute("zoom_level");

            // Any zoom level other than 0 is refused, since the point values are stored as native
            // pixels.
            if (int.Parse(r.Value) != 0)
            {
                throw new InvalidOperationException("The native zoom level coordinates are needed!");
            }
            r.MoveToElement();
            r.ReadToNextSibling("destination");
            r.MoveToAttribute("micrometer_per_pixel_x");
            // Parsed with the invariant culture so a decimal point reads the same on every locale.
            XResolutionInMicrometer = double.Parse(r.Value, CultureInfo.InvariantCulture);
            r.MoveToAttribute("micrometer_per_pixel_y");
            YResolutionInMicrometer = double.Parse(r.Value, CultureInfo.InvariantCulture);
            #endregion

            // Determining whether there are annotations at all
            r.MoveToElement();
            // An empty annotations element means there is nothing to add.
            r.ReadToDescendant("annotations");
            if (r.IsEmptyElement)
            {
                return false;
            }

            r.ReadToDescendant("annotation");
            do
            {
                #region First the properties of a particular program-side annotation are collected
                r.MoveToFirstAttribute();
                string _Label = null;
                uint _LineColor = 0; // BGR
                string _Type = null;
                string _Identifier = null;
                string _Note = null;
                // optional, for circles
                int _X = 0;
                int _Y = 0;
                uint _R = 0; // for circles
                uint _ROuter = 0;

                do
                {
                    switch (r.Name)
                    {
                        case "name":
                            {
                                _Label = r.Value;
                                // Labels longer than 64 characters raise an exception that names
                                // the label.
                                if (_Label.Length > 64)
                                {
                                    throw new InvalidOperationException("The annotation label is not allowed to be longer than 64 characters by the DICOM standard!: \"" + _Label + "\"");
                                }
                                break;
                            }
                        case "color_bgr":
                            {
                                // Hex text such as FF0000 gives 0xFF0000;
                                // ColorTranslator.FromWin32 reads it as 0x00BBGGRR, so that value
                                // is pure blue.
                                _LineColor = uint.Parse(r.Value, NumberStyles.AllowHexSpecifier);
                                break;
                            }
                        case "type":
                            {
                                _Type = r.Value;
                                break;
                            }
                        case "guid":
                            {
                                _Identifier = r.Value;
                                break;
                            }
                        case "description":
                            {
                                _Note = r.Value;
                                break;
                            }
                        // THE FOLLOWING ATTRIBUTES ARE IGNORED FROM THE ANNOTATION XML
                        case "text_color_bgr":
                            {
                                // Parsed only so that malformed values raise an exception; the
                                // results are dropped.
                                uint.Parse(r.Value, NumberStyles.AllowHexSpecifier);
                                break;
                            }
                        case "direction":
                            {
                                uint.Parse(r.Value);
                                break;
                            }
                        case "x":
                            {
                                _X = int.Parse(r.Value);
                                break;
                            }
                        case "y":
                            {
                                _Y = int.Parse(r.Value);
                                break;
                            }
                        case "r":
                            {
                                _R = uint.Parse(r.Value);
                                break;
                            }
                        case "r_outer":
                            {
                                _ROuter = uint.Parse(r.Value);
                                break;
                            }
                    }
                }
                while (r.MoveToNextAttribute());

                r.MoveToElement();
                DoublePoint Point = new DoublePoint();
                LinkedList<DoublePoint> Vertices = new LinkedList<DoublePoint>();
                // Circles are fully described by attributes; every other type reads its p children
                // as vertices.
                if (_Type != "circle")
                {
                    r.ReadToDescendant("p");
                    // Extracting the points (inner nodes) one-by-one
                    do
                    {
                        // Stop is honoured between points; annotations already added stay in the
                        // index.
                        if (m_Stopped)
                        {
                            return false;
                        }

                        r.MoveToFirstAttribute();
                        do
                        {
                            switch (r.Name)
                            {
                                case "x":
                                    {
                                        Point.X = int.Parse(r.Value);
                                        break;
                                    }
                                case "y":
                                    {
                                        Point.Y = int.Parse(r.Value);
                                        break;
                                    }

                            }
                        }
                        while (r.MoveToNextAttribute());
                        // Each p node adds the current point, so an attribute missing from a node
                        // keeps the value from the previous node.
                        Vertices.AddLast(Point);
                    }
                    while (r.ReadToNextSibling("p"));
                }
                #endregion

                // Storing the extracted program-side annotation into the conceptual data structure

                //////////////////////////    POINT   //////////////////////////
                if (_Type == "flag")
                {
                    // A flag uses the last vertex read.
                    AddPointofInterest(_Identifier, Point.X, Point.Y, ColorTranslator.FromWin32((int)_LineColor), _Label, _Note);
                }
                //////////////////////////    POLYGONS    //////////////////////////
                else if (_Type == "polygon" && Vertices.Count >= 3)
                {
                    // Only polygons with at least three vertices reach here; shorter ones are
                    // dropped without a record.
                    LinkedList<DoublePoint>[] DecomposedPolygonsList = null;
                    if (Vertices.Count > 2)
                    {
                        // A positive signed area reverses the vertex order before decomposition.
                        if (CalculateArea(Vertices) > 0)
                        {
                            Vertices = new LinkedList<DoublePoint>(Vertices.Reverse());
                        }
                        DecomposedPolygonsList = ConverterToolsWrapper.DecomposeAndCorrectWindings(Vertices);
                    }

                    // Is a self-intersecting polygon
                    if (DecomposedPolygonsList != null)
                    {
                        // Its label goes to IgnoredAnnotations and no annotation is stored.
                        IgnoredAnnotations.Add(_Label);
                    }

                    // Not a self-intersecting polygon
                    else
                    {
                        // A repeated first vertex marks a closed polygon, and ToFlatCoords then
                        // leaves out that last vertex.
                        if (Vertices.First.Value == Vertices.Last.Value)
                        {
                            AddClosedPolygon(_Identifier, ToFlatCoords(Vertices, true), ColorTranslator.FromWin32((int)_LineColor), _Label, _Note);
                        }
                        else
                        {
                            AddOpenPolygon(_Identifier, ToFlatCoords(Vertices), ColorTranslator.FromWin32((int)_LineColor), _Label, _Note);
                        }
                        _Identifier = Guid.NewGuid().ToString();
                    }
                }
                ///////////////////////    LINEAR_MEASUREMENT   /////////////////////////
                else if (_Type == "measurement")
                {
                    // Only the first and last vertices form the measured line; vertices in between
                    // are ignored.
                    AddLinearMeasurement(_Identifier, Vertices.First().X, Vertices.First().Y, Vertices.Last().X, Vertices.Last().Y, ColorTranslator.FromWin32((int)_LineColor), _Label, _Note);
                }
                //////////////////////////    TMA SPOTS    //////////////////////////
                else if (_Type == "circle")
                {
                    // A circle becomes a TMA marker of two concentric rings.
                    AddTMAMarker(_Identifier, _X, _Y, _ROuter, _R, ColorTranslator.FromWin32((int)_LineColor), _Label, _Note);
                    r.MoveToNextAttribute();
                }
            }
            while (r.ReadToNextSibling("annotation"));
            return true;
        }

        /// <summary>
        /// Sums the cross product of each vertex with the next one, walking from the first node to
        /// the last, and halves the sum; the sign shows the winding. The square (0,0), (1,0),
        /// (1,1), (0,1) gives (0 + 1 + 1) / 2 = 1.
        /// </summary>
        private static double CalculateArea(LinkedList<DoublePoint> Vertices)
        {
            double _Area = 0;
            LinkedListNode<DoublePoint> _Current = Vertices.First;
            for (LinkedListNode<DoublePoint> _Next = _Current.Next ?? Vertices.First; _Next != Vertices.First; _Next = _Next.Next ?? Vertices.First)
            {
                _Area += _Current.Value.X * _Next.Value.Y - _Next.Value.X * _Current.Value.Y;
                _Current = _Next;
            }
            return _Area / 2;
        }

        /// <summary>
        /// Writes a newly built object through a target: header attributes are filled, the index is
        /// merged, and the write waits until all referenced image UIDs have arrived. On failure
        /// CleanUp disposes the dataset and deletes the file at m_AnnotationFilePath before the
        /// exception is rethrown.
        /// </summary>
        internal bool Write(ITarget Target)
        {
            InitWriting();
            if (m_Stopped)
            {
                return false;
            }
            MergeAttrsTo(DataSet, DataSet);
            lock (m_StopSync)
            {
                // Checked again under the lock, since Stop may have run while MergeAttrsTo was
                // working.
                if (m_Stopped)
                {
                    return false;
                }
                string FilePath = null;
                // The reference wait below happens while this lock is held, which is why Stop sets
                // the event before taking the same lock.
                try
                {
                    ///////////////////////      WAITING FOR REFERENCED IMAGEION UIDs     //////////////////////
                    m_AllReferencedImageUIDSComeEvent.WaitOne();

                    FilePath = Target.Write(DataSet, -4, TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.ExplicitVRLittleEndian], "", 0, "");
                    m_AnnotationFilePath = FilePath;
                    return true;
                }
                catch
                {
                    if (FilePath != null)
                    {
                        m_AnnotationFilePath = FilePath;
                    }
                    CleanUp();
                    throw;
                }
            }
        }

        /// <summary>
        /// Throws unless the count matches exactly.
        /// </summary>
        internal static void CheckParameterCount(int NumberOfParams, uint ExpectedCount = 0)
        {
            if (ExpectedCount != NumberOfParams)
            {
                throw new InvalidOperationException("Invalid number of coordinates!");
            }
        }

        /// <summary>
        /// 3D coordinates must form whole triples of at least two points (6 values); 2D ones whole
        /// pairs of at least two points (4 values).
        /// </summary>
        internal static void CheckParameterCountByDimension(int NumberOfParams, bool is3D = false)
        {
            if (is3D)
            {
                if (NumberOfParams % 3 != 0 || NumberOfParams < 6)
                {
                    throw new InvalidOperationException("Invalid number of coordinates!");
                }
            }
            else if ((NumberOfParams & 1) > 0 || NumberOfParams < 4)
            {
                throw new InvalidOperationException("Invalid number of coordinates!");
            }
        }

        /// <summary>
        /// Each CreateAndAdd method draws a new GUID string as identifier, passes it to the
        /// matching Add method and returns it, so the caller can later pass it to RemoveAnnotation.
        /// </summary>
        public string CreateAndAddPointofInterest(double X, double Y, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddPointofInterest(_ID.ToString(), X, Y, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        /// <summary>
        /// This overload puts the point on the planes chosen by the all-planes flag or a Z range;
        /// the next overload gives the point its own Z.
        /// </summary>
        public string CreateAndAddPointofInterest3D(double X, double Y, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true,
            double FromCommonZ = 0, double ToCommonZ = 0)
        {
            string _ID = Guid.NewGuid().ToString();
            AddPointofInterest3D(_ID.ToString(), X, Y, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
            return _ID;
        }

        public string CreateAndAddPointofInterest3D(double X, double Y, double Z, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null)
        {
            string _ID = Guid.NewGuid().ToString();
            AddPointofInterest3D(_ID.ToString(), X, Y, Z, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddRectangle(double TopLeftX, double TopLeftY, double TopRightX, double TopRightY,
            double BottomRightX, double BottomRightY, double BottomLeftX, double BottomLeftY,
            Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddRectangle(_ID.ToString(), TopLeftX, TopLeftY, TopRightX, TopRightY,
            BottomRightX, BottomRightY, BottomLeftX, BottomLeftY,
            LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddPlanarRectangle3D(double TopLeftX, double TopLeftY, double TopRightX, double TopRightY,
            double BottomRightX, double BottomRightY, double BottomLeftX, double BottomLeftY,
            Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddPlanarRectangle3D(_ID.ToString(), TopLeftX, TopLeftY, TopRightX, TopRightY,
            BottomRightX, BottomRightY, BottomLeftX, BottomLeftY,
            LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
            return _ID;
        }

        public string CreateAndAddRectangle3D(double TopLeftX, double TopLeftY, double TopLeftZ,
            double TopRightX, double TopRightY, double TopRightZ, double BottomRightX, double BottomRightY, double BottomRightZ,
            double BottomLeftX, double BottomLeftY, double BottomLeftZ,
            Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddRectangle3D(_ID.ToString(), TopLeftX, TopLeftY, TopLeftZ,
            TopRightX, TopRightY, TopRightZ, BottomRightX, BottomRightY, BottomRightZ,
            BottomLeftX, BottomLeftY, BottomLeftZ,
            LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddClosedPolygon(double[] FlatPixelCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddClosedPolygon(_ID.ToString(), FlatPixelCoords, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddPlanarClosedPolygon3D(double[] FlatPixelCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddPlanarClosedPolygon3D(_ID.ToString(), FlatPixelCoords, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
            return _ID;
        }

        public string CreateAndAddClosedPolygon3D(double[] FlatPixelCoords, double[] ZCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddClosedPolygon3D(_ID.ToString(), FlatPixelCoords, ZCoords, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddOpenPolygon(double[] FlatPixelCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddOpenPolygon(_ID.ToString(), FlatPixelCoords, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddPlanarOpenPolygon3D(double[] FlatPixelCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddPlanarOpenPolygon3D(_ID.ToString(), FlatPixelCoords, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
            return _ID;
        }

        public string CreateAndAddOpenPolygon3D(double[] FlatPixelCoords, double[] ZCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddOpenPolygon3D(_ID.ToString(), FlatPixelCoords, ZCoords, LineColor, Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddLinearMeasurement(double X1, double Y1, double X2, double Y2, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, GroupCodes PropertyCodes = null
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddLinearMeasurement(_ID.ToString(), X1, Y1, X2, Y2, LineColor, Label, Note, OnOpticalPaths, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddPlanarLinearMeasurement3D(double X1, double Y1, double X2, double Y2, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            string _ID = Guid.NewGuid().ToString();
            AddPlanarLinearMeasurement3D(_ID.ToString(), X1, Y1, X2, Y2, LineColor, Label, Note, OnOpticalPaths, PropertyCodes, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
            return _ID;
        }

        public string CreateAndAddLinearMeasurement3D(double X1, double Y1, double Z1, double X2, double Y2, double Z2, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, GroupCodes PropertyCodes = null)
        {
            string _ID = Guid.NewGuid().ToString();
            AddLinearMeasurement3D(_ID.ToString(), X1, Y1, Z1, X2, Y2, Z2, LineColor, Label, Note, OnOpticalPaths, PropertyCodes);
            return _ID;
        }

        /// <summary>
        /// Both rings of the marker are stored under the one identifier returned here.
        /// </summary>
        public string CreateAndAddTMAMarker(double X, double Y, double ROuter, double R, Color LineColor, string Label, string Note = null)
        {
            string _ID = Guid.NewGuid().ToString();
            AddTMAMarker(_ID.ToString(), X, Y, ROuter, R, LineColor, Label, Note);
            return _ID;
        }

        public string CreateAndAddTMAMarker3D(double X, double Y, double ROuter, double R, Color LineColor, string Label, string Note = null)
        {
            string _ID = Guid.NewGuid().ToString();
            AddTMAMarker3D(_ID.ToString(), X, Y, ROuter, R, LineColor, Label, Note);
            return _ID;
        }

        public string CreateAndAddEllipse(double MajorX1, double MajorY1, double MajorX2, double MajorY2,
                double MinorX1, double MinorY1, double MinorX2, double MinorY2, Color LineColor, string Label, string Note = null,
                string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null
                )
        {
            string _ID = Guid.NewGuid().ToString();
            AddEllipse(_ID.ToString(), MajorX1, MajorY1, MajorX2, MajorY2, MinorX1, MinorY1, MinorX2, MinorY2, LineColor,
                Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        public string CreateAndAddPlanarEllipse3D(double MajorX1, double MajorY1, double MajorX2, double MajorY2,
                double MinorX1, double MinorY1, double MinorX2, double MinorY2, Color LineColor, string Label, string Note = null,
                string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null,
                bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
                )
        {
            string _ID = Guid.NewGuid().ToString();
            AddPlanarEllipse3D(_ID.ToString(), MajorX1, MajorY1, MajorX2, MajorY2, MinorX1, MinorY1, MinorX2, MinorY2, LineColor,
                Label, Note, OnOpticalPaths, Measurements, PropertyCodes, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
            return _ID;
        }

        public string CreateAndAddEllipse3D(double MajorX1, double MajorY1, double MajorZ1, double MajorX2, double MajorY2, double MajorZ2,
                double MinorX1, double MinorY1, double MinorZ1, double MinorX2, double MinorY2, double MinorZ2, Color LineColor, string Label, string Note = null,
                string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null)
        {
            string _ID = Guid.NewGuid().ToString();
            AddEllipse3D(_ID.ToString(), MajorX1, MajorY1, MajorZ1, MajorX2, MajorY2, MajorZ2, MinorX1, MinorY1, MinorZ1, MinorX2, MinorY2, MinorZ2, LineColor,
                Label, Note, OnOpticalPaths, Measurements, PropertyCodes);
            return _ID;
        }

        /// <summary>
        /// Pixel coordinates are passed as given; AddAnnotationData shifts them to one-based values
        /// when storing.
        /// </summary>
        public void AddPointofInterest(string ID, double X, double Y, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null
            )
        {
            CheckIs2DMode();

            double[] Coords = { X, Y };
            AddAnnotationData(ID, GraphicType.POINT, Coords, LineColor, Label, Note, OnOpticalPaths, true, 0, 0, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Pixels become millimetres; the Z range or the all-planes flag decides which planes the
        /// point lies on.
        /// </summary>
        public void AddPointofInterest3D(string ID, double X, double Y, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true,
            double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            CheckIs3DMode();

            var _p = ToMM(new DoublePoint(X, Y));
            double[] Coords = { _p.X, _p.Y };
            AddAnnotationData(ID, GraphicType.POINT, Coords, LineColor, Label, Note, OnOpticalPaths, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Per-point Z: double.MinValue as FromCommonZ selects triples, except on a single-plane
        /// stack, where Z is dropped.
        /// </summary>
        public void AddPointofInterest3D(string ID, double X, double Y, double Z, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null
            )
        {
            CheckIs3DMode();

            var _p = ToMM(new DoublePoint(X, Y));
            double[] Coords = m_IsOnlyOnePlain ? new double[] { _p.X, _p.Y } : new double[] { _p.X, _p.Y, Z };
            AddAnnotationData(ID, GraphicType.POINT, Coords, LineColor, Label, Note, OnOpticalPaths, false, double.MinValue, 0, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Corners in the order top-left, top-right, bottom-right, bottom-left, the same order
        /// GetAnnotations returns them in.
        /// </summary>
        public void AddRectangle(string ID, double TopLeftX, double TopLeftY, double TopRightX, double TopRightY,
            double BottomRightX, double BottomRightY, double BottomLeftX, double BottomLeftY,
            Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            CheckIs2DMode();

            double[] Coords = { TopLeftX, TopLeftY, TopRightX, TopRightY, BottomRightX, BottomRightY, BottomLeftX, BottomLeftY };
            AddAnnotationData(ID, GraphicType.RECTANGLE, Coords, LineColor, Label, Note, OnOpticalPaths, true, 0, 0, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Each corner is converted to millimetres on its own before the coordinates are stored as
        /// pairs.
        /// </summary>
        public void AddPlanarRectangle3D(string ID, double TopLeftX, double TopLeftY, double TopRightX, double TopRightY,
            double BottomRightX, double BottomRightY, double BottomLeftX, double BottomLeftY,
            Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            CheckIs3DMode();

            var _p1 = ToMM(new DoublePoint(TopLeftX, TopLeftY));
            var _p2 = ToMM(new DoublePoint(TopRightX, TopRightY));
            var _p3 = ToMM(new DoublePoint(BottomRightX, BottomRightY));
            var _p4 = ToMM(new DoublePoint(BottomLeftX, BottomLeftY));

            double[] Coords = { _p1.X, _p1.Y, _p2.X, _p2.Y, _p3.X, _p3.Y, _p4.X, _p4.Y };
            AddAnnotationData(ID, GraphicType.RECTANGLE, Coords, LineColor, Label, Note, OnOpticalPaths, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Z values sit between the converted XY values and are converted later by
        /// AddAnnotationData.
        /// </summary>
        public void AddRectangle3D(string ID, double TopLeftX, double TopLeftY, double TopLeftZ,
            double TopRightX, double TopRightY, double TopRightZ, double BottomRightX, double BottomRightY, double BottomRightZ,
            double BottomLeftX, double BottomLeftY, double BottomLeftZ,
            Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            CheckIs3DMode();

            var _p1 = ToMM(new DoublePoint(TopLeftX, TopLeftY));
            var _p2 = ToMM(new DoublePoint(TopRightX, TopRightY));
            var _p3 = ToMM(new DoublePoint(BottomRightX, BottomRightY));
            var _p4 = ToMM(new DoublePoint(BottomLeftX, BottomLeftY));

            double[] Coords = m_IsOnlyOnePlain ? new double[] { _p1.X, _p1.Y, _p2.X, _p2.Y, _p3.X, _p3.Y, _p4.X, _p4.Y } :
                new double[] { _p1.X, _p1.Y, TopLeftZ, _p2.X, _p2.Y, TopRightZ, _p3.X, _p3.Y, BottomRightZ, _p4.X, _p4.Y, BottomLeftZ };
            AddAnnotationData(ID, GraphicType.RECTANGLE, Coords, LineColor, Label, Note, OnOpticalPaths, false, double.MinValue, 0, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Null or fewer than three points (six values) is ignored without an error.
        /// </summary>
        public void AddClosedPolygon(string ID, double[] FlatPixelCoords, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null
            )
        {
            CheckIs2DMode();
            if (FlatPixelCoords == null || FlatPixelCoords.Length < 6)
            {
                return;
            }
            AddAnnotationData(ID, GraphicType.POLYGON, FlatPixelCoords, LineColor, Label, Note, OnOpticalPaths, true, 0, 0, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// ToMM converts the caller's array in place and returns it, so the caller's coordinates
        /// are millimetres afterwards.
        /// </summary>
        public void AddPlanarClosedPolygon3D(string ID, double[] FlatPixelCoords, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            CheckIs3DMode();
            CheckParameterCountByDimension(FlatPixelCoords.Length, false);
            AddAnnotationData(ID, GraphicType.POLYGON, ToMM(FlatPixelCoords), LineColor, Label, Note, OnOpticalPaths, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// On a single-plane stack only the XY values are converted and ZCoords is not used.
        /// </summary>
        public void AddClosedPolygon3D(string ID, double[] FlatPixelCoords, double[] ZCoords, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null
            )
        {
            CheckIs3DMode();
            CheckParameterCountByDimension(FlatPixelCoords.Length, true);
            AddAnnotationData(ID, GraphicType.POLYGON, m_IsOnlyOnePlain ? ToMM(FlatPixelCoords) : ToMM3D(FlatPixelCoords, ZCoords), LineColor, Label, Note, OnOpticalPaths, false, double.MinValue, 0, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Null or fewer than two points (four values) is ignored without an error.
        /// </summary>
        public void AddOpenPolygon(string ID, double[] FlatPixelCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            CheckIs2DMode();
            if (FlatPixelCoords == null || FlatPixelCoords.Length < 4)
            {
                return;
            }
            AddAnnotationData(ID, GraphicType.POLYLINE, FlatPixelCoords, LineColor, Label, Note, OnOpticalPaths, true, 0, 0, true, Measurements, PropertyCodes);
        }

        public void AddPlanarOpenPolygon3D(string ID, double[] FlatPixelCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            CheckIs3DMode();
            CheckParameterCountByDimension(FlatPixelCoords.Length, false);
            AddAnnotationData(ID, GraphicType.POLYLINE, ToMM(FlatPixelCoords), LineColor, Label, Note, OnOpticalPaths, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ, true, Measurements, PropertyCodes);
        }

        public void AddOpenPolygon3D(string ID, double[] FlatPixelCoords, double[] ZCoords, Color LineColor, string Label, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null
            )
        {
            CheckIs3DMode();
            CheckParameterCountByDimension(FlatPixelCoords.Length, true);
            AddAnnotationData(ID, GraphicType.POLYLINE, m_IsOnlyOnePlain ? ToMM(FlatPixelCoords) : ToMM3D(FlatPixelCoords, ZCoords), LineColor, Label, Note, OnOpticalPaths, false, double.MinValue, 0, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Stores the line as a polyline with a placeholder measurement; AddAnnotationData fills in
        /// its length in micrometres.
        /// </summary>
        public void AddLinearMeasurement(string ID, double X1, double Y1, double X2, double Y2, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, GroupCodes PropertyCodes = null
            )
        {
            CheckIs2DMode();

            double[] Pair = { X1, Y1, X2, Y2 };
            CheckParameterCount(Pair.Length, 4);

            AddAnnotationData(ID, GraphicType.POLYLINE, Pair, LineColor, Label, Note, OnOpticalPaths, true, 0, 0, true, new Measurement[] { new Measurement(null, null, null, true) }, PropertyCodes);
        }

        public void AddPlanarLinearMeasurement3D(string ID, double X1, double Y1, double X2, double Y2, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, GroupCodes PropertyCodes = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
            )
        {
            CheckIs3DMode();

            var _p1 = ToMM(new DoublePoint(X1, Y1));
            var _p2 = ToMM(new DoublePoint(X2, Y2));

            double[] Pair = { _p1.X, _p1.Y, _p2.X, _p2.Y };
            AddAnnotationData(ID, GraphicType.POLYLINE, Pair, LineColor, Label, Note, OnOpticalPaths, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ, true, new Measurement[] { new Measurement(null, null, null, true) }, PropertyCodes);
        }

        public void AddLinearMeasurement3D(string ID, double X1, double Y1, double Z1, double X2, double Y2, double Z2, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, GroupCodes PropertyCodes = null
            )
        {
            CheckIs3DMode();

            var _p1 = ToMM(new DoublePoint(X1, Y1));
            var _p2 = ToMM(new DoublePoint(X2, Y2));

            double[] Pair = m_IsOnlyOnePlain ? new double[] { _p1.X, _p1.Y, _p2.X, _p2.Y } : new double[] { _p1.X, _p1.Y, Z1, _p2.X, _p2.Y, Z2 };
            AddAnnotationData(ID, GraphicType.POLYLINE, Pair, LineColor, Label, Note, OnOpticalPaths, false, double.MinValue, 0, true, new Measurement[] { new Measurement(null, null, null, true) }, PropertyCodes);
        }

        public void AddTMAMarker(string ID, double X, double Y, double ROuter, double R, Color LineColor, string Label, string Note = null)
        {
            // The outer ring opens a new leaf and the inner ring joins it (IsNewSmallestGroup
            // false), so one identifier covers both. Each ring is an axis-aligned circle, major
            // axis horizontal through X plus or minus the radius, minor axis vertical, which is
            // the layout GetAnnotations tests for.
            CheckIs2DMode();

            // Inserting the outer shell
            AddOuterOrInnerEllipse(ID, X - ROuter, Y, X + ROuter, Y, X, Y - ROuter, X, Y + ROuter, LineColor, Label, Note, null, true);

            // Inserting the inner shell
            AddOuterOrInnerEllipse(ID, X - R, Y, X + R, Y, X, Y - R, X, Y + R, LineColor, Label, Note, null, false);
        }

        public void AddTMAMarker3D(string ID, double X, double Y, double ROuter, double R, Color LineColor, string Label, string Note = null)
        {
            // The 3D marker lies on all Z planes; both rings share one leaf as in the 2D version.
            CheckIs3DMode();

            // Inserting the outer shell
            AddOuterOrInnerPlanarEllipse3D(ID, X - ROuter, Y, X + ROuter, Y, X, Y - ROuter, X, Y + ROuter, LineColor, Label, Note, null,
                true, 0, 0, true);

            // Inserting the inner shell
            AddOuterOrInnerPlanarEllipse3D(ID, X - R, Y, X + R, Y, X, Y - R, X, Y + R, LineColor, Label, Note, null,
                true, 0, 0, false);
        }

        /// <summary>
        /// The 2D mode check happens inside AddOuterOrInnerEllipse.
        /// </summary>
        public void AddEllipse(string ID, double MajorX1, double MajorY1, double MajorX2, double MajorY2,
                double MinorX1, double MinorY1, double MinorX2, double MinorY2, Color LineColor, string Label, string Note = null,
                string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null
                )
        {
            AddOuterOrInnerEllipse(ID, MajorX1, MajorY1, MajorX2, MajorY2, MinorX1, MinorY1, MinorX2, MinorY2,
                LineColor, Label, Note, OnOpticalPaths, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Axis end points in major-then-minor order; IsNewSmallestGroup false appends to the last
        /// leaf with the same type, colour, label and note.
        /// </summary>
        private void AddOuterOrInnerEllipse(string ID, double MajorX1, double MajorY1, double MajorX2, double MajorY2,
                double MinorX1, double MinorY1, double MinorX2, double MinorY2, Color LineColor, string Label, string Note = null,
                string[] OnOpticalPaths = null, bool IsNewSmallestGroup = true, Measurement[] Measurements = null,
                GroupCodes PropertyCodes = null
                )
        {
            CheckIs2DMode();

            double[] Coords = { MajorX1, MajorY1, MajorX2, MajorY2, MinorX1, MinorY1, MinorX2, MinorY2 };
            AddAnnotationData(ID, GraphicType.ELLIPSE, Coords, LineColor, Label, Note, OnOpticalPaths, true, 0, 0, IsNewSmallestGroup, Measurements, PropertyCodes);
        }

        public void AddPlanarEllipse3D(string ID, double MajorX1, double MajorY1, double MajorX2, double MajorY2,
                double MinorX1, double MinorY1, double MinorX2, double MinorY2, Color LineColor, string Label, string Note = null,
                string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null,
                bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0
                )
        {
            AddOuterOrInnerPlanarEllipse3D(ID, MajorX1, MajorY1, MajorX2, MajorY2, MinorX1, MinorY1, MinorX2, MinorY2,
                LineColor, Label, Note, OnOpticalPaths, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Planar 3D ellipse: end points become millimetres, and the planes come from the Z range
        /// or the all-planes flag.
        /// </summary>
        private void AddOuterOrInnerPlanarEllipse3D(string ID, double MajorX1, double MajorY1, double MajorX2, double MajorY2,
                double MinorX1, double MinorY1, double MinorX2, double MinorY2, Color LineColor, string Label, string Note = null,
                string[] OnOpticalPaths = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0, bool IsNewSmallestGroup = true, Measurement[] Measurements = null,
                GroupCodes PropertyCodes = null
                )
        {
            CheckIs3DMode();

            var _p1 = ToMM(new DoublePoint(MajorX1, MajorY1));
            var _p2 = ToMM(new DoublePoint(MajorX2, MajorY2));
            var _p3 = ToMM(new DoublePoint(MinorX1, MinorY1));
            var _p4 = ToMM(new DoublePoint(MinorX2, MinorY2));

            double[] Coords = { _p1.X, _p1.Y, _p2.X, _p2.Y, _p3.X, _p3.Y, _p4.X, _p4.Y };
            AddAnnotationData(ID, GraphicType.ELLIPSE, Coords, LineColor, Label, Note, OnOpticalPaths, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ, IsNewSmallestGroup, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Per-point Z version; on a single-plane stack the Z values are dropped.
        /// </summary>
        public void AddEllipse3D(string ID, double MajorX1, double MajorY1, double MajorZ1, double MajorX2, double MajorY2, double MajorZ2,
                double MinorX1, double MinorY1, double MinorZ1, double MinorX2, double MinorY2, double MinorZ2, Color LineColor, string Label, string Note = null,
                string[] OnOpticalPaths = null, Measurement[] Measurements = null, GroupCodes PropertyCodes = null)
        {
            CheckIs3DMode();

            var _p1 = ToMM(new DoublePoint(MajorX1, MajorY1));
            var _p2 = ToMM(new DoublePoint(MajorX2, MajorY2));
            var _p3 = ToMM(new DoublePoint(MinorX1, MinorY1));
            var _p4 = ToMM(new DoublePoint(MinorX2, MinorY2));

            double[] Coords = m_IsOnlyOnePlain? new double[] { _p1.X, _p1.Y, _p2.X, _p2.Y, _p3.X, _p3.Y, _p4.X, _p4.Y } :
                new double[] { _p1.X, _p1.Y, MajorZ1, _p2.X, _p2.Y, MajorZ2, _p3.X, _p3.Y, MinorZ1, _p4.X, _p4.Y, MinorZ2 };
            AddAnnotationData(ID, GraphicType.ELLIPSE, Coords, LineColor, Label, Note, OnOpticalPaths, false, double.MinValue, 0, true, Measurements, PropertyCodes);
        }

        /// <summary>
        /// Cancels a write. The event is set before the lock is taken because Write holds the lock
        /// while waiting on it; setting it first lets that wait end, and the stop flag and CleanUp
        /// then run once the write releases the lock.
        /// </summary>
        internal void Stop()
        {
            m_AllReferencedImageUIDSComeEvent.Set();
            lock (m_StopSync)
            {
                m_Stopped = true;
                CleanUp();
            }
        }

        /// <summary>
        /// Replaces the referenced image UID with the concatenation source UID once it exists.
        /// </summary>
        internal void OnConcatenationSourceUIDCreated(object sender, ConcatenationSourceUIDCreatedEventArgs e)
        {
            m_ReferencedImageSequenceItem.Remove(Keyword.ReferencedSOPInstanceUID);
            m_ReferencedImageSequenceItem.Set<string>(Keyword.ReferencedSOPInstanceUID, e.UID);
        }

        internal void OnNoMoreConcatenationInstance(object sender, EventArgs e)
        {
            // With both extended and normal Z stacks two such notifications arrive; the first only
            // clears the flag and the second releases Write.
            if (m_IsBothExtendedAndNormalZStacks)
            {
                m_IsBothExtendedAndNormalZStacks = false;
                return;
            }
            m_AllReferencedImageUIDSComeEvent.Set();
        }

        /// <summary>
        /// Each new concatenation part is added as a referenced instance of the whole-slide image
        /// class.
        /// </summary>
        internal void OnNewConcatenationInstanceCreated(object sender, NewConcatenationInstanceCreatedEventArgs e)
        {
            IDcmDataSet _d = __WrapperFactory.Instance.NewDcmDataSet();
            _d.Set<string>(Keyword.ReferencedSOPClassUID, CommonWSIMetadata.c_WSISOPClassUID);
            _d.Set<string>(Keyword.ReferencedSOPInstanceUID, e.NewSOPInstanceUID);
            m_ReferencedInstanceSequence.Add(_d, false);
        }

        /// <summary>
        /// References the first image of the native Z stack by its own class and UID.
        /// </summary>
        internal void OnNativeZStacksImageCreated(WSIZoomImage FirstReferencedImage)
        {
            IDcmDataSet _d = __WrapperFactory.Instance.NewDcmDataSet();
            _d.Set<string>(Keyword.ReferencedSOPClassUID, FirstReferencedImage.SOPClassUID);
            _d.Set<string>(Keyword.ReferencedSOPInstanceUID, FirstReferencedImage.SOPInstanceUID);
            m_ReferencedInstanceSequence.Add(_d, false);
        }

        /// <summary>
        /// Central insert used by every add path. It finds or creates the leaf for the type,
        /// colour, label and note, then either appends to the previous leaf or fills a new one with
        /// UID, Z planes, optical paths, counts, coordinates, point index list, property codes and
        /// measurements. When Group is given, coordinates and measurements come from the packed
        /// group instead of FlatCoords and Measurements.
        /// </summary>
        private void AddAnnotationData(string ID, GraphicType GraphicType, double[] FlatCoords, Color LineColor, string Label, string Note = null,
            string[] OnOpticalPaths = null, bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0, bool IsNewSmallestGroup = true, Measurement[] Measurements = null,
            GroupCodes PropertyCodes = null, AnnotationGroupBase Group = null)
        {
            // Puts From at or below To: From 3 and To -1 become -1 and 3. The per-point marker
            // double.MinValue with To 0 is already in order and stays as it is.
            if (FromCommonZ > ToCommonZ)
            {
                var swap = FromCommonZ;
                FromCommonZ = ToCommonZ;
                ToCommonZ = swap;
            }

            IDictionary<int, IDictionary<Keyword, object>> _g;
            IDictionary<Keyword, object> _g1 = null;
            LargerGroupKey _lgk = new LargerGroupKey(GraphicType, LineColor);
            bool _isNewLargerGroup = true;
            bool _isNewSmallestGroup = false;
            SmallerGroupKey _smgk = new SmallerGroupKey(Label, Note);
            int _smallestGroupKey = 0;

            // A new type-and-colour or a new label-and-note starts at ordinal 0; the new larger
            // group is registered in m_AnnotationGroups only at the end of the new-leaf branch.
            if (!m_AnnotationGroups.TryGetValue(_lgk, out IDictionary<SmallerGroupKey, IDictionary<int, IDictionary<Keyword, object>>> smallerGroups))
            {
                smallerGroups = new SortedList<SmallerGroupKey, IDictionary<int, IDictionary<Keyword, object>>>();
                _isNewSmallestGroup = true;

                _g = new SortedList<int, IDictionary<Keyword, object>>();
                _g1 = new SortedList<Keyword, object>();
                _g.Add(_smallestGroupKey, _g1);
                smallerGroups.Add(_smgk, _g);
            }
            else
            {
                _isNewLargerGroup = false;
                if (!smallerGroups.TryGetValue(_smgk, out _g))
                {
                    _isNewSmallestGroup = true;

                    _g = new SortedList<int, IDictionary<Keyword, object>>();
                    _g1 = new SortedList<Keyword, object>();
                    _g.Add(_smallestGroupKey, _g1);
                    smallerGroups.Add(_smgk, _g);
                }
                else
                {
                    // Appending reuses the highest ordinal; a new leaf takes the highest ordinal
                    // plus one, so with ordinals 0 and 1 the new leaf gets 2.
                    if (!IsNewSmallestGroup)
                    {
                        _smallestGroupKey = _g.Last().Key;
                        _isNewSmallestGroup = false;
                        _g1 = _g.Last().Value;
                    }
                    else
                    {
                        _smallestGroupKey = _g.Last().Key + 1;
                        _isNewSmallestGroup = true;
                        _g1 = new SortedList<Keyword, object>();
                        _g.Add(_smallestGroupKey, _g1);
                    }
                }
            }

            // UID and index entry are written only when the caller asks for a new leaf; the
            // identifier is stored in UID form when it is a GUID.
            if (IsNewSmallestGroup)
            {
                _g1.Add(Keyword.AnnotationGroupUID, TypeHelper.ConvertGuidToUIDIfGuid(ID));
                m_AnnotationIndex.Add(ID, new GroupKeys(_lgk, _smgk, _smallestGroupKey));
            }

            // Triples only for per-point Z on a multi-plane stack.
            uint _coordTupleSize = (uint)((FromCommonZ == double.MinValue && !m_IsOnlyOnePlain) ? 3 : 2);

            // Per-point Z of a single annotation is converted in place to the stored form by
            // MRXS_Zs_ToDcm_Zs; a packed group is converted further down.
            if (_coordTupleSize == 3 && Group == null)
            {
                MRXS_Zs_ToDcm_Zs(FlatCoords);
            }

            // Appending: the count rises, the coordinates are concatenated (shifted by one in 2D
            // so that XYToPixel can subtract it again), and for poly shapes the new annotation's
            // first point number is added.
            if (!_isNewSmallestGroup)
            {
                uint _numberOfAnnotations = (uint)_g1[Keyword.NumberOfAnnotations] + 1;
                _g1[Keyword.NumberOfAnnotations] = _numberOfAnnotations;
                double[] PreviousCoords = (double[])_g1[Keyword.DoublePointCoordinatesData];

                if (Group == null)
                {
                    double[] __FlatCoords = new double[FlatCoords.Length];

                    if (!m_Is3DMode)
                    {
                        for (int i = 0; i < FlatCoords.Length; i++)
                        {
                            __FlatCoords[i] = FlatCoords[i] + 1; // TILEDIMAGE START FROM 0X0
                        }
                    }
                    else
                    {
                        for (int i = 0; i < FlatCoords.Length; i++)
                        {
                            __FlatCoords[i] = FlatCoords[i];
                        }
                    }

                    _g1[Keyword.DoublePointCoordinatesData] = ExpandValues(PreviousCoords, __FlatCoords);
                }
                // Point count before the append: 8 pair values hold 4 points, so the appended
                // annotation starts at point 5.
                uint _currentSize = (uint)PreviousCoords.Length / _coordTupleSize;
                PreviousCoords = null;

                if (Group == null && (GraphicType == GraphicType.POLYGON || GraphicType == GraphicType.POLYLINE))
                {
                    uint[] _firstAnnotationIndices = (uint[])_g1[Keyword.LongPrimitivePointIndexList];
                    _g1[Keyword.LongPrimitivePointIndexList] = ExpandValues(_firstAnnotationIndices, new uint[] { _currentSize + 1 });
                }
            }
            if (_isNewSmallestGroup)
            {
                // The all-planes flag is written only in 3D, and single-plane stacks get YES.
                if (IsAppliedtoAllZPlanes || m_IsOnlyOnePlain)
                {
                    if (m_Is3DMode)
                    {
                        _g1.Add(Keyword.AnnotationAppliesToAllZPlanes, "YES");
                    }
                }
                else
                {
                    if (m_Is3DMode)
                    {
                        _g1.Add(Keyword.AnnotationAppliesToAllZPlanes, "NO");
                    }

                    // For a Z range, every stack plane between the converted bounds, with a
                    // tolerance of 1e-5, is listed and divided by 1000. With stack {2, 1, 0, -1},
                    // From -1 and To 0 convert to 2 and 1, so planes 1 and 2 are kept as {0.001,
                    // 0.002}.
                    if (FromCommonZ > double.MinValue)
                    {
                        List<double> _Zs = new List<double>();
                        double _dcmfromZ = MRXS_Z_ToDcm_Z(FromCommonZ);
                        double _dcmtoZ = MRXS_Z_ToDcm_Z(ToCommonZ);
                        for (int i = m_DcmZCoords.Length - 1; i >= 0; i--)
                        {
                            double z = m_DcmZCoords[i];
                            if (z >= _dcmtoZ - 1e-5 && z <= _dcmfromZ + 1e-5)
                            {
                                _Zs.Add(z / 1000);
                            }
                        }

                        _g1.Add(Keyword.CommonZCoordinateValue, _Zs.ToArray());
                    }
                }

                if (OnOpticalPaths == null)
                {
                    _g1.Add(Keyword.AnnotationAppliesToAllOpticalPaths, "YES");
                }
                else
                {
                    // Callers pass optical path indices as strings; they are replaced in the
                    // caller's array by the stored identifiers, which GetAnnotations maps back.
                    for (int i = 0; i < OnOpticalPaths.Length; i++)
                    {
                        OnOpticalPaths[i] = m_OpticalPaths.GetOpticalPathIdentifier(int.Parse(OnOpticalPaths[i]));
                    }

                    _g1.Add(Keyword.AnnotationAppliesToAllOpticalPaths, "NO");
                    _g1.Add(Keyword.ReferencedOpticalPathIdentifier, OnOpticalPaths);
                }

                _g1.Add(Keyword.NumberOfAnnotations, 1U); // number of annotations given in this group
                _g1.Add(Keyword.AnnotationGroupGenerationType, "MANUAL");
                CodeSequence _cat = null;
                CodeSequence _name = null;
                CodeSequence _mod = null;

                // Packed group: its buffer is converted in place (Z to the stored form for
                // triples, plus one in 2D) and stored by reference.
                if (Group != null)
                {
                    _cat = Group.Codes.PropertyCategoryCode;
                    _name = Group.Codes.PropertyTypeCode;
                    _mod = Group.Codes.PropertyTypeModifierCode;
                    var tempflats = Group.GroupFlatCoords;
                    if (_coordTupleSize == 3)
                    {
                        MRXS_Zs_ToDcm_Zs(tempflats);
                    }
                    if (!m_Is3DMode)
                    {
                        for (int i = 0; i < tempflats.Length; i++)
                        {
                            tempflats[i]++;
                        }
                    }
                    _g1.Add(Keyword.DoublePointCoordinatesData, tempflats);
                }
                else
                {
                    if (PropertyCodes != null)
                    {
                        _cat = PropertyCodes.PropertyCategoryCode;
                        _name = PropertyCodes.PropertyTypeCode;
                        _mod = PropertyCodes.PropertyTypeModifierCode;
                    }
                    // Single annotation: the coordinates are copied, so later changes to the
                    // caller's array do not reach the leaf.
                    var _FlatCoords = new double[FlatCoords.Length];

                    for (int i = 0; i < FlatCoords.Length; i++)
                    {
                        _FlatCoords[i] = FlatCoords[i];
                    }
                    if (!m_Is3DMode)
                    {
                        for (int i = 0; i < _FlatCoords.Length; i++)
                        {
                            _FlatCoords[i]++;
                        }
                    }
                    _g1.Add(Keyword.DoublePointCoordinatesData, _FlatCoords);
                }

                // Poly shapes store the 1-based first point of each annotation: elements of 3 and
                // 4 points give {1, 4}, a single annotation gives {1}.
                if (GraphicType == GraphicType.POLYGON || GraphicType == GraphicType.POLYLINE)
                {
                    uint[] _firstAnnotationIndices;
                    if (Group != null)
                    {
                        uint _firstIndex = 1;
                        _firstAnnotationIndices = new uint[Group.GetAnnotationExpressionElements().Count];
                        var l = Group.GetAnnotationExpressionElements();
                        for (int i = 0; i < l.Count; i++)
                        {
                            _firstAnnotationIndices[i] = _firstIndex;
                            _firstIndex += (uint)(((AnnotationBase)l[i]).FlatXYCoords.Length >> 1);
                        }
                    }
                    else
                    {
                        _firstAnnotationIndices = new uint[] { 1 };
                    }

                    _g1.Add(Keyword.LongPrimitivePointIndexList, _firstAnnotationIndices);
                }

                // Without a category the shared unknown item serves as both category and type,
                // through one shared list.
                if (_cat == null)
                {
                    List<IDictionary<Keyword, object>> _cats = new List<IDictionary<Keyword, object>>();
                    _cats.Add(s_UnknownCodeSequenceItem);
                    _g1.Add(Keyword.AnnotationPropertyCategoryCodeSequence, _cats);
                    _g1.Add(Keyword.AnnotationPropertyTypeCodeSequence, _cats);
                }
                else
                {
                    List<IDictionary<Keyword, object>> _cats = new List<IDictionary<Keyword, object>>();
                    _cats.Add(_cat.CreateDataset());
                    _g1.Add(Keyword.AnnotationPropertyCategoryCodeSequence, _cats);

                    List<IDictionary<Keyword, object>> _types = new List<IDictionary<Keyword, object>>();

                    _types.Add(_name.CreateDataset());
                    _g1.Add(Keyword.AnnotationPropertyTypeCodeSequence, _types);

                    // The modifier is nested inside the type item, not placed on the leaf itself.
                    if (_mod != null)
                    {
                        List<IDictionary<Keyword, object>> _mods = new List<IDictionary<Keyword, object>>();
                        _mods.Add(_mod.CreateDataset());
                        _types[0].Add(Keyword.AnnotationPropertyTypeModifierCodeSequence, _mods);
                    }
                }
                // Own linear measurement: the length is computed after the coordinates were
                // stored, so the in-place ToMM in 2D changes only the array passed in, not the
                // stored pixels.
                if (Measurements != null && Group == null)
                {
                    if (Measurements[0].IsOwnLinearMeasurement)
                    {
                        if (!m_Is3DMode)
                        {
                            ToMM(FlatCoords);
                        }
                        Measurements[0].SetLinearMeasurement(ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Length],
                            ContentMapping.MeasurementUnitTable[MeasurementUnits.um],
                            _coordTupleSize == 3 ? CalcPolygonPerimeter3D(FlatCoords) : CalcPolygonPerimeter(FlatCoords));
                    }
                    AddMeasurementSequence(_g1, Measurements);
                }

                // Group measurements are written once, with the leaf that opens the group.
                if (Group != null && Group.GroupMeasurements != null)
                {
                    AddMeasurementSequence(_g1, null, Group);
                }
                // The larger group is registered last, after its first leaf is complete.
                if (_isNewLargerGroup)
                {
                    m_AnnotationGroups.Add(_lgk, smallerGroups);
                }
            }
        }

        /// <summary>
        /// Current and Complementer must not be the same object!
        /// </summary>
        private static T[] ExpandValues<T>(T[] Current, T[] Complementer)
        {
            // Returns a new array with Complementer after Current: {1, 5} and {9} give {1, 5, 9}.
            // Setting Current to null only clears the local parameter.
            T[] _Expanded = new T[Current.Length + Complementer.Length];
            Current.CopyTo(_Expanded, 0);
            int _ExtStarter = Current.Length;
            Current = null;
            Complementer.CopyTo(_Expanded, _ExtStarter);
            return _Expanded;
        }

        // Hardcoded according to the facility of the scanner
        private double MRXS_Z_ToDcm_Z(double MRXS_Z_Coord)
        {
            // Maps a caller Z into the stack frame as max minus (Z plus C), with C = (max + |min|
            // - even offset) / 2. For stack {2, 1, 0, -1}, C = (2 + 1 - 1) / 2 = 1, so Z 0 maps to
            // 1 and Z 1 maps to 0; the mapping reverses order.
            return m_MaxDcmZ - (MRXS_Z_Coord + ((m_MaxDcmZ + Math.Abs(m_MinDcmZ) - m_EvenZOffset) / 2));
        }

        // Hardcoded according to the facility of the scanner
        private double Dcm_Z_ToMrxs_Z(double Dcm_Z_Coord)
        {
            // Inverse of MRXS_Z_ToDcm_Z: with the same stack, stored 1 gives 2 - 1 - 1 = 0.
            return m_MaxDcmZ - Dcm_Z_Coord - ((m_MaxDcmZ + Math.Abs(m_MinDcmZ) - m_EvenZOffset) / 2);
        }

        /// <summary>
        /// Converts every third value from slot 2 and divides it by 1000, the scale of stored Z
        /// values.
        /// </summary>
        private void MRXS_Zs_ToDcm_Zs(double[] CoordTriplets)
        {
            for (int i = 2; i < CoordTriplets.Length; i += 3)
            {
                CoordTriplets[i] = MRXS_Z_ToDcm_Z(CoordTriplets[i]) / 1000;
            }
        }

        /// <summary>
        /// Converts in place and returns the same array; null passes through unchanged.
        /// </summary>
        private double[] Dcm_Zs_ToMRXS_Zs(double[] Coords)
        {
            if (Coords != null)
            {
                for (int i = 0; i < Coords.Length; i++)
                {
                    Coords[i] = Dcm_Z_ToMrxs_Z(Coords[i]);
                }
            }
            return Coords;
        }

        /// <summary>
        /// Builds the MeasurementsSequence of a leaf. For a single annotation each measurement
        /// becomes one item whose one value item holds its first value. For a packed group each
        /// code becomes one item, and value position n becomes one value item listing the n-th
        /// value of every annotation that has one, plus an index list when the code is partial;
        /// positions stop at the first one with no values.
        /// </summary>
        private IList<IDictionary<Keyword, object>> AddMeasurementSequence(IDictionary<Keyword, object> Group, Measurement[] Measurements, AnnotationGroupBase GroupSource = null)
        {
            IList<IDictionary<Keyword, object>> _measurementSequence = new List<IDictionary<Keyword, object>>();
            Group.Add(Keyword.MeasurementsSequence, _measurementSequence);

            IList<MeasurementCodes> AllMeasurementCodes;
            if (Measurements != null)
            {
                IList<MeasurementCodes> __allMeasurementCodes = Measurements.Select(m => new MeasurementCodes(m.ConceptName, m.Unit)).ToList();
                AllMeasurementCodes = __allMeasurementCodes;
            }
            else
            {
                AllMeasurementCodes = GroupSource.GroupMeasurements.Keys;
            }

            int _measurementIndex = -1;
            foreach (var MeasurementCode in AllMeasurementCodes)
            {
                // In group mode the own-linear flag of the first measurement under the first code
                // decides for every code.
                var _measurement = Measurements == null ? new Measurement(MeasurementCode.ConceptName, MeasurementCode.Unit, null, GroupSource.GroupMeasurements.Values[0][0].IsOwnLinearMeasurement) : Measurements[++_measurementIndex];
                IDictionary<Keyword, object> _measurementItem = new SortedList<Keyword, object>();
                _measurementSequence.Add(_measurementItem);

                // Own linear measurements use the shared Length and micrometre items instead of
                // their own codes.
                List<IDictionary<Keyword, object>> _conceptNameCodeSequence = new List<IDictionary<Keyword, object>>() { _measurement.IsOwnLinearMeasurement ? s_LengthCodeSequenceItem : _measurement.ConceptName.CreateDataset() };
                _measurementItem.Add(Keyword.ConceptNameCodeSequence, _conceptNameCodeSequence);
                _conceptNameCodeSequence = new List<IDictionary<Keyword, object>>() { _measurement.IsOwnLinearMeasurement ? s_MicrometerCodeSequenceItem : _measurement.Unit.CreateDataset() };
                _measurementItem.Add(Keyword.MeasurementUnitsCodeSequence, _conceptNameCodeSequence);
                var _valueSequence = new List<IDictionary<Keyword, object>>();
                _measurementItem.Add(Keyword.MeasurementValuesSequence, _valueSequence);

                List<float> _temp = new List<float>();
                int _genIndex = 0;
                while (true)
                {
                    IDictionary<Keyword, object> _valueItem = new SortedList<Keyword, object>();
                    if (GroupSource == null)
                    {
                        // Only the first value of a single annotation's measurement is written.
                        _valueItem.Add(Keyword.FloatingPointValues, new float[] { (float)_measurement.Values[0] });
                        _valueSequence.Add(_valueItem);
                        break;
                    }
                    else
                    {
                        foreach (var measures in GroupSource.GroupMeasurements[MeasurementCode])
                        {
                            if (measures.Values.Length > _genIndex)
                            {
                                _temp.Add((float)measures.Values[_genIndex]);
                            }
                        }
                        // Three annotations with one value each give one value item {v1, v2, v3};
                        // the next pass finds no values and ends the loop.
                        if (_temp.Count == 0)
                        {
                            break;
                        }
                        _valueItem.Add(Keyword.FloatingPointValues, _temp.ToArray());
                        _temp.Clear();
                        if (GroupSource.AnnotationIndexList != null && GroupSource.AnnotationIndexList.TryGetValue(MeasurementCode, out var _genAnnIndx))
                        {
                            _valueItem.Add(Keyword.AnnotationIndexList, _genAnnIndx[_genIndex].ToArray());
                        }
                        _genIndex++;
                        _valueSequence.Add(_valueItem);
                    }
                }
            }
            return _measurementSequence;
        }

        /// <summary>
        /// Sums the segment lengths of a millimetre polyline and returns micrometres, since the
        /// squared differences are scaled by 10^6 before the root; a closing segment from last to
        /// first point is added only on request.
        /// </summary>
        private double CalcPolygonPerimeter(double[] FlatCoords, bool IsImplicitlyClosed = false)
        {
            double Distance = 0;
            for (int i = 0; i < FlatCoords.Length - 3; i += 2)
            {
                double x1 = FlatCoords[i];
                double y1 = FlatCoords[i + 1];
                double x2 = FlatCoords[i + 2];
                double y2 = FlatCoords[i + 3];
                Distance += Math.Sqrt(((x2 - x1) * (x2 - x1) * 1000000) + ((y2 - y1) * (y2 - y1) * 1000000));
            }
            if (IsImplicitlyClosed)
            {
                Distance += Math.Sqrt(((FlatCoords[0] - FlatCoords[FlatCoords.Length - 2]) * (FlatCoords[0] - FlatCoords[FlatCoords.Length - 2]) * 1000000)
                                                        + ((FlatCoords[1] - FlatCoords[FlatCoords.Length - 1]) * (FlatCoords[1] - FlatCoords[FlatCoords.Length - 1]) * 1000000));
            }
            return Distance;
        }

        /// <summary>
        /// 3D version over XYZ triples; only the X and Y differences are scaled by 10^6.
        /// </summary>
        private double CalcPolygonPerimeter3D(double[] FlatCoords, bool IsImplicitlyClosed = false)
        {
            double Distance = 0;
            for (int i = 0; i < FlatCoords.Length - 5; i += 3)
            {
                double x1 = FlatCoords[i];
                double y1 = FlatCoords[i + 1];
                double z1 = FlatCoords[i + 2];
                double x2 = FlatCoords[i + 3];
                double y2 = FlatCoords[i + 4];
                double z2 = FlatCoords[i + 5];
                Distance += Math.Sqrt(((z2 - z1) * (z2 - z1)) + ((x2 - x1) * (x2 - x1) * 1000000) + ((y2 - y1) * (y2 - y1) * 1000000));
            }
            if (IsImplicitlyClosed)
            {
                Distance += Math.Sqrt(((FlatCoords[0] - FlatCoords[FlatCoords.Length - 3]) * (FlatCoords[0] - FlatCoords[FlatCoords.Length - 3]) * 1000000)
                                                        + ((FlatCoords[1] - FlatCoords[FlatCoords.Length - 2]) * (FlatCoords[1] - FlatCoords[FlatCoords.Length - 2]) * 1000000)
                                                        + ((FlatCoords[2] - FlatCoords[FlatCoords.Length - 1]) * (FlatCoords[2] - FlatCoords[FlatCoords.Length - 1])));
            }
            return Distance;
        }

        /// <summary>
        /// Copies one leaf dictionary into a DICOM dataset. Sequences are rebuilt item by item
        /// through a recursive call, and the UID key also triggers writing graphic type, colour as
        /// CIELab, label and the optional description. Outside final writing every entry stays; in
        /// final writing each entry is removed after copying and the foreach restarts, because
        /// removing from a SortedList invalidates its enumerator.
        /// </summary>
        private void MergeAttrsTo(IDcmDataSet DicomDataset, IDcmDataSet TopLevel, LargerGroupKey LargerGroupKey, SmallerGroupKey SmallerGroupKey, IDictionary<Keyword, object> Dataset, bool CanRemove = true)
        {
            if (!m_IsFinalWriting)
            {
                // Nothing may be removed unless this is the final write, so the index survives for
                // later writes.
                CanRemove = false;
            }

            do
            {
                foreach (var Attr in Dataset)
                {
                    // Depth-first resolving of IDCMDATASET
                    if (Attr.Value is IList<IDictionary<Keyword, object>> Items)
                    {
                        // Each sequence entry becomes a fresh DICOM sequence whose items are built
                        // recursively from the stored dictionaries.
                        IDcmSequence _s = __WrapperFactory.Instance.NewDcmSequence(Attr.Key);
                        foreach (IDictionary<Keyword, object> _item in Items)
                        {
                            if (m_Stopped)
                            {
                                return;
                            }
                            IDcmDataSet _d = __WrapperFactory.Instance.NewDcmDataSet();
                            // Nested items take their character set from the top-level dataset.
                            _d.DataSetWithSpecificCharacterSet = TopLevel;
                            // The shared static items are passed with CanRemove false, so final
                            // writing does not empty them.
                            MergeAttrsTo(_d, TopLevel, LargerGroupKey, SmallerGroupKey, _item, _item != s_UnknownCodeSequenceItem && _item != s_MicrometerCodeSequenceItem);
                            _s.Add(_d, false);
                        }
                        DicomDataset.Set(Attr.Key, _s);
                        // After a removal the enumerator is no longer valid, so the loop breaks
                        // and the do-while starts a fresh pass.
                        if (CanRemove)
                        {
                            Dataset.Remove(Attr.Key);
                            break;
                        }
                        continue;
                    }
                    else
                    {
                        if (m_Stopped)
                        {
                            return;
                        }

                        if (Attr.Key == Keyword.AnnotationGroupUID)
                        {
                            DicomDataset.Set(Keyword.GraphicType, GraphicTypeToString(LargerGroupKey.GraphicType));
                            DicomDataset.Set(Keyword.RecommendedDisplayCIELabValue, Colors.ColorConverter.ColortoLab(LargerGroupKey.LineColor).ICCLab);
                            string _Label = SmallerGroupKey.Label;
                            DicomDataset.Set(Keyword.AnnotationGroupLabel, _Label);
                            if (SmallerGroupKey.Note is string _Note && !string.IsNullOrEmpty(_Note))
                            {
                                DicomDataset.Set(Keyword.AnnotationGroupDescription, _Note);
                            }

                            DicomDataset.Set(Attr.Key, Attr.Value);
                            if (CanRemove)
                            {
                                Dataset.Remove(Attr.Key);
                            }
                        }
                        else
                        {
                            DicomDataset.Set(Attr.Key, Attr.Value);
                        }

                        if (CanRemove)
                        {
                            Dataset.Remove(Attr.Key);
                            break;
                        }
                    }
                }
            }
            while (Dataset.Count > 0 && CanRemove);
        }

        /// <summary>
        /// Rebuilds AnnotationGroupSequence from the whole index, numbering groups 1, 2, 3 and so
        /// on in sort order. In final writing each level is drained with the same
        /// remove-and-restart pattern as the leaf copier, leaving m_AnnotationGroups empty.
        /// </summary>
        private void MergeAttrsTo(IDcmDataSet DicomDataset, IDcmDataSet TopLevel)
        {
            IDcmSequence _s = __WrapperFactory.Instance.NewDcmSequence(Keyword.AnnotationGroupSequence);
            // The new sequence replaces any earlier one, so repeated writes do not duplicate
            // groups.
            DicomDataset.Set(Keyword.AnnotationGroupSequence, _s);
            ushort _groupNumber = 0;

            do
            {
                foreach (var _largerGroup in m_AnnotationGroups)
                {
                    do
                    {
                        foreach (var _smallerGroup in _largerGroup.Value)
                        {
                            do
                            {
                                foreach (KeyValuePair<int, IDictionary<Keyword, object>> _Annotation in _smallerGroup.Value)
                                {
                                    IDcmDataSet _d = __WrapperFactory.Instance.NewDcmDataSet();
                                    // Group numbers run across the whole sequence, not per larger
                                    // group.
                                    _d.Set(Keyword.AnnotationGroupNumber, ++_groupNumber);
                                    _s.Add(_d, false);

                                    MergeAttrsTo(_d, TopLevel, _largerGroup.Key, _smallerGroup.Key, _Annotation.Value);
                                    if (m_Stopped)
                                    {
                                        return;
                                    }

                                    if (m_IsFinalWriting)
                                    {
                                        _smallerGroup.Value.Remove(_Annotation.Key);
                                        break;
                                    }
                                }
                            }
                            while (_smallerGroup.Value.Count > 0 && m_IsFinalWriting);
                            if (m_IsFinalWriting)
                            {
                                _largerGroup.Value.Remove(_smallerGroup.Key);
                                break;
                            }
                        }
                    }
                    while (_largerGroup.Value.Count > 0 && m_IsFinalWriting);
                    if (m_IsFinalWriting)
                    {
                        m_AnnotationGroups.Remove(_largerGroup.Key);
                        break;
                    }
                }
            }
            while (m_AnnotationGroups.Count > 0 && m_IsFinalWriting);
        }

        /// <summary>
        /// Finds the zoom level the referenced image belongs to and returns its scale factor, 2 to
        /// the power of the level, for rescaling loaded 2D coordinates to the native level; when
        /// that level is not 0 the reference is repointed to the level 0 image. For FRAME origins
        /// it also returns the frame offsets and switches the dataset to VOLUME.
        /// </summary>
        private double DeterminePixelSizerWithOffsetsAndAdaptReferences(out double OffsetX, out double OffsetY)
        {
            OffsetX = OffsetY = 0;
            double _zoomingFactor = 1;
            IDcmSequence _refImageSeq;
            string _refImageID = null;

            bool _isFrame = DataSet.Get<string>(Keyword.PixelOriginInterpretation) == "FRAME";
            int zoom = 0;

            if (DataSet.ContainsTag(GetGroup(Keyword.ReferencedImageSequence), GetElement(Keyword.ReferencedImageSequence)))
            {
                _refImageSeq = DataSet.GetWrappedSequence(Keyword.ReferencedImageSequence);
                // Exactly one referenced image is required; none or several raise an exception.
                if (_refImageSeq.Count != 1)
                {
                    throw new InvalidOperationException("Exactly 1 image reference is mandatory!");
                }
                _refImageID = _refImageSeq[0].Get<string>(Keyword.ReferencedSOPInstanceUID);
                IList<string> _IDs;

                // Levels are scanned from 0 upward while the source lists UIDs for them; each step
                // doubles the factor, so a match at level 2 gives 4.
                while ((_IDs = m_Source.GetZoomInstanceUIDs(zoom)) != null && _IDs.Count > 0)
                {
                    if (_IDs.Contains(_refImageID))
                    {
                        if (_isFrame)
                        {
                            int _frameID = _refImageSeq[0].Get<int>(Keyword.ReferencedFrameNumber);
                            WSIZoomImage.GetFrameOffsets(m_Source, m_Source.InstanceUIDFilePathPairs[_refImageID], _frameID, out OffsetX, out OffsetY);

                            // Coordinates become volume-relative once the frame offsets are added,
                            // so the frame number is dropped.
                            DataSet.Set<string>(Keyword.PixelOriginInterpretation, "VOLUME");
                            _refImageSeq[0].Remove(Keyword.ReferencedFrameNumber);
                        }

                        if (_zoomingFactor != 1)
                        {
                            // The level 0 image is referenced by its concatenation source UID when
                            // it has one, otherwise by its own UID.
                            IDcmDataSet _maxSized = m_Source.OpenZoomLevel(m_Source.IsExtendedFocus(), 0, false);
                            if (_maxSized.ContainsTag(GetGroup(Keyword.SOPInstanceUIDOfConcatenationSource), GetElement(Keyword.SOPInstanceUIDOfConcatenationSource)))
                            {
                                _refImageSeq[0].Set<string>(Keyword.ReferencedSOPInstanceUID, _maxSized.Get<string>(Keyword.SOPInstanceUIDOfConcatenationSource));
                            }
                            else
                            {
                                _refImageSeq[0].Set<string>(Keyword.ReferencedSOPInstanceUID, _maxSized.Get<string>(Keyword.SOPInstanceUID));
                            }
                        }

                        return _zoomingFactor;
                    }
                    zoom++;
                    _zoomingFactor *= 2;
                }
            }
            else
            {
                throw new InvalidOperationException("Exactly 1 image reference is mandatory!");
            }
            _zoomingFactor = 1;

            // Second pass over the levels scanned above, comparing the reference with the
            // concatenation source UID of each level, in the selected stack and, with extended
            // focus, also in the normal one.
            int _8xScale = zoom;
            for (zoom = 0; zoom < _8xScale; zoom++)
            {
                if (m_Source.OpenZoomLevel(m_Source.IsExtendedFocus(), zoom, false).Get<string>(Keyword.SOPInstanceUIDOfConcatenationSource) == _refImageID
                    || m_Source.IsExtendedFocus() && m_Source.OpenZoomLevel(false, zoom, false).Get<string>(Keyword.SOPInstanceUIDOfConcatenationSource) == _refImageID)
                {
                    if (_zoomingFactor != 1)
                    {
                        IDcmDataSet _maxSized = m_Source.OpenZoomLevel(m_Source.IsExtendedFocus(), 0, false);
                        if (_maxSized.ContainsTag(GetGroup(Keyword.SOPInstanceUIDOfConcatenationSource), GetElement(Keyword.SOPInstanceUIDOfConcatenationSource)))
                        {
                            _refImageSeq[0].Set<string>(Keyword.ReferencedSOPInstanceUID, _maxSized.Get<string>(Keyword.SOPInstanceUIDOfConcatenationSource));
                        }
                        else
                        {
                            _refImageSeq[0].Set<string>(Keyword.ReferencedSOPInstanceUID, _maxSized.Get<string>(Keyword.SOPInstanceUID));
                        }
                    }
                    return _zoomingFactor;
                }
                _zoomingFactor *= 2;
            }
            // No level matched, so the reference cannot be resolved.
            throw new InvalidOperationException("Reference image is not found in the slide!");
        }

        /// <summary>
        /// Background parse of the loaded AnnotationGroupSequence into the index. Each item is
        /// keyed like an added annotation, its attributes are moved into a leaf dictionary and
        /// removed from the item, 2D coordinates are rescaled to native pixels, and the sequence is
        /// removed from DataSet at the end. In real 3D mode with IsBrakingWhenReal3D the parse
        /// returns at the first group with coordinates.
        /// </summary>
        private void CreateInternalRepresentation(bool IsTemplateLoading = false, bool IsBrakingWhenReal3D = true)
        {
            // Keeps the shared counter above the loaded series number.
            SetCurrentSeriesNumberIfGreaterExists(DataSet.Get<int>(Keyword.SeriesNumber));

            double _px = 1;
            double _ox = 0;
            double _oy = 0;

            // Templates skip the zoom-level lookup, so their 2D coordinates are used unscaled.
            if (!IsTemplateLoading)
            {
                if (!m_Is3DMode)
                {
                    _px = DeterminePixelSizerWithOffsetsAndAdaptReferences(out _ox, out _oy);
                }
            }
            else
            {
                if (DataSet.Get<string>(Keyword.PixelOriginInterpretation) == "FRAME")
                {
                    throw new InvalidOperationException("FRAME referenced templates are not supported!");
                }
            }

            IDcmSequence _annotationGroups = DataSet.GetWrappedSequence(Keyword.AnnotationGroupSequence);
            for (int ia = 0; ia < _annotationGroups.Count; ia++)
            {
                IDcmDataSet _item = _annotationGroups[ia];

                string _graphicType = _item.Get<string>(Keyword.GraphicType);
                _item.Remove(Keyword.GraphicType);

                GraphicType GraphicType = StringToGraphicType(_graphicType);
                // An unknown graphic type stops the load with an exception.
                if (GraphicType == GraphicType.Undefined)
                {
                    throw new InvalidOperationException("Unknown annotation is present in the instance!");
                }

                Color LineColor = c_DefaultLineColor;
                if (_item.ContainsTag(GetGroup(Keyword.RecommendedDisplayCIELabValue), GetElement(Keyword.RecommendedDisplayCIELabValue)))
                {
                    ushort[] _rGB = _item.GetValues<ushort>(Keyword.RecommendedDisplayCIELabValue);
                    _item.Remove(Keyword.RecommendedDisplayCIELabValue);
                    // The stored CIELab values are turned back into RGB for the key.
                    LineColor = Colors.ColorConverter.LabAsICCValuestoRGB(_rGB).Color;
                }
                LargerGroupKey _lgk = new LargerGroupKey(GraphicType, LineColor);
                string _label = null;

                if (_item.ContainsTag(Keyword.AnnotationGroupLabel))
                {
                    _label = _item.Get<string>(Keyword.AnnotationGroupLabel);
                    _item.Remove(Keyword.AnnotationGroupLabel);
                }
                string _note = null;

                if (_item.ContainsTag(Keyword.AnnotationGroupDescription))
                {
                    _note = _item.Get<string>(Keyword.AnnotationGroupDescription);
                    _item.Remove(Keyword.AnnotationGroupDescription);
                }
                SmallerGroupKey _smgk = new SmallerGroupKey(_label, _note);
                IDictionary<Keyword, object> _Group = new SortedList<Keyword, object>();
                int _smallestGroupKey = 0;

                if (!m_AnnotationGroups.TryGetValue(_lgk, out IDictionary<SmallerGroupKey, IDictionary<int, IDictionary<Keyword, object>>> _smallerGroup))
                {
                    _smallerGroup = new SortedList<SmallerGroupKey, IDictionary<int, IDictionary<Keyword, object>>>();
                    m_AnnotationGroups.Add(_lgk, _smallerGroup);

                    var _sameSmallestGroup = new SortedList<int, IDictionary<Keyword, object>>();

                    _smallerGroup.Add(_smgk, _sameSmallestGroup);

                    _sameSmallestGroup.Add(_smallestGroupKey, _Group);
                }
                else
                {
                    if (!_smallerGroup.TryGetValue(_smgk, out var _sameSmallestGroup))
                    {
                        _sameSmallestGroup = new SortedList<int, IDictionary<Keyword, object>>();

                        _smallerGroup.Add(_smgk, _sameSmallestGroup);

                        _sameSmallestGroup.Add(_smallestGroupKey, _Group);
                    }
                    else
                    {
                        // Same type, colour, label and note as an earlier item: the new leaf takes
                        // the current count as its ordinal.
                        _smallestGroupKey = _sameSmallestGroup.Count;
                        _sameSmallestGroup.Add(_smallestGroupKey, _Group);
                    }
                }
                string _groupID = _item.Get<string>(Keyword.AnnotationGroupUID);
                _Group.Add(Keyword.AnnotationGroupUID, _groupID);
                // The index is keyed by the GUID form when the UID encodes a GUID, matching the
                // identifiers GetAnnotations reports.
                m_AnnotationIndex.Add(TypeHelper.ConvertUIDToGuidStringIfGuid(_groupID), new GroupKeys(_lgk, _smgk, _smallestGroupKey));
                _item.Remove(Keyword.AnnotationGroupUID);

                if (_item.ContainsTag(Keyword.AnnotationGroupGenerationType))
                {
                    _Group.Add(Keyword.AnnotationGroupGenerationType, _item.Get<string>(Keyword.AnnotationGroupGenerationType));
                    _item.Remove(Keyword.AnnotationGroupGenerationType);
                }

                ReadAlgorithm(_item, _Group);

                ReadCodeSequence(Keyword.AnnotationPropertyCategoryCodeSequence, _item, _Group);

                ReadPropertyTypeCode(_item, _Group);

                if (_item.ContainsTag(Keyword.NumberOfAnnotations))
                {
                    _Group.Add(Keyword.NumberOfAnnotations, _item.Get<uint>(Keyword.NumberOfAnnotations));
                    _item.Remove(Keyword.NumberOfAnnotations);
                }

                if (_item.ContainsTag(Keyword.AnnotationAppliesToAllOpticalPaths))
                {
                    _Group.Add(Keyword.AnnotationAppliesToAllOpticalPaths, _item.Get<string>(Keyword.AnnotationAppliesToAllOpticalPaths));
                    _item.Remove(Keyword.AnnotationAppliesToAllOpticalPaths);
                }

                if (_item.ContainsTag(Keyword.ReferencedOpticalPathIdentifier))
                {
                    _Group.Add(Keyword.ReferencedOpticalPathIdentifier, _item.Get<string>(Keyword.ReferencedOpticalPathIdentifier));
                    _item.Remove(Keyword.ReferencedOpticalPathIdentifier);
                }

                bool _isAppliedtoAllZPlanes = false;
                bool _hasAllZPlaneInfo = false;

                if (_item.ContainsTag(Keyword.AnnotationAppliesToAllZPlanes))
                {
                    _hasAllZPlaneInfo = true;
                    string _All = _item.Get<string>(Keyword.AnnotationAppliesToAllZPlanes);
                    _isAppliedtoAllZPlanes = _All == "YES";
                    _Group.Add(Keyword.AnnotationAppliesToAllZPlanes, _All);
                    _item.Remove(Keyword.AnnotationAppliesToAllZPlanes);
                }

                bool _isPlanarAnnotation = false;
                if (_item.ContainsTag(Keyword.CommonZCoordinateValue))
                {
                    _isPlanarAnnotation = true;
                    // A CommonZCoordinateValue list marks the group as planar.
                    _Group.Add(Keyword.CommonZCoordinateValue, _item.GetValues<double>(Keyword.CommonZCoordinateValue));
                    _item.Remove(Keyword.CommonZCoordinateValue);
                }

                double[] rawCoords = null;
                if (_item.ContainsTag(Keyword.DoublePointCoordinatesData))
                {
                    rawCoords = _item.GetValues<double>(Keyword.DoublePointCoordinatesData);
                    _item.Remove(Keyword.DoublePointCoordinatesData);
                }
                else if (_item.ContainsTag(Keyword.PointCoordinatesData))
                {
                    // Single-precision point data is widened to double, so leaves hold double
                    // arrays either way.
                    float[] rawCoordsF = _item.GetValues<float>(Keyword.PointCoordinatesData);
                    _item.Remove(Keyword.PointCoordinatesData);
                    rawCoords = new double[rawCoordsF.Length];
                    for (int i = 0; i < rawCoordsF.Length; i++)
                    {
                        rawCoords[i] = rawCoordsF[i];
                    }
                }

                if (rawCoords != null)
                {
                    // The Z stack is fetched once, at the first group with coordinates, and the
                    // real-3D decision is taken from that group.
                    if (!m_IsZCoordsInited)
                    {
                        int _DZ;
                        StoreZCoords(m_Source.GetSlideMetadata(out _DZ).GetZStackCoords());
                        m_IsReal3DMode = m_Is3DMode && (!_isPlanarAnnotation || (!_isAppliedtoAllZPlanes && !m_IsOnlyOnePlain));
                        if (m_IsReal3DMode && IsBrakingWhenReal3D)
                        {
                            return;
                        }
                    }

                    if (!m_Is3DMode)
                    {
                        // Coordinates are one-based, so they are scaled around 1: value 11 at
                        // factor 4 becomes (11 - 1) * 4 + 1 = 41; frame offsets are added first, X
                        // and Y alternating.
                        if (_px > 1)
                        {
                            if (_ox != 0 || _oy != 0)
                            {
                                for (int i = 0; i < rawCoords.Length; i++)
                                {
                                    rawCoords[i] = (((rawCoords[i] + _ox) - 1) * _px) + 1;
                                    i++;
                                    rawCoords[i] = (((rawCoords[i] + _oy) - 1) * _px) + 1;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < rawCoords.Length; i++)
                                {
                                    rawCoords[i] = ((rawCoords[i] - 1) * _px) + 1;
                                }
                            }
                        }
                        else if (_ox != 0 || _oy != 0)
                        {
                            // Unscaled but frame-based: the offsets are simply added, X and Y
                            // alternating.
                            for (int i = 0; i < rawCoords.Length; i++)
                            {
                                rawCoords[i] = rawCoords[i] + _ox;
                                i++;
                                rawCoords[i] = rawCoords[i] + _oy;
                            }
                        }
                    }
                    else if (m_IsOnlyOnePlain && !_isPlanarAnnotation && !_isAppliedtoAllZPlanes)
                    {
                        // A single-plane slide cannot hold per-point Z, so the group is marked as
                        // on all planes and each triple is cut to a pair: {x1, y1, z1, x2, y2, z2}
                        // becomes {x1, y1, x2, y2}.
                        if (!_hasAllZPlaneInfo)
                        {
                            _Group.Add(Keyword.AnnotationAppliesToAllZPlanes, "YES");
                        }
                        else if (!_isAppliedtoAllZPlanes)
                        {
                            _Group[Keyword.AnnotationAppliesToAllZPlanes] = "YES";
                        }
                        var COORDS = new double[(rawCoords.Length / 3) << 1];
                        int COORDS_GENERIC = -1;

                        // Each pass reads two values through the increments in the body, and the
                        // header increment then skips the Z value.
                        for (int generic = -1; generic < rawCoords.Length - 1; generic++)
                        {
                            COORDS[COORDS_GENERIC = COORDS_GENERIC + 1] = rawCoords[generic = generic + 1];
                            COORDS[COORDS_GENERIC = COORDS_GENERIC + 1] = rawCoords[generic = generic + 1];
                        }
                        rawCoords = COORDS;
                    }

                    _Group.Add(Keyword.DoublePointCoordinatesData, rawCoords);
                }

                if (_item.ContainsTag(GetGroup(Keyword.LongPrimitivePointIndexList), GetElement(Keyword.LongPrimitivePointIndexList)))
                {
                    _Group.Add(Keyword.LongPrimitivePointIndexList, _item.GetValues<uint>(Keyword.LongPrimitivePointIndexList));
                    _item.Remove(Keyword.LongPrimitivePointIndexList);
                }

                ReadMeasurements(_item, _Group);
            }
            // The parsed groups now live only in the index; writing rebuilds the sequence from it.
            DataSet.Remove(Keyword.AnnotationGroupSequence);
        }

        /// <summary>
        /// Splits a 32-bit tag into its halves: 0x12345678 gives group 0x1234 and element 0x5678.
        /// </summary>
        private static int GetGroup(Keyword Tag)
        {
            return (int)(((uint)Tag & 0xFFFF0000u) >> 16);
        }

        private static int GetElement(Keyword Tag)
        {
            return (int)Tag & 0x0000FFFF;
        }

        /// <summary>
        /// Pixels times micrometres per pixel, divided by 1000: 2000 px at 0.25 micrometres per
        /// pixel is 0.5 mm.
        /// </summary>
        private DoublePoint ToMM(DoublePoint CoordInPixel)
        {
            return new DoublePoint((CoordInPixel.X * XResolutionInMicrometer) / 1000, (CoordInPixel.Y * YResolutionInMicrometer) / 1000);
        }

        /// <summary>
        /// Converts every X, Y pair of the caller's array in place to millimetres and returns that
        /// same array; its length does not change.
        /// </summary>
        private double[] ToMM(double[] Cords)
        {
            uint Length = (uint)Cords.Length;

            if (Length > 2)
            {
                if (Cords[0] == Cords[Length - 2] && Cords[1] == Cords[Length - 1])
                {
                    Length -= 2;
                }
                Length -= GetZeroLengthLinesCount(Cords) << 1;
            }
            double _tx, _ty;
            double _lastTx, _lastTy;
            _lastTx = _tx = Cords[0] = (Cords[0] * XResolutionInMicrometer) / 1000;
            _lastTy = _ty = Cords[1] = (Cords[1] * YResolutionInMicrometer) / 1000;
            // Note: zero length lines are kept and transformed from native to um as well
            for (int i = 2; i < Cords.Length - 1; i++)
            {
                _tx = (Cords[i] * XResolutionInMicrometer) / 1000;
                _ty = (Cords[i + 1] * YResolutionInMicrometer) / 1000;
                Cords[i] = _tx;
                Cords[++i] = _ty;
            }

            return Cords;
        }

        /// <summary>
        /// Builds a new XYZ array in millimetres from pixel pairs and a parallel Z array, leaving
        /// out a closing point that repeats the first and consecutive duplicate points; Z values
        /// are copied unchanged. XY {0,0, 4,0, 4,0} with Z {1,1,1} loses one duplicate and gives
        /// two triples.
        /// </summary>
        private double[] ToMM3D(double[] CordsInPixel, double[] ZCoords)
        {
            // One Z value per XY pair is required.
            if (CordsInPixel.Length != ZCoords.Length << 1)
            {
                throw new ArgumentException("The number of X or Y coords has to be twice the same as the number of Z coords!");
            }

            uint Length = (uint)CordsInPixel.Length;

            if (Length > 2)
            {
                if (CordsInPixel[0] == CordsInPixel[Length - 2] && CordsInPixel[1] == CordsInPixel[Length - 1] && ZCoords[0] == ZCoords[ZCoords.Length - 1])
                {
                    Length -= 2;
                }
                Length -= GetZeroLengthLinesCount3D(CordsInPixel, ZCoords) << 1;
            }
            double[] AllOnmmCoords = new double[Length + (Length >> 1)];

            double _tx, _ty, _tz;
            _tx = AllOnmmCoords[0] = (CordsInPixel[0] * XResolutionInMicrometer) / 1000;
            _ty = AllOnmmCoords[1] = (CordsInPixel[1] * YResolutionInMicrometer) / 1000;
            _tz = AllOnmmCoords[2] = ZCoords[0];

            int HelperIndex = 2;
            // Stops once the output is full, so points beyond the computed length are not written.
            for (int i = 2; i < CordsInPixel.Length && HelperIndex < AllOnmmCoords.Length - 1; i += 2)
            {
                var _ntx = (CordsInPixel[i] * XResolutionInMicrometer) / 1000;
                var _nty = (CordsInPixel[i + 1] * YResolutionInMicrometer) / 1000;
                var _ntz = ZCoords[i >> 1];
                if (_tx != _ntx || _ty != _nty || _tz != _ntz)
                {
                    _tx = _ntx;
                    _ty = _nty;
                    _tz = _ntz;
                    AllOnmmCoords[++HelperIndex] = _ntx;
                    AllOnmmCoords[++HelperIndex] = _nty;
                    AllOnmmCoords[++HelperIndex] = _ntz;
                }
            }

            return AllOnmmCoords;
        }

        /// <summary>
        /// Inverts x' = M11 x + M12 y + Ox and y' = M21 x + M22 y + Oy by subtracting the offset
        /// and applying the inverse 2x2 matrix. With the identity matrix and offset (10, 20), (12,
        /// 25) maps back to (2, 5).
        /// </summary>
        private static void ReverseTransform(double XPrime, double YPrime, double M11, double M12, double M21, double M22, double Ox, double Oy, out double X, out double Y)
        {
            // Compute the determinant of the transformation matrix
            double determinant = M11 * M22 - M12 * M21;
            // A determinant this close to zero has no usable inverse, so the conversion is
            // refused.
            if (Math.Abs(determinant) < 1e-10)
            {
                throw new InvalidOperationException("Inverse coordinate transformation cannot be executed on data given!");
            }

            // Compute the adjugate of the transformation matrix
            double Ma = M22 / determinant;
            double Mb = -M12 / determinant;
            double Mc = -M21 / determinant;
            double Md = M11 / determinant;

            // Translate the transformed coordinates by the inverse of the translation vector
            double translatedX = XPrime - Ox;
            double translatedY = YPrime - Oy;

            // Apply the inverse transformation to the translated coordinates
            X = Ma * translatedX + Mb * translatedY;
            Y = Mc * translatedX + Md * translatedY;
        }

        /// <summary>
        /// In 3D, slide millimetres go back through the orientation inverse and then to pixels: 0.5
        /// mm at 0.25 micrometres per pixel is 2000; the result is rounded half away from zero and
        /// cut to an integer. In 2D the stored one-based pixels lose their offset of one.
        /// </summary>
        private void XYToPixel(double XCoordInMM, double YCoordInMM, out double XCoordInPixel, out double YCoordInPixel)
        {
            if (m_Is3DMode)
            {
                ReverseTransform(XCoordInMM, YCoordInMM, m_ImageOrientationSlide[0], m_ImageOrientationSlide[1], m_ImageOrientationSlide[3], m_ImageOrientationSlide[4],
                    m_XOffsetinSlideCoordinateSystem, m_YOffsetinSlideCoordinateSystem, out double _xpix, out double _ypix);
                XCoordInPixel = (int)Math.Round(_xpix * 1000 / XResolutionInMicrometer, MidpointRounding.AwayFromZero);
                YCoordInPixel = (int)Math.Round(_ypix * 1000 / YResolutionInMicrometer, MidpointRounding.AwayFromZero);
            }
            else
            {
                XCoordInPixel = XCoordInMM - 1;
                YCoordInPixel = YCoordInMM - 1;
            }
        }

        /// <summary>
        /// Flattens a vertex list into X, Y pairs, leaving out consecutive duplicates and, for an
        /// explicitly closed list, the repeated closing vertex: A, B, C, A closed gives A, B, C.
        /// Returns null when no point remains. Each pass removes the head node of the list, so the
        /// caller's list is shortened.
        /// </summary>
        private static double[] ToFlatCoords(LinkedList<DoublePoint> Vertices, bool IsExplicitlyClosed = false)
        {
            // An empty list would give a length of 0; it is set to 1 so the result is null rather
            // than an empty array.
            uint Length = (uint)(IsExplicitlyClosed ? (Vertices.Count - 1) * 2 : Vertices.Count * 2);
            if (Length == 0)
            {
                Length = 1;
            }

            uint ZeroLengthLinesCount = GetZeroLengthLinesCount(Vertices);
            Length -= ZeroLengthLinesCount << 1;
            if (Length >= 2)
            {
                double[] Pairs = new double[Length];
                int index = -1;

                var pEnum = Vertices.First;
                double lastx = pEnum.Value.X;
                double lasty = pEnum.Value.Y;
                Pairs[++index] = lastx;
                Pairs[++index] = lasty;

                for (pEnum = pEnum.Next; pEnum != null; pEnum = pEnum.Next)
                {
                    var x = pEnum.Value.X;
                    var y = pEnum.Value.Y;
                    // Omitting duplicates
                    if (lastx != x || lasty != y)
                    {
                        lastx = x;
                        lasty = y;
                        Pairs[++index] = x;
                        Pairs[++index] = y;
                        // Stops once the buffer is full, which is how the closing vertex is left
                        // out.
                        if (index == Length - 1)
                        {
                            break;
                        }
                    }
                    Vertices.RemoveFirst();
                }

                return Pairs;
            }
            return null;
        }

        /// <summary>
        /// Counts neighbours with equal X and Y; lists of one or two vertices report 0.
        /// </summary>
        private static uint GetZeroLengthLinesCount(LinkedList<DoublePoint> Vertices)
        {
            uint _ZeroLengthLinesCount = 0;
            if (Vertices.Count == 1 || Vertices.Count == 2)
            {
                return _ZeroLengthLinesCount;
            }
            for (var p = Vertices.First.Next; p != null; p = p.Next)
            {
                var x1 = p.Previous.Value.X;
                var x2 = p.Value.X;
                var y1 = p.Previous.Value.Y;
                var y2 = p.Value.Y;
                if (x2 == x1 && y2 == y1)
                {
                    _ZeroLengthLinesCount++;
                }
            }
            return _ZeroLengthLinesCount;
        }

        /// <summary>
        /// Same count over a flat pair array; arrays of one or two points report 0.
        /// </summary>
        private static uint GetZeroLengthLinesCount(double[] FlatPixelCoords)
        {
            uint _ZeroLengthLinesCount = 0;
            if (FlatPixelCoords.Length == 2 || FlatPixelCoords.Length == 4)
            {
                return _ZeroLengthLinesCount;
            }
            for (int i = 2; i < FlatPixelCoords.Length; i += 2)
            {
                var x1 = FlatPixelCoords[i - 2];
                var x2 = FlatPixelCoords[i];
                var y1 = FlatPixelCoords[i - 1];
                var y2 = FlatPixelCoords[i + 1];
                if (x2 == x1 && y2 == y1)
                {
                    _ZeroLengthLinesCount++;
                }
            }
            return _ZeroLengthLinesCount;
        }

        /// <summary>
        /// A pair counts only when X, Y and Z all repeat; Z index i/2 belongs to the pair starting
        /// at slot i.
        /// </summary>
        private static uint GetZeroLengthLinesCount3D(double[] FlatPixelCoords, double[] ZCoords)
        {
            uint _ZeroLengthLinesCount = 0;
            if (FlatPixelCoords.Length == 2 || FlatPixelCoords.Length == 4)
            {
                return _ZeroLengthLinesCount;
            }
            for (int i = 2; i < FlatPixelCoords.Length; i += 2)
            {
                var x1 = FlatPixelCoords[i - 2];
                var x2 = FlatPixelCoords[i];
                var y1 = FlatPixelCoords[i - 1];
                var y2 = FlatPixelCoords[i + 1];
                var z1 = ZCoords[(i >> 1) - 1];
                var z2 = ZCoords[i >> 1];
                if (x2 == x1 && y2 == y1 && z2 == z1)
                {
                    _ZeroLengthLinesCount++;
                }
            }
            return _ZeroLengthLinesCount;
        }

        /// <summary>
        /// Fills the header in module order: SOP common, general series, annotation series,
        /// annotation instance.
        /// </summary>
        private void InitWriting()
        {
            InitSOPCommonModuleAttrs();
            InitGeneralSeriesModuleAttrs();
            InitWSMicroscopyBulkAnnotationsSeriesModuleAttrs();
            InitWSMicroscopyBulkAnnotationsModuleAttrs();
        }

        /// <summary>
        /// The class is the annotation class; the instance UID is the given one or a new one.
        /// </summary>
        protected internal override void InitSOPCommonModuleAttrs()
        {
            base.InitSOPCommonModuleAttrs();

            DataSet.Set<string>(Keyword.SOPClassUID, c_WholeSlideAnnotationsSOPClassUID);
            DataSet.Set<string>(Keyword.SOPInstanceUID, m_GivenContentIdentification.IsInstanceUIDEmpty ? TypeHelper.GetNewDicomUID() : m_GivenContentIdentification.InstanceUID);
        }

        /// <summary>
        /// The series UID is the given one or a new one; Laterality is written empty.
        /// </summary>
        private void InitGeneralSeriesModuleAttrs()
        {
            DataSet.Set(Keyword.SeriesInstanceUID, string.IsNullOrEmpty(m_GivenSeriesInstanceUID) ? TypeHelper.GetNewDicomUID() : m_GivenSeriesInstanceUID);
            DataSet.Set(Keyword.Laterality, "");
        }

        /// <summary>
        /// The series number is the given one or the shared counter; a given number first pushes
        /// the counter past itself. With the counter at 5008 and no number given, 5008 is written.
        /// </summary>
        private void InitWSMicroscopyBulkAnnotationsSeriesModuleAttrs()
        {
            DataSet.Set(Keyword.Modality, "ANN");
            SetCurrentSeriesNumberIfGreaterExists(m_GivenSeriesNumber);
            DataSet.Set(Keyword.SeriesNumber, m_GivenSeriesNumber == 0 ? SeriesNumberStartingValue : m_GivenSeriesNumber);
        }

        /// <summary>
        /// Date and time come from the same UTC instant, so they cannot disagree.
        /// </summary>
        private void CreateNewContentDateTime()
        {
            DateTime _now = DateTime.UtcNow;
            DataSet.Set(Keyword.ContentDate, _now);
            DataSet.Set(Keyword.ContentTime, _now);
        }

        /// <summary>
        /// Instance number 1, label UNKNOWN and empty description and creator unless given; 2D
        /// instances declare VOLUME pixel origins.
        /// </summary>
        private void InitWSMicroscopyBulkAnnotationsModuleAttrs()
        {
            DataSet.Set<int>(Keyword.InstanceNumber, m_GivenContentIdentification.IsInstanceNumberEmpty ? 1 : m_GivenContentIdentification.InstanceNumber);

            DataSet.Set<string>(Keyword.ContentLabel, m_GivenContentIdentification.IsContentLabelEmpty ? c_UnknownLabel : m_GivenContentIdentification.ContentLabel);
            DataSet.Set<string>(Keyword.ContentDescription, m_GivenContentIdentification.IsContentDescriptionEmpty ? "" : m_GivenContentIdentification.ContentDescription);
            DataSet.Set<string>(Keyword.ContentCreatorName, m_GivenContentIdentification.IsContentCreatorsNameEmpty ? "" : m_GivenContentIdentification.ContentCreatorsName);

            CreateNewContentDateTime();

            DataSet.Set<string>(Keyword.AnnotationCoordinateType, m_Is3DMode ? "3D" : "2D");
            if (!m_Is3DMode)
            {
                DataSet.Set<string>(Keyword.PixelOriginInterpretation, "VOLUME");
            }
        }

        /// <summary>
        /// Core patient fields are copied as they are; optional ones only when the source has them,
        /// so existing values are not overwritten with null.
        /// </summary>
        private void CopyPatientData(CompositeInstance SourceInstance)
        {
            base.PatientName = SourceInstance.PatientName;
            base.PatientID = SourceInstance.PatientID;
            base.PatientBirthDate = SourceInstance.PatientBirthDate;
            base.PatientSex = SourceInstance.PatientSex;
            string _virtualSlideSlideRef = SourceInstance.PatientSpeciesDescription;
            if (_virtualSlideSlideRef != null)
            {
                base.PatientSpeciesDescription = _virtualSlideSlideRef;
            }
            IDcmSequence _virtualSlideSlideSeriesSeq = SourceInstance.PatientSpeciesCodeSequence;
            if (_virtualSlideSlideSeriesSeq != null)
            {
                base.PatientSpeciesCodeSequence = _virtualSlideSlideSeriesSeq;
            }
            IDcmSequence _referencedSeriesSeq = SourceInstance.PatientBreedCodeSequence;
            if (_referencedSeriesSeq != null)
            {
                base.PatientBreedCodeSequence = _referencedSeriesSeq;
            }
            _virtualSlideSlideRef = SourceInstance.PatientBreedDescription;
            if (_virtualSlideSlideRef != null)
            {
                base.PatientBreedDescription = _virtualSlideSlideRef;
            }
            IDcmSequence _breedRegistrationSeq = SourceInstance.BreedRegistrationSequence;
            if (_breedRegistrationSeq != null)
            {
                base.BreedRegistrationSequence = _breedRegistrationSeq;
            }
            PN _responsiblePN = SourceInstance.ResponsiblePerson;
            if (_responsiblePN != null)
            {
                base.ResponsiblePerson = _responsiblePN;
            }
            _virtualSlideSlideRef = SourceInstance.ResponsibleOrganization;
            if (_virtualSlideSlideRef != null)
            {
                base.ResponsibleOrganization = _virtualSlideSlideRef;
            }
            _virtualSlideSlideRef = SourceInstance.DeidentificationMethod;
            if (_virtualSlideSlideRef != null)
            {
                base.DeidentificationMethod = _virtualSlideSlideRef;
            }
            IDcmSequence _deidentMethodCodeSeq = SourceInstance.DeidentificationMethodCodeSequence;
            if (_deidentMethodCodeSeq != null)
            {
                base.DeidentificationMethodCodeSequence = _deidentMethodCodeSeq;
            }
            CopyGeneralStudyModule(SourceInstance);
        }

        private void CopyGeneralStudyModule(CompositeInstance SourceInstance)
        {
            base.StudyInstanceUID = SourceInstance.StudyInstanceUID;
            base.StudyDate = SourceInstance.StudyDate;
            base.StudyTime = SourceInstance.StudyTime;
            base.ReferringPhysicianName = SourceInstance.ReferringPhysicianName;
            base.StudyID = SourceInstance.StudyID;
            // StudyDescription is set directly on the dataset and needs the source to be a
            // WSIImageBase; the cast throws otherwise.
            DataSet.Set(Keyword.StudyDescription, ((WSIImageBase)SourceInstance).StudyDescription);
            base.AccessionNumber = SourceInstance.AccessionNumber;
        }

        /// <summary>
        /// Fixed equipment defaults; GetAnnotations compares the manufacturer string written here
        /// when deciding whether ellipse pairs are TMA markers.
        /// </summary>
        private void CreateEnhancedEquipmentModule()
        {
            string _manufacturer = "CALVONOR Kft.";
            string[] _softwareVersions = { "Unknown" };
            new EnhancedGeneralEquipmentData("Unknown", "Unknown", _manufacturer, _softwareVersions).MergeAttrsTo(DataSet);
        }

        /// <summary>
        /// Points the instance at its source: one ReferencedSeriesSequence entry with one
        /// referenced instance, and in 2D a ReferencedImageSequence item with the same UID. The UID
        /// is that of a largest zoom image when a 2D source is not at level 0, otherwise the
        /// source's own; a missing UID falls back to the slide metadata UID.
        /// </summary>
        private void CreateCommonInstanceReferenceModule(WSIZoomImage FirstSourceInstance)
        {
            IDcmDataSet _refSerieDs = __WrapperFactory.Instance.NewDcmDataSet();
            _refSerieDs.Set(Keyword.SeriesInstanceUID, FirstSourceInstance.SeriesUID);
            IDcmSequence _refSeriesSeq = __WrapperFactory.Instance.NewDcmSequence(Keyword.ReferencedSeriesSequence);
            _refSeriesSeq.Add(_refSerieDs, false);

            IDcmDataSet _refInstanceDs = __WrapperFactory.Instance.NewDcmDataSet();
            _refInstanceDs.Set(Keyword.ReferencedSOPClassUID, FirstSourceInstance.SOPClassUID);
            m_ReferencedImageSequenceItem = __WrapperFactory.Instance.NewDcmDataSet();
            m_ReferencedImageSequenceItem.Set<string>(Keyword.ReferencedSOPClassUID, FirstSourceInstance.SOPClassUID);

            string instanceUID = !m_Is3DMode && FirstSourceInstance.GetZoomlevel() != 0 ? m_Source.GetOneOfLargestZoomimagesUIDFromSlideDescriptor() : FirstSourceInstance.SOPInstanceUID;

            if (instanceUID == null)
            {
                instanceUID = m_Source.GetSlideMetadata(out _).SOPInstanceUID;
            }
            _refInstanceDs.Set(Keyword.ReferencedSOPInstanceUID, instanceUID);
            m_ReferencedImageSequenceItem.Set<string>(Keyword.ReferencedSOPInstanceUID, instanceUID);
            m_ReferencedInstanceSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.ReferencedInstanceSequence);
            m_ReferencedInstanceSequence.Add(_refInstanceDs, false);

            _refSerieDs.Set(Keyword.ReferencedInstanceSequence, m_ReferencedInstanceSequence);
            DataSet.Set(Keyword.ReferencedSeriesSequence, _refSeriesSeq);
            if (!m_Is3DMode)
            {
                IDcmSequence _refImageSeq = __WrapperFactory.Instance.NewDcmSequence(Keyword.ReferencedImageSequence);
                _refImageSeq.Add(m_ReferencedImageSequenceItem, false);
                DataSet.Set(Keyword.ReferencedImageSequence, _refImageSeq);
            }
        }       

        /// <summary>
        /// TMA has no string form and maps to Undefined; TMA markers are stored as ELLIPSE, and
        /// GetAnnotations produces TMA only when reading.
        /// </summary>
        private static string GraphicTypeToString(GraphicType Type)
        {
            switch (Type)
            {
                case GraphicType.POINT: return "POINT";
                case GraphicType.POLYLINE: return "POLYLINE";
                case GraphicType.POLYGON: return "POLYGON";
                case GraphicType.ELLIPSE: return "ELLIPSE";
                case GraphicType.RECTANGLE: return "RECTANGLE";
                default: return "Undefined";
            }
        }

        /// <summary>
        /// Unknown strings map to Undefined, which CreateInternalRepresentation refuses.
        /// </summary>
        private static GraphicType StringToGraphicType(string Type)
        {
            switch (Type)
            {
                case "POINT": return GraphicType.POINT;
                case "POLYLINE": return GraphicType.POLYLINE;
                case "POLYGON": return GraphicType.POLYGON;
                case "ELLIPSE": return GraphicType.ELLIPSE;
                case "RECTANGLE": return GraphicType.RECTANGLE;
                default: return GraphicType.Undefined;
            }
        }

        #region Nested types

        /// <summary>
        /// Key of the outer index level. SortedList matches keys through CompareTo, which orders by
        /// graphic type and then by the Win32 RGB value of the colour; alpha is not part of that
        /// value, so colours differing only in alpha share one key.
        /// </summary>
        private struct LargerGroupKey : IComparable<LargerGroupKey>, IEquatable<LargerGroupKey>
        {
            public bool Equals(LargerGroupKey Other)
            {
                return Other.LineColor == this.LineColor && Other.GraphicType == this.GraphicType;
            }

            public int CompareTo(LargerGroupKey Other)
            {
                int _ColorTypeSort = this.GraphicType.CompareTo(Other.GraphicType);
                if (_ColorTypeSort != 0)
                {
                    return _ColorTypeSort;
                }
                return ColorTranslator.ToWin32(this.LineColor).CompareTo(ColorTranslator.ToWin32(Other.LineColor));
            }

            public static bool operator ==(LargerGroupKey First, LargerGroupKey Second)
            {
                return object.Equals(First, Second);
            }

            public static bool operator !=(LargerGroupKey First, LargerGroupKey Second)
            {
                return !object.Equals(First, Second);
            }

            internal LargerGroupKey(GraphicType GraphicType, Color LineColor)
            {
                this.GraphicType = GraphicType;
                this.LineColor = LineColor;
            }

            internal GraphicType GraphicType { get; private set; }

            internal Color LineColor { get; private set; }
        }

        /// <summary>
        /// Orders by label, then by note, with null before any string: (null, null) before (A,
        /// null) before (A, x).
        /// </summary>
        private struct SmallerGroupKey : IComparable<SmallerGroupKey>, IEquatable<SmallerGroupKey>
        {
            public bool Equals(SmallerGroupKey Other)
            {
                return Other.Label == this.Label && Other.Note == this.Note;
            }

            public int CompareTo(SmallerGroupKey Other)
            {
                if (Label == null)
                {
                    if (Other.Label == null)
                    {
                        return 0;
                    }
                    return -1;
                }

                int LabelsSort = this.Label.CompareTo(Other.Label);
                if (LabelsSort != 0)
                {
                    return LabelsSort;
                }

                if (Note == null)
                {
                    if (Other.Note == null)
                    {
                        return 0;
                    }
                    return -1;
                }
                return this.Note.CompareTo(Other.Note);
            }

            public static bool operator ==(SmallerGroupKey First, SmallerGroupKey Second)
            {
                return object.Equals(First, Second);
            }

            public static bool operator !=(SmallerGroupKey First, SmallerGroupKey Second)
            {
                return !object.Equals(First, Second);
            }

            internal SmallerGroupKey(string Label, string Note)
            {
                this.Label = Label;
                this.Note = Note;
            }

            internal string Label { get; private set; }

            internal string Note { get; private set; }
        }

        /// <summary>
        /// Address of one leaf in the three-level index, stored per identifier in
        /// m_AnnotationIndex.
        /// </summary>
        private class GroupKeys
        {
            internal GroupKeys(LargerGroupKey LargerGroupKey, SmallerGroupKey SmallerGroupKey, int SmallestGroupKey)
            {
                this.LargerGroupKey = LargerGroupKey;
                this.SmallerGroupKey = SmallerGroupKey;
                this.SmallestGroupKey = SmallestGroupKey;
            }

            internal LargerGroupKey LargerGroupKey { get; private set; }

            internal SmallerGroupKey SmallerGroupKey { get; private set; }

            internal int SmallestGroupKey { get; private set; }
        }

        #endregion

        /// <summary>
        /// Empty dataset in explicit VR little endian for a new instance.
        /// </summary>
        private void CreateTheDataset()
        {
            DataSet = __WrapperFactory.Instance.NewDcmDataSet(WSITransferSyntaxes.ExplicitVRLittleEndian);
        }

        /// <summary>
        /// Disposes the dataset and deletes the last known file, swallowing any error so that Stop
        /// and the failure path of Write can finish.
        /// </summary>
        private void CleanUp()
        {
            try
            {
                DataSet.Dispose();
                if (!string.IsNullOrEmpty(m_AnnotationFilePath))
                {
                    File.Delete(m_AnnotationFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies MeasurementsSequence into the dictionary form AddMeasurementSequence writes
        /// (concept name, units, value items with float values and an optional index list) and
        /// removes it from the item.
        /// </summary>
        private static void ReadMeasurements(IDcmDataSet AnnotationGroup, IDictionary<Keyword, object> Group)
        {
            if (AnnotationGroup.ContainsTag(GetGroup(Keyword.MeasurementsSequence), GetElement(Keyword.MeasurementsSequence)))
            {
                IDcmSequence _measurementSequence = AnnotationGroup.GetWrappedSequence(Keyword.MeasurementsSequence);
                List<IDictionary<Keyword, object>> _measurements = new List<IDictionary<Keyword, object>>();
                Group.Add(Keyword.MeasurementsSequence, _measurements);

                for (int im = 0; im < _measurementSequence.Count; im++)
                {
                    _measurements.Add(new SortedList<Keyword, object>());
                    var _measurement = _measurements.Last();
                    var _measurementItem = _measurementSequence[im];

                    ReadConceptNameCode(_measurementItem, _measurement);
                    ReadMeasurementUnitsCode(_measurementItem, _measurement);
                    ReadMeasurementValues(_measurementItem, _measurement);
                }
                AnnotationGroup.Remove(Keyword.MeasurementsSequence);
            }
        }

        /// <summary>
        /// Each value item keeps its float values and, when present, its 1-based annotation index
        /// list.
        /// </summary>
        private static void ReadMeasurementValues(IDcmDataSet MeasurementItem, IDictionary<Keyword, object> TargetMeasurementItem)
        {
            if (MeasurementItem.ContainsTag(GetGroup(Keyword.MeasurementValuesSequence), GetElement(Keyword.MeasurementValuesSequence)))
            {
                List<IDictionary<Keyword, object>> _valueSequence = new List<IDictionary<Keyword, object>>();
                TargetMeasurementItem.Add(Keyword.MeasurementValuesSequence, _valueSequence);
                var _valueSequenceItem = MeasurementItem.GetWrappedSequence(Keyword.MeasurementValuesSequence);
                for (int iv = 0; iv < _valueSequenceItem.Count; iv++)
                {
                    var _valueSequenceItemD = _valueSequenceItem[iv];
                    IDictionary<Keyword, object> _values = new SortedList<Keyword, object>();
                    _valueSequence.Add(_values);
                    if (_valueSequenceItemD.ContainsTag(GetGroup(Keyword.FloatingPointValues), GetElement(Keyword.FloatingPointValues)))
                    {
                        _values.Add(Keyword.FloatingPointValues, _valueSequenceItemD.GetValues<float>(Keyword.FloatingPointValues));
                        _valueSequenceItemD.Remove(Keyword.FloatingPointValues);
                    }
                    if (_valueSequenceItemD.ContainsTag(Keyword.AnnotationIndexList))
                    {
                        _values.Add(Keyword.AnnotationIndexList, _valueSequenceItemD.GetValues<uint>(Keyword.AnnotationIndexList));
                        _valueSequenceItemD.Remove(Keyword.AnnotationIndexList);
                    }
                }
            }
        }
 
        private static void ReadConceptNameCode(IDcmDataSet MeasurementItem, IDictionary<Keyword, object> TargetMeasurementItem)
        {
            if (MeasurementItem.ContainsTag(GetGroup(Keyword.ConceptNameCodeSequence), GetElement(Keyword.ConceptNameCodeSequence)))
            {
                ReadCodeSequence(Keyword.ConceptNameCodeSequence, MeasurementItem, TargetMeasurementItem);
                MeasurementItem.Remove(Keyword.ConceptNameCodeSequence);
            }
        }

        private static void ReadMeasurementUnitsCode(IDcmDataSet MeasurementItem, IDictionary<Keyword, object> TargetMeasurementItem)
        {
            if (MeasurementItem.ContainsTag(GetGroup(Keyword.MeasurementUnitsCodeSequence), GetElement(Keyword.MeasurementUnitsCodeSequence)))
            {
                ReadCodeSequence(Keyword.MeasurementUnitsCodeSequence, MeasurementItem, TargetMeasurementItem);
                MeasurementItem.Remove(Keyword.MeasurementUnitsCodeSequence);
            }
        }

        /// <summary>
        /// Reads the first type code item, then nests its modifier items inside the stored type
        /// code dictionary, the same layout AddAnnotationData builds.
        /// </summary>
        private static void ReadPropertyTypeCode(IDcmDataSet AnnotationGroup, IDictionary<Keyword, object> TargetGroup)
        {
            if (AnnotationGroup.ContainsTag(Keyword.AnnotationPropertyTypeCodeSequence))
            {
                IDcmDataSet _typeCodeSeqItem = ReadCodeSequence(Keyword.AnnotationPropertyTypeCodeSequence, AnnotationGroup, TargetGroup);
                SortedList<Keyword, object> _typecode = ((IList<IDictionary<Keyword, object>>)TargetGroup[Keyword.AnnotationPropertyTypeCodeSequence])[0] as SortedList<Keyword, object>;
                AnnotationGroup.Remove(Keyword.AnnotationPropertyTypeCodeSequence);
                if (_typeCodeSeqItem != null && _typeCodeSeqItem.ContainsTag(Keyword.AnnotationPropertyTypeModifierCodeSequence))
                {
                    IDcmSequence _typeModCodeSeq = _typeCodeSeqItem.GetWrappedSequence(Keyword.AnnotationPropertyTypeModifierCodeSequence);
                    List<IDictionary<Keyword, object>> _typeMod = new List<IDictionary<Keyword, object>>();
                    _typecode.Add(Keyword.AnnotationPropertyTypeModifierCodeSequence, _typeMod);
                    for (int it = 0; it < _typeModCodeSeq.Count; it++)
                    {
                        SortedList<Keyword, object> _typemod = new SortedList<Keyword, object>();
                        _typeMod.Add(_typemod);
                        ReadCodeSequence(0, _typeModCodeSeq[it], _typemod);
                    }
                    _typeCodeSeqItem.Remove(Keyword.AnnotationPropertyTypeModifierCodeSequence);
                }
            }
        }

        /// <summary>
        /// Copies each algorithm identification item: family and name code sequences plus name,
        /// version, parameters and source strings when present.
        /// </summary>
        private static void ReadAlgorithm(IDcmDataSet AnnotationGroup, IDictionary<Keyword, object> TargetGroup)
        {
            if (AnnotationGroup.ContainsTag(Keyword.AnnotationGroupAlgorithmIdentificationSequence))
            {
                IDcmSequence _idSeq = AnnotationGroup.GetWrappedSequence(Keyword.AnnotationGroupAlgorithmIdentificationSequence);
                List<IDictionary<Keyword, object>> _identificationSeq = new List<IDictionary<Keyword, object>>();
                TargetGroup.Add(Keyword.AnnotationGroupAlgorithmIdentificationSequence, _identificationSeq);
                for (int i = 0; i < _idSeq.Count; i++)
                {
                    _identificationSeq.Add(new SortedList<Keyword, object>());
                    var _identificationItem = _identificationSeq.Last();

                    var _idmItem = _idSeq[i];

                    ReadAlgorithmFamilyCode(_idmItem, _identificationItem);
                    ReadAlgorithmNameCode(_idmItem, _identificationItem);

                    if (_idmItem.ContainsTag(Keyword.AlgorithmName))
                    {
                        _identificationItem.Add(Keyword.AlgorithmName, _idmItem.Get<string>(Keyword.AlgorithmName));
                    }

                    if (_idmItem.ContainsTag(Keyword.AlgorithmVersion))
                    {
                        _identificationItem.Add(Keyword.AlgorithmVersion, _idmItem.Get<string>(Keyword.AlgorithmVersion));
                    }

                    if (_idmItem.ContainsTag(Keyword.AlgorithmParameters))
                    {
                        _identificationItem.Add(Keyword.AlgorithmParameters, _idmItem.Get<string>(Keyword.AlgorithmParameters));
                    }

                    if (_idmItem.ContainsTag(Keyword.AlgorithmSource))
                    {
                        _identificationItem.Add(Keyword.AlgorithmSource, _idmItem.Get<string>(Keyword.AlgorithmSource));
                    }
                }
                AnnotationGroup.Remove(Keyword.AnnotationGroupAlgorithmIdentificationSequence);
            }
        }

        private static void ReadAlgorithmFamilyCode(IDcmDataSet AnnotationAlgorithmIdentificationItem, IDictionary<Keyword, object> TargetAnnotationAlgorithmIdentificationItem)
        {
            if (AnnotationAlgorithmIdentificationItem.ContainsTag(GetGroup(Keyword.AlgorithmFamilyCodeSequence), GetElement(Keyword.AlgorithmFamilyCodeSequence)))
            {
                ReadCodeSequence(Keyword.AlgorithmFamilyCodeSequence, AnnotationAlgorithmIdentificationItem, TargetAnnotationAlgorithmIdentificationItem);
                AnnotationAlgorithmIdentificationItem.Remove(Keyword.AlgorithmFamilyCodeSequence);
            }
        }

        private static void ReadAlgorithmNameCode(IDcmDataSet AnnotationAlgorithmIdentificationItem, IDictionary<Keyword, object> TargetAnnotationAlgorithmIdentificationItem)
        {
            if (AnnotationAlgorithmIdentificationItem.ContainsTag(GetGroup(Keyword.AlgorithmNameCodeSequence), GetElement(Keyword.AlgorithmNameCodeSequence)))
            {
                ReadCodeSequence(Keyword.AlgorithmNameCodeSequence, AnnotationAlgorithmIdentificationItem, TargetAnnotationAlgorithmIdentificationItem);
                AnnotationAlgorithmIdentificationItem.Remove(Keyword.AlgorithmNameCodeSequence);
            }
        }

        /// <summary>
        /// Stores the first item of the given code sequence as a one-element list under that tag.
        /// With tag 0 the dataset itself is read as the code item and stored under key 0. Returns
        /// the item read, or null when the tag is absent.
        /// </summary>
        private static IDcmDataSet ReadCodeSequence(Keyword CodeSeqTag, IDcmDataSet SourceDataSet, IDictionary<Keyword, object> TargetDataSetContainer)
        {
            if (CodeSeqTag == 0 || SourceDataSet.ContainsTag(GetGroup(CodeSeqTag), GetElement(CodeSeqTag)))
            {
                List<IDictionary<Keyword, object>> _csList = new List<IDictionary<Keyword, object>>();
                TargetDataSetContainer.Add(CodeSeqTag, _csList);

                IDcmDataSet _codeSeqItem = SourceDataSet;
                if (CodeSeqTag != 0)
                {
                    _codeSeqItem = SourceDataSet.GetWrappedSequence(CodeSeqTag)[0];
                }

                SortedList<Keyword, object> _cs = CodeSequence.ReadFromDataset(_codeSeqItem) as SortedList<Keyword, object>;
                _csList.Add(_cs);
                return _codeSeqItem;
            }
            return null;
        }

        /// <summary>
        /// Prepares DataSet as a new version. Deferred references are built, the current identity
        /// is added to the references when the object was saved in the source folder, and the
        /// dataset is cloned and given a new instance UID. Series and instance numbers then come
        /// from the arguments or from the versions the source knows.
        /// </summary>
        private void UpdateHeaderAttributesForNewVersion(bool HasToCreateNewSeries, bool IsNoKnownFiles, string NewSeriesUID, int NewSeriesNumber, ContentIdentification NewContentIdentification)
        {
            if (m_SourceInstance != null)
            {
                CreateCommonInstanceReferenceModule(m_SourceInstance);
            }
            // A file outside the source folder counts as a non-default location and forces a new
            // series.
            bool _IsNonDefaultDir = m_AnnotationFilePath != null && Directory.GetParent(m_AnnotationFilePath).ToString() != m_Source.DirPath;
            bool HasAtLeastOnce = !_IsNonDefaultDir && m_WasPersisted;
            if (HasAtLeastOnce)
            {
                AddEarlierIDsToInstanceReferences(DataSet, DataSet.Get<string>(Keyword.SeriesInstanceUID), DataSet.Get<string>(Keyword.SOPInstanceUID));
            }

            DataSet = DataSet.Clone(true, null) as IDcmDataSet;

            DataSet.Set(Keyword.SOPInstanceUID, NewContentIdentification.IsInstanceUIDEmpty ? TypeHelper.GetNewDicomUID() : NewContentIdentification.InstanceUID);

            int _maxSeriesNumber = 0;
            SortedList<string, SortedSet<int>> _seriesUIDsInstanceNumberPairs = null;
            // The version scan runs whenever the instance number has to be derived, so the lookup
            // in the else branch below has data to read.
            if ((_IsNonDefaultDir || NewContentIdentification.IsInstanceNumberEmpty) | IsNoKnownFiles)
            {
                m_Source.GetAnnotationVersions(out var _, out _maxSeriesNumber, out _seriesUIDsInstanceNumberPairs, out _, out _);
            }

            // MANDATED BY DICOM VALIDATION RULES, when raising version, each revision requires the following two steps of modification:
            if (_IsNonDefaultDir || HasToCreateNewSeries)
            {
                // - generate new instance UID and series UID
                if (string.IsNullOrEmpty(NewSeriesUID))
                {
                    DataSet.Set(Keyword.SeriesInstanceUID, TypeHelper.GetNewDicomUID());
                }
                // Before a generated series number is used, the counter is moved past the highest
                // series number found on disk.
                SetCurrentSeriesNumberIfGreaterExists(_maxSeriesNumber);
                if (NewSeriesNumber == 0)
                {
                    DataSet.Set(Keyword.SeriesNumber, SeriesNumberStartingValue);
                }
            }
            if (!string.IsNullOrEmpty(NewSeriesUID))
            {
                DataSet.Set(Keyword.SeriesInstanceUID, NewSeriesUID);
            }
            if (NewSeriesNumber != 0)
            {
                DataSet.Set(Keyword.SeriesNumber, NewSeriesNumber);
            }

            // MANDATED BY DICOM VALIDATION RULES
            if (!NewContentIdentification.IsInstanceNumberEmpty)
            {
                DataSet.Set(Keyword.InstanceNumber, NewContentIdentification.InstanceNumber);
            }
            else
            {
                var _SeriesInstUID = DataSet.Get<string>(Keyword.SeriesInstanceUID);
                if ((!_IsNonDefaultDir || IsNoKnownFiles) && _seriesUIDsInstanceNumberPairs.ContainsKey(_SeriesInstUID))
                {
                    // Next number after the highest in the series: known numbers {1, 2, 5} give 6.
                    DataSet.Set(Keyword.InstanceNumber, _seriesUIDsInstanceNumberPairs[_SeriesInstUID].Last() + 1);
                }
                else
                {
                    DataSet.Set(Keyword.InstanceNumber, 1);
                }
            }

            CreateNewContentDateTime();

            SetContentDescriptors(NewContentIdentification);
        }

        /// <summary>
        /// Appends a reference of the annotation class to the series item matching PrevSeriesUID,
        /// creating the series sequence and item when missing, so each version lists the one it
        /// replaced.
        /// </summary>
        private void AddEarlierIDsToInstanceReferences(IDcmDataSet DataSet, string PrevSeriesUID, string PrevInstanceUID)
        {
            IDcmSequence _refSeriesSeq;
            if (DataSet.ContainsTag(GetGroup(Keyword.ReferencedSeriesSequence), GetElement(Keyword.ReferencedSeriesSequence)))
            {
                _refSeriesSeq = DataSet.GetWrappedSequence(Keyword.ReferencedSeriesSequence);
            }
            else
            {
                _refSeriesSeq = __WrapperFactory.Instance.NewDcmSequence(Keyword.ReferencedSeriesSequence);
                DataSet.Set(Keyword.ReferencedSeriesSequence, _refSeriesSeq);
            }
            int i;
            IDcmDataSet _refSerieDs;
            IDcmSequence _refInstSeq = null;
            for (i = 0; i < _refSeriesSeq.Count; i++)
            {
                _refSerieDs = _refSeriesSeq[i];
                if (_refSerieDs.Get<string>(Keyword.SeriesInstanceUID) == PrevSeriesUID)
                {
                    _refInstSeq = _refSerieDs.GetWrappedSequence(Keyword.ReferencedInstanceSequence);
                    break;
                }
            }
            if (i == _refSeriesSeq.Count)
            {
                _refSerieDs = __WrapperFactory.Instance.NewDcmDataSet();
                _refSeriesSeq.Add(_refSerieDs, false);
                _refSerieDs.Set(Keyword.SeriesInstanceUID, PrevSeriesUID);
                _refInstSeq = __WrapperFactory.Instance.NewDcmSequence(Keyword.ReferencedInstanceSequence);
                _refSerieDs.Set(Keyword.ReferencedInstanceSequence, _refInstSeq);
            }

            IDcmDataSet _refInstanceDs = __WrapperFactory.Instance.NewDcmDataSet();
            _refInstSeq.Add(_refInstanceDs, false);
            _refInstanceDs.Set(Keyword.ReferencedSOPClassUID, c_WholeSlideAnnotationsSOPClassUID);
            _refInstanceDs.Set(Keyword.ReferencedSOPInstanceUID, PrevInstanceUID);
        }

        /// <summary>
        /// Only non-empty values overwrite label, description and creator.
        /// </summary>
        private void SetContentDescriptors(ContentIdentification ContentIdentification)
        {
            if (!ContentIdentification.IsContentLabelEmpty)
            {
                DataSet.Set<string>(Keyword.ContentLabel, ContentIdentification.ContentLabel);
            }
            if (!ContentIdentification.IsContentDescriptionEmpty)
            {
                DataSet.Set<string>(Keyword.ContentDescription, ContentIdentification.ContentDescription);
            }
            if (!ContentIdentification.IsContentCreatorsNameEmpty)
            {
                DataSet.Set<string>(Keyword.ContentCreatorName, ContentIdentification.ContentCreatorsName);
            }
        }

        /// <summary>
        /// Moves the shared counter past Candidate when needed: with the counter at 5008, Candidate
        /// 5010 makes it 5011 and Candidate 100 leaves it unchanged.
        /// </summary>
        private static void SetCurrentSeriesNumberIfGreaterExists(int Candidate)
        {
            lock (s_SeriesNumberSynchronizer)
            {
                if (Candidate >= s_CurrentSeriesNumber)
                {
                    s_CurrentSeriesNumber = Candidate + 1;
                }
            }
        }

        /// <summary>
        /// The 2D add paths call this guard before storing anything, and the 3D paths call
        /// CheckIs3DMode.
        /// </summary>
        private void CheckIs2DMode()
        {
            if (m_Is3DMode)
            {
                throw new InvalidOperationException("2D API must not be called in 3D mode!");
            }
        }

        private void CheckIs3DMode()
        {
            if (!m_Is3DMode)
            {
                throw new InvalidOperationException("3D API must not be called in 2D mode!");
            }
        }

        /// <summary>
        /// Shared by every instance in the process, and read or written under
        /// s_SeriesNumberSynchronizer or with Interlocked.
        /// </summary>
        private static int s_CurrentSeriesNumber = 5008;
        private static object s_SeriesNumberSynchronizer = new object();
    }
}
