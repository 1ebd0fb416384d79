// Stands in for fo-dicom (not served): DicomFileMetaInformation, the file meta group (0002,xxxx) of a Part-10 file.
namespace FellowOakDicom
{
    /// <summary>
    /// The file meta information (PS3.10 7.1), always explicit VR little endian.
    /// </summary>
    public class DicomFileMetaInformation : DicomDataset
    {
        public DicomFileMetaInformation()
        {
        }

        /// <summary>Makes the meta information of a data set, naming this implementation.</summary>
        internal DicomFileMetaInformation(DicomDataset dataset)
        {
            AddOrUpdate(DicomVR.OB, DicomTag.FileMetaInformationVersion, (byte)0, (byte)1);
            AddOrUpdate(DicomTag.MediaStorageSOPClassUID, dataset.TryGetString(DicomTag.SOPClassUID, out string sopClass) ? sopClass : "");
            AddOrUpdate(DicomTag.MediaStorageSOPInstanceUID, dataset.TryGetString(DicomTag.SOPInstanceUID, out string sopInstance) ? sopInstance : "");
            AddOrUpdate(DicomTag.TransferSyntaxUID, dataset.InternalTransferSyntax.UID.UID);
            AddOrUpdate(DicomTag.ImplementationClassUID, DicomImplementation.ClassUID);
            AddOrUpdate(DicomTag.ImplementationVersionName, DicomImplementation.Version);
        }

        public DicomTransferSyntax TransferSyntax => DicomTransferSyntax.Parse(GetSingleValue<string>(DicomTag.TransferSyntaxUID));
    }
}
