/*
 * Runs one conversion command for the main window. DoConvert prepares the input: a local MRXS
 * directory is opened for reading, and server download or upload is initialized. For local output
 * it creates the folder and adds a timestamp to the output name on a collision through
 * CreateLocalOutputFolder. It then applies settings to m_SlideConverter and starts it on a branch
 * chosen by input and output type, writing status and localized error text back onto the command.
 * The On… handlers update the shared m_cmdCurrent and report through m_bwConvert. For server
 * output, progress is also pushed to the server as slide state, which goes through
 * SetServerSlideState and the output connection.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using ClCHand.wrapper;
using SlideConverterManagedInterface;

namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns false only when creating a missing local output folder throws. Otherwise it
        /// returns true, after possibly renaming c.OutputFile in place so the result does not
        /// overwrite an existing entry in the folder.
        /// </summary>
        private bool CreateLocalOutputFolder(Command c)
        {
            if (!Directory.Exists(c.OutputFolder) && c.OutputType == FileType.FT_LOCAL)
            {
                try
                {
                    Directory.CreateDirectory(c.OutputFolder);
                }
                catch
                {
                    return false;
                }
            }


            // A bare drive such as "D:" gets a trailing backslash, because DirectoryInfo("D:")
            // means the current directory on that drive, not its root.
            string strOutputFolderFixed = c.OutputFolder;
            if (strOutputFolderFixed.Last() == ':')
            {
                strOutputFolderFixed += @"\";
            }
            var directoryInfo = new DirectoryInfo(strOutputFolderFixed);

            // For a symbolic link, the final target path is resolved and its first four characters
            // are dropped before the folder listing below is taken from it.
            if (IsSymbolic(directoryInfo.FullName))
            {
                Console.WriteLine("sim");
                string final = NativeMethods.GetFinalPathName(directoryInfo.FullName);
                final = final.Substring(4, (final.Length - 4));
                directoryInfo = new DirectoryInfo(final);
            }
            

            // For these output formats, a collision is judged by the slide name that the output
            // will carry, not by the OutputFile name.
            if (c.OutputFormat == SlideFormat.MRXS || c.OutputFormat == SlideFormat.DICOM || c.OutputFormat == SlideFormat.TIFF)
            {
                string slidename = String.Empty;

                // MRXS and DICOM names are used as they stand, while other inputs keep only the
                // file part, e.g. "C:\in\a.svs" becomes "a.svs".
                if (c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM)
                {
                    slidename = c.InputSlide.name;
                }
                else
                {
                    slidename = Path.GetFileName(c.InputSlide.name);
                }

                // Invalid characters are replaced only for local output, so the name compared
                // below matches the one written to disk.
                if (c.OutputType == FileType.FT_LOCAL)
                {
                    ReplaceInvalidCharacters(ref slidename);
                }

                // A non-empty annotation name is appended, e.g. "a.svs" with annotation "roi"
                // becomes "a.svs - roi".
                if (c.InputSlide.annotationdata != null && c.InputSlide.annotationdata.annotationname != "")
                {
                    slidename = slidename + " - " + c.InputSlide.annotationdata.annotationname;
                }

                // A single-file OME-TIFF input gets a localized postfix built from its time series
                // index, so each series is checked under its own name.
                if (c.InputFormat == SlideFormat.OME_TIFF && SlideIsDirectory == false)
                {
                    slidename = Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, Converter.XliffEnums.RESOURCES.labelTimeSeriesPostfix, slidename, c.InputSlide.time_series_index);
                }

                // Matches against both subfolders and files, ignoring case under the current
                // culture. On a match, the whole OutputFile string is passed to AddTimeStamp.
                if (directoryInfo.GetDirectories().Any(x => String.Equals(x.Name, slidename, StringComparison.CurrentCultureIgnoreCase)) || directoryInfo.GetFiles().Any(x => String.Equals(x.Name, slidename, StringComparison.CurrentCultureIgnoreCase)))
                {
                    string outputFile = c.OutputFile;
                    AddTimeStamp(ref outputFile);
                    c.OutputFile = outputFile;
                }
            }
            else
            {
                // For other formats the comparison uses the file name of OutputFile,
                // case-insensitively, against both files and subfolders.
                if (directoryInfo.GetFiles().Any(x => String.Equals(Path.GetFileName(x.Name), Path.GetFileName(c.OutputFile), StringComparison.CurrentCultureIgnoreCase)) || directoryInfo.GetDirectories().Any(x => String.Equals(Path.GetFileName(x.Name), Path.GetFileName(c.OutputFile), StringComparison.CurrentCultureIgnoreCase)))
                {
                    // Only the name without extension is stamped, then recombined. E.g.
                    // "C:\out\x.svs" becomes Path.Combine("C:\out", stamped("x") + ".svs"), so the
                    // extension is kept.
                    string path = Path.GetDirectoryName(c.OutputFile);
                    string extension = Path.GetExtension(c.OutputFile);
                    string name = Path.GetFileNameWithoutExtension(c.OutputFile);

                    AddTimeStamp(ref name);

                    string outputFile = name + extension;

                    c.OutputFile = Path.Combine(path, outputFile);
                }
            }
            return true;
        }

        /// <summary>
        /// Always returns the same command it was given, with Status and errormessage updated.
        /// Errors are recorded on the command rather than thrown to the caller.
        /// </summary>
        private Command DoConvert(Command c)
        {
            // Localized strings built on this worker thread follow the app's culture override.
            Thread.CurrentThread.CurrentUICulture = App.AppCultureOverride;

            try
            {
                // A local MRXS slide must be a directory. It is opened read-only into m_slideInput
                // before any other setup.
                if (c.InputType == FileType.FT_LOCAL && c.InputFormat == SlideFormat.MRXS)
                {
                    if (Directory.Exists(c.InputSlide.path))
                    {
                        m_slideInput = new SlideIO.wrapper.SeSlideInOut();
                        try
                        {
                            m_slideInput.OpenSlide(c.InputSlide.path, SlideIO.wrapper.CSeSlideOpenMode.SOMRead);
                        }
                        catch (Exception ex)
                        {
                            c.Status = ConvertStatus.Error;
                            c.errormessage = Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, Converter.XliffEnums.RESOURCES.E_CNV_ERROR_CANNOT_OPEN_SLIDE);
                            c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                            throw;
                        }
                    }
                    else
                    {
                        // A missing MRXS directory ends the call at once with MissingInput and no
                        // error text.
                        m_slideInput = null;
                        c.Status = ConvertStatus.MissingInput;
                        return c;
                    }

                    
                }

                if (c.InputType == FileType.FT_CC_SERVER)
                {
                    InitDownload(c);
                }

                if (c.OutputType == FileType.FT_CC_SERVER)
                {
                    InitUpload(c);
                }


                // If initialization has already left the command Finished, Warning or InitError,
                // no conversion is attempted.
                if (c.Status == ConvertStatus.Finished || c.Status == ConvertStatus.Warning || c.Status == ConvertStatus.InitError)
                {
                    return c;
                }


                // Uploading a local slide to the server under its stored name
                if (c.InputType == FileType.FT_LOCAL && c.OutputType == FileType.FT_CC_SERVER && c.OutputServerFolderType != ServerFolderType.SFT_CCBARCODEPARSE
                    && c.InputSlide.ccdata != null && c.InputSlide.ccdata.name != null && c.InputSlide.ccdata.name != string.Empty)
                {
                    // A server target path is joined with "/" and uses the stored server name,
                    // plus an annotation suffix when one is set.
                    c.OutputFile = c.OutputFolder + "/" + c.InputSlide.ccdata.name;

                    if (c.InputSlide.annotationdata != null && c.InputSlide.annotationdata.annotationname != string.Empty)
                    {
                        c.OutputFile = c.OutputFile + " - " + c.InputSlide.annotationdata.annotationname;
                    }
                }

                // Commands added as part of a folder skip the local folder creation and collision
                // renaming.
                if (c.isFolderAdd == false)
                {
                    if (c.OutputType == FileType.FT_LOCAL)
                    {
                        // Failure to create the folder is reported as an unreachable output.
                        if (CreateLocalOutputFolder(c) == false)
                        {
                            c.Status = ConvertStatus.Error;
                            c.errormessage = Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, Converter.XliffEnums.RESOURCES.labelConvertStatusOutputUnreachable);
                            return c;
                        }
                    }
                }

                // Settings must be applied to m_SlideConverter before any Start call below, since
                // every branch starts the same instance.
                SetSettings(m_SlideConverter, c);

                // Metadata is unified and written only for server-to-local MRXS conversions not
                // coming from the TMA or Scanner callers and not producing DICOM.
                if (c.InputType == FileType.FT_CC_SERVER && c.OutputType == FileType.FT_LOCAL
                        && c.InputFormat == SlideFormat.MRXS
                        && c.InputSlide.caller != CallerApp.TMA && c.InputSlide.caller != CallerApp.Scanner && c.OutputFormat != SlideFormat.DICOM)    // no ccdata from scanner/tma
                {
                    UseCurrentAndUnifyCCMetadata(c);

                    CaseCenterMetadata.WriteSlideData(c);
                }

                // Only a command still InProgress is converted. Any other status set above is
                // returned unchanged.
                if (c.Status == ConvertStatus.InProgress)
                {
                    if (c.InputType == FileType.FT_LOCAL && c.OutputType == FileType.FT_LOCAL)
                    {
                        if (!Directory.Exists(c.OutputFolder) && c.OutputType == FileType.FT_LOCAL)
                        {
                            Directory.CreateDirectory(c.OutputFolder);
                        }

                        // TIFF output is written into a directory named by OutputFile, so that
                        // directory is created first.
                        if (c.OutputFormat == SlideFormat.TIFF && !Directory.Exists(c.OutputFile) && c.OutputType == FileType.FT_LOCAL)
                        {
                            Directory.CreateDirectory(c.OutputFile);
                        }

                        // Input must exist in the expected form: a file for most formats, and a
                        // directory for MRXS, DICOM, or OME-TIFF when SlideIsDirectory is set.
                        bool isExpectedDirectory = c.InputFormat == SlideFormat.OME_TIFF && SlideIsDirectory;
                        if (((c.InputFormat != SlideFormat.MRXS && c.InputFormat != SlideFormat.DICOM && isExpectedDirectory == false && File.Exists(c.InputSlide.path)) ||
                            ((c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM) && Directory.Exists(c.InputSlide.path))) || (isExpectedDirectory && Directory.Exists(c.InputSlide.path)))
                        {
                            // Metadata is read for every format except single-file OME-TIFF, which
                            // still reads it when dedicated master files are expected.
                            if (c.InputFormat != SlideFormat.OME_TIFF /* a directory */ ||
                                (c.InputFormat == SlideFormat.OME_TIFF && SlideIsDirectory || (c.InputFormat == SlideFormat.OME_TIFF && !SlideIsDirectory && ExpectDedicatedMasterFiles) /* a directory */))
                                ReadFromXmlAndUnifyCCMetadata(c);
                            
                            // Start returning true leads to handling any issue messages, and false
                            // to error handling. The command status is set by those helpers and by
                            // the result callbacks.
                            if(m_SlideConverter.Start())
                            {
                                HandleConversionIssueMessages(c);
                            }
                            else
                            {
                                HandleConversionError(c);
                            }
                        }
                        else
                        {
                            c.Status = ConvertStatus.MissingInput;
                            c.errormessage = App.returnStatusText(ConvertStatus.MissingInput);
                        }
                    }
                    else if (c.InputType == FileType.FT_LOCAL && c.OutputType == FileType.FT_CC_SERVER)
                    {
                        bool isExpectedDirectory = c.InputFormat == SlideFormat.OME_TIFF && SlideIsDirectory;
                        if (((c.InputFormat != SlideFormat.MRXS && c.InputFormat != SlideFormat.DICOM && isExpectedDirectory == false && File.Exists(c.InputSlide.path)) ||
                            ((c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM) && Directory.Exists(c.InputSlide.path))) || (isExpectedDirectory && Directory.Exists(c.InputSlide.path)))
                        {
                            if (m_SlideConverter.Start())
                            {
                                // After a successful upload, issue messages are handled only if
                                // storing the DICOM series UID for the output slide succeeds.
                                if (UploadDicomSeriesUIDForOutputSlideOnCC(c))
                                {
                                    HandleConversionIssueMessages(c);
                                }
                            }
                            else
                            {
                                HandleConversionError(c);
                            }
                        }
                        else
                        {
                            c.Status = ConvertStatus.MissingInput;
                            c.errormessage = App.returnStatusText(ConvertStatus.MissingInput);
                        }
                    }

                    // DICOM
                    else if (c.InputType == FileType.FT_LOCAL && (c.OutputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS))
                    {
                        // A DICOM server target accepts a single DICOM file converted to DICOM, or
                        // an MRXS or DICOM directory.
                        if ((c.InputFormat == SlideFormat.DICOM && c.OutputFormat == SlideFormat.DICOM &&
                                File.Exists(c.InputSlide.path)) ||
                            ((c.InputFormat == SlideFormat.MRXS || c.InputFormat == SlideFormat.DICOM) &&
                                Directory.Exists(c.InputSlide.path)))
                        {
                            ReadFromXmlAndUnifyCCMetadata(c);
                            if (m_SlideConverter.Start())
                            {
                                HandleConversionIssueMessages(c);
                            }
                            else
                            {
                                HandleConversionError(c);
                            }
                        }
                        else
                        {
                            c.Status = ConvertStatus.MissingInput;
                            c.errormessage = App.returnStatusText(ConvertStatus.MissingInput);
                        }
                    }
                    else if (c.InputType == FileType.FT_CC_SERVER && c.OutputType == FileType.FT_LOCAL)
                    {
                        // Server-to-local output needs the same folder preparation as
                        // local-to-local, but no local input check, since the input comes from the
                        // server.
                        if (!Directory.Exists(c.OutputFolder) && c.OutputType == FileType.FT_LOCAL)
                        {
                            Directory.CreateDirectory(c.OutputFolder);
                        }

                        if (c.OutputFormat == SlideFormat.TIFF && !Directory.Exists(c.OutputFile) && c.OutputType == FileType.FT_LOCAL)
                        {
                            Directory.CreateDirectory(c.OutputFile);
                        }

                        if (m_SlideConverter.Start())
                        {
                            if (UploadDicomSeriesUIDForInputSlideOnCC(c))
                            {
                                HandleConversionIssueMessages(c);
                            }
                        }
                        else
                        {
                            HandleConversionError(c);
                        }
                    }
                    else if (c.InputType == FileType.FT_CC_SERVER && c.OutputType == FileType.FT_CC_SERVER) //copy on cc server
                    {
                        if (m_SlideConverter.Start())
                        {
                            HandleConversionIssueMessages(c);
                        }
                        else
                        {
                            HandleConversionError(c);
                        }
                    }
                    else if (c.InputType == FileType.FT_CC_SERVER) //CC server to dicom server
                    {
                        // From the server, only the two DICOM server output types are handled. Any
                        // other output type leaves the command unchanged.
                        if (c.OutputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
                        {
                            if (m_SlideConverter.Start())
                            {
                                if (UploadDicomSeriesUIDForInputSlideOnCC(c))
                                {
                                    HandleConversionIssueMessages(c);
                                }
                            }
                            else
                            {
                                HandleConversionError(c);
                            }
                        }

                    }

                }
            }
            catch (COMException fwEx)
            {
                c.Status = ConvertStatus.Error;
                if (c.errormessage == "" || c.errormessage == null)
                {
                    c.errormessage = Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, Converter.XliffEnums.RESOURCES.E_CNV_ERROR_UNKNOWN);
                    c.errormessage = AppendErrorCode(c.errormessage, fwEx.HResult);
                }
            }
            catch (Exception ex)
            {
                c.Status = ConvertStatus.Error;
                if (c.errormessage == "" || c.errormessage == null)
                {
                    c.errormessage = Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, Converter.XliffEnums.RESOURCES.E_CNV_ERROR_UNKNOWN);

                    c.errormessage = AppendErrorCode(c.errormessage, ex.HResult);
                }
            }

            return c;
        }

        /// <summary>
        /// Builds a 2-row table, with parameter ids in row 0 and their values in row 1, one column
        /// per parameter, and sends it to the output connection for the slide.
        /// </summary>
        private void SetServerSlideState(string strSlideID, ServerScanningState eScanningState, bool bConverting, double dProgressPercent, int lErrorCode, string strErrorDescription)
        {
            object[,] Settings;
            switch (eScanningState)
            {
                // Scanning reports progress as a fraction, a state text, and request code 77 when
                // converting or 92 when unarchiving, as the inline constants state.
                case ServerScanningState.Scanning:
                    Settings = new object[2, 4];
                    Settings[0, 0] = (int)SlideState.ISA_PARAM_STATE;
                    Settings[1, 0] = eScanningState;
                    Settings[0, 1] = (int)SlideState.ISA_PARAM_PROGRESS;
                    Settings[1, 1] = dProgressPercent;
                    Settings[0, 2] = (int)SlideState.ISA_PARAM_STATE_STRING;
                    Settings[1, 2] = bConverting ? "Converting" : "Unarchiving";
                    Settings[0, 3] = (int)SlideState.ISA_PARAM_STATEREQ;
                    Settings[1, 3] = bConverting ? 77 : 92; //const INT32 SF_STATEREQ_CONVERTING = 77; const INT32 SF_STATEREQ_UNARCH = 92;

                    break;
                // Scanned clears the error code and message and marks progress as complete (1.0).
                case ServerScanningState.Scanned:
                    Settings = new object[2, 4];
                    Settings[0, 0] = (int)SlideState.ISA_PARAM_STATE;
                    Settings[1, 0] = eScanningState;
                    Settings[0, 1] = (int)SlideState.ISA_PARAM_ERROR;
                    Settings[1, 1] = 0;
                    Settings[0, 2] = (int)SlideState.ISA_PARAM_MESSAGE;
                    Settings[1, 2] = "";
                    Settings[0, 3] = (int)SlideState.ISA_PARAM_PROGRESS;
                    Settings[1, 3] = 1.0;
                    break;
                // Failed carries only the caller's error code and description.
                case ServerScanningState.Failed:
                    Settings = new object[2, 3];
                    Settings[0, 0] = (int)SlideState.ISA_PARAM_STATE;
                    Settings[1, 0] = eScanningState;
                    Settings[0, 1] = (int)SlideState.ISA_PARAM_ERROR;
                    Settings[1, 1] = lErrorCode;
                    Settings[0, 2] = (int)SlideState.ISA_PARAM_MESSAGE;
                    Settings[1, 2] = strErrorDescription;
                    break;
                // Any other state throws before the server is contacted.
                default:
                    throw new NotImplementedException($"Unknown scanstate{eScanningState}");
            }

            // Any failure, including a missing connection, aborts the current command. Progress is
            // reset, the converter is stopped, status is set to Error and the partly created
            // output slide is deleted.
            try
            {
                var conn = GetOutputConnection(m_cmdCurrent);
                if (conn == null)
                    throw new Exception("Output connection failed.");

                conn.SetSlideState(strSlideID, Settings);
            }
            catch
            {
                m_cmdCurrent.Progress = 0;
                m_SlideConverter?.Stop();
                m_cmdCurrent.ProgressText = App.returnStatusText(ConvertStatus.ConnectionError);
                // A connection error message is set only when no message exists yet, so an earlier
                // specific error is not replaced.
                if (m_cmdCurrent.errormessage == "")
                {
                    m_cmdCurrent.errormessage = App.returnStatusText(ConvertStatus.ConnectionError);
                }

                m_cmdCurrent.Status = ConvertStatus.Error;

                var conn = GetOutputConnection(m_cmdCurrent);
                try
                {
                    conn?.DeleteSlide(m_strOutputSlideID);
                }
                catch (Exception ex)
                {
                    ConverterService.ConnectionPoolSingleton.Instance
                        .RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, conn);
                }
            }
        }

        /// <summary>
        /// dProgress runs from 0 to 100. Every call reports the truncated integer to the background
        /// worker with the tag "progress".
        /// </summary>
        private void OnProgressChanged(double dProgress)
        {
            DateTime currentTime = DateTime.Now;
            double timeDiff = (currentTime - m_timeLastCheck).TotalSeconds;

            if (m_cmdCurrent.OutputType == FileType.FT_CC_SERVER)
            {
                // Server state is sent at most every 4 seconds, or at 100. E.g. 42.5 is sent as
                // 0.425. The state text is Converting when m_slideInputRemnant is null, otherwise
                // Unarchiving.
                if (timeDiff >= 4 || dProgress == 100) // Report only every 4 seconds or on 100%
                {
                    SetServerSlideState(m_strOutputSlideID, ServerScanningState.Scanning, m_slideInputRemnant == null, dProgress / 100, 0, "");
                    m_timeLastCheck = currentTime;
                }
            }

            m_bwConvert.ReportProgress((int)dProgress, "progress");
        }

        /// <summary>
        /// Forwards the message text as worker user state with a percentage of 0, so the receiver
        /// can tell it apart from the "progress" tag.
        /// </summary>
        private void OnConverterMessage(double dTimeIsSec, string strMessage)
        {
            string strSeconds = strMessage;

            m_bwConvert.ReportProgress(0, strSeconds);
        }

        private void OnLocalizedConverterMessage(double dTimeIsSec, string strMessage)
        {
            m_bwConvert.ReportProgress(0, strMessage);
        }

        /// <summary>
        /// Stage texts change only while the command is InProgress, so an error or warning text is
        /// never overwritten.
        /// </summary>
        private void OnPreCachingStarted()
        {
            if (m_cmdCurrent.Status == ConvertStatus.InProgress)
            {
                m_cmdCurrent.ProgressText = ms_strProgressTextPreCaching;
            }
        }

        private void OnUploadingStarted()
        {
            // Sets a postfix for the progress text rather than replacing ProgressText.
            if (m_cmdCurrent.Status == ConvertStatus.InProgress)
            {
                m_strProgressTextPostfix = ms_strProgressTextPostfixUploading;
            }
        }

        private void OnWaitingForResponse()
        {
            if (m_cmdCurrent.Status == ConvertStatus.InProgress)
            {
                m_cmdCurrent.ProgressText = ms_strProgressTextWaitingForEsponse;
            }
        }

        /// <summary>
        /// The start and end times of the conversion are recorded on the current command. Both the
        /// stopped and successful events set the end time.
        /// </summary>
        private void OnConversionStarted()
        {
            m_cmdCurrent.conversionStartNet = DateTime.Now;
        }
        private void OnConversionStopped()
        {
            m_cmdCurrent.conversionEndNet = DateTime.Now;
        }

        private void OnConversionSuccessful()
        {
            m_cmdCurrent.conversionEndNet = DateTime.Now;
        }

        /// <summary>
        /// Severity 2 marks Error and 1 marks Warning, each keeping the HResult. Any other severity
        /// leaves the status as it was.
        /// </summary>
        private void OnConversionResult(Int64 lSeverity, Int64 lHResult)
        {
            if (lSeverity == 2)
            {
                m_cmdCurrent.Status = ConvertStatus.Error;
                m_cmdCurrent.ConversionHResult = lHResult;
            }
            else if (lSeverity == 1)
            {
                m_cmdCurrent.Status = ConvertStatus.Warning;
                m_cmdCurrent.ConversionHResult = lHResult;
            }
        }

        /// <summary>
        /// A null or empty message is replaced by the localized unknown error, and the HResult is
        /// always appended.
        /// </summary>
        private void OnConversionResultMessage(string strMessage, Int64 lHResult)
        {
            m_cmdCurrent.errormessage = (strMessage == null || strMessage == string.Empty) ? Converter.XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, Converter.XliffEnums.RESOURCES.E_CNV_ERROR_UNKNOWN) : strMessage;
            m_cmdCurrent.errormessage = AppendErrorCode(m_cmdCurrent.errormessage, lHResult);
        }
    }
}
