/*
 * Runs a background worker that drains a ConcurrentQueue of SendingQueue items, opening one DICOM
 * association per item and sending either files or in-memory datasets to the configured node. A
 * ManualResetEvent wakes the loop. Callers construct a worker, Start it, signal RestartSending
 * when work is added, call MayStopIfBufferIsEmpty so the loop can end once the queue is empty,
 * then Join. Static fields are shared by every instance: the byte counter, the bag of sent SOP
 * Instance UIDs, hardStop, and LastException, whose first assignment ends the loop of every
 * worker.
 */
using _fenlaVik.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;

namespace _fenlaVik
{
    public class SendingThread
    {
        /// <summary>
        /// Read by DcmAssociationCallback; while true, the callback returns false to every
        /// association.
        /// </summary>
        public static bool hardStop;
        /// <summary>
        /// Holds the first exception from any worker; once it is non-null, every RunThread loop
        /// exits after its current pass.
        /// </summary>
        public static Exception LastException = null;
        private static object aLoc = new object();
        public static ConcurrentBag<string> SuccessfullySentSOPInstanceUIDs { get; set; } = new ConcurrentBag<string>();
        private Thread m_thread = null;
        private ConcurrentQueue<SendingQueue> m_Queues;
        private ManualResetEvent m_StartSendEvent = new ManualResetEvent(false);
        public string NameOrIP { get; set; }
        public int Port { get; set; }
        public string ThisAET { get; set; }
        public string CalledAET { get; set; }
        public event NodeTargetProgressCallback ProgressCallback;
        bool m_terminateIfEmpty;
        /// <summary>
        /// WaitOne(0) tests the event without blocking, so this is true while a send pass is
        /// signalled or running.
        /// </summary>
        public bool isActive
        {
            get
            {
                return m_StartSendEvent.WaitOne(0);
            }
        }
        public SendingThread(ConcurrentQueue<SendingQueue> sendingQueues, string NameOrIP, int Port, string ThisAET, string CalledAET)
        {
            // The thread is created here but not started; Start must be called separately.
            m_thread = new System.Threading.Thread(RunThread);
            m_thread.Name = "SendingThread " + m_thread.ManagedThreadId;
            m_Queues = sendingQueues;
            this.NameOrIP = NameOrIP;
            this.Port = Port;
            this.ThisAET = ThisAET;
            this.CalledAET = CalledAET;

            m_terminateIfEmpty = false;
        }
        public void RunThread()
        {
            System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(OnNetworkAvailabilityChanged);
            // Signals the event before the first wait, so the first pass drains whatever is
            // already queued.
            this.RestartSending();
            while (LastException == null)
            {
                m_StartSendEvent.WaitOne();
                this.SendFromQueue();
                // Resets, then checks the queue again: if items arrived after SendFromQueue
                // emptied it, the event is set again so those items are not left waiting.
                m_StartSendEvent.Reset();
                if (!m_Queues.IsEmpty)
                    m_StartSendEvent.Set();
                // The loop exits only when a stop has been requested and the queue is empty;
                // otherwise it waits again.
                if (m_terminateIfEmpty)
                {
                    if (m_Queues.IsEmpty)
                        break;
                }
            }
        }
        public void Join() => m_thread.Join();
        public void Start() => m_thread.Start();
        public void RestartSending() => m_StartSendEvent.Set();
        public void MayStopIfBufferIsEmpty()
        {
            m_terminateIfEmpty = true;
            m_StartSendEvent.Set();
        }
        public int ManagedThreadId() => m_thread.ManagedThreadId;
        static long _summSize = 0;
        public long SentBytes => _summSize;
        /// <summary>
        /// Adds each chunk to the static total atomically, so concurrent workers report one
        /// combined byte count to ProgressCallback.
        /// </summary>
        public bool DcmAssociationCallback(object client, long fullsize, long cumulativeSent, long lastSentBytes)
        {
            System.Threading.Interlocked.Add(ref _summSize, lastSentBytes);
            ProgressCallback?.Invoke(_summSize);
            return !hardStop;
        }
        public static void ResetSummSize() => Interlocked.Exchange(ref _summSize, 0);
        /// <summary>
        /// Empties the bag by calling TryTake repeatedly until nothing is left.
        /// </summary>
        public static void ClearSuccessfullySentSOPInstanceUIDs()
        {
            string ssopiuid_str;
            while (SuccessfullySentSOPInstanceUIDs.TryTake(out ssopiuid_str)) ;
        }

        #region NetworkChange
        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
        }
        #endregion
        private SendingQueue getNextToSend()
        {
            SendingQueue queue;
            // IsEmpty is only a hint; TryDequeue can still fail if another worker took the last
            // item, and the null return then ends the drain.
            if (!m_Queues.IsEmpty)
                if (m_Queues.TryDequeue(out queue))
                {
                    queue.transferStatus = TransferStatus.inProgress;
                    return queue;
                }
            return null;
        }

        private void SendFromQueue()
        {
            SendingQueue queue = null;
            List<IDcmFileNameWithAbstractSyntax> filesToSend = null;
            try
            {


                // Processes items until the queue is empty or any worker has recorded an
                // exception.
                while ((queue = getNextToSend()) != null)
                {
                    if (LastException != null)
                        break;
                    filesToSend = null;
                    if (queue.isFile)
                    {
                        filesToSend = queue.GetFileNamesFromQueue();
                        this.SendFiles(filesToSend);
                    }
                    else
                    {
                        var dataItems = queue.GetDcmDataItemsFromQueue();
                        this.SendDcmDatasets(dataItems);
                    }
                    // Status becomes sentSuccess only when the send returned without throwing; an
                    // item whose send throws stays inProgress.
                    queue.transferStatus = TransferStatus.sentSuccess;
                }
            }
            catch (Exception e)
            {
                // Uses a double-checked lock so that only the first exception across all workers
                // is kept.
                if (LastException == null)
                {
                    lock (aLoc)
                    {
                        if (LastException == null)
                            LastException = e;
                    }
                }
            }
        }

        private void SendFiles(List<IDcmFileNameWithAbstractSyntax> filesToSend)
        {
            var Association = __WrapperFactory.Instance.NewDcmAssociation();
            Association.ProgressCallback += new DcmSendProgressCallback(DcmAssociationCallback);
            // Strips one leading backslash from the host, so \pacs01 becomes pacs01; the property
            // is overwritten, so later items reuse the stripped name.
            if (this.NameOrIP[0] == '\\')
                this.NameOrIP = this.NameOrIP.Substring(1);
            Association.OpenAssociation(this.NameOrIP, this.Port, this.ThisAET, this.CalledAET);
            Association.SendInstances(filesToSend, TempFileDelete.FilesOnly, false);    // Use the default transfer syntax here, see also Oviyam
            // UIDs the association reports as sent are copied into the static bag that all workers
            // share.
            foreach (var n in Association.SuccessFullySentSOPInstanceUIDs)
                SuccessfullySentSOPInstanceUIDs.Add(n);
            Association.Close();
            Association.Dispose();
        }

        private void SendDcmDatasets(List<IDcmDataSetWithTransferSyntax> dataItems)
        {
            var Association = __WrapperFactory.Instance.NewDcmAssociation();
            Association.ProgressCallback += new DcmSendProgressCallback(DcmAssociationCallback);
            if (this.NameOrIP[0] == '\\')
                this.NameOrIP = this.NameOrIP.Substring(1);
            Association.OpenAssociation(this.NameOrIP, this.Port, this.ThisAET, this.CalledAET);
            Association.SendInstances(dataItems);    // Use the default transfer syntax here, see also Oviyam
            foreach (var n in Association.SuccessFullySentSOPInstanceUIDs) SuccessfullySentSOPInstanceUIDs.Add(n);
            Association.Close();
            Association.Dispose();
        }
    }
}
