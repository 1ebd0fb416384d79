using _fenlaVik.Interfaces;
using FellowOakDicom;
using FellowOakDicom.Imaging.Codec;
using FellowOakDicom.Network;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FellowOakDicomAPIWrapper
{
    /// <summary>
    /// Fellow-Oak implementation of IDcmAssociation: C-ECHO and C-STORE as a service class user.
    /// Each operation runs on an association of its own, requested with the presentation contexts added and those its
    /// instances need, and released when the operation is done.
    /// </summary>
    public class DcmAssociation : IDcmAssociation
    {
        #region Private Members

        private string m_Host;

        private int m_Port;

        private string m_CallingAE;

        private string m_CalledAE;

        private string m_PreferredTS;

        private readonly List<DicomPresentationContext> m_RequestedContexts = new List<DicomPresentationContext>();

        #endregion Private Members

        #region Events

        /// <summary>
        /// Raised after each part of an instance is sent; returning false stops the sending and aborts the association.
        /// </summary>
        public event DcmSendProgressCallback ProgressCallback;

        #endregion Events

        #region IDcmAssociation Members

        /// <summary>
        /// Sets the transfer syntax data sets are sent in.
        /// </summary>
        public string PreferredTS { set { m_PreferredTS = value; } }

        /// <summary>
        /// Adds a presentation context with its transfer syntax to those requested.
        /// </summary>
        /// <param name="SOPClass">The abstract syntax</param>
        /// <param name="TransferSyntax">The transfer syntax</param>
        public void AddPresentationContext(string SOPClass, string TransferSyntax)
        {
            ExceptionUtilities.WrapException(() => OfferContext(SOPClass, DicomTransferSyntax.Parse(TransferSyntax)), SOPClass);
        }

        /// <summary>
        /// The preferred transfer syntaxes; data sets are sent in the first one unless <see cref="PreferredTS"/> is set.
        /// </summary>
        public IEnumerable<string> PreferredTSList { get; set; }

        /// <summary>
        /// A list of all the instance UIDs the peer stored (status success or warning).
        /// </summary>
        public List<string> SuccessFullySentSOPInstanceUIDs { get; } = new List<string>();

        /// <summary>
        /// Sets the peer of the associations the operations run on.
        /// </summary>
        /// <param name="Ip">Host name or address</param>
        /// <param name="Port">Port</param>
        /// <param name="CallingAE">The own application entity title</param>
        /// <param name="CalledAE">The peer's application entity title</param>
        public void OpenAssociation(string Ip, int Port, string CallingAE, string CalledAE)
        {
            m_Host = Ip;
            m_Port = Port;
            m_CallingAE = CallingAE;
            m_CalledAE = CalledAE;
        }

        /// <summary>
        /// Sends the given instance, written while it is sent.
        /// </summary>
        /// <param name="image">The instance</param>
        public void SendInstances(IDcmDataSet image)
        {
            var request = CreateRequest(image, m_PreferredTS ?? PreferredTSList?.FirstOrDefault());
            ThrowOnFailures(Store(new List<DicomCStoreRequest> { request }, (long)image.AccumulatedSizeChanges));
        }

        /// <summary>
        /// Sends the given DICOM file.
        /// </summary>
        /// <param name="DicomFileName">The file</param>
        public void SendInstances(string DicomFileName)
        {
            DicomCStoreRequest request = null;
            ExceptionUtilities.WrapException(() => request = new DicomCStoreRequest(DicomFileName), DicomFileName);
            ThrowOnFailures(Store(new List<DicomCStoreRequest> { request }, new FileInfo(DicomFileName).Length));
        }

        /// <summary>
        /// Sends the given DICOM files on one association (entries without a file are passed over), then deletes them as
        /// <paramref name="deleteFiles"/> says: <see cref="TempFileDelete.Always"/> all of them, <see cref="TempFileDelete.FilesOnly"/>
        /// those the peer stored, <see cref="TempFileDelete.OnlyIfNoErrorWarning"/> those stored without warning.
        /// </summary>
        /// <param name="DicomFileNameList">The files with their abstract syntaxes</param>
        /// <param name="deleteFiles">Which files to delete</param>
        /// <param name="useParsing">Read each file into a data set and send that, instead of sending the file as it is stored</param>
        public void SendInstances(List<IDcmFileNameWithAbstractSyntax> DicomFileNameList, TempFileDelete deleteFiles = TempFileDelete.Never, bool useParsing = false)
        {
            var files = DicomFileNameList.Where(file => file?.FileName != null).ToList();
            var requests = new List<DicomCStoreRequest>();
            var statuses = new Dictionary<DicomCStoreRequest, DicomStatus>();
            try
            {
                foreach (var file in files)
                {
                    ExceptionUtilities.WrapException(() =>
                    {
                        var request = useParsing
                            ? new DicomCStoreRequest(DicomFile.Open(file.FileName, Encoding.UTF8, null, FileReadOption.Default, int.MaxValue, null))
                            : new DicomCStoreRequest(file.FileName);
                        if (!string.IsNullOrEmpty(file.AbstractSyntax))
                        {
                            OfferContext(file.AbstractSyntax, request.TransferSyntax);
                        }
                        requests.Add(request);
                    }, file.FileName);
                }
                if (requests.Count > 0)
                {
                    statuses = Store(requests, files.Sum(file => new FileInfo(file.FileName).Length));
                }
            }
            finally
            {
                for (int i = 0; i < files.Count; i++)
                {
                    DicomStatus status = i < requests.Count && statuses.TryGetValue(requests[i], out var s) ? s : null;
                    if (deleteFiles == TempFileDelete.Always ||
                        deleteFiles == TempFileDelete.FilesOnly && status != null && status.State != DicomState.Failure ||
                        deleteFiles == TempFileDelete.OnlyIfNoErrorWarning && status != null && status.State == DicomState.Success)
                    {
                        try
                        {
                            File.Delete(files[i].FileName);
                        }
                        catch { }
                    }
                }
            }
            ThrowOnFailures(statuses);
        }

        /// <summary>
        /// Sends the given instances on one association, each in its transfer syntax.
        /// </summary>
        /// <param name="DicomInstanceList">The instances with their transfer syntaxes</param>
        public void SendInstances(List<IDcmDataSetWithTransferSyntax> DicomInstanceList)
        {
            var requests = DicomInstanceList.Select(item => CreateRequest(item.DataSet, item.TransferSyntax)).ToList();
            ThrowOnFailures(Store(requests, DicomInstanceList.Sum(item => item.SummSize)));
        }

        /// <summary>
        /// Verifies data presentation services with the peer application entity (C-ECHO).
        /// </summary>
        /// <returns>Indicator of success (true) failure (false)</returns>
        public bool C_Echo()
        {
            bool success = false;
            var request = new DicomCEchoRequest { OnResponseReceived = (rq, response) => success = response.Status.State == DicomState.Success };
            Send(new List<DicomRequest> { request }, 0);
            return success;
        }

        /// <summary>
        /// Closes the association: no operation runs on it afterwards.
        /// </summary>
        public void Close()
        {
            m_Host = null;
        }

        /// <summary>
        /// Releases the association.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion IDcmAssociation Members

        #region Private Functions

        private void OfferContext(string AbstractSyntax, DicomTransferSyntax TransferSyntax)
        {
            if (!m_RequestedContexts.Any(c => c.AbstractSyntax == AbstractSyntax && c.TransferSyntaxes.Contains(TransferSyntax)))
            {
                m_RequestedContexts.Add(new DicomPresentationContext(AbstractSyntax, TransferSyntax));
            }
        }

        /// <summary>
        /// The request for an instance: its pixel data prepared as for writing, in the wanted transfer syntax.
        /// </summary>
        private DicomCStoreRequest CreateRequest(IDcmDataSet Image, string TransferSyntax)
        {
            DicomCStoreRequest request = null;
            ExceptionUtilities.WrapException(() =>
            {
                DcmDataSet image = Image as DcmDataSet;
                image.PrepareImage();
                DicomDataset dataset = image;
                if (TransferSyntax != null && DicomTransferSyntax.Parse(TransferSyntax) != dataset.InternalTransferSyntax)
                {
                    dataset = new DicomTranscoder(dataset.InternalTransferSyntax, DicomTransferSyntax.Parse(TransferSyntax), null, null).Transcode(dataset);
                }
                request = new DicomCStoreRequest(new DicomFile(dataset));
            }, Image.InstanceUID);
            return request;
        }

        /// <summary>
        /// Sends C-STORE requests; the instances stored are added to <see cref="SuccessFullySentSOPInstanceUIDs"/>.
        /// </summary>
        /// <returns>The status the peer answered to each request</returns>
        private Dictionary<DicomCStoreRequest, DicomStatus> Store(List<DicomCStoreRequest> Requests, long FullSize)
        {
            var statuses = new Dictionary<DicomCStoreRequest, DicomStatus>();
            foreach (var request in Requests)
            {
                request.OnResponseReceived = (rq, response) =>
                {
                    statuses[request] = response.Status;
                    if (response.Status.State == DicomState.Success || response.Status.State == DicomState.Warning)
                    {
                        SuccessFullySentSOPInstanceUIDs.Add(request.SOPInstanceUID);
                    }
                };
            }
            Send(Requests.Cast<DicomRequest>().ToList(), FullSize);
            return statuses;
        }

        /// <summary>
        /// Runs requests on an association, reporting the progress of the data sent.
        /// </summary>
        private void Send(List<DicomRequest> Requests, long FullSize)
        {
            if (m_Host == null)
            {
                throw new InvalidOperationException("The association is not open.");
            }
            long cumulativeSent = 0;
            var client = new DicomClient(m_Host, m_Port, m_CallingAE, m_CalledAE);
            client.AdditionalPresentationContexts.AddRange(m_RequestedContexts);
            client.DataSent = (request, lastSent) =>
            {
                cumulativeSent += lastSent;
                return ProgressCallback?.Invoke(this, FullSize, cumulativeSent, lastSent) ?? true;
            };
            foreach (var request in Requests)
            {
                client.AddRequest(request);
            }
            ExceptionUtilities.WrapException(() => client.Send(), $"{m_CalledAE} at {m_Host}:{m_Port}");
        }

        /// <summary>
        /// Throws if the peer did not store an instance.
        /// </summary>
        private void ThrowOnFailures(Dictionary<DicomCStoreRequest, DicomStatus> Statuses)
        {
            var failures = Statuses.Where(s => s.Value.State != DicomState.Success && s.Value.State != DicomState.Warning)
                                   .Select(s => $"{s.Key.SOPInstanceUID}: {s.Value}").ToList();
            if (failures.Count > 0)
            {
                ExceptionUtilities.WrapException(() => throw new DicomNetworkException("C-STORE failed for " + string.Join("; ", failures)));
            }
        }

        #endregion Private Functions
    }
}
