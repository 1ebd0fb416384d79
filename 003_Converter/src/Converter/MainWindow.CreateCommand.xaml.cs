/*
 * Turns a parent conversion request into one child Command per slide, runs the conversion and
 * folds each result back into the parent's success list, failure list and status text. Output
 * locations come from the shared m_strOutputFolder and m_strOutputFolderCorrected fields. A caller
 * such as ConvertSearchServerSlide appends a segment to them, then calls CreateCommand, whose
 * GenerateOutputPath reads them, and then restores them. The two CreateOutputDirectoryPath
 * overloads mirror a source folder at the destination, either on the local disk or on a server
 * reached through the connection pool. Most server calls that throw are retried once after the
 * pooled connection is re-attached or re-opened.
 */
using Converter.Common;
using Converter.XliffEnums;
using Microsoft.Extensions.DependencyInjection;
using SlideConverterManaged;
using SlideConverterManagedInterface;
using SlideIO.wrapper;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using static ClCHand.wrapper.SeClientConnectionHandler;
namespace Converter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the child command pc from c, and the order of steps matters. InputSlide and the
        /// formats are set before GenerateOutputPath reads them. The settings come from c through
        /// AddPropertiesToNewFromCommand, so a value changed on c before a recursive retry reaches
        /// the next child. The parent keeps running totals across every slide passed to it.
        /// </summary>
        public void CreateCommand(Command c, SlideData slide, string outputserverfolderid)
        {
            Command pc = new Command();
            pc.Status = ConvertStatus.InProgress;
            pc.ProgressText = App.returnStatusText(pc.Status);
            pc.OutputFolder = c.OutputFolder;
            pc.InputSlide = slide;
            pc.isFolderAdd = true;
            pc.InputFormat = c.InputFormat;
            pc.OutputFormat = c.OutputFormat;
            pc.OutputServerFolderType = c.OutputServerFolderType;
            // Needs pc.InputSlide, which gives the name for DICOM server output, and the shared
            // output-folder fields to be set already.
            GenerateOutputPath(c, pc);
            pc.conversionStartGross = DateTime.Now;
            pc.InputType = c.InputType;
            pc.OutputType = c.OutputType;
            pc.InputConnection = c.InputConnection;
            pc.OutputConnection = c.OutputConnection;
            // The server folder is cloned field by field, with only the id replaced by
            // outputserverfolderid. When c has no server folder, pc gets an empty FolderData
            // rather than null.
            FolderData new_output_folder = new FolderData();
            if (c.OutputServerFolder != null)
            {
                new_output_folder.barcode = c.OutputServerFolder.barcode;
                new_output_folder.ccdata = c.OutputServerFolder.ccdata;
                new_output_folder.description = c.OutputServerFolder.description;
                new_output_folder.directorypath = c.OutputServerFolder.directorypath;
                new_output_folder.displayname = c.OutputServerFolder.displayname;
                new_output_folder.folderhierarchy = c.OutputServerFolder.folderhierarchy;
                new_output_folder.folderloaded = c.OutputServerFolder.folderloaded;
                new_output_folder.id = outputserverfolderid;
                new_output_folder.IsExpanded = c.OutputServerFolder.IsExpanded;
                new_output_folder.IsSelected = c.OutputServerFolder.IsSelected;
                new_output_folder.Items = c.OutputServerFolder.Items;
                new_output_folder.name = c.OutputServerFolder.name;
                new_output_folder.parent = c.OutputServerFolder.parent;
                new_output_folder.password = c.OutputServerFolder.password;
                new_output_folder.path = c.OutputServerFolder.path;
                new_output_folder.read = c.OutputServerFolder.read;
                new_output_folder.save = c.OutputServerFolder.save;
                new_output_folder.secureconnection = c.OutputServerFolder.secureconnection;
                new_output_folder.utilization = c.OutputServerFolder.utilization;
                new_output_folder.servername = c.OutputServerFolder.servername;
                new_output_folder.serverpath = c.OutputServerFolder.serverpath;
                new_output_folder.sessionid = c.OutputServerFolder.sessionid;
                new_output_folder.Slides = c.OutputServerFolder.Slides;
                new_output_folder.slidesloaded = c.OutputServerFolder.slidesloaded;
                new_output_folder.type = c.OutputServerFolder.type;
                new_output_folder.underdelete = c.OutputServerFolder.underdelete;
                new_output_folder.username = c.OutputServerFolder.username;
                new_output_folder.write = c.OutputServerFolder.write;
            }
            pc.OutputServerFolder = new_output_folder;
            pc.OutputServerFolderType = c.OutputServerFolderType;
            pc.OutputServerPath = c.OutputServerPath;
            pc.InputServerFolder = c.InputServerFolder;
            AddPropertiesToNewFromCommand(c, pc);
            // Both references point at the running child so its progress is visible.
            // c.progressCommand is replaced by a placeholder once the slide is done.
            c.progressCommand = pc;
            m_cmdCurrent = pc;
            // Counts every attempt, retries included, because the recursive retry call increments
            // it again.
            c.subfoldercount++;
            bool found = false;
            // A slide is skipped when it is already in c.finished_commands, and the key depends on
            // the input. Local slides use path plus time-series index, so two indices of one file
            // are separate entries. Server slides use the id. The last branch uses the path and is
            // also taken for any other input type when the output is STOW-RS. When the list is
            // null, nothing is skipped.
            if (c.finished_commands != null)
            {
                if (c.InputType == FileType.FT_LOCAL)
                {
                    if (c.finished_commands.Any(x => x.Item1 == pc.InputSlide.path && x.Item2 == pc.InputSlide.time_series_index))
                        found = true;
                }
                else if (c.InputType == FileType.FT_CC_SERVER)
                {
                    if (c.finished_commands.Any(x => x.Item1 == pc.InputSlide.id))
                        found = true;
                }
                else if (c.InputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
                {
                    if (c.finished_commands.Any(x => x.Item1 == pc.InputSlide.path))
                        found = true;
                }
            }

            if (found == false)
            {
                // Each slide gets its own InitConverter, DoConvert and CleanupConvert sequence.
                // The command DoConvert returns carries the status and HResult that are read
                // below.
                InitConverter();
                pc = DoConvert(pc);
                CleanupConvert(pc);

                // The mask keeps the low 32 bits, so the comparison is against an unsigned pattern
                // even when the stored result is negative or wider. On this code the slide is
                // converted again with swDicomMaxFrame lowered by one. For example, a limit of 10
                // is retried with 9, 8, 7, 6 and then 5, as long as m_CallBOTOverflowEventCounter
                // is below 5.
                if ((pc.ConversionHResult & 0xFFFFFFFF) == 0xB0000001)
                {
                    if (m_CallBOTOverflowEventCounter < 5)
                    {
                        // Resetting pc to InProgress keeps this outer call from adding the
                        // overflowed attempt to either result list below. The recursive call
                        // records its own outcome.
                        pc.Status = ConvertStatus.InProgress;
                        c.ConversionHResult = 0;
                        // The lowered value is written to c as well, because the retry builds a
                        // fresh child that copies swDicomMaxFrame from c. A limit of 0 is left
                        // unchanged.
                        if (pc.swDicomMaxFrame > 0)
                        {
                            c.swDicomMaxFrame = pc.swDicomMaxFrame = pc.swDicomMaxFrame - 1;
                        }
                        m_CallBOTOverflowEventCounter++;
                        // The counter is a shared field, not local to this slide. It is set back
                        // to zero only in the else branch below.
                        CreateCommand(c, slide, outputserverfolderid);
                    }
                    else
                    {
                        // Once five retries are used, the next overflow clears the counter, and
                        // this attempt's status is recorded normally below.
                        m_CallBOTOverflowEventCounter = 0;
                    }
                }

                if (pc.Status == ConvertStatus.Error)
                {
                    // Errors and warnings both go into failed_commands with the display path and
                    // message. The status field lets the summary below count warnings as
                    // successes.
                    SubCommand sc = new SubCommand { format = pc.InputFormat, path = pc.InputSlide.displaypath, errormessage = pc.errormessage, status = ConvertStatus.Error };
                    c.failed_commands.Add(sc);
                }
                else if (pc.Status == ConvertStatus.Warning)
                {
                    SubCommand sc = new SubCommand { format = pc.InputFormat, path = pc.InputSlide.displaypath, errormessage = pc.errormessage, status = ConvertStatus.Warning };
                    c.failed_commands.Add(sc);
                }
                else if (pc.Status == ConvertStatus.Finished)
                {
                    if (c.InputType == FileType.FT_LOCAL)
                    {
                        // A finished slide is added under the same key the skip check above uses,
                        // and only once, so a later pass over the same input leaves it out.
                        if (!c.finished_commands.Any(x => x.Item1 == pc.InputSlide.path && x.Item2 == pc.InputSlide.time_series_index))
                            c.finished_commands.Add(new Tuple<string, int>(pc.InputSlide.path, pc.InputSlide.time_series_index));
                    }
                    else if (c.InputType == FileType.FT_CC_SERVER)
                    {
                        if (!c.finished_commands.Any(x => x.Item1 == pc.InputSlide.id))
                            c.finished_commands.Add(new Tuple<string, int>(pc.InputSlide.id, 0));
                    }
                    else if (c.InputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
                    {
                        if (!c.finished_commands.Any(x => x.Item1 == pc.InputSlide.path))
                            c.finished_commands.Add(new Tuple<string, int>(pc.InputSlide.path, 0));
                    }
                }

                // Warnings are moved from the failed count to the finished count. With 3 finished
                // entries and 2 failed entries, one of them a warning, the text reads finished 4
                // and failed 1.
                int tmp1 = c.failed_commands.Count(x => x.status == ConvertStatus.Warning);
                c.FolderInfo = App.ResourceLocalizer.GetString(RESOURCES.labelConvertStatusFinished) + ": " + (c.finished_commands.Count() + tmp1) + " "
                + App.ResourceLocalizer.GetString(RESOURCES.labelConvertStatusFailed) + ": " + (c.failed_commands.Count - tmp1);
                // Shown between slides until the next child replaces it.
                c.progressCommand = new Command();
                c.progressCommand.InputSlide = new SlideData();
                c.progressCommand.ProgressText = App.returnStatusText(ConvertStatus.Searching) + "...";
                c.progressCommand.OutputFile = "";
            }
        }
        /// <summary>
        /// Sets pc.OutputFile and pc.OutputFolder from the shared output-folder fields and from c's
        /// input and output types. The caller must already have extended those fields with the
        /// current slide's segment.
        /// </summary>
        public void GenerateOutputPath(Command c, Command pc)
        {
            if (c.OutputType == FileType.FT_LOCAL)
            {
                if (c.InputType == FileType.FT_LOCAL)
                {
                    // For local-to-local, the corrected path plus the format's extension is used
                    // directly, with no check for an existing file.
                    pc.OutputFile = m_strOutputFolderCorrected + SetOutputExtension(c.OutputFormat);
                    pc.OutputFolder = Path.GetDirectoryName(pc.OutputFile);
                }
                else
                {
                    pc.OutputFile = m_strOutputFolderCorrected;
                    pc.OutputFolder = Path.GetDirectoryName(pc.OutputFile);
                    var extension = SetOutputExtension(c.OutputFormat);
                    var strOutputFileWithExtension = pc.OutputFile + extension;
                    DirectoryInfo dirinfo = new DirectoryInfo(pc.OutputFolder);
                    // Other inputs writing locally avoid overwriting. If the folder already holds
                    // a file with that exact full name, AddTimeStamp is applied to the base path
                    // and the extension is added after it. GetFiles throws if the folder does not
                    // exist yet.
                    if (dirinfo.GetFiles().Any(x => x.FullName == strOutputFileWithExtension) == true)
                    {
                        var outputFileWithTimeStamp = pc.OutputFile;
                        AddTimeStamp(ref outputFileWithTimeStamp);
                        pc.OutputFile = outputFileWithTimeStamp + extension;
                    }
                    else
                    {
                        pc.OutputFile = strOutputFileWithExtension;
                    }
                }
            }
            else if (c.OutputType == FileType.FT_CC_SERVER)
            {
                // For server output, OutputFile is the raw path and OutputFolder is that path
                // without its last segment. For example, a corrected path of /root/case/slide has
                // last segment slide at index 11, so Substring(0, 10) gives /root/case.
                pc.OutputFile = m_strOutputFolder;
                var split_directory = c.OutputType == FileType.FT_CC_SERVER ? "/" : "\\";
                string[] separator = { split_directory };
                var arr = m_strOutputFolderCorrected.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    // The index is taken from the corrected string but applied to the raw one, so
                    // the two must agree up to that point. An empty path (Last throws), a segment
                    // at index 0 (negative length) or an index past the raw string's end all fall
                    // into the catch, which leaves the folder empty.
                    pc.OutputFolder = pc.OutputFile.Substring(0, m_strOutputFolderCorrected.LastIndexOf(arr.Last()) - 1);
                }
                catch
                {
                    pc.OutputFolder = string.Empty;
                }
            }
            else if (c.OutputType == FileType.FT_DICOM_SERVER || c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
            {
                // For DICOM servers there is no path; the slide name stands for both file and
                // folder.
                pc.OutputFile = pc.InputSlide.name;
                pc.OutputFolder = pc.OutputFile;
            }

            // For MRXS output from a non-MRXS, non-DICOM source that is not an OME-TIFF directory,
            // OutputFile is rebuilt from OutputFolder and its own last segment. Server output is
            // joined with '/' and returns early, because Path.Combine would insert the Windows
            // separator.
            bool isOutputIsps = c.InputFormat == SlideFormat.OME_TIFF && SlideIsDirectory;
            //outputfile - ha nem Mirax, Sld, Folder és output csak hámozás: fájl név megtartása
            if (c.InputFormat != SlideFormat.MRXS && c.InputFormat != SlideFormat.DICOM && !isOutputIsps && c.OutputFormat == SlideFormat.MRXS)
            {
                string filename = Path.GetFileName(pc.OutputFile);
                if (c.OutputType == FileType.FT_CC_SERVER)
                {
                    pc.OutputFile = pc.OutputFolder + "/" + filename;
                    return;
                }
                pc.OutputFile = Path.Combine(pc.OutputFolder, filename);
            }
        }
        /// <summary>
        /// Mirrors a local directory at the destination and returns what the caller uses as the
        /// next parent. Local-to-server returns the value CreateFolder2 gives back, and
        /// local-to-local returns the combined local path. Everything else returns an empty string,
        /// including the case where actualpath is itself an MRXS, DICOM or OME-TIFF slide, or where
        /// barcode parsing is chosen for server output.
        /// </summary>
        public string CreateOutputDirectoryPath(string actualpath, Command c, string parent)
        {
            var name = new DirectoryInfo(actualpath).Name;
            if (c.InputType == FileType.FT_LOCAL && c.OutputType == FileType.FT_CC_SERVER && c.OutputServerFolderType != ServerFolderType.SFT_CCBARCODEPARSE && !IsSlideValid(actualpath, SlideFormat.MRXS) && !IsSlideValid(actualpath, SlideFormat.DICOM) && !IsSlideValid(actualpath, SlideFormat.OME_TIFF))
            {
                var typeofcasecenterfolder = string.Empty;
                var typevalue = 0;
                var description = name;
                // When metadata is found for actualpath, it supplies the description at index 0, a
                // numeric type at index 1 and a type text at index 2. The numeric type is left at
                // 0 if it does not parse. Without metadata, the directory name is the description.
                var ccmetadata = CaseCenterMetadata.ReadFolderData(actualpath, c.swAnonymizeSlide);
                if (ccmetadata != null)
                {
                    description = ccmetadata[0].ToString();
                    int.TryParse(ccmetadata[1].ToString(), out typevalue);
                    typeofcasecenterfolder = ccmetadata[2].ToString();
                }

                var outputcon = GetOutputConnection(c);
                if (outputcon == null)
                {
                    throw new Exception("Output Connection Failed");
                }

                var seclientconn = (ClCHand.wrapper.ISeClientConnectionHandler8)outputcon;
                var s = string.Empty;
                try
                {
                    s = seclientconn.CreateFolder2(parent, description,"", "", "", typevalue, typeofcasecenterfolder);
                }
                catch (Exception ex)
                {
                    // A failed call first drops the pooled connection if its error code marks the
                    // slot as expired or missing. The connection is then replaced by re-attaching
                    // the stored session id if there is one; otherwise the pool entry for these
                    // credentials is removed and a fresh login is made. The call is tried once
                    // more, and a second failure throws a plain exception without the inner one.
                    ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, outputcon);
                    if (c.OutputServerFolder.sessionid != null)
                    {
                        outputcon = ConverterService.ConnectionPoolSingleton.Instance.AttachSession(c.OutputServerFolder.sessionid, c.OutputServerFolder.servername, c.OutputServerFolder.secureconnection, c.OutputServerFolder.utilization);
                    }
                    else
                    {
                        ConverterService.ConnectionPoolSingleton.Instance.RemoveConnection(c.OutputServerFolder.servername, c.OutputServerFolder.username, c.OutputServerFolder.secureconnection, c.OutputServerFolder.utilization);
                        outputcon = ConverterService.ConnectionPoolSingleton.Instance.ConnectServer(c.OutputServerFolder.servername, c.OutputServerFolder.username, c.OutputServerFolder.password, c.OutputServerFolder.secureconnection, c.OutputServerFolder.utilization, out var sessionid, out var guid, out var connectionResult);
                    }

                    if (outputcon == null)
                    {
                        throw new Exception("AttachSession or ConnectServer Failed");
                    }

                    seclientconn = (ClCHand.wrapper.ISeClientConnectionHandler8)outputcon;
                    try
                    {
                        s = seclientconn.CreateFolder2(parent, description, "", "", "", typevalue, typeofcasecenterfolder);
                    }
                    catch(Exception e)
                    {
                        throw new Exception("CreateFolder2 Failed");
                    }
                }

                // An empty result is treated as failure, so callers never get an empty id from the
                // server path.
                if (s == string.Empty)
                {
                    throw new Exception("FolderNotCreated");
                }

                return s;
            }
            else if (c.InputType == FileType.FT_LOCAL && c.OutputType == FileType.FT_LOCAL && !IsSlideValid(actualpath, SlideFormat.MRXS) && !IsSlideValid(actualpath, SlideFormat.DICOM) && !IsSlideValid(actualpath, SlideFormat.OME_TIFF))
            {
                // Only the path is computed here; the directory itself is not created by this
                // method.
                return Path.Combine(parent, name);
            }
            else if (c.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE)
            {
                return string.Empty;// do nothing
            }
            return string.Empty;
        }
        /// <summary>
        /// Mirrors a server folder at the destination. It first appends the raw name to
        /// m_strOutputFolder and the sanitized name to m_strOutputFolderCorrected, using '/' for
        /// server output and '\\' otherwise. Those fields stay extended, so the caller must restore
        /// them. It then reads the folder's type and description from the input server and creates
        /// the copy.
        /// </summary>
        public string CreateOutputDirectoryPath(FolderData actualfolder, Command c, string parent)
        {
            var name = actualfolder.name;
            var noInvalidCharacterString = actualfolder.name;
            ReplaceInvalidCharacters(ref noInvalidCharacterString);
            var split_directory = c.OutputType == FileType.FT_CC_SERVER ? "/" : "\\";
            m_strOutputFolder = m_strOutputFolder + split_directory + actualfolder.name;
            m_strOutputFolderCorrected = m_strOutputFolderCorrected + split_directory + noInvalidCharacterString;
            if (c.InputType == FileType.FT_CC_SERVER && c.OutputType == FileType.FT_LOCAL)//ez a megoldás amikor caseenternek csak kiadunk egy spilitted mappás slidet
            {
                // For server-to-local, the name becomes a directory on disk and passes through
                // ReplaceInvalidCharacters. Server-to-server keeps the name as it is.
                var noInvalidChar = name;
                ReplaceInvalidCharacters(ref noInvalidChar);
                name = noInvalidChar;
            }
            var typeofcasecenterfolder = 0;
            var description = string.Empty;


            // The source folder lives on the input server, so its parameters come through the
            // input connection even though the variable is named outputcon.
            var outputcon = GetInputConnection(c);
            if (outputcon == null)
            {
                throw new Exception("Input connection failed.");
            }

            var seclientconn = (ClCHand.wrapper.ISeClientConnectionHandler2)outputcon;
            int[] desiredValues = new int[] { (int)SlideDataParameterKeys.SDPK_FOLDER_ID,
                    (int)SlideDataParameterKeys.SDPK_FOLDER_NAME,
                    (int)SlideDataParameterKeys.SDPK_FOLDER_PATH,
                    (int)SlideDataParameterKeys.SDPK_FOLDER_READ,
                    (int)SlideDataParameterKeys.SDPK_FOLDER_WRITE,
                    (int)SlideDataParameterKeys.SDPK_FOLDER_TYPE,
                    (int)SlideDataParameterKeys.SDPK_FOLDER_DESC,
                    (int)SlideDataParameterKeys.SDPK_SERVER_ADDRESS};
            object adesiredValues;
            object folderid;
            object folderparameters;

            try
            {
                seclientconn.GetFolderParams(actualfolder.id, desiredValues, out adesiredValues, out folderparameters, out folderid);
            }
            catch (Exception ex)
            {
                // Same recovery as in the other overload, but with the input slide's session and
                // credentials.
                ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, outputcon);
                if (c.InputSlide.sessionid != null)
                {
                    outputcon = ConverterService.ConnectionPoolSingleton.Instance.AttachSession(c.InputSlide.sessionid, c.InputSlide.servername, c.InputSlide.secureconnection, c.InputSlide.utilization);
                }
                else
                {
                    ConverterService.ConnectionPoolSingleton.Instance.RemoveConnection(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection, c.InputSlide.utilization);
                    outputcon = ConverterService.ConnectionPoolSingleton.Instance.ConnectServer(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.password, c.InputSlide.secureconnection, c.InputSlide.utilization, out var sessionid, out var guid, out var connectionResult);
                }

                if (outputcon == null)
                {
                    throw new Exception("AttachSession or ConnectServer Failed");
                }

                seclientconn = (ClCHand.wrapper.ISeClientConnectionHandler2)outputcon;
                try
                {
                    seclientconn.GetFolderParams(actualfolder.id, desiredValues, out adesiredValues, out folderparameters, out folderid);
                }
                catch (Exception e)
                {
                    throw new Exception("GetFolderParams Failed");
                }
            }
            seclientconn = null;
            // The code reads row 1 of the returned table. Column 6 is parsed as the folder type,
            // and int.Parse throws on non-numeric text. Column 7 is the description, which is
            // blanked when anonymizing.
            var des = folderparameters as object[,];
            typeofcasecenterfolder = int.Parse(des[1, 6].ToString());
            description = c.swAnonymizeSlide ? string.Empty : des[1, 7].ToString();
            if (c.InputType == FileType.FT_CC_SERVER && c.OutputType == FileType.FT_LOCAL)
            {
                string pathextension = string.Empty;
                // pathextension is whatever AddTimeStamp yields from an empty string. It is
                // appended to each of the three paths below that already exists on disk.
                AddTimeStamp(ref pathextension);
                if (Directory.Exists(m_strOutputFolder))
                {
                    m_strOutputFolder = m_strOutputFolder + pathextension;
                }
                if (Directory.Exists(m_strOutputFolderCorrected))
                {
                    m_strOutputFolderCorrected = m_strOutputFolderCorrected + pathextension;
                }
                // The new directory is parent joined with name, suffixed when it already exists,
                // so an earlier copy is not reused. Metadata is written beside it except for DICOM
                // output. The path is returned as the next parent.
                var combinedpath = Path.Combine(parent, name);
                if (Directory.Exists(combinedpath))
                {
                    combinedpath = combinedpath + pathextension;
                }
                Directory.CreateDirectory(combinedpath);
                actualfolder.ccdata = new CaseCenterFolderData();
                actualfolder.ccdata.type = (FolderType)typeofcasecenterfolder;
                actualfolder.ccdata.description = description;
                if (c.OutputFormat != SlideFormat.DICOM) CaseCenterMetadata.WriteFolderData(combinedpath, actualfolder, c.swAnonymizeSlide);
                return combinedpath;
            }
            else if (c.InputType == FileType.FT_CC_SERVER && c.OutputType == FileType.FT_CC_SERVER && c.OutputServerFolderType != ServerFolderType.SFT_CCBARCODEPARSE)
            {
                // Creates the copy on the output server with the source name, type and
                // description. Unlike the other server calls here, a failure does not reconnect;
                // it only evicts an expired connection and throws.
                var outputconn = GetOutputConnection(c);
                if (outputconn == null)
                {
                    throw new Exception("Output Connection Failed");
                }

                var seclntconn = (ClCHand.wrapper.ISeClientConnectionHandler8)outputconn;
                var s = string.Empty;
                try
                {
                    s = ((ClCHand.wrapper.ISeClientConnectionHandler8)seclntconn).CreateFolder2(parent, name, string.Empty, string.Empty, string.Empty, typeofcasecenterfolder, description);
                }
                catch(Exception ex)
                {
                    ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, outputconn);
                    throw new Exception("CreateFolder2 Failed");
                }

                if (s == string.Empty)
                {
                    throw new Exception("FolderNotCreated");
                }

                return s;
            }
            else if (c.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE)// do nothing
            {
                // Returns null here, while the string overload returns an empty string in the same
                // case, so callers must handle both.
                return null;
            }

            return string.Empty;
        }
        /// <summary>
        /// Copies the conversion settings from parent to child so each slide converts with the same
        /// options. swDicomMaxFrame is read from c here, which is how the value lowered by the
        /// overflow retry in CreateCommand reaches the next child. A new setting on Command needs a
        /// line here, or children will not carry it.
        /// </summary>
        private void AddPropertiesToNewFromCommand(Command c, Command pc)
        {
            pc.swTiffCompressionChange = c.swTiffCompressionChange;
            pc.swTiffCompressionRate = c.swTiffCompressionRate;
            pc.swTiffCompressionType = c.swTiffCompressionType;
            pc.swTiledTiffCompressionType = c.swTiledTiffCompressionType;
            pc.swTiledTiffCompressionRate = c.swTiledTiffCompressionRate;
            pc.swTiledTiffColor = c.swTiledTiffColor;
            pc.swTiledTiffFileGeneration = c.swTiledTiffFileGeneration;
            pc.swTiffType = c.swTiffType;
            pc.swTiffZeroBasedIndex = c.swTiffZeroBasedIndex;
            pc.swNonTiledTiffOutput = c.swNonTiledTiffOutput;
            pc.swNonTiledTiffAutoSelectZoomLevel = c.swNonTiledTiffAutoSelectZoomLevel;
            pc.swHamaBrightness = c.swHamaBrightness;
            pc.swHamaContrast = c.swHamaContrast;
            pc.swHamaGamma = c.swHamaGamma;
            pc.swOutputTileSize = c.swOutputTileSize;
            pc.swMaxNumberOfTransferredAnnotations = c.swMaxNumberOfTransferredAnnotations;
            pc.swRotate = c.swRotate;
            pc.swTransferOnly = c.swTransferOnly;
            pc.swExtendedFocusOnly = c.swExtendedFocusOnly;
            pc.swActionForInputSlideOfFinishedConversions = c.swActionForInputSlideOfFinishedConversions;
            pc.swActionForInputSlideOfWarningConversions = c.swActionForInputSlideOfWarningConversions;
            pc.swActionForInputSlideOfFailedConversions = c.swActionForInputSlideOfFailedConversions;
            pc.swFinishedMoveFolder = c.swFinishedMoveFolder;
            pc.swWarningMoveFolder = c.swWarningMoveFolder;
            pc.swFailedMoveFolder = c.swFailedMoveFolder;
            //Dicom
            pc.swDicomMaxFrame = c.swDicomMaxFrame;
            pc.swDicomBasicOffset = c.swDicomBasicOffset;
            pc.swDicomUseExtendedOffsetTable = c.swDicomUseExtendedOffsetTable;
            pc.swDicomConvertAnnotations = c.swDicomConvertAnnotations;
            pc.swDicomDepthAcc = c.swDicomDepthAcc;
            pc.swDicomOpticalRef = c.swDicomOpticalRef;
            pc.swDicomPixelAcc = c.swDicomPixelAcc;
            pc.swDicomPlanePos = c.swDicomPlanePos;
            pc.swDicomTilePool = c.swDicomTilePool;
            pc.swDicomXYAcc = c.swDicomXYAcc;
            pc.swDicomHostName = c.swDicomHostName;
            pc.swDicomScpAet = c.swDicomScpAet;
            pc.swDicomScpAec = c.swDicomScpAec;
            pc.swDicomScpTcpIpPort = c.swDicomScpTcpIpPort;
            pc.swDicomSendingThreadLimit = c.swDicomSendingThreadLimit;
            pc.swDicomPerformHardStop = c.swDicomPerformHardStop;
            pc.swDicomStowRsURL = c.swDicomStowRsURL;
            pc.swDicomStowRsUserName = c.swDicomStowRsUserName;
            pc.swDicomStowRsPassword = c.swDicomStowRsPassword;
            pc.swDicomStowRsSendingThreadLimit = c.swDicomStowRsSendingThreadLimit;
            pc.swDicomStowRsPerformHardStop = c.swDicomStowRsPerformHardStop;
            pc.swDicomStowRsTimeoutInSeconds = c.swDicomStowRsTimeoutInSeconds;
            pc.swDicomSubtype = c.swDicomSubtype;
            pc.swXResolution = c.swXResolution;
            pc.swYResolution = c.swYResolution;
            pc.swArchiveAnnotations = c.swArchiveAnnotations;
            pc.swExportAnnotationMetadata = c.swExportAnnotationMetadata;
            pc.swBarcodeParseRegex = c.swBarcodeParseRegex;
            pc.swZoomlevelResolution = c.swZoomlevelResolution;
            pc.swCopyOrganStaining = c.swCopyOrganStaining;
            pc.swChangeOutputCompression = c.swChangeOutputCompression;
            pc.swSelectedOutputCompressionType = c.swSelectedOutputCompressionType;
            pc.swSelectedOutputCompressionFactor = c.swSelectedOutputCompressionFactor;
            pc.swAnonymizeSlide = c.swAnonymizeSlide;
            pc.SendDicomSeriesUID = c.SendDicomSeriesUID;
            pc.ListInputSlideFilesToHandle = c.ListInputSlideFilesToHandle;
            pc.swVolumeSlicingDirection = c.swVolumeSlicingDirection;
            pc.swVolumeBinning = c.swVolumeBinning;
            pc.swCTDicomMaxFrameCountPerInstance = c.swCTDicomMaxFrameCountPerInstance;
            pc.swCTDicomOverrideDefaultMaxFrameCountPerInstance = c.swCTDicomOverrideDefaultMaxFrameCountPerInstance;
        }
        /// <summary>
        /// Lists a server folder's content and runs CreateCommand for each entry that passes the
        /// code and permission checks, passing id on as the output server folder id. Returns false
        /// as soon as m_bStopAll is seen inside the loop. Otherwise it returns true, including when
        /// the listing yields no ids.
        /// </summary>
        private bool ConvertSearchServerSlide(Command c, FolderData folder, string id)
        {
            object adesiredValues = null;
            object subfolderNames = null;
            object subfolders = null;
            object aptotalslidenumberofsubfolder = null;
            object aptotalslidenumbers = null;
            object atslideformats = null;
            object aslidedata = null;
            int[] desiredValues = new int[] { 14, 2001, 2002, 2004, 2007 };
            var inputcon = GetInputConnection(c);
            if (inputcon == null)
            {
                throw new Exception("Input Connection Failed");
            }

            // Uses the same recovery as the directory methods when the listing call fails: drop
            // the expired connection, re-attach or log in again, and retry once.
            try
            {
                ((ClCHand.wrapper.ISeClientConnectionHandler)inputcon).GetFolderContent(folder.id, desiredValues, out adesiredValues, out subfolderNames, out subfolders, out aptotalslidenumberofsubfolder, out aptotalslidenumbers, out atslideformats, out aslidedata);
            }
            catch (Exception e)
            {
                ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, inputcon);
                if (c.InputSlide.sessionid != null)
                {
                    inputcon = ConverterService.ConnectionPoolSingleton.Instance.AttachSession(c.InputSlide.sessionid, c.InputSlide.servername, c.InputSlide.secureconnection, c.InputSlide.utilization);
                }
                else
                {
                    ConverterService.ConnectionPoolSingleton.Instance.RemoveConnection(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection, c.InputSlide.utilization);
                    inputcon = ConverterService.ConnectionPoolSingleton.Instance.ConnectServer(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.password, c.InputSlide.secureconnection, c.InputSlide.utilization, out var sessionid, out var guid, out var connectionResult);
                }

                if (inputcon == null)
                {
                    throw new Exception("AttachSession or ConnectServer Failed");
                }

                try
                {
                    ((ClCHand.wrapper.ISeClientConnectionHandler)inputcon).GetFolderContent(folder.id, desiredValues, out adesiredValues, out subfolderNames, out subfolders, out aptotalslidenumberofsubfolder, out aptotalslidenumbers, out atslideformats, out aslidedata);
                }
                catch
                {
                    throw new Exception("GetFolderContent Failed");
                }
            }

            // The out values arrive as object and are cast with as. slideids and slidenames are
            // parallel arrays indexed by i, and the three-dimensional arrays are read at [1,
            // column, i].
            int[] totalslidenumberofsubfolder = aptotalslidenumberofsubfolder as int[];
            object[,,] totalslidenumbers = aptotalslidenumbers as object[,,];
            object[,,] slidedata = aslidedata as object[,,];
            string[] slideids = adesiredValues as string[];
            string[] slidenames = subfolders as string[];
            if (slideids != null)
            {
                // Saved so every entry starts from the folder's own output path, whatever the
                // previous entry appended.
                var step_back = m_strOutputFolder;
                var step_back_corrected = m_strOutputFolderCorrected;
                var split_directory = c.OutputType == FileType.FT_CC_SERVER ? "/" : "\\";
                for (int i = 0; i < slideids.Count(); i++)
                {
                    if (m_bStopAll) return false;
                    // An entry is converted only if it matches all three codes and the folder has
                    // both read and write equal to 1. Other entries are skipped without any record
                    // in the result lists.
                    if (totalslidenumbers[1, 0, i].ToString() == "21")
                    {
                        if (totalslidenumberofsubfolder[i] == 41 || totalslidenumberofsubfolder[i] == 45)//sld
                        {
                            if (slidedata[1, 0, i].ToString() == "121" && folder.read == 1 && folder.write == 1)
                            {
                                // Each slide gets its own output segment. For local output, an
                                // existing directory gets a time stamp so an earlier run is not
                                // overwritten. The raw and corrected paths are checked separately.
                                m_strOutputFolder = m_strOutputFolder + split_directory + slidenames[i];
                                if (c.OutputType == FileType.FT_LOCAL && Directory.Exists(m_strOutputFolder))
                                {
                                    AddTimeStamp(ref m_strOutputFolder);
                                }
                                var noInvalidCharacterString = slidenames[i];
                                ReplaceInvalidCharacters(ref noInvalidCharacterString);
                                m_strOutputFolderCorrected = m_strOutputFolderCorrected + split_directory
                                    + noInvalidCharacterString;
                                if (c.OutputType == FileType.FT_LOCAL && Directory.Exists(m_strOutputFolderCorrected))
                                {
                                    AddTimeStamp(ref m_strOutputFolderCorrected);
                                }
                                // Server access details are copied from the folder so the
                                // conversion can open the slide. The ccdata fields take staining,
                                // organ, description and barcode from columns 1 to 4 of the slide
                                // data.
                                SlideData new_slide = new SlideData();
                                new_slide.id = slideids[i];
                                new_slide.name = slidenames[i];
                                new_slide.displayname = slidenames[i];
                                new_slide.inputtype = FileType.FT_CC_SERVER;
                                new_slide.path = folder.path + "/" + new_slide.name;
                                new_slide.servername = folder.servername;
                                new_slide.secureconnection = folder.secureconnection;
                                new_slide.utilization = folder.utilization;
                                new_slide.username = folder.username;
                                new_slide.password = folder.password;
                                new_slide.annotationdata = null;//im using this variable for refreshing (for redownload) because of different functionality - dirt
                                new_slide.write = folder.write;
                                new_slide.read = folder.read;
                                new_slide.save = folder.save;
                                new_slide.ccdata = new CaseCenterSlideData();
                                new_slide.ccdata.organvalue = slidedata[1, 2, i].ToString();
                                new_slide.ccdata.stainingvalue = slidedata[1, 1, i].ToString();
                                new_slide.ccdata.description = slidedata[1, 3, i].ToString();
                                new_slide.ccdata.barcode = slidedata[1, 4, i].ToString();
                                new_slide.parentfolder = folder;
                                // GenerateOutputPath reads the extended output fields during this
                                // call, so they are restored only after it returns, ready for the
                                // next entry.
                                CreateCommand(c, new_slide, id);
                                m_strOutputFolder = step_back;
                                m_strOutputFolderCorrected = step_back_corrected;
                            }
                        }
                    }
                }
            }
            return true;
        }

    }
}
