// Stands in for fo-dicom (not served): DicomTag, a (group,element) pair with value equality and ordering,
// the private creator carried along, and the standard tags the callers and the stand-in name.
namespace FellowOakDicom
{
    /// <summary>
    /// A DICOM attribute tag. Two tags are equal when group and element are equal; the private creator is carried along.
    /// </summary>
    public sealed class DicomTag : IComparable<DicomTag>, IEquatable<DicomTag>
    {
        public DicomTag(ushort group, ushort element) : this(group, element, null)
        {
        }

        public DicomTag(ushort group, ushort element, string privateCreator)
        {
            Group = group;
            Element = element;
            PrivateCreator = privateCreator;
        }

        public ushort Group { get; }

        public ushort Element { get; }

        public string PrivateCreator { get; }

        public bool IsPrivate => (Group & 1) == 1;

        /// <summary>The VR the DICOM data dictionary gives this tag.</summary>
        public DicomVR DictionaryVR => DicomDictionary.GetVR(this);

        public int CompareTo(DicomTag other) => ((uint)this).CompareTo((uint)other);

        public bool Equals(DicomTag other) => other is not null && Group == other.Group && Element == other.Element;

        public override bool Equals(object obj) => Equals(obj as DicomTag);

        public override int GetHashCode() => (int)(uint)this;

        public override string ToString() => $"({Group:X4},{Element:X4})";

        public static bool operator ==(DicomTag a, DicomTag b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(DicomTag a, DicomTag b) => !(a == b);

        public static explicit operator DicomTag(uint tag) => new DicomTag((ushort)(tag >> 16), (ushort)(tag & 0xFFFF));

        public static explicit operator uint(DicomTag tag) => ((uint)tag.Group << 16) | tag.Element;

        // Command group (PS3.7 E.1)
        public static readonly DicomTag AffectedSOPClassUID = new DicomTag(0x0000, 0x0002);
        public static readonly DicomTag CommandField = new DicomTag(0x0000, 0x0100);
        public static readonly DicomTag MessageID = new DicomTag(0x0000, 0x0110);
        public static readonly DicomTag MessageIDBeingRespondedTo = new DicomTag(0x0000, 0x0120);
        public static readonly DicomTag Priority = new DicomTag(0x0000, 0x0700);
        public static readonly DicomTag CommandDataSetType = new DicomTag(0x0000, 0x0800);
        public static readonly DicomTag Status = new DicomTag(0x0000, 0x0900);
        public static readonly DicomTag ErrorComment = new DicomTag(0x0000, 0x0902);
        public static readonly DicomTag AffectedSOPInstanceUID = new DicomTag(0x0000, 0x1000);

        // File meta information (PS3.10 7.1)
        public static readonly DicomTag FileMetaInformationVersion = new DicomTag(0x0002, 0x0001);
        public static readonly DicomTag MediaStorageSOPClassUID = new DicomTag(0x0002, 0x0002);
        public static readonly DicomTag MediaStorageSOPInstanceUID = new DicomTag(0x0002, 0x0003);
        public static readonly DicomTag TransferSyntaxUID = new DicomTag(0x0002, 0x0010);
        public static readonly DicomTag ImplementationClassUID = new DicomTag(0x0002, 0x0012);
        public static readonly DicomTag ImplementationVersionName = new DicomTag(0x0002, 0x0013);

        // Data set
        public static readonly DicomTag SOPClassUID = new DicomTag(0x0008, 0x0016);
        public static readonly DicomTag SOPInstanceUID = new DicomTag(0x0008, 0x0018);
        public static readonly DicomTag ReferencedSOPInstanceUID = new DicomTag(0x0008, 0x1155);
        public static readonly DicomTag RetrieveURL = new DicomTag(0x0008, 0x1190);
        public static readonly DicomTag FailedSOPSequence = new DicomTag(0x0008, 0x1198);
        public static readonly DicomTag ReferencedSOPSequence = new DicomTag(0x0008, 0x1199);
        public static readonly DicomTag PatientID = new DicomTag(0x0010, 0x0020);
        public static readonly DicomTag SamplesPerPixel = new DicomTag(0x0028, 0x0002);
        public static readonly DicomTag PhotometricInterpretation = new DicomTag(0x0028, 0x0004);
        public static readonly DicomTag PlanarConfiguration = new DicomTag(0x0028, 0x0006);
        public static readonly DicomTag NumberOfFrames = new DicomTag(0x0028, 0x0008);
        public static readonly DicomTag Rows = new DicomTag(0x0028, 0x0010);
        public static readonly DicomTag Columns = new DicomTag(0x0028, 0x0011);
        public static readonly DicomTag BitsAllocated = new DicomTag(0x0028, 0x0100);
        public static readonly DicomTag BitsStored = new DicomTag(0x0028, 0x0101);
        public static readonly DicomTag HighBit = new DicomTag(0x0028, 0x0102);
        public static readonly DicomTag PixelRepresentation = new DicomTag(0x0028, 0x0103);
        public static readonly DicomTag LossyImageCompression = new DicomTag(0x0028, 0x2110);
        public static readonly DicomTag LossyImageCompressionRatio = new DicomTag(0x0028, 0x2112);
        public static readonly DicomTag LossyImageCompressionMethod = new DicomTag(0x0028, 0x2114);
        public static readonly DicomTag ColumnPositionInTotalImagePixelMatrix = new DicomTag(0x0048, 0x021E);
        public static readonly DicomTag RowPositionInTotalImagePixelMatrix = new DicomTag(0x0048, 0x021F);
        public static readonly DicomTag XOffsetInSlideCoordinateSystem = new DicomTag(0x0040, 0x072A);
        public static readonly DicomTag YOffsetInSlideCoordinateSystem = new DicomTag(0x0040, 0x073A);
        public static readonly DicomTag ZOffsetInSlideCoordinateSystem = new DicomTag(0x0040, 0x074A);
        public static readonly DicomTag OpticalPathIdentifier = new DicomTag(0x0048, 0x0106);
        public static readonly DicomTag ReferencedImageNavigationSequenceRETIRED = new DicomTag(0x0048, 0x0200);
        public static readonly DicomTag OpticalPathIdentificationSequence = new DicomTag(0x0048, 0x0207);
        public static readonly DicomTag PlanePositionSlideSequence = new DicomTag(0x0048, 0x021A);
        public static readonly DicomTag ExtendedOffsetTable = new DicomTag(0x7FE0, 0x0001);
        public static readonly DicomTag ExtendedOffsetTableLengths = new DicomTag(0x7FE0, 0x0002);
        public static readonly DicomTag PixelData = new DicomTag(0x7FE0, 0x0010);

        // Item delimiters (PS3.5 7.5)
        public static readonly DicomTag Item = new DicomTag(0xFFFE, 0xE000);
        public static readonly DicomTag ItemDelimitationItem = new DicomTag(0xFFFE, 0xE00D);
        public static readonly DicomTag SequenceDelimitationItem = new DicomTag(0xFFFE, 0xE0DD);
    }
}
