using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using DicomObjects;
using System.Collections.Generic;
using System.IO;

namespace DicomObjectsDicomAPIWrapper
{
    class DcmAssociation : IDcmAssociation
    {
        #region Private Members

        private DicomAssociation m_DicomAssociation;

        #endregion Private Members

        #region Events

        /// <summary>
        /// Raised to report send progress.
        /// </summary>
        public event DcmSendProgressCallback ProgressCallback;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DcmAssociation()
        {
            // The constructor is wrapped, but the next line is not; if WrapException returns
            // without rethrowing, m_DicomAssociation is still null there.
            ExceptionUtilities.WrapException(() =>
            {
                m_DicomAssociation = new DicomAssociation();
            });

            // This is set once in the constructor, so every later open, echo and send on this
            // association runs with it.
            m_DicomAssociation.ThrowStatusException = true;
        }

        #endregion Constructors

        #region IDcmAssociation Members

        /// <summary>
        /// Sets the Reference Transfer Syntax for the association.
        /// </summary>
        public string PreferredTS { set { m_DicomAssociation.PreferredTS = value; } }

        /// <summary>
        /// Adds a presentation context with its Syntax
        /// </summary>
        /// <param name="AbstractSyntax"></param>
        /// <param name="TransferSyntax"></param>
        public void AddPresentationContext(string AbstractSyntax, string TransferSyntax)
        {
            ExceptionUtilities.WrapException(() =>
            {
                // Presentation contexts are negotiated when the association opens, so they must be
                // added before OpenAssociation to take effect.
                m_DicomAssociation.RequestedContexts.Add(AbstractSyntax, TransferSyntax);
            });
        }

        /// <summary>
        /// Sets the list of preferred transfer syntaxes.
        /// </summary>
        public IEnumerable<string> PreferredTSList { get { return m_DicomAssociation.PreferredTSList; } set { ExceptionUtilities.WrapException(() => { m_DicomAssociation.PreferredTSList = value; }); } }

        /// <summary>
        /// A list of all the fully send Instance UID's.
        /// </summary>
        public List<string> SuccessFullySentSOPInstanceUIDs { get; }

        /// <summary>
        /// Open dicom association with the given parameters.
        /// </summary>
        /// <param name="Ip"></param>
        /// <param name="Port"></param>
        /// <param name="CallingAE"></param>
        /// <param name="CalledAE"></param>
        public void OpenAssociation(string Ip, int Port, string CallingAE, string CalledAE)
        {
            ExceptionUtilities.WrapException(() =>
            {
                m_DicomAssociation.Open(Ip, Port, CallingAE, CalledAE);
            });
        }

        /// <summary>
        /// Sends the given instance.
        /// </summary>
        /// <param name="image"></param>
        public void SendInstances(IDcmDataSet image)
        {
            // The interface signature says data set but the receiving object is really an image. So we can safely cast here.
            // Also, we want to produce an empty BOT if we are not streaming.
            m_DicomAssociation.WriteBehaviour = SetWriteBehaviours(true);

            ExceptionUtilities.WrapException(() =>
            {
                // The argument must be a DcmDataSet. The implicit operator returns its wrapped
                // DicomImage, which is null for a DcmDataSet built from a plain DicomDataSet.
                m_DicomAssociation.SendInstances((DicomImage)(image as DcmDataSet));
            });

        }

        /// <summary>
        /// Sends the given DICOM file.
        /// </summary>
        /// <param name="DicomFileName"></param>
        public void SendInstances(string DicomFileName)
        {
            // Files are sent with a written basic offset table on non-seekable output. The
            // in-memory image overload above asks for an empty one.
            m_DicomAssociation.WriteBehaviour = SetWriteBehaviours(false);

            ExceptionUtilities.WrapException(() =>
            {
                m_DicomAssociation.SendInstances(DicomFileName);
            });
        }

        /// <summary>
        /// Closes the association.
        /// </summary>
        public void Close()
        {
            ExceptionUtilities.WrapException(() =>
            {
                m_DicomAssociation.Close();
            });
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the Dispose method is called.
        /// </summary>
        public void Dispose()
        {
            ExceptionUtilities.WrapException(() =>
            {
                m_DicomAssociation.Dispose();
            });
        }

        #endregion IDcmAssociation Members

        #region Private Functions

        /// <summary>
        /// Setting of the write behaviors.
        /// </summary>
        /// <param name="OmitBOT">if true this produces an empty basic offset table not utilazing the full potential of the file.
        ///                       if false this produces a basic offset table for better file structure.</param>
        /// <returns>Collection of write behavors.</returns>
        private DicomObjects.WriteBehaviours SetWriteBehaviours(bool OmitBOT)
        {
            // A seekable target always gets a created offset table, and only the non-seekable case
            // follows OmitBOT. Sequences are always written with explicit lengths.
            return new DicomObjects.WriteBehaviours
            {
                AllowOddLengths = true,
                ChangeLossyUIDs = false,
                SeekableBotHandling = DicomObjects.Enums.BasicOffsetTableHandling.CreateBasicOffsetTable,
                NonSeekableBotHandling = OmitBOT ? DicomObjects.Enums.BasicOffsetTableHandling.EmptyBasicOffsetTable : DicomObjects.Enums.BasicOffsetTableHandling.WriteBasicOffsetTable,
                ImplicitSequenceItemLength = false,
                ImplicitSequenceLength = false
            };
        }
        #endregion Private Functions

        #region IDcmAssociation Functionality

        public bool C_Echo()
        {
            // Success means only that Echo returned 0.
            return ExceptionUtilities.Try<bool>(() => { return this.m_DicomAssociation.Echo() == 0; });
        }

        public void SendInstances(List<IDcmFileNameWithAbstractSyntax> DicomFileNameList, TempFileDelete deleteFiles = TempFileDelete.None, bool useParsing = false)
        {
            // Every file is sent before any is deleted. If a send throws out of this loop, no file
            // is deleted.
            foreach (var dataSet in DicomFileNameList)
            {
                SendInstances(dataSet.FileName);
            }

            //Delete the stored files
            if (deleteFiles == TempFileDelete.None)
                return;

            // Any TempFileDelete value other than None deletes the whole list. Failed deletes are
            // ignored, so one locked file does not stop the rest.
            foreach (var Content in DicomFileNameList)
            {
                try
                {
                    File.Delete(Content.FileName);
                }
                catch { }
            }
        }

        public void SendInstances(List<IDcmDataSetWithTransferSyntax> DicomInstanceList)
        {
            foreach (var dataSetTS in DicomInstanceList)
            {
                // PreferredTS is set before each send. The last instance's syntax stays on the
                // association afterwards.
                PreferredTS = dataSetTS.TransferSyntax;
                SendInstances(dataSetTS.DataSet);
            }
        }

        #endregion IDcmAssociation Functionality
    }
}
