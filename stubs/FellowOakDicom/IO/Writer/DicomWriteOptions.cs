// Stands in for fo-dicom (not served): DicomWriteOptions, how a data set is written: sequence and item lengths, the
// basic offset table (reserved, empty) and the extended offset table.
namespace FellowOakDicom.IO.Writer
{
    public class DicomWriteOptions
    {
        /// <summary>Undefined lengths everywhere, a basic offset table where the frames' sizes are known.</summary>
        public static DicomWriteOptions Default => new DicomWriteOptions();

        /// <summary>Sequences get their length instead of a sequence delimitation item.</summary>
        public bool ExplicitLengthSequences { get; set; }

        /// <summary>Sequence items get their length instead of an item delimitation item.</summary>
        public bool ExplicitLengthSequenceItems { get; set; }

        /// <summary>The number of basic offset table entries to reserve for frames pulled while writing.</summary>
        public uint ForceBOT { get; set; }

        /// <summary>The basic offset table is written empty.</summary>
        public bool OmitBOT { get; set; }

        /// <summary>
        /// The Extended Offset Table elements (<see cref="DicomEOT"/>) are filled with the frames' offsets and lengths,
        /// and the basic offset table is written empty (PS3.5 A.4).
        /// </summary>
        public bool GenerateExtendedOffsetTable { get; set; }
    }
}
