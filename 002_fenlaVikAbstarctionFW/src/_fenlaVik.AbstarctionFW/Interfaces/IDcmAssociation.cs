/*
 * Declares a DICOM sender. Callers register presentation contexts and preferred transfer syntaxes,
 * open an association with an IP, a port and calling and called AE titles, send datasets or files,
 * and then close it. ProgressCallback reports byte counts, and C_Echo checks the peer.
 */
using System.Collections.Generic;

namespace _fenlaVik.Interfaces
{
    public delegate bool DcmSendProgressCallback(object client, long fullsize, long cumulativeSent, long lastSent);

    public interface IDcmAssociation
    {
        string PreferredTS { set; }
        void AddPresentationContext(string SOPClass, string TransferSyntax);
        IEnumerable<string> PreferredTSList { get; set; }
        List<string> SuccessFullySentSOPInstanceUIDs { get; }
        void OpenAssociation(string Ip, int Port, string CallingAE, string CalledAE);
        void SendInstances(IDcmDataSet image);
        void SendInstances(string DicomFileName);
        /// <summary>
        /// deleteFiles defaults to Never, so files are kept unless the caller asks otherwise, and
        /// useParsing defaults to false.
        /// </summary>
        void SendInstances(List<IDcmFileNameWithAbstractSyntax> DicomFileNameList, TempFileDelete deleteFiles = TempFileDelete.Never, bool useParsing = false);
		void SendInstances(List<IDcmDataSetWithTransferSyntax> DicomFileNameList);
		void Close();
        void Dispose();

        /// <summary>
        /// Verifies data presentation services with peer application entity.
        /// </summary>
        /// <returns>Indicator of success (true) failure (false)</returns>
        bool C_Echo();

        event DcmSendProgressCallback ProgressCallback;
    }
}
