/*
 * Sends DICOM instances to a network node over associations, either directly on the calling thread
 * or through a pool of SendingThread workers that all read one shared static queue. Write is
 * called repeatedly, and imageIndex picks the route. Indices 0 and -1 write a temp file and
 * enqueue it. Positive indices collect files into two size-balanced level queues. Indices below -1
 * keep the dataset in memory, and -2 also flushes everything, tops up the pool, waits for the
 * workers and resets the static state. Queues, threads, temp paths and the progress callback are
 * static, so every instance shares them. A worker error stored in SendingThread.LastException
 * makes the next Write throw.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;

namespace _fenlaVik {
    /// <summary>
    /// Instances hold only connection settings; all sending state lives in static fields, so two
    /// targets used at the same time share one queue set and one thread pool.
    /// </summary>
    public class DicomNodeTarget : ITarget {

        /// <summary>
        /// Static limit that every constructor, InitFrom or SendingThreadLimit setter overwrites
        /// for all instances. Zero makes Write send synchronously on its own association; up to 3
        /// sends lower-level images through the two level queues, higher values put them into the
        /// main queue.
        /// </summary>
        static int MaxThreadNumber = 3;
        /// <summary>
        /// If the Conversion Ended
        /// </summary>
        public static bool ConversionEnded { get; internal set; } = false;
        /// <summary>
        /// Holds lower-level (imageIndex &gt; 0) files. Each new file goes to whichever of the two
        /// queues has the smaller SummSize, e.g. 10 MB against 12 MB sends it to this one. The two
        /// queues are handed to the workers as single units when -2 arrives.
        /// </summary>
        static private ConcurrentQueueWithFileSize Zlevel_fileNames1 = new ConcurrentQueueWithFileSize();
        static private ConcurrentQueueWithFileSize Zlevel_fileNames2 = new ConcurrentQueueWithFileSize();
        /// <summary>
        /// Datasets passed with imageIndex below -1 are kept in memory rather than written to temp
        /// files, and are queued together as one sending unit at -2.
        /// </summary>
        static private ConcurrentQueue<DcmDataItem> other_DcmItems = new ConcurrentQueue<DcmDataItem>();
        /// <summary>
        /// List of active sending threads
        /// </summary>
        static private List<SendingThread> sendingThreads = new List<SendingThread>();
        /// <summary>
        /// Queues for sending using several parallel threads
        /// </summary>
        static private QueueToSendWithSize sendingQueues = new QueueToSendWithSize();
        /// <summary>
        /// Returns the list of successfully sent SOP Instance UIDs
        /// </summary>
        /// <returns></returns>
        public string[] GetSuccessfullySentSOPInstanceUIDs() {
            // Reads the static list kept by SendingThread, which Write clears when the series UID
            // changes, so it covers only the current series.
            return SendingThread.SuccessfullySentSOPInstanceUIDs.ToArray();
        }
        /// <summary>
        /// Every temp file Write creates is recorded here so CleanUp can delete them on error, stop
        /// or RegionLocalizer failure.
        /// </summary>
        static private ConcurrentBag<string> m_TempFilePaths = new ConcurrentBag<string>();



        /// <summary>
        /// Called from C++ to create a full-configured target object
        /// </summary>
        /// <param name="NameOrIP"></param>
        /// <param name="Port"></param>
        /// <param name="ThisAET"></param>
        /// <param name="CalledAET"></param>
        /// <param name="SendingThreadLimit"></param>
        public DicomNodeTarget(string NameOrIP, int Port, string ThisAET, string CalledAET, int SendingThreadLimit, bool bPerformHardStop, bool OmitBOT, bool bUseExtendedOffsetTable,
            NetworkSendingProgressCallbackType delegateSendingProgressCallback) : this(OmitBOT, bUseExtendedOffsetTable) {
            this.NameOrIP = NameOrIP;
            this.Port = Port;
            this.ThisAET = ThisAET;
            this.CalledAET = CalledAET;
            this.PerformHardStop = bPerformHardStop;
            // The thread limit is static, so this also changes the limit for every other instance.
            MaxThreadNumber = SendingThreadLimit;
            // A null callback leaves any callback set by an earlier target in place.
            if (delegateSendingProgressCallback != null)
                ms_SendingProgressCallback = delegateSendingProgressCallback;
        }
        /// <summary>
        /// Leaves host, port and AE titles unset; they must come from InitFrom or the setters
        /// before anything is sent.
        /// </summary>
        public DicomNodeTarget(bool OmitBOT, bool UseExtendedOffsetTable) {
            this.OmitBOT = OmitBOT;
            this.UseExtendedOffsetTable = UseExtendedOffsetTable;
        }
        /// <summary>
        /// Used for automatically populating a queue from multiple calls of System Distribution Add In (C#)
        /// </summary>
        /// <param name="Source"></param>
        public void InitFrom(DicomNodeTarget Source) {
            // UseExtendedOffsetTable and PerformHardStop are not copied and keep this instance's
            // values.
            NameOrIP = Source.NameOrIP;
            Port = Source.Port;
            ThisAET = Source.ThisAET;
            CalledAET = Source.CalledAET;
            OmitBOT = Source.OmitBOT;
            MaxThreadNumber = Source.SendingThreadLimit;
        }
        /// <summary>
        /// Series UID from the previous Write, used to detect the start of a new series.
        /// </summary>
        private static string CurrentSeriesUID = null;
        private static NetworkSendingProgressCallbackType ms_SendingProgressCallback = null;
        public string NameOrIP { get; set; }
        public int Port { get; set; }
        public string ThisAET { get; set; }
        public string CalledAET { get; set; }
        public bool PerformHardStop { get; set; }
        public bool OmitBOT { get; set; }
        public bool UseExtendedOffsetTable { get; set; }
        /// <summary>
        /// Reads and writes the static limit, so all instances see the same value.
        /// </summary>
        public int SendingThreadLimit { get => MaxThreadNumber; set => MaxThreadNumber = value; }
        /// <summary>
        /// Build single dataset
        /// </summary>
        /// <param name="Data">Attribute items. Do not include SOP CommonTypeSource and ImageType</param>
        /// <param name="imageIndex">Used to report approximate progress of dcm files writing. Set to 0 if not needed</param>
        /// <param name="TransferSyntax">TransferSyntax</param>
        /// <param name="ImageFlavorName">ImageType.FlavorName. Set to empty of notm needed</param>
        /// <param name="InstanceOrderNumber">Instance Order Number inside the Dimension Index. Set to 0 if not needed</param>
        /// <param name="InstanceUID">You can create it by __WrapperFactory.Instance.Utilities.GenerateUID()</param>
        /// <param name="InConcatenationNumber">InConcatenationNumber inside the Dimension Index. Set to 0 if not needed</param>
        /// <param name="ConcatenationUID">ConcatenationUID inside the Dimension Index. Set to the same value as seriesUID, if not needed</param>
        /// <param name="CanOverwrite"></param>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="Exception"></exception>
        public string Write(IDcmDataSet Data, int imageIndex, string TransferSyntax, string ImageFlavorName = "", int InstanceOrderNumber = 0, string InstanceUID = "", int InConcatenationNumber = -1, string ConcatenationUID = "", bool CanOverwrite = false) {
            string tempFilePath = "";
            string CurrentSeriesUIDString = Data.Get<string>(Keyword.SeriesInstanceUID); ;
            // No reset happens on the first call after startup or cleanup (stored UID null), only
            // on a switch to another series. Example: series A then B clears the previous error,
            // the sent-UID list and hardStop before B is processed.
            if (CurrentSeriesUID != null && CurrentSeriesUID != CurrentSeriesUIDString) {
                SendingThread.LastException = null;
                SendingThread.ClearSuccessfullySentSOPInstanceUIDs();
                SendingThread.hardStop = false;
            }
            CurrentSeriesUID = CurrentSeriesUIDString;
            var sopClassUID = Data.Get<string>(Keyword.SOPClassUID);
            try {
                // An error a worker hit on an earlier file aborts this call and goes through the
                // catch below, which drops queued data and deletes temp files.
                if (SendingThread.LastException != null) {
                    
                    throw SendingThread.LastException;
                }
                // With OmitBOT every non-negative index is sent at once from the in-memory dataset
                // on a new association, with no temp file and no queueing.
                if (OmitBOT && imageIndex >= 0) {
                    return WriteOmitBOT(Data, TransferSyntax);
                }
                else if (imageIndex >= -1) {
                    string tempDir = Path.Combine(Path.GetTempPath(), "QUADEDORConverterDicomSend");
                    Directory.CreateDirectory(tempDir);
                    FileTarget fileTarget = new FileTarget(false, this.UseExtendedOffsetTable, tempDir) { ExplicitLengthSequences = false };
                    // GetRandomFileName gives a unique name, which is split back into base name
                    // and extension for FileTarget.
                    var tempFilename = Path.GetRandomFileName() + ".tmp";
                    fileTarget.BaseFileName = Path.GetFileNameWithoutExtension(tempFilename);
                    fileTarget.FileExtension = Path.GetExtension(tempFilename);
                    // Both flags are turned on together only when a concatenation number other
                    // than -1 is passed.
                    fileTarget.UseInstanceNumber = fileTarget.UseInConcatenationNumber = InConcatenationNumber == -1 ? false : true;
                    tempFilePath = fileTarget.Write(Data, imageIndex, TransferSyntax,
                       ImageFlavorName,
                       InstanceOrderNumber, InstanceUID, InConcatenationNumber, ConcatenationUID, false);
                    m_TempFilePaths.Add(tempFilePath);
                    // With no worker threads the file is sent synchronously and Write returns
                    // here, skipping all queueing below.
                    if (MaxThreadNumber == 0) {
                        return sendThroghOwnThread(TransferSyntax, tempFilePath);
                    }
                }
                else {
                    // With no worker threads, indices below -1 are sent straight from memory.
                    if (MaxThreadNumber == 0)
                        return sendThroghOwnThread(Data, TransferSyntax);
                }

                // A main image starts a new worker only while fewer than two are running and the
                // limit is not reached. With limit 3, at most two start here and the third starts
                // at -2. Otherwise the first inactive worker is restarted so queued files keep
                // moving.
                if (imageIndex == 0) {
                    // Main Image files - Already optimized file is sent to Target CallBack
                    sendingQueues.Enqueue(new SendingQueue(new DcmFileNameWithAbstractSyntax(tempFilePath, sopClassUID)));
                    if (numberOfRunningThreads < MaxThreadNumber && numberOfRunningThreads < 2) {
                        if (!RegionLocalizer.ErrorDuringCreate)
                            ThreadStarter();
                    }
                    else {
                        // Restarting the sending thats slowed down
                        foreach (var sendingThread in sendingThreads) {
                            if (!sendingThread.isActive) {
                                sendingThread.RestartSending();
                                break;
                            }
                        }
                    }
                    return null;
                }
                else if (imageIndex == -1) {
                    //LocalImages
                    sendingQueues.Enqueue(new SendingQueue(new DcmFileNameWithAbstractSyntax(tempFilePath, sopClassUID)));
                    return null;
                }
                else if (imageIndex > 0) {
                    // Lower level Images

                    if (MaxThreadNumber <= 3) {
                        // Ties go to the first queue, so with equal sizes the first queue fills
                        // first.
                        if (Zlevel_fileNames1.SummSize <= Zlevel_fileNames2.SummSize)
                            Zlevel_fileNames1.Enqueue(new DcmFileNameWithAbstractSyntax(tempFilePath, sopClassUID));
                        else
                            Zlevel_fileNames2.Enqueue(new DcmFileNameWithAbstractSyntax(tempFilePath, sopClassUID));
                    }
                    else {
                        // Addin will not to send more than 4 threads, so we add lower level images to Main sendingQueue.
                        sendingQueues.Enqueue(new SendingQueue(new DcmFileNameWithAbstractSyntax(tempFilePath, sopClassUID)));
                    }


                    return null;
                }
                else { // addInTile Index = -2, Other Conversion, Source and Empty 
                    // Every index below -1, including -2, stores its dataset in memory; only -2
                    // triggers the flush below.
                    other_DcmItems.Enqueue(new DcmDataItem(Data, TransferSyntax));

                    if (imageIndex == -2) {
                        // If RegionLocalizer reports an error, nothing collected is sent: temp
                        // files and all static state are discarded and Write returns normally.
                        if (RegionLocalizer.ErrorDuringCreate) {
                            CleanUp();
                            CleanStaticMembers();
                            return null;
                        }
                        else {
                            // With more than three threads the level queues were never filled, so
                            // they are not enqueued.
                            if(MaxThreadNumber <= 3) {
                                sendingQueues.Enqueue(new SendingQueue(Zlevel_fileNames1));
                                sendingQueues.Enqueue(new SendingQueue(Zlevel_fileNames2));
                            }

                            sendingQueues.Enqueue(new SendingQueue(other_DcmItems));
                            // Set before the final threads start so progress callbacks from then
                            // on report the end flag.
                            ConversionEnded = true;
                            // Tops the pool up to the limit; e.g. limit 3 with 2 running starts
                            // one more.
                            for (int i = numberOfRunningThreads; i < MaxThreadNumber; i++) {
                                ThreadStarter();
                            }
                            // Workers are told to stop once the queue runs dry, then each is
                            // joined, so the -2 call returns only after all data is sent or has
                            // failed.
                            foreach (var sendingThread in sendingThreads) {
                                sendingThread.MayStopIfBufferIsEmpty();
                            }
                            foreach (var sendingThread in sendingThreads) {
                                sendingThread.Join();
                                
                            }
                        }
                        // A worker failure during the final drain is rethrown here, and the catch
                        // below clears state again.
                        if (SendingThread.LastException != null) {
                           
                            throw SendingThread.LastException;
                        }
                        // Clears queues, threads, counters and the callback so the next conversion
                        // starts fresh.
                        CleanStaticMembers();
                        
                    }
                }
            }
            catch (Exception ce) {
                
                // On any error the remaining queue entries are dropped and workers stop once their
                // current buffers empty. Temp files and static state are then cleared and the
                // exception is rethrown to the caller.
                Console.WriteLine("DicomNodeTarget : " + ce.Message);
                SendingQueue tdf;
                while (sendingQueues.TryDequeue(out tdf)) {
                }
                foreach (var sendingThread in sendingThreads) {
                    // Will not send the remaining queues
                    sendingThread.MayStopIfBufferIsEmpty();
                }
                CleanUp();
                CleanStaticMembers();
                throw ce;
            }
            // Every path through Write returns null; no file path is ever handed back.
            return null;
        }

        /// <summary>
        /// Performs the C-Echo operation
        /// </summary>
        public bool C_Echo() {
            // Opens a one-off association that offers explicit VR little endian for the echo
            // context and returns the echo result. A failure deletes pending temp files and
            // rethrows.
            try {
                IDcmAssociation association = __WrapperFactory.Instance.NewDcmAssociation();
                association.AddPresentationContext("1.2.840.10008.1.1", TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.ExplicitVRLittleEndian]);

                // One leading backslash is removed from the host and stored back, e.g. "\host"
                // becomes "host". An empty NameOrIP throws at the index.
                if (NameOrIP[0] == '\\') {
                    NameOrIP = NameOrIP.Substring(1);
                }
                association.OpenAssociation(NameOrIP, Port, ThisAET, CalledAET);
                bool success = association.C_Echo();
                association.Close();
                association.Dispose();
                return success;
            }
            catch (Exception e) {
                Console.WriteLine("C-Echo Response Received : " + e.Message);
                CleanUp();
                throw;
            }

        }

        /// <summary>
        /// Handed to each worker. It passes the worker's count, the main queue's accumulated size
        /// and the end flag to the callback, if one is set.
        /// </summary>
        public static void SendingThreadProgressCallback(long count) {
            ms_SendingProgressCallback?.Invoke(count, sendingQueues.SummSize, ConversionEnded);
        }
        /// <summary>
        /// Sets hardStop from this instance and asks workers to stop when their buffers empty. It
        /// then deletes temp files and clears static state without waiting for the threads.
        /// </summary>
        public void Stop() {
            SendingThread.hardStop = this.PerformHardStop;
            foreach (var sendingThread in sendingThreads)
                sendingThread.MayStopIfBufferIsEmpty();
    
            CleanUp();
            CleanStaticMembers();
        }

        /// <summary>
        /// Counts every thread started since the last CleanStaticMembers, whether or not it is
        /// still running.
        /// </summary>
        static int numberOfRunningThreads {
            get {
                return sendingThreads.Count;
            }
        }

        /// <summary>
        /// Each worker reads the single static queue and connects with this instance's host, port
        /// and AE titles.
        /// </summary>
        void ThreadStarter() {
            var st = new SendingThread(sendingQueues, NameOrIP, Port, ThisAET, CalledAET);
            st.ProgressCallback += SendingThreadProgressCallback;
            sendingThreads.Add(st);
            st.Start();
        }

        /// <summary>
        /// The file size is added to the main queue's total so progress totals still grow on the
        /// synchronous path. The file is sent on a fresh association and then deleted, ignoring
        /// delete failures.
        /// </summary>
        private string sendThroghOwnThread(string TransferSyntax, string tempFilePath) {
            IDcmAssociation association = __WrapperFactory.Instance.NewDcmAssociation();

            this.OfferAndPreferTS(association, TransferSyntax);
            sendingQueues.IncrementSummSize(new FileInfo(tempFilePath).Length);
            if (NameOrIP[0] == '\\') {
                NameOrIP = NameOrIP.Substring(1);
            }
            association.OpenAssociation(NameOrIP, Port, ThisAET, CalledAET);
            association.SendInstances(tempFilePath);
            // delete the temporary file path here
            try { File.Delete(tempFilePath); } catch { }
            association.Close();
            association.Dispose();
            return null;
        }

        /// <summary>
        /// Like the file variant, but sends the dataset from memory and counts its
        /// AccumulatedSizeChanges toward the total.
        /// </summary>
        private string sendThroghOwnThread(IDcmDataSet Data, string TransferSyntax) {
            IDcmAssociation association = __WrapperFactory.Instance.NewDcmAssociation();

            this.OfferAndPreferTS(association, TransferSyntax);
            sendingQueues.IncrementSummSize((long)Data.AccumulatedSizeChanges);
            if (NameOrIP[0] == '\\') {
                NameOrIP = NameOrIP.Substring(1);
            }
            association.OpenAssociation(NameOrIP, Port, ThisAET, CalledAET);
            association.SendInstances(Data);
            association.Close();
            association.Dispose();
            return null;
        }

        /// <summary>
        /// OmitBOT path: sends the dataset directly without a temp file and counts its size the
        /// same way as the in-memory send.
        /// </summary>
        private string WriteOmitBOT(IDcmDataSet Data, string TransferSyntax) {
            IDcmAssociation association = __WrapperFactory.Instance.NewDcmAssociation();

            this.OfferAndPreferTS(association, TransferSyntax);
            sendingQueues.IncrementSummSize((long)Data.AccumulatedSizeChanges);
            if (NameOrIP[0] == '\\') {
                NameOrIP = NameOrIP.Substring(1);
            }
            association.OpenAssociation(NameOrIP, Port, ThisAET, CalledAET);
            association.SendInstances(Data);
            association.Close();
            association.Dispose();
            return null;
        }

        /// <summary>
        /// Adds one presentation context, the given syntax under the WSI SOP class, and marks that
        /// syntax preferred.
        /// </summary>
        void OfferAndPreferTS(IDcmAssociation Association, string TransferSyntax) {
            Association.PreferredTS = TransferSyntax;
            Association.AddPresentationContext(CommonWSIMetadata.c_WSISOPClassUID, TransferSyntax);
        }

        /// <summary>
        /// Drains the bag and deletes each file, ignoring failures such as a file already removed
        /// after a synchronous send.
        /// </summary>
        static void CleanUp() {
            while (!m_TempFilePaths.IsEmpty) {
                if (m_TempFilePaths.TryTake(out string tempFilePath)) {
                    try {
                        File.Delete(tempFilePath);
                    }
                    catch (Exception) {

                    }
                }
            }
        }

        /// <summary>
        /// Empties every static queue and the thread list, and resets size counters, the end flag
        /// and the callback. A later conversion must therefore pass the callback again through the
        /// full constructor.
        /// </summary>
        static void CleanStaticMembers() {
            DcmFileNameWithAbstractSyntax tdf;
            while (Zlevel_fileNames1.TryDequeue(out tdf)) { }
            Zlevel_fileNames1.ResetSummSize();
            while (Zlevel_fileNames2.TryDequeue(out tdf)) { }
            Zlevel_fileNames2.ResetSummSize();
            DcmDataItem qwe;
            while (other_DcmItems.TryDequeue(out qwe)) { }
            sendingThreads.Clear();
            // Empty the queue
            SendingQueue sq;
            while (sendingQueues.TryDequeue(out sq)) { }
            // Reset block size
            sendingQueues.ResetSummSize();
            SendingThread.ResetSummSize();
            ConversionEnded = false;
            ms_SendingProgressCallback = null;
        }
        /// <summary>
        /// Called from native code. "reference" to callbacke delegate.
        /// </summary>
        public delegate void NetworkSendingProgressCallbackType(double dPartial, double dTotal, bool bConversionEnded);
    }

}
