/*
 * Searches a local directory tree or a server folder for slides and hands each slide found to
 * CreateCommand. It also decides which barcode each slide carries by comparing the slide file, its
 * case metadata and its name. bwLister_DoWork starts the search and bwLister_RunWorkerCompleted
 * turns the collected failures into a final status, saves the queue and calls ConvertNext. The
 * search shares state through the window fields m_strOutputFolder and m_strOutputFolderCorrected:
 * they are extended before each CreateCommand call and restored afterwards, so sibling slides and
 * folders start from the same base path. m_bStopAll is checked between steps, and once it is set
 * no further slides are added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Microsoft.Win32;
using System.Xml.Serialization;
using SlideConverterManagedInterface;
using SlideConverterManaged;
using SlideIO.wrapper;
using SlideReaderTDH.wrapper;
using SlideConverter2.wrapper;
using SlideAC.wrapper;
using Converter.Common;
using Converter.XliffEnums;
using CommandLine;
using ClCHand.wrapper;
using Microsoft.Extensions.Localization;
using System.Security.Cryptography;

namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Closes the PACS upload warning dialog only when it exists and is visible. It returns
        /// true in every case, so the result cannot tell a caller whether a dialog was actually
        /// closed.
        /// </summary>
        private bool ClosePacsUploadWarningDlg()
        {
            if (m_dlgWarningStoppingDcmPacsUpload != null && m_dlgWarningStoppingDcmPacsUpload.Visibility == Visibility.Visible)
            {
                m_dlgWarningStoppingDcmPacsUpload.Close();
            }
            return true;
        }

        /// <summary>
        /// Rereads case metadata from the slide's side data, using the CT reader for MICRO_CT input
        /// and the general reader otherwise. It passes the anonymize switch so the reader can drop
        /// identifying fields, then reconciles the barcode and stores the result back on
        /// c.InputSlide.ccdata.
        /// </summary>
        private void ReadFromXmlAndUnifyCCMetadata(Command c)
        {
            CaseCenterSlideData ccdata = c.InputSlide.ccdata;
            bool slideopenresult;
            if (c.InputFormat == SlideFormat.MICRO_CT)
            {
                slideopenresult = CaseCenterMetadata.ReadCTSlideData(c.InputSlide.inputtype, c.InputSlide.path, c.swAnonymizeSlide, ref ccdata);
            }
            else
            {
                slideopenresult = CaseCenterMetadata.ReadSlideData(c.InputSlide.inputtype, c.InputSlide.path, c.swAnonymizeSlide, ref ccdata);
            }
            // A failed read throws away any partly filled data, so UnifyCCMetadata follows its "no
            // metadata" path instead of trusting half-read fields.
            ccdata = slideopenresult ? ccdata : null;

            UnifyCCMetadata(c, m_slideInput, m_SlideConverter, ref ccdata);
            c.InputSlide.ccdata = ccdata;
        }

        /// <summary>
        /// Same as ReadFromXmlAndUnifyCCMetadata but keeps the metadata already attached to the
        /// slide instead of reading it again.
        /// </summary>
        private void UseCurrentAndUnifyCCMetadata(Command c)
        {
            CaseCenterSlideData ccdata = c.InputSlide.ccdata;
            UnifyCCMetadata(c, m_slideInput, m_SlideConverter, ref ccdata);
            c.InputSlide.ccdata = ccdata;
        }

        /// <summary>
        /// Settles the final barcode in ccdata.barcode and, where needed, in
        /// converter.BarcodeValueOverride. ccdata is passed by ref because several branches replace
        /// it with a new object, so callers must copy it back afterwards. Anonymized conversions
        /// are fully handled in the first block and return early. Otherwise a barcode read from the
        /// slide itself (MRXS and DICOM only) is compared with the metadata barcode, and the slide
        /// name is the fallback.
        /// </summary>
        private void UnifyCCMetadata(Command c, SeSlideInOut slide, ISlideConverter converter, ref CaseCenterSlideData ccdata)
        {
            if (c.swAnonymizeSlide)
            {
                // With anonymization, local and DICOM outputs get an empty metadata object and an
                // empty barcode. The case-centre barcode-parse folder type still needs a barcode
                // to file the slide, so it keeps a name-based one. Every other output type gets an
                // empty barcode.
                if (c.OutputType == FileType.FT_LOCAL || c.OutputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
                {
                    ccdata = new CaseCenterSlideData();
                    converter.BarcodeValueOverride = string.Empty;
                    ccdata.barcode = string.Empty;
                }
                else if (c.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE)
                {
                    if (ccdata != null)
                    {
                        converter.BarcodeValueOverride = ccdata.name;
                        ccdata.barcode = ccdata.name;
                    }
                    else
                    {
                        // MRXS and DICOM slides are directories, so their full name is matched,
                        // while file slides drop the extension first. Groups[0] is the whole match
                        // and is empty when nothing matches. For example, the pattern ^[^_]+ on
                        // "A12_HE.svs" matches "A12_HE" after stripping the extension and yields
                        // "A12".
                        string barcode = Regex.Match(c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM ? c.InputSlide.name : Path.GetFileNameWithoutExtension(c.InputSlide.name), c.swBarcodeParseRegex).Groups[0].ToString();
                        ccdata = new CaseCenterSlideData();
                        converter.BarcodeValueOverride = barcode;
                        ccdata.barcode = barcode;
                    }
                }
                else
                {
                    converter.BarcodeValueOverride = string.Empty;
                    ccdata = new CaseCenterSlideData();
                    ccdata.barcode = string.Empty;
                }
                return;
            }
            string slidebarcode;
            if (c.InputFormat == SlideFormat.MRXS)
            {
                // Barcode value have priority compare to name value in ScanDataLayer
                try
                {
                    // Any failure while reading the scan-data-layer parameter, including a
                    // non-string value that breaks the cast, is logged and treated as "no
                    // barcode". A null result is also mapped to empty so the string comparisons
                    // below never see null.
                    slidebarcode = (string)slide.get_LevelOtherParamValue("Scan data layer", "ScanDataLayer_SlideBarcode", "BARCODE_VALUE");
                }
                catch
                {
                    slidebarcode = string.Empty;
                    ErrorLog.ErrorLogSingleton.Instance.AddStringLogToFile(ErrorLog.CallerInfo.GetCurrent(), "Retrieving barcode value from slide failed.");
                }
                if (slidebarcode is null)
                {
                    slidebarcode = string.Empty;
                }
            }
            else if (c.InputFormat == SlideFormat.DICOM)
            {
                slidebarcode = string.Empty;
                try
                {
                    // Any exception from the DICOM helper leaves the slide barcode empty, and the
                    // metadata or the name decides instead.
                    slidebarcode = ConverterHelperWrapper.GetDicomSlideBarcodeValue(c.InputSlide.path);
                }
                catch (Exception)
                {
                    slidebarcode = string.Empty;
                }
            }
            else
            {
                // for all other input file use the ccdata name value.
                slidebarcode = string.Empty;
            }

            // Reconciliation when metadata exists. If only the slide has a barcode, the metadata
            // adopts it. If only the metadata has one, it overrides the converter's barcode. If
            // both are set and differ, the metadata wins. If both are empty, the slide name may
            // supply one.
            if (ccdata != null)
            {
                // Maps a null metadata barcode to empty so the four-way comparison below only has
                // to distinguish empty from non-empty.
                string ccdatabarcode = ccdata != null && ccdata.barcode is not null ? ccdata.barcode : string.Empty;
                if (slidebarcode != string.Empty && ccdatabarcode == string.Empty)
                {
                    ccdata.barcode = slidebarcode;
                }
                else if (slidebarcode == string.Empty && ccdatabarcode != string.Empty)
                {
                    converter.BarcodeValueOverride = ccdatabarcode;
                }
                else if (slidebarcode != string.Empty && ccdatabarcode != string.Empty)
                {
                    // Equal values need no override, because the slide already carries the same
                    // barcode.
                    if (slidebarcode != ccdatabarcode)
                    {
                        converter.BarcodeValueOverride = ccdatabarcode;
                    }
                }
                else
                {
                    // Neither source has a barcode. With BCS_SLIDENAME the metadata name is
                    // preferred and the regex over the slide name is the last resort. With any
                    // other source the barcode stays empty.
                    if (c.OutputBarcodeSource == BarcodeSource.BCS_SLIDENAME)
                    {
                        if (ccdata.name != null && ccdata.name != string.Empty)
                        {
                            converter.BarcodeValueOverride = ccdata.name;
                            ccdata.barcode = ccdata.name;
                        }
                        else
                        {
                            string barcode = Regex.Match(c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM ? c.InputSlide.name : Path.GetFileNameWithoutExtension(c.InputSlide.name), c.swBarcodeParseRegex).Groups[0].ToString();
                            if (ccdata == null)
                            {
                                ccdata = new CaseCenterSlideData();
                            }
                            converter.BarcodeValueOverride = barcode;
                            ccdata.barcode = barcode;
                        }
                    }
                    else
                    {
                        if (ccdata == null)
                        {
                            ccdata = new CaseCenterSlideData();
                        }
                        ccdata.barcode = string.Empty;
                    }
                }
            }
            else // ccdata is null, probably no XML file is present.
            {
                // No metadata, which is typical when no side file was read. A barcode read from
                // the slide is kept only in the new metadata object, and the converter override is
                // left untouched.
                if (slidebarcode != string.Empty)
                {
                    ccdata = new CaseCenterSlideData();
                    ccdata.barcode = slidebarcode;
                }
                else
                {
                    if (c.OutputBarcodeSource == BarcodeSource.BCS_SLIDENAME)
                    {
                        // Same name-matching rule as the anonymized branch: directory slides use
                        // their full name and file slides drop their extension before the regex
                        // runs.
                        string barcode = Regex.Match(c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM ? c.InputSlide.name : Path.GetFileNameWithoutExtension(c.InputSlide.name), c.swBarcodeParseRegex).Groups[0].ToString();
                        ccdata = new CaseCenterSlideData();
                        converter.BarcodeValueOverride = barcode;
                        ccdata.barcode = barcode;
                    }
                    else
                    {
                        ccdata = new CaseCenterSlideData();
                        ccdata.barcode = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Appends "_" followed by 17 digits of local time (year down to milliseconds) to strBase,
        /// which gives existing output folders a distinct suffix.
        /// </summary>
        public static void AddTimeStamp(ref string strBase)
        {
            DateTime when = DateTime.Now;
            string format = "yyyyMMddHHmmssfff";
            strBase += "_" + when.ToString(format);
        }

        // input str
        // output str invalid char is changed '_'
        public static void ReplaceInvalidCharacters(ref string str)
        {
            // Builds one regex character class from every invalid file-name and path character.
            // The characters are escaped so that none of them is read as regex syntax.
            string allInvalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

            Regex rgx = new Regex(string.Format("[{0}]",
              Regex.Escape(allInvalidChars)));

            str = rgx.Replace(str, "_");
            // Trailing dots are replaced one for one with underscores, so the length is unchanged.
            // For example, "slide.." becomes "slide__", because Windows drops trailing dots from
            // folder names.
            string removeLast = str.TrimEnd('.');
            for (int i = str.Length - removeLast.Length; i > 0; i--)
            {
                removeLast += "_";
            }
            str = removeLast;
        }

        // append error code
        private static string AppendErrorCode(string strSrc, long lHResult)
        {
            string retStr = strSrc;
            // A zero code leaves the text unchanged. Otherwise a new line is added with the
            // localized label and the code as eight hex digits. The int cast keeps the low 32
            // bits, so 2147500037 prints as 0x80004005.
            if (lHResult != 0) // append hexadecimal error code
            {
                var lErrorName = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelErrorCode);
                retStr += $"\r\n({lErrorName} 0x{(int)lHResult:X8})";
            }
            return retStr;
        }

        /// <summary>
        /// Runs the folder search off the UI thread and returns the same Command as the result.
        /// failed_commands is reset on every run, but finished_commands is created only when
        /// missing, so entries from an earlier run are kept. A placeholder progressCommand shows
        /// "Searching..." and zeroed counters while the search runs. Input types other than local
        /// and case-centre server start no search at all.
        /// </summary>
        private void bwLister_DoWork(object sender, DoWorkEventArgs e)
        {
            // find slides and call queue node -> sub command convertion for every one
            Command command = e.Argument as Command;

            command.failed_commands = new List<SubCommand>();
            if (command.finished_commands == null) command.finished_commands = new List<Tuple<string, int>>();
            

            command.progressCommand = new Command();
            command.progressCommand.InputSlide = new SlideData();
            command.progressCommand.ProgressText = App.returnStatusText(ConvertStatus.Searching) + "...";
            command.progressCommand.OutputFile = "";
            command.isSubFolderConverting = true;
            string finishedString = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelConvertStatusFinished);
            string failedString = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelConvertStatusFailed);
            command.FolderInfo = finishedString + ": 0 " + failedString + ": 0";

            if (command.InputType == FileType.FT_LOCAL)
            {
                ConvertLocalFolder(command);
            }
            else if (command.InputType == FileType.FT_CC_SERVER)
            {
                ConvertServerFolder(command);
            }

            e.Result = command;
        }

        private void bwLister_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs when the search ends and chooses one of three outcomes. After a stop request the
        /// node goes back to Queued and stays in the queue. When there are failures the node is
        /// kept and marked Error if any failure is an error, otherwise Warning. With no failures it
        /// is marked Finished and its queue node is deleted.
        /// </summary>
        private void bwLister_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Command command = e.Result as Command;
            ClosePacsUploadWarningDlg();

            if (m_bStopAll)
            {
                command.Status = ConvertStatus.Queued;
                command.ProgressText = App.returnStatusText(command.Status);
                command.UpdateQueueNodeConversionStatus();
                SetStartButtonState(true);
            }
            else if (command.failed_commands.Count != 0)
            {
                // Error outranks Warning. If failures carry neither status, the command keeps
                // whatever status it already had.
                if (command.failed_commands.Exists(x => x.status == ConvertStatus.Error))
                {
                    command.Status = ConvertStatus.Error;
                }
                else if (command.failed_commands.Exists(x => x.status == ConvertStatus.Warning))
                {
                    command.Status = ConvertStatus.Warning;
                }

                command.ProgressText = App.returnStatusText(command.Status);
                command.UpdateQueueNodeConversionStatus();
            }
            else
            {
                command.Status = ConvertStatus.Finished;
                command.ProgressText = App.returnStatusText(command.Status);
                command.DeleteQueueNode();
            }

            command.isSubFolderConverting = false;
            command.progressCommand = null;
            var countwarning = command.failed_commands.Count(x => x.status == ConvertStatus.Warning);
            string finishedString = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelConvertStatusFinished);
            string failedString = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelConvertStatusFailed);
            // Warnings count as finished in the folder summary. For example, 5 finished and 3
            // failed entries of which 1 is a warning show "Finished: 6 Failed: 2".
            command.FolderInfo = finishedString + ": " + (command.finished_commands.Count() + countwarning).ToString() + " " + failedString + ": " + (command.failed_commands.Count - countwarning).ToString();

            InitDeleteButton();
            InitBtnDeleteFinished();
            m_bIsConverting = false;
            // The queue is saved before finished entries are removed and before ConvertNext is
            // called with this command's position in m_Commands.
            QueueDocument.Instance.Save();

            RemoveFinishedFromQueueByCallingType(command);
            // start next queue
            ConvertNext(m_Commands.IndexOf(command));
        }

        /// <summary>
        /// Chooses the parent output: the output folder for local and DICOM targets, the server
        /// folder id for case-centre targets, and an empty string for any other type. The base
        /// output path becomes the output folder plus the sanitized input folder name. The
        /// timestamp is appended only when that directory already exists, so an earlier run's
        /// results are not mixed with this one.
        /// </summary>
        public void ConvertLocalFolder(Command c)
        {
            string parentoutput = "";
            if (c.OutputType == FileType.FT_LOCAL)
            {
                parentoutput = c.OutputFolder;
            }
            else if (c.OutputType == FileType.FT_CC_SERVER)
            {
                parentoutput = c.OutputServerFolder.id;
            }
            else if (c.OutputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
            {
                parentoutput = c.OutputFolder;
            }
            string separator = c.OutputType == FileType.FT_CC_SERVER ? "/" : "\\";
            string name = c.InputSlide.name;
            ReplaceInvalidCharacters(ref name);
            m_strOutputFolder = c.OutputFolder + separator + name;
            m_strOutputFolderCorrected = m_strOutputFolder;
            string strTimeStamp = string.Empty;
            AddTimeStamp(ref strTimeStamp);

            if (Directory.Exists(m_strOutputFolder))
            {
                m_strOutputFolder += strTimeStamp;
            }

            if (Directory.Exists(m_strOutputFolderCorrected))
            {
                m_strOutputFolderCorrected += strTimeStamp;
            }

            SlideSearchLocal(c, c.InputSlide.path, parentoutput);
        }

        /// <summary>
        /// For server input the output folder is used as is, with no folder-name suffix or
        /// timestamp, before the server folder tree is searched.
        /// </summary>
        public void ConvertServerFolder(Command c)
        {
            string parentoutput = string.Empty;
            if (c.OutputType == FileType.FT_LOCAL)
            {
                parentoutput = c.OutputFolder;
            }
            else if (c.OutputType == FileType.FT_CC_SERVER)
            {
                parentoutput = c.OutputServerFolder.id;
            }
            else if (c.OutputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
            {
                parentoutput = c.OutputFolder;
            }

            m_strOutputFolder = c.OutputFolder;
            m_strOutputFolderCorrected = m_strOutputFolder;

            SlideSearchServer(c, c.InputServerFolder, parentoutput);
        }

        /// <summary>
        /// Searches one directory recursively and calls CreateCommand for each slide found. File
        /// slides are collected from the directory's files, while directory slides (MRXS, DICOM and
        /// directory-style OME-TIFF) are detected in the subdirectory loop. Any exception adds a
        /// single failed entry for this directory and stops only this directory; the caller's loop
        /// continues with the next sibling.
        /// </summary>
        public void SlideSearchLocal(Command c, string sDir, string parentoutput)
        {
            try
            {
                // set 0 first before search slide
                c.swDicomMaxFrame = 0;

                if (!Directory.Exists(sDir))
                {
                    return;
                }
                if (m_bStopAll)
                {
                    return;
                }

                string separator = c.OutputType == FileType.FT_CC_SERVER ? "/" : "\\";
                string directoryPath = CreateOutputDirectoryPath(sDir, c, parentoutput);
                // When OME-TIFF slides are directories, the file scan below is skipped and each
                // subdirectory is tested for master files instead.
                bool checkMasterFilesInDirectory = c.InputFormat == SlideFormat.OME_TIFF && SlideIsDirectory;

                if (c.InputFormat != SlideFormat.MRXS && c.InputFormat != SlideFormat.DICOM && !checkMasterFilesInDirectory)
                {
                    if ((c.InputFormat == SlideFormat.OME_TIFF) && !SlideIsDirectory)
                    {
                        // Try to identify more than one slide object within the directory structure
                        object masterfiles;
                        // In a plain directory, one OME-TIFF structure may hold several slides, so
                        // each master file becomes its own command.
                        m_FormatChecker.GetMasterFilesOfSlidesInDirectory(sDir, SlideFormat.OME_TIFF, ExpectDedicatedMasterFiles, out masterfiles);
                        object[,] masterfilesarray = masterfiles as object[,];
                        if (masterfilesarray != null)
                        {
                            // Notes: The nested object array masterfiles contains a table composed of 2 lines and n columns, also always includes one ore more entries.
                            // Column values are formatted as following: First column value is an integer reporting a zero based index to the slide substructure. AND
                            // second column value is a string path containing the path to the slide master file. 
                            int length = masterfilesarray.Length / 2; // Divide by two, because only the column count is needed.
                            for (int i = 0; i < length; i++)
                            {
                                if (m_bStopAll) /* Cancel signal received -> do not process any further slides */ break;

                                // Row 0 holds the time-series index and row 1 holds the master
                                // file name relative to sDir.
                                int time_series_index = (int)masterfilesarray[0, i];
                                string slide_master_file_name = masterfilesarray[1, i] as string;

                                SlideData inputSlideItem = new SlideData();
                                inputSlideItem.path = Path.Combine(sDir, slide_master_file_name);
                                
                                inputSlideItem.name = slide_master_file_name;
                                inputSlideItem.time_series_index = time_series_index;
                                string tmpoutpath = m_strOutputFolder;
                                m_strOutputFolder = m_strOutputFolder + separator + slide_master_file_name;
                                // Only the corrected folder carries the localized time-series
                                // postfix built from the folder path and the index. The raw folder
                                // keeps just the master file name appended.
                                m_strOutputFolderCorrected = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelTimeSeriesPostfix, m_strOutputFolder, time_series_index);
                                CreateCommand(c, inputSlideItem, directoryPath);
                                m_strOutputFolder = tmpoutpath;
                                m_strOutputFolderCorrected = m_strOutputFolder;
                            }
                        }
                    }
                    else
                    {
                        string[] files;
                        try
                        {
                            // A directory whose files cannot be listed contributes no slides, but
                            // its subdirectories are still searched below.
                            files = Directory.GetFiles(sDir);
                        }
                        catch
                        {
                            // just skip this directory, continue to next
                            files = Array.Empty<string>();
                        }
                        foreach (string subslidepath in files)
                        {
                            if (m_bStopAll)
                            {
                                break;
                            }
                            if(subslidepath.ToLower().Contains("$recycle.bin"))
                            {
                                continue;
                            }

                            FileInfo fInfo = new FileInfo(subslidepath);

                            // Fix the identification of Hamamatsu slides with explicit .NDPI file extension
                            // since the Hamamatsu slide format internally is based on the Aperio slide format.
                            if (c.InputFormat == SlideFormat.JPG)
                            {
                                // A file with an image extension counts as JPG only when the TIFF
                                // format check does not identify it as ROCHE. This keeps ROCHE
                                // files out of a JPG search.
                                if (IsSlideValid(subslidepath, SlideFormat.ROCHE) == false &&
                                    IsSlideValid(subslidepath, SlideFormat.JPG))
                                {
                                    SlideData inputSlideItem = new SlideData();
                                    inputSlideItem.path = subslidepath;
                                    inputSlideItem.name = fInfo.Name;
                                    // The output folder is extended by the slide's name only for
                                    // this CreateCommand call and is restored right after, so the
                                    // next file starts from the directory's base path.
                                    string tmpoutpath = m_strOutputFolder;
                                    m_strOutputFolder = m_strOutputFolder + separator + fInfo.Name;
                                    m_strOutputFolderCorrected = m_strOutputFolder;
                                    CreateCommand(c, inputSlideItem, directoryPath);
                                    m_strOutputFolder = tmpoutpath;
                                    m_strOutputFolderCorrected = m_strOutputFolder;
                                }
                            }
                            // Normal handling
                            else if (IsSlideValid(subslidepath, c.InputFormat))
                            {
                                SlideData inputSlideItem = new SlideData();
                                inputSlideItem.path = subslidepath;
                                inputSlideItem.name = fInfo.Name;
                                string tmpoutpath = m_strOutputFolder;
                                m_strOutputFolder = m_strOutputFolder + separator + fInfo.Name;
                                m_strOutputFolderCorrected = m_strOutputFolder;
                                CreateCommand(c, inputSlideItem, directoryPath);
                                m_strOutputFolder = tmpoutpath;
                                m_strOutputFolderCorrected = m_strOutputFolder;
                            }
                        }
                    }
                }

                // Only continue search in subdirectories, if no cancel signal was received.
                if (m_bStopAll)
                {
                    return;
                }

                // for TIFF dir, additional recursive search
                // remove /{subfolename} when finish subfolder search
                string tmppath = m_strOutputFolder;
                string[] directories;
                try
                {
                    directories = Directory.GetDirectories(sDir);
                }
                catch
                {
                    // in case there is no right read directory, just skip it.
                    directories = new string[0];
                }
                foreach (string direc in directories)
                {
                    if (m_bStopAll)
                    {
                        break;
                    }

                    FileInfo fInfo = new FileInfo(direc);
                    // The chained assignment sets both subpath and the field to this directory's
                    // path plus the subdirectory name.
                    string subpath = m_strOutputFolder = m_strOutputFolder + separator + fInfo.Name;
                    m_strOutputFolderCorrected = m_strOutputFolder;

                    // A matching MRXS or DICOM directory becomes one command. The recursion below
                    // still runs into it afterwards.
                    if ((c.InputFormat == SlideFormat.MRXS) || (c.InputFormat == SlideFormat.DICOM))
                    {
                        // just search one time, if it is right TIFF dir
                        if (IsSlideValid(direc, c.InputFormat))
                        {
                            SlideData inputSlideItem = new SlideData();
                            inputSlideItem.path = direc;
                            inputSlideItem.name = fInfo.Name;
                            CreateCommand(c, inputSlideItem, directoryPath);
                            m_strOutputFolder = subpath;
                            m_strOutputFolderCorrected = m_strOutputFolder;
                        }

                    }
                    else if (checkMasterFilesInDirectory)
                    {
                        // Check whether slide object directory has dedicated master files

                        // Fetch and analyze array
                        object masterfiles;
                        // A subdirectory becomes one OME-TIFF command when its master-file table
                        // has at least one column.
                        m_FormatChecker.GetMasterFilesOfSlidesInDirectory(direc, SlideFormat.OME_TIFF, ExpectDedicatedMasterFiles, out masterfiles);
                        int length = 0;
                        object[,] masterfilesarray = masterfiles as object[,];
                        if (masterfilesarray != null)
                        {
                            // Below described sanity condition works as following: 
                            // Each table column is representing a valid master file path - The column has a fixed format of two rows.
                            // Thus, divide the column number by 2 in order to get a valid count.
                            length = masterfilesarray.Length / 2;
                        }

                        // Decide to search within this directory further
                        if (length > 0)
                        {
                            SlideData inputSlideItem = new SlideData();
                            inputSlideItem.path = direc;
                            inputSlideItem.name = fInfo.Name;
                            CreateCommand(c, inputSlideItem, directoryPath);
                            m_strOutputFolder = subpath;
                            m_strOutputFolderCorrected = m_strOutputFolder;
                        }
                    }

                    // The subdirectory's computed output directory is passed as the next parent
                    // output, and the base path is restored once the recursion returns.
                    SlideSearchLocal(c, direc, directoryPath); // recursive finding in sub-dir
                    m_strOutputFolder = tmppath;
                    m_strOutputFolderCorrected = m_strOutputFolder;
                }
            }
            catch
            {
                string strDir = "";
                if (sDir != null)
                {
                    strDir = sDir;
                }
                // NOT_IMPLEMENTED marks a failed search of a whole directory rather than a failed
                // slide, and the empty-string fallback keeps the path non-null.
                SubCommand failcommand = new SubCommand();
                failcommand.format = SlideFormat.NOT_IMPLEMENTED;
                failcommand.path = strDir;
                failcommand.errormessage = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelErrorCreationFailed);
                failcommand.status = ConvertStatus.Error;
                c.failed_commands.Add(failcommand);
            }
        }

        /// <summary>
        /// Creates the output directory for the server folder, then converts the slides directly in
        /// it, then walks its subfolders, checking for a stop request between steps. Any exception
        /// is recorded as one failure for the folder, with an empty path when the folder itself is
        /// null.
        /// </summary>
        public void SlideSearchServer(Command c, FolderData folder, string parentoutput)
        {
            try
            {
                string directoryPath = CreateOutputDirectoryPath(folder, c, parentoutput);

                if (m_bStopAll)
                {
                    return;
                }

                ConvertSearchServerSlide(c, folder, directoryPath);

                if (m_bStopAll)
                {
                    return;
                }

                ConvertSearchServerSubfolder(c, folder, directoryPath);
            }
            catch
            {
                SubCommand failcommand = new SubCommand();
                failcommand.format = SlideFormat.NOT_IMPLEMENTED;
                failcommand.path = (folder == null) ? string.Empty : folder.path;
                failcommand.errormessage = App.ResourceLocalizer.GetString(Converter.XliffEnums.RESOURCES.labelErrorCreationFailed);
                failcommand.status = ConvertStatus.Error;
                c.failed_commands.Add(failcommand);
            }
        }

        /// <summary>
        /// Decides whether a path holds a slide of the given format. Any path containing
        /// "$recycle.bin" (in any letter case) is rejected first. Directory formats check for a
        /// directory, and file formats check for a file plus either an extension list or the format
        /// checker. Formats without a case return false.
        /// </summary>
        private bool IsSlideValid(string path, SlideFormat tDH_FILE_FORMAT)
        {
            bool bRet = false;

            if (path.ToLower().Contains("$recycle.bin"))
            {
                return bRet;
            }

            switch (tDH_FILE_FORMAT)
            {
                case SlideFormat.MRXS:
                    DirectoryInfo dirinfo1 = new DirectoryInfo(path);
                    if (dirinfo1.Exists)
                    {
                        try
                        {
                            // An MRXS slide is a directory containing exactly one file matching
                            // "Slidedat.ini". A listing error counts as not a slide.
                            if (dirinfo1.GetFiles("Slidedat.ini").Count() == 1)
                            {
                            bRet = true;
                        }
                        }
                        catch
                        {
                            bRet = false;
                        }
                    }
                    break;
                case SlideFormat.DICOM:
                    var dirinfo = new DirectoryInfo(path);
                    if (dirinfo.Exists)
                    {
                        var format = m_FormatChecker.GetSlideFormat(path);
                        if(format == SlideFormat.DICOM) 
                        {
                            bRet = true;
                        }
                    }
                    break;
                case SlideFormat.ISYNTAX:
                    if (new FileInfo(path).Exists)
                    {
                        string extvalue = Path.GetExtension(path).ToLower();
                        // The extension is lower-cased and its dot removed before lookup, so
                        // "x.NDPI" looks up "ndpi". A file without an extension fails the length
                        // check instead of throwing from Substring.
                        if (extvalue.Length > 0 && isyntax_ext.Contains(extvalue.Substring(1)))
                        {
                            bRet = true;
                        }
                    }
                    break;
                case SlideFormat.NDPI:
                    if (new FileInfo(path).Exists)
                    {
                        string extvalue = Path.GetExtension(path).ToLower();
                        if (extvalue.Length > 0 && hamamatsu_ext.Contains(extvalue.Substring(1)))
                        {
                            bRet = true;
                        }
                    }
                    break;
                case SlideFormat.SVS:
                    if (new FileInfo(path).Exists)
                    {
                        string extvalue = Path.GetExtension(path).ToLower();
                        if (extvalue.Length > 0 && aperio_ext.Contains(extvalue.Substring(1)))
                        {
                            bRet = true;
                        }
                    }
                    break;
                case SlideFormat.TIFF:
                    if (new FileInfo(path).Exists)
                    {
                        string extvalue = Path.GetExtension(path).ToLower();
                        if (extvalue.Length > 0 && tiff_ext.Contains(extvalue.Substring(1)))
                        {
                            bRet = true;
                        }
                    }
                    break;
                case SlideFormat.JPG:
                    if (new FileInfo(path).Exists)
                    {
                        string extvalue = Path.GetExtension(path).ToLower();
                        if (extvalue.Length > 0 && image_ext.Contains(extvalue.Substring(1)))
                        {
                            bRet = true;
                        }
                    }
                    break;
                case SlideFormat.OME_TIFF:
                    // OME-TIFF is tested as a directory or as a single file depending on
                    // SlideIsDirectory, which must match the mode used by SlideSearchLocal.
                    if (SlideIsDirectory)
                    {
                        var dirinfo2 = new DirectoryInfo(path);
                        if (dirinfo2.Exists)
                        {
                            var format = m_FormatChecker.GetSlideFormat(path);
                            if(format == SlideFormat.OME_TIFF) 
                            {
                                bRet = true;
                            }
                        }
                    }
                    else
                    {
                        if (new FileInfo(path).Exists)
                        {
                            var format = m_FormatChecker.GetTiffFormat(path);
                            if(format == SlideFormat.OME_TIFF) 
                            {
                                bRet = true;
                            }
                        }
                    }
                    break;
                case SlideFormat.ROCHE:
                    if (new FileInfo(path).Exists)
                    {
                        // ROCHE has no extension list; only the TIFF format check decides, which
                        // is why the JPG search uses this case to exclude ROCHE files.
                        var format = m_FormatChecker.GetTiffFormat(path);
                        if(format == SlideFormat.ROCHE)
                            bRet = true;
                    }
                    break;
                case SlideFormat.MICRO_CT:
                    if (new FileInfo(path).Exists)
                    {
                        var format = m_FormatChecker.GetSlideFormat(path);
                        if(format == SlideFormat.MICRO_CT) 
                        {
                            bRet = true;
                        }
                    }
                    break;
                default:
                    break;
            }

            return bRet;
        }
    }
}
