// Stands in for fo-dicom (not served): DicomCStoreRequest, the C-STORE-RQ of the Storage service (PS3.7 9.3.1): a
// Part-10 file sent as it is stored (its data set after the meta information), or a data set written while it is sent.
using FellowOakDicom.IO.Reader;
using FellowOakDicom.IO.Writer;

namespace FellowOakDicom.Network
{
    public class DicomCStoreRequest : DicomRequest
    {
        private readonly string m_FileName;

        private readonly long m_DatasetOffset;

        private readonly DicomDataset m_Dataset;

        /// <summary>Sends a file; its meta information gives the SOP class and instance and the transfer syntax.</summary>
        public DicomCStoreRequest(string fileName) : this(ReadMeta(fileName, out long datasetOffset), fileName, datasetOffset)
        {
        }

        /// <summary>Sends a data set in its transfer syntax (a native one may also go in the other native one).</summary>
        public DicomCStoreRequest(DicomFile file) : base(file.Dataset.GetSingleValue<string>(DicomTag.SOPClassUID))
        {
            m_Dataset = file.Dataset;
            SOPInstanceUID = m_Dataset.GetSingleValue<string>(DicomTag.SOPInstanceUID);
            TransferSyntax = m_Dataset.InternalTransferSyntax;
        }

        private DicomCStoreRequest(DicomFileMetaInformation meta, string fileName, long datasetOffset)
            : base(meta.GetSingleValue<string>(DicomTag.MediaStorageSOPClassUID))
        {
            m_FileName = fileName;
            m_DatasetOffset = datasetOffset;
            SOPInstanceUID = meta.GetSingleValue<string>(DicomTag.MediaStorageSOPInstanceUID);
            TransferSyntax = meta.TransferSyntax;
        }

        public string SOPInstanceUID { get; }

        public DicomTransferSyntax TransferSyntax { get; }

        internal override IList<DicomTransferSyntax> TransferSyntaxes
        {
            get
            {
                if (m_Dataset == null || TransferSyntax.IsEncapsulated)
                {
                    return new[] { TransferSyntax };
                }
                var native = new[] { DicomTransferSyntax.ExplicitVRLittleEndian, DicomTransferSyntax.ImplicitVRLittleEndian };
                return native.OrderBy(ts => ts != TransferSyntax).ToArray();
            }
        }

        internal override DicomDataset CreateCommand()
        {
            return new DicomDataset(DicomTransferSyntax.ImplicitVRLittleEndian)
                .AddOrUpdate(DicomTag.AffectedSOPClassUID, SOPClassUID)
                .AddOrUpdate(DicomTag.CommandField, (ushort)0x0001)
                .AddOrUpdate(DicomTag.MessageID, MessageID)
                .AddOrUpdate(DicomTag.Priority, (ushort)0x0000)
                .AddOrUpdate(DicomTag.CommandDataSetType, (ushort)0x0000)
                .AddOrUpdate(DicomTag.AffectedSOPInstanceUID, SOPInstanceUID);
        }

        internal override bool HasDataset => true;

        internal override void WriteDataset(Stream stream, DicomTransferSyntax syntax)
        {
            if (m_Dataset != null)
            {
                new DicomWriter(stream, new DicomWriteOptions()).WriteDataset(m_Dataset, syntax);
                return;
            }
            using FileStream file = File.OpenRead(m_FileName);
            file.Position = m_DatasetOffset;
            file.CopyTo(stream, 1 << 16);
        }

        private static DicomFileMetaInformation ReadMeta(string fileName, out long datasetOffset)
        {
            using FileStream file = File.OpenRead(fileName);
            DicomFileMetaInformation meta = new DicomReader(file).ReadMeta();
            datasetOffset = file.Position;
            return meta;
        }
    }
}
