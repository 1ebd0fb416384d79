/*
 * Watches one folder for new slide files or slide directories and hands each finished slide to
 * SlideAddedAction on the WPF dispatcher. The watcher's Created handler and RegisterAsStucked
 * append to the write half of two double buffers. A BackgroundWorker runs ProcessReadBuffer about
 * once a second under m_Lock on the other half. Each pass checks whether an entry's content is
 * complete for MonitoredFormat, reports ready slides, keeps not-yet-ready entries as that half's
 * new content, and then flips m_iCurWriteBuffer. Enabling needs MonitoredFolder to point to an
 * existing folder, and the initial read uses MonitoredFormat to choose between subdirectories and
 * files.
 */
using Converter.Common;
using ErrorLog;
using SlideConverterManaged;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using SlideConverterManagedInterface;



namespace ConverterService
{
    public sealed class DirectoryMonitor : IDisposable
    {

        #region Constants
        /// <summary>
        /// Starting capacity of the buffers, the stuck lists and the per-pass file set; the lists
        /// grow past it as needed.
        /// </summary>
        const int m_ciInitialCapacity = 100;
        /// <summary>
        /// Pause in milliseconds after each pass of the worker loop, so queued entries are checked
        /// about once a second and carried-over entries about every second pass.
        /// </summary>
        const int m_ciUpdateIntervalMillisecs = 1000;
        #endregion Constants



        #region Properties

        /// <summary>
        /// When true, enabling clears both buffers and queues the folder's current content as if it
        /// had just been created; when false, only entries reported by the watcher are queued.
        /// </summary>
        public bool ReadInitialFolderContentOnEnable
        {
            get;
            set;
        }



        /// <summary>
        /// Backed directly by the watcher's Path; the setter throws ArgumentException for a path
        /// that doesn't exist at the time of assignment.
        /// </summary>
        public string MonitoredFolder
        {
            get
            {
                return m_Watcher.Path;
            }

            set
            {
                if (!Directory.Exists(value))
                {
                    throw new ArgumentException("The path must be an existing path.");
                }

                m_Watcher.Path = value;
            }
        }



        /// <summary>
        /// Selects the readiness checks and reporting branch in ProcessReadBuffer, and whether the
        /// initial read lists subdirectories or files; the value is also passed to the format
        /// checker's FormatCheckFocus.
        /// </summary>
        public SlideFormat MonitoredFormat
        {
            get
            {
                return m_eMonitoredFormat;
            }

            set
            {
                if (value == SlideFormat.NOT_IMPLEMENTED)
                {
                    m_FormatChecker.FormatCheckFocus(SlideFormat.NOT_IMPLEMENTED);
                    m_eMonitoredFormat = SlideFormat.NOT_IMPLEMENTED;
                }
                else
                {
                    m_FormatChecker.FormatCheckFocus(value);
                    m_eMonitoredFormat = value;
                }
            }
        }



        /// <summary>
        /// Receives slide path, detected format, time series index, the slide's file list and the
        /// keep-files flag, as passed by InvokeSlideAddedAction; while it is null, passes return at
        /// once and no buffer is consumed.
        /// </summary>
        public Action<string, SlideFormat, int, List<string>, bool> SlideAddedAction
        {
            get;
            set;
        }



        /// <summary>
        /// Called once at the end of every pass that ran, on the worker thread, even when no slide
        /// was reported.
        /// </summary>
        public Action SlideBatchAddedAction
        {
            get;
            set;
        }

        /// <summary>
        /// Called on the worker thread with each path given to RegisterAsStucked, together with
        /// MonitoredFormat, by the pass that reads the half the path was queued in.
        /// </summary>
        public Action<string, SlideFormat> SignSlideAsStuckedAction
        {
            get;
            set;
        }

        /// <summary>
        /// Returns paths to drop from the read half on each pass; matching is exact string equality
        /// with the queued path, and matching entries are discarded rather than retried.
        /// </summary>
        public Func<List<string>> GetSlideBlackListFunc
        {
            get;
            set;
        }

        /// <summary>
        /// Only read for OME_TIFF: when true a whole directory is reported as one slide after a
        /// TIFF format check; when false each master file found in the directory is reported on its
        /// own.
        /// </summary>
        public bool SlideIsDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// Enabling does nothing when ReadInitialFolderContent returns false, for example when the
        /// folder is missing or events are already on, so Enabled keeps its previous value. On
        /// enable the worker starts before watcher events are switched on.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_bEnabled;
            }

            set
            {
                // Disabling switches events off first so no new entries arrive, then clears the
                // loop flag; the worker still finishes its current pass and sleep before the loop
                // ends.
                if (value)   // Enable
                {
                    if (ReadInitialFolderContent())
                    {
                        // Worker Thread.
                        CreateAndStartWorkerThread();

                        // File System Event.
                        m_Watcher.EnableRaisingEvents = true;

                        // Remember.
                        m_bEnabled = true;
                    }
                }
                else  // Disable
                {
                    // File System Event.
                    m_Watcher.EnableRaisingEvents = false;

                    // Remember.
                    m_bEnabled = false;

                    // Worker Thread.
                    CancelAndDestroyWorkerThread();


                }
            }
        }

        /// <summary>
        /// Passed to the format checker when listing OME_TIFF master files in GetSlidesInDirectory.
        /// </summary>
        public bool ExpectDedicatedMasterFiles { get; set; } = true;
        #endregion Properties



        #region Constructors
        /// <summary>
        /// Subscribes only the watcher's Created event and leaves events off, puts the format
        /// checker in fast checking mode, and creates two slide buffers and two stuck lists.
        /// </summary>
        public DirectoryMonitor()
        {
            //---
            // Initialize file system watcher.
            //---
            {
                m_Watcher = new FileSystemWatcher();

                m_Watcher.Created += FileSystemWatcher_Created;


                m_Watcher.EnableRaisingEvents = false;
            }



            //---
            // Initialize slide format checker.
            //---
            {
                m_FormatChecker = new FormatChecker();
                m_FormatChecker.FastFormatChecking(true);
            }



            //---
            // Initiliaze slide queues.
            //---
            {
                // Each tuple holds path, master file name, time series index, file list and
                // keep-files flag; entries from the watcher or the initial read set only the path.
                m_aBuffers = new List<Tuple<string, string, int, List<string>, bool>>[2];

                m_aBuffers[0] = new List<Tuple<string, string, int, List<string>, bool>>(m_ciInitialCapacity);
                m_aBuffers[1] = new List<Tuple<string, string, int, List<string>, bool>>(m_ciInitialCapacity);
            }

            {
                m_aStucked = new List<string>[2];

                m_aStucked[0] = new List<string>(m_ciInitialCapacity);
                m_aStucked[1] = new List<string>(m_ciInitialCapacity);
            }

            {
                // With 1 as write half, content queued before the first pass lands in buffer 1;
                // the first pass reads the empty buffer 0 and flips, so that content is handled on
                // the second pass.
                m_iCurWriteBuffer = 1;
            }

            {
                m_eMonitoredFormat = SlideFormat.NOT_IMPLEMENTED;
            }

            {
                m_Lock = new object();
            }

            {
                m_bEnabled = false;
            }
        }



        /// <summary>
        /// Stops the worker loop and releases the watcher and format checker when Dispose was never
        /// called; Dispose suppresses this finalizer.
        /// </summary>
        ~DirectoryMonitor()
        {
            CancelAndDestroyWorkerThread();
            Dispose();
        }
        #endregion Constructors


        #region Methods

        /// <summary>
        /// Returns false to block enabling when events are already on or the folder is missing, and
        /// true otherwise, queueing folder content only when ReadInitialFolderContentOnEnable is
        /// set.
        /// </summary>
        private bool ReadInitialFolderContent()
        {
            if (m_Watcher.EnableRaisingEvents)
            {
                return false;
            }

            if (!Directory.Exists(MonitoredFolder))
            {
                return false;
            }

            if (!ReadInitialFolderContentOnEnable)
            {
                return true;
            }

            // Clear current queue
            m_iCurWriteBuffer = 1;
            // Clearing both halves drops every pending and carried-over entry, including stuck
            // ones, before the folder is read again.
            m_aBuffers[0].Clear();
            m_aBuffers[1].Clear();


            // (A) Get initial content of monitored folder.
            string[] aInitialFolderContent;
            // These formats are queued as top-level subdirectories, one per slide; other formats
            // are queued as top-level files.
            if (MonitoredFormat == SlideFormat.MRXS || MonitoredFormat == SlideFormat.DICOM ||
                MonitoredFormat == SlideFormat.OME_TIFF)
            {
                    aInitialFolderContent = Directory.GetDirectories(MonitoredFolder);
            }
            else
            {
                aInitialFolderContent = Directory.GetFiles(MonitoredFolder);
            }


            // (B) Add current folder content to initially filled and processed buffer.
            for (int iFolderContentIndex = 0; iFolderContentIndex < aInitialFolderContent.Length; ++iFolderContentIndex)
            {
                // Queued like watcher entries, with only the path set, into buffer 1 so the second
                // pass reads them.
                m_aBuffers[m_iCurWriteBuffer].Add(Tuple.Create<string, string, int, List<string>, bool>(aInitialFolderContent[iFolderContentIndex], null, 0,null, false));
            }

            return true;
        }


        /// <summary>
        /// Returns false without touching the buffers when SlideAddedAction is null, and true after
        /// a completed pass.
        /// </summary>
        private bool ProcessReadBuffer()
        {
            if (SlideAddedAction == null)
                return false;

            // The lock is held for the whole pass, including the dispatcher calls, until the index
            // flip at the end.
            lock (m_Lock)
            {
                // Entries that aren't ready yet collect here and become the read half's content
                // after the pass, so they are retried when this half is read again.
                List<Tuple<string, string, int, List<string>, bool>> listStucked = new List<Tuple<string, string, int, List<string>, bool>>(m_ciInitialCapacity);

                // File names already reported during this pass; an OME_TIFF entry whose file list
                // reuses them skips the exclusive open for those names.
                HashSet<string> setFilesAdded = new HashSet<string>(m_ciInitialCapacity);

                // Swap current with process buffer.
                int iCurReadBuffer = m_iCurWriteBuffer ^ 1;

                // Paths registered as stuck into this half since it was last read are reported now
                // and then forgotten.
                if (SignSlideAsStuckedAction != null)
                {
                    m_aStucked[iCurReadBuffer].ForEach(x => SignSlideAsStuckedAction.Invoke(x, MonitoredFormat));
                }
                m_aStucked[iCurReadBuffer].Clear();

                if (GetSlideBlackListFunc != null)
                {
                    // Each blacklisted path removes every queued entry with exactly that path.
                    GetSlideBlackListFunc.Invoke().ForEach(x=> m_aBuffers[iCurReadBuffer].RemoveAll(y => y.Item1 == x));
                }

                // Entries whose file or directory name starts with StuckedSlidePrefix are
                // discarded, not retried.
                m_aBuffers[iCurReadBuffer].RemoveAll(x => Path.GetFileName(x.Item1).StartsWith(StuckedSlidePrefix));


                foreach (Tuple<string, string, int, List<string>, bool> itSlide in m_aBuffers[iCurReadBuffer])
                {
                    try
                    {
                    // bContentReady starts true, so an IOException with any HResult other than the
                    // one checked below leaves the entry treated as ready.
                    bool bContentReady = true;
                    bool bApplicableForSlideAddedInvocation = true;

                    string strSlideNameCur = itSlide.Item1;
                    string strMasterFileCur = itSlide.Item2;
                    int iTimeSeriesIndexCur = itSlide.Item3;
                    List<string> lilistSlideFilesToHandleCur = itSlide.Item4;
                    bool bKeepFilesCur = itSlide.Item5;

                    string strActualContentNameToFileCheck;



                    // A path that is now neither a file nor a directory is dropped without retry.
                    if (File.Exists(strSlideNameCur))
                    {
                        strActualContentNameToFileCheck = strSlideNameCur;
                    }
                    else if (Directory.Exists(strSlideNameCur))
                    {
                        if (MonitoredFormat == SlideFormat.MRXS)
                        {
                            // Access to "Slidedat.ini" only.
                            strActualContentNameToFileCheck = Path.Combine(strSlideNameCur, "Slidedat.ini");
                        }
                        else
                        {
                            // Get slide format directly.
                            strActualContentNameToFileCheck = string.Empty;
                            // A non-MRXS directory has no single file to open here; DICOM and
                            // OME_TIFF run their own directory checks below, other formats go
                            // straight to format detection.
                            bApplicableForSlideAddedInvocation = false;
                        }
                    }
                    else
                    {
                        continue;
                    }


                    // Opening with FileShare.None fails while another process still holds the file
                    // open.
                    try
                    {
                        if (bApplicableForSlideAddedInvocation)
                        {
                            FileInfo fiCur = new FileInfo(strActualContentNameToFileCheck);
                            using (FileStream fsCurExclusive = fiCur.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                            {
                                if (fsCurExclusive != null) { bContentReady = true; }
                            }
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        // For MRXS a missing Slidedat.ini means the directory isn't complete yet,
                        // so the entry is retried; other formats drop it.
                        if (MonitoredFormat == SlideFormat.MRXS)
                        {
                            listStucked.Add(itSlide);
                        }

                        bContentReady = false;
                    }
                    catch (IOException e)
                    {
                        // Only this HResult keeps the entry for retry; other IOExceptions fall
                        // through with bContentReady unchanged.
                        if (e.HResult == -2147024864)
                        {
                            listStucked.Add(itSlide);
                            bContentReady = false;
                        }
                    }
                    catch
                    {
                        // For MRXS and formats without a directory check the entry is dropped;
                        // DICOM and OME_TIFF recompute readiness below.
                        bContentReady = false;
                    }


                    //---
                    // Check whether the slide content will be likely to be valid.
                    //
                    if (MonitoredFormat == SlideFormat.MRXS && bContentReady)
                    {
                        try
                        {
                            // A readable Slidedat.ini isn't enough: the helper must report the
                            // finished flag and the checker must detect the slide as MRXS,
                            // otherwise the entry is retried.
                            bContentReady = ConverterHelperWrapper.IsSlideCreationFinishedFlagSet(
                                strActualContentNameToFileCheck);
                        }
                        catch (Exception)
                        {
                            bContentReady = false;
                        }
                        if (bContentReady)
                        {
                            try
                            {
                                bContentReady = (m_FormatChecker.GetSlideFormat(strSlideNameCur) == SlideFormat.MRXS);
                            }
                            catch
                            {
                                bContentReady = false;
                            }
                        }

                        if (!bContentReady)
                        {
                            listStucked.Add(itSlide);
                        }
                    }
                    else if (MonitoredFormat == SlideFormat.DICOM)
                    {
                        try
                        {
                            // Replaces the result of the single-file open above with the directory
                            // check; a failed or throwing check is retried.
                            bContentReady = TryExclusiveLockDirectoryContent(strSlideNameCur);
                        }
                        catch
                        {
                            bContentReady = false;
                        }

                        if (!bContentReady)
                        {
                            listStucked.Add(itSlide);
                        }
                    }
                    else if (MonitoredFormat == SlideFormat.OME_TIFF)
                    {
                        if ((File.GetAttributes(strSlideNameCur)).HasFlag(FileAttributes.Directory))
                        {   // Directory containing tiff files.
                            // A null file list marks an entry from the watcher or the initial
                            // read; the directory is expanded into master-file entries placed
                            // straight into listStucked, so they are checked and reported on a
                            // later pass. The directory entry itself is re-queued only when
                            // expansion fails or finds nothing.
                            if (lilistSlideFilesToHandleCur == null)
                            {
                                if (SlideIsDirectory)
                                {
                                    List<Tuple<string, string, int, List<string>, bool>> listSlides = new List<Tuple<string, string, int, List<string>, bool>>();
                                    // Only one entry is queued, preferring time series index 0, so
                                    // the directory is reported once.
                                    if (GetSlidesInDirectory(strSlideNameCur, SlideFormat.OME_TIFF, ref listSlides, true))
                                    {
                                        if (listSlides.Count == 0)
                                        {
                                            listStucked.Add(itSlide);
                                        }
                                        else
                                        {
                                            Tuple<string, string, int, List<string>, bool> itSlideTmp =
                                                listSlides.Find(x => x.Item3 == 0);
                                            listStucked.Add(itSlideTmp == null ? listSlides[0] : itSlideTmp);
                                        }
                                    }
                                    else
                                    {
                                        listStucked.Add(itSlide);
                                    }
                                }
                                else
                                {
                                    // GetSlidesInDirectory appends to the list, so equal counts
                                    // mean nothing was found; for example 3 before and 3 after
                                    // re-queues the directory entry.
                                    int iCountBefore = listStucked.Count;
                                    if (!GetSlidesInDirectory(strSlideNameCur, SlideFormat.OME_TIFF, ref listStucked))
                                    {
                                        listStucked.Add(itSlide);
                                    }
                                    else if (listStucked.Count == iCountBefore)
                                    {
                                        listStucked.Add(itSlide);
                                    }
                                }

                                bContentReady = false;
                                continue;
                            }
                            else
                            {
                                // An expanded entry is ready only when every listed file exists in
                                // the directory and each one not yet reported this pass opens
                                // exclusively.
                                bContentReady = lilistSlideFilesToHandleCur.All(x => File.Exists(Path.Combine(strSlideNameCur, x)));
                                if (bContentReady)
                                {
                                    bContentReady = lilistSlideFilesToHandleCur
                                        .All(x =>
                                            {
                                                if (setFilesAdded.Contains(x))
                                                {
                                                    return true;
                                                }

                                                try
                                                {
                                                    using (File.Open(Path.Combine(strSlideNameCur, x),
                                                               FileMode.Open, FileAccess.Read, FileShare.None))
                                                    {
                                                        return true;
                                                    }
                                                }
                                                catch
                                                {
                                                    return false;
                                                }

                                            });
                                }
                                if (!bContentReady)
                                {
                                    listStucked.Add(itSlide);
                                }
                            }

                        }
                        else
                        {
                            // An OME_TIFF path that isn't a directory is dropped without retry.
                            bContentReady = false;
                        }
                    }

                    // Entries not ready were either queued in listStucked above or are dropped
                    // here.
                    if (!bContentReady)
                        continue;



                    //---
                    // Everything is right. Invoke slide added action.
                    //---
                    if (MonitoredFormat == SlideFormat.MRXS)
                    {
                        // MRXS slides are reported with index 0 and no file list.
                        InvokeSlideAddedAction(strSlideNameCur, SlideFormat.MRXS, 0);
                    }
                    else if (MonitoredFormat == SlideFormat.OME_TIFF)
                    {
                        if ((File.GetAttributes(strSlideNameCur)).HasFlag(FileAttributes.Directory))
                        {   // Directory containing tiff files.

                            if (SlideIsDirectory)
                            {
                                // The directory is reported only when the checker detects it as
                                // OME_TIFF; otherwise nothing is reported and the entry isn't
                                // retried.
                                SlideFormat eSlideFormat = m_FormatChecker.GetTiffFormat(strSlideNameCur);
                                if (eSlideFormat == SlideFormat.OME_TIFF)
                                    InvokeSlideAddedAction(strSlideNameCur, eSlideFormat, 0);
                            }
                            else
                            {
                                // The reported path is the directory combined with the master file
                                // name, together with the index, file list and keep flag from
                                // GetSlidesInDirectory.
                                InvokeSlideAddedAction(Path.Combine(strSlideNameCur, strMasterFileCur),
                                    SlideFormat.OME_TIFF, iTimeSeriesIndexCur,
                                    lilistSlideFilesToHandleCur, bKeepFilesCur);
                            }

                            // The list isn't null here because entries without one continued
                            // above; All stops at the first name already in the set.
                            lilistSlideFilesToHandleCur.All(x => setFilesAdded.Add(x));
                        }
                    }

                    else if (MonitoredFormat == SlideFormat.ROCHE)
                    {
                        // ROCHE slides are recognized with the TIFF format check and reported only
                        // on a match.
                        SlideFormat eSlideFormat = m_FormatChecker.GetTiffFormat(strSlideNameCur);
                        if (eSlideFormat == SlideFormat.ROCHE)
                        {
                            InvokeSlideAddedAction(strSlideNameCur, eSlideFormat);
                        }
                    }
                    else
                    {
                        // Multi-file formats are reported with the detected format even when it
                        // differs from MonitoredFormat, single-file formats only when they match,
                        // and anything else is dropped.
                        SlideFormat eSlideFormat = m_FormatChecker.GetSlideFormat(strSlideNameCur);

                        if (eSlideFormat == SlideFormat.NOT_IMPLEMENTED)
                        {
                            continue;
                        }
                        else if (eSlideFormat == SlideFormat.MRXS ||
                                 eSlideFormat == SlideFormat.VMS ||
                                 eSlideFormat == SlideFormat.NDPIS ||
                                 eSlideFormat == SlideFormat.OME_TIFF ||
                                 eSlideFormat == SlideFormat.ROCHE ||
                                 eSlideFormat == SlideFormat.AFI ||
                                 eSlideFormat == SlideFormat.ACI ||
                                 eSlideFormat == SlideFormat.VMU)
                        {
                            // Slide format distributed over multiple files!
                            InvokeSlideAddedAction(strSlideNameCur, eSlideFormat);
                            continue;
                        }
                        else if (eSlideFormat == MonitoredFormat)
                        {
                            InvokeSlideAddedAction(strSlideNameCur, eSlideFormat);
                        }
                    }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one entry is logged and drops that entry; the remaining
                        // entries are still processed.
                        ErrorLogSingleton.Instance.AddExceptionToLogFile(CallerInfo.GetCurrent(), ex);
                    }
                } // Loop over all new slides in read buffer.


                // Called directly on the worker thread, not through the dispatcher.
                SlideBatchAddedAction?.Invoke();



                //---
                // Prepare next invokation.
                //---
                // Remove processed slides upfront.
                m_aBuffers[iCurReadBuffer].Clear();
                // The stuck entries become this half's content; after the flip below it is the
                // write half and is read again on the pass after next. Example: an entry stuck
                // while pass 1 reads half 0 is retried by pass 3.
                m_aBuffers[iCurReadBuffer] = listStucked;

                // Clear filenames.
                setFilesAdded.Clear();

                // Current write buffer is full now.
                m_iCurWriteBuffer ^= 1;
            }

            return true;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread while m_bThreadEnabled is set; the flag is checked
        /// only after each pass and its one-second sleep, so stopping can take up to a pass plus a
        /// second.
        /// </summary>
        private void ProcessReadBufferInLoop()
        {
            while (m_bThreadEnabled)
            {
                ProcessReadBuffer();

                Thread.Sleep(m_ciUpdateIntervalMillisecs);
            }
        }


        /// <summary>
        /// Blocks the worker thread, still holding m_Lock, until the WPF application's dispatcher
        /// has run SlideAddedAction at Background priority; this needs Application.Current to
        /// exist.
        /// </summary>
        private void InvokeSlideAddedAction(string strSlidePath, SlideFormat eSlideFormat, int iTimeSeriesIndex = 0,
            List<string> listOfSlideFilesToHandle = null, bool bKeepFiles = false)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background,
                new Action(() =>
                    SlideAddedAction.Invoke(strSlidePath, eSlideFormat, iTimeSeriesIndex, listOfSlideFilesToHandle,
                        bKeepFiles)));
        }

        /// <summary>
        /// File or directory names starting with this prefix are removed from every read half
        /// before checking.
        /// </summary>
        public static string StuckedSlidePrefix { get; } = "Move_Failed_";

        /// <summary>
        /// Treats a directory as complete when the helper's exclusive lock succeeds five times in a
        /// row and the top-level file count stays the same around each attempt, with 200 ms pauses;
        /// a ready directory therefore costs about 5 × 200 = 1000 ms of the pass.
        /// </summary>
        private static bool TryExclusiveLockDirectoryContent(string strDirectory)
        {
            const int caiTries = 5;
            for (int iTry = 0;
                 iTry < caiTries;
                 ++iTry)
            {
                int iContentCount =
                    Directory.EnumerateFiles(strDirectory, "*", SearchOption.TopDirectoryOnly).Count();

                if (!ConverterHelperWrapper.TryExclusiveLockDirectoryContent(strDirectory))
                    return false;

                int iNewContentCount =
                    Directory.EnumerateFiles(strDirectory, "*", SearchOption.TopDirectoryOnly).Count();

                if (iContentCount != iNewContentCount)
                {
                    return false;
                }

                Thread.Sleep(200);
            }

            return true;
        }

        /// <summary>
        /// Queues a path for SignSlideAsStuckedAction in the current write half; it is reported by
        /// the first pass that starts after the next flip of the write index.
        /// </summary>
        public void RegisterAsStucked(string strFullPath)
        {
            m_aStucked[m_iCurWriteBuffer].Add(strFullPath);
        }

        /// <summary>
        /// Asks the checker for master files and their involved files, groups entries by master
        /// file name and appends one tuple per entry to rlistSlides without clearing it. Returns
        /// true when the checker reports no master files, false after a logged exception, and
        /// otherwise the result for the last master entry, where a null or empty file list counts
        /// as failure.
        /// </summary>
        private bool GetSlidesInDirectory(string strDirectory, SlideFormat eSlideFormat, ref List<Tuple<string, string, int, List<string>, bool>> rlistSlides, bool bOneSlideOnly = false)
        {
            bool bResult = false;

            try
            {
                object oInvolvedFiles;
                m_FormatChecker.GetMasterFilesOfSlidesInDirectory(strDirectory, eSlideFormat, ExpectDedicatedMasterFiles, out oInvolvedFiles);

                if (oInvolvedFiles is object[,] aFiles)
                {
                    // Row 0 holds time series indices and row 1 master file names, so Length / 2
                    // is the column count; a 2×3 array has Length 6 and yields 3 master entries.
                    int iCount = aFiles.Length / 2;

                    if (iCount > 0)
                    {
                        Dictionary<string, List<Tuple<string, string, int, List<string>, bool>>> aSlides =
                            new Dictionary<string, List<Tuple<string, string, int, List<string>, bool>>>();

                        for (int iIndex = 0; iIndex < iCount; iIndex++)
                        {
                            int iTimeSeriesIndex = (int)aFiles[0, iIndex];
                            string strMasterFile = aFiles[1, iIndex] as string;

                            object oInvolvedFilesOfMasterFile;
                            m_FormatChecker.GetInvolvedFilesOfMasterFileInDirectory(strDirectory, strMasterFile,
                                (int)aFiles[0, iIndex], eSlideFormat, out oInvolvedFilesOfMasterFile);

                            if (oInvolvedFilesOfMasterFile is string[] aFilesOfMasterFile)
                            {
                                if (aFilesOfMasterFile.Length > 0)
                                {

                                    List<string> listFilesOfMasterFile = new List<string>();
                                    for (int i = 0; i < aFilesOfMasterFile.Length; ++i)
                                    {
                                        // Null names in the involved-files array are skipped.
                                        if (aFilesOfMasterFile[i] != null)
                                        {
                                            listFilesOfMasterFile.Add(aFilesOfMasterFile[i]);
                                        }
                                    }

                                    List<Tuple<string, string, int, List<string>, bool>> aSlide;
                                    // Entries with the same master file name, such as several time
                                    // series indices, land in one group.
                                    if (aSlides.TryGetValue(strMasterFile, out aSlide))
                                    {
                                        aSlide.Add(Tuple.Create(strDirectory, strMasterFile, iTimeSeriesIndex, listFilesOfMasterFile, false));
                                    }
                                    else
                                    {
                                        aSlides.Add(strMasterFile, new List<Tuple<string, string, int, List<string>, bool>>());
                                        aSlides.TryGetValue(strMasterFile, out var jj);
                                        jj.Add(Tuple.Create(strDirectory, strMasterFile, iTimeSeriesIndex, listFilesOfMasterFile, false));
                                    }

                                    bResult = true;
                                }
                                else
                                {
                                    bResult = false;
                                }
                            }
                            else
                            {
                                bResult = false;
                            }
                        }


                        bool bFirstSlideCollected = false;
                        foreach (KeyValuePair<string, List<Tuple<string, string, int, List<string>, bool>>> slideReferencedFiles in aSlides)
                        {
                            // With bOneSlideOnly only the first group enumerated from the
                            // dictionary is emitted, with all of its entries.
                            if (bOneSlideOnly && bFirstSlideCollected)
                                break;

                            bFirstSlideCollected = true;

                            for (int i = 0; i < slideReferencedFiles.Value.Count; i++)
                            {
                                bool bKeepFiles = false;
                                // An entry gets bKeepFiles when any of its files also appears in a
                                // later entry of the same group, so the last entry using a shared
                                // file gets false. Example: index 0 {a,b} and index 1 {b,c} yield
                                // true and false.
                                for (int j = i + 1; j < slideReferencedFiles.Value.Count; j++)
                                {
                                    if (slideReferencedFiles.Value[i].Item4.Any(x=>  slideReferencedFiles.Value[j].Item4.Any(y=> x == y)))
                                    {
                                        bKeepFiles = true;
                                        break;
                                    }
                                }

                                rlistSlides.Add(Tuple.Create(slideReferencedFiles.Value[i].Item1, slideReferencedFiles.Value[i].Item2, slideReferencedFiles.Value[i].Item3 , slideReferencedFiles.Value[i].Item4, bKeepFiles));
                            }
                        }
                    }
                    else
                    {
                        bResult = true;
                    }
                }
                else
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogSingleton.Instance.AddExceptionToLogFile(CallerInfo.GetCurrent(), ex);
                bResult = false;
            }

            return bResult;
        }

        #endregion Methods



        #region Event Handler
        /// <summary>
        /// Runs on a watcher thread and queues the new path into the write half with only the path
        /// set.
        /// </summary>
        void FileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            m_aBuffers[m_iCurWriteBuffer].Add(Tuple.Create<string, string, int, List<string>, bool>(e.FullPath, null, 0, null, false));
        }

        void FileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
        }

        void FileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
        {
        }

        void FileSystemWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
        }

        void WorkerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            ProcessReadBufferInLoop();
        }

        /// <summary>
        /// Unhooks both handlers and disposes the worker once its loop has ended.
        /// </summary>
        void WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            (sender as BackgroundWorker).RunWorkerCompleted -= WorkerThread_RunWorkerCompleted;
            (sender as BackgroundWorker).DoWork -= WorkerThread_DoWork;
            (sender as BackgroundWorker).Dispose();
        }

        /// <summary>
        /// Signals any existing worker to stop, then starts a new one whose loop runs while
        /// m_bThreadEnabled is true.
        /// </summary>
        private void CreateAndStartWorkerThread()
        {
            CancelAndDestroyWorkerThread();

            m_bThreadEnabled = true;
            m_bwWorkerThread = new BackgroundWorker();
            m_bwWorkerThread.WorkerSupportsCancellation = true;
            m_bwWorkerThread.WorkerReportsProgress = false;
            m_bwWorkerThread.DoWork += WorkerThread_DoWork;
            m_bwWorkerThread.RunWorkerCompleted += WorkerThread_RunWorkerCompleted;

            m_bwWorkerThread.RunWorkerAsync();
        }

        /// <summary>
        /// Only clears the flag and requests cancellation without waiting; the loop ignores
        /// CancelAsync, and the worker is disposed by its completed handler.
        /// </summary>
        private void CancelAndDestroyWorkerThread()
        {
            if (m_bwWorkerThread != null)
            {
                m_bThreadEnabled = false;
                m_bwWorkerThread.CancelAsync();
            }
        }

        #endregion Event Handler



        #region IDisposable

        /// <summary>
        /// Detaches the Created handler before disposing the watcher so no new entries are queued,
        /// stops the worker loop and releases the format checker.
        /// </summary>
        public void Dispose()
        {
            m_Watcher.Created -= FileSystemWatcher_Created;
            m_bEnabled = false;
            CancelAndDestroyWorkerThread();
            m_Watcher.Dispose();
            m_FormatChecker.Dispose();
            m_bwWorkerThread?.Dispose();

            GC.SuppressFinalize(this);
        }

        #endregion IDisposable



        #region Variables
        /// <summary> File system watcher of the monitored folder. </summary>
        FileSystemWatcher m_Watcher;

        /// <summary> Slide format checker. </summary>
        FormatChecker m_FormatChecker;



        /// <summary> Current buffer to store slides. </summary>
        int m_iCurWriteBuffer;

        /// <summary> Buffers to store monitered folder content. </summary>
        List<Tuple<string, string, int, List<string>, bool>>[] m_aBuffers;
        /// <summary>
        /// Per-half lists of paths given to RegisterAsStucked, indexed the same way as m_aBuffers.
        /// </summary>
        List<string>[] m_aStucked;

        /// <summary> Processed Slide format. </summary>
        SlideFormat m_eMonitoredFormat;

        /// <summary> Lock to provide exclusive read buffer access. </summary>
        object m_Lock;

        /// <summary> Raise events. </summary>
        bool m_bEnabled;



        /// <summary> Processing thread. </summary>
        BackgroundWorker m_bwWorkerThread;

        /// <summary> Keeps the processing loop running. </summary>
        bool m_bThreadEnabled;
        #endregion Variables
    }// Class DirectoryMonitor
}// Namespace
