/*
 * Records each finished conversion as a Log element under one root element in an in-memory XML
 * document, and writes that document to a daily log file whose name carries the current date. The
 * singleton Instance creates the document and remembers today's file name. AddConversionLog builds
 * one entry from a Command, logging only the properties that apply to its input and output
 * formats. When the date in the file name differs from the remembered one, AddConversionLog first
 * saves the old document under the old name and starts a new one. Save writes the file by
 * replacing it, Load reads today's file back, and UpdateLogFolder and ReNameLogFiles delete old
 * log files and rename older ones.
 */
using System;
using System.IO;
using System.Xml.Linq;
using SlideConverterManagedInterface;
using System.Linq;
using System.Text.RegularExpressions;

namespace Converter
{
    /// <summary>
    /// Log conversions and store the data in an XML file
    /// </summary>
    /// <remarks>Has to be a singleton!</remarks>
    public sealed class ConversionLog
    {
        //! xml elements and attributes strings
        private const string CONVERSION = "SlideMaster";
        private const string LOG = "Log";
        private const string STATUS = "Status";
        private const string INPUT = "Input";
        private const string OUTPUT = "Output";
        private const string INPUT_FORMAT = "InputFormat";
        private const string OUTPUT_FORMAT = "OutputFormat";
        private const string PROPERTIES = "Properties";
        private const string TIFF_COMPRESSION = "TiffCompression";
        private const string CHANGE_COMPRESSION = "ChangeCompression";
        private const string COMPRESSION_TYPE = "CompressionType";
        private const string COMPRESSION_RATE = "CompressionRate";
        private const string TIFF_TYPE = "TiffType";
        private const string TIFF_ZERO_BASED_INDEX = "TiffZeroBasedIndex";
        private const string NONTILED_TIFF_OUTPUT = "NonTiledTiffOutput";
        private const string NONTILED_TIFF_AUTO_SELECT_ZOOM_LEVEL = "NonTiledTiffAutoSelectZoomLevel";
        private const string HAMAMATSU_COLOR = "HamamatsuColor";
        private const string BRIGHTNESS = "Brightness";
        private const string CONTRAST = "Contrast";
        private const string GAMMA = "Gamma";
        private const string DICOM = "Dicom";
        /// <summary>
        /// These two DICOM child names are lowercase and hyphenated, unlike the other names here;
        /// all of these strings are written verbatim as XML names, so changing any of them changes
        /// the layout of files that are read back by Load.
        /// </summary>
        private const string DICOM_SUBTYPE = "subtype";
        private const string DICOM_USE_EXTENDED_OFFSET_TABLE = "use-extended-offset-table";
        private const string IMAGE_RESOLUTION = "ImageResolution";
        private const string IMAGE_RESOLUTION_X = "X";
        private const string IMAGE_RESOLUTION_Y = "Y";
        private const string OTHER = "Other";
        private const string TRANSFER_ONLY = "TransferOnly";
        private const string EXTENDED_FOCUS_ONLY = "ExtendedFocusOnly";
        private const string DELETE_INPUT = "DeleteInput";
        private const string ANONYMIZE_SLIDE = "AnonymizeSlide";
        private const string ROTATE = "Rotate";
        private const string CHANGE_OUTPUT_COMPRESSION = "ChangeOutputMrxsCompression";
        private const string SELECTED_OUTPUT_COMPRESSION_TYPE = "SelectedOutputMrxsCompressionType";
        /// <summary>
        /// Element names for the timing values; which pair of Command timestamps fills them is
        /// chosen in AddConversionLog.
        /// </summary>
        private const string CONVERSION_START = "ProcessStart";
        private const string CONVERSION_END = "ProcessEnd";
        private const string CONVERSION_DURATION = "ProcessDuration";
        private const string ERROR_MESSAGE = "ErrorMessage";
        private const string LOG_MESSAGES = "LogMessages";
        private const string MESSAGE = "Message";
        private const string VOLUME = "Volume";
        private const string VOLUME_SLICING_DIRECTION = "SlicingDirection";
        private const string VOLUME_SLICING_DIRECTION_X = "x";
        private const string VOLUME_SLICING_DIRECTION_Y = "y";
        private const string VOLUME_SLICING_DIRECTION_Z = "z";
        private const string VOLUME_DATA_BINNING = "DataBinning";

        /// <summary>
        /// The singleton instance
        /// </summary>
        private static ConversionLog ms_Instance;

        /// <summary>
        /// The conversion log data stored in this XDocument.
        /// </summary>
        private static XDocument ms_Document;

        /// <summary>
        /// The full path to last written log file without timestamp.
        /// So if the log file name changed (coincides with a day change), the last log file can be identified.
        /// </summary>
        private static string ms_strLastFileName;

        /// <summary>
        /// Default constructor.
        /// </summary>
        private ConversionLog()
        {
            // nothing to do
        }

        /// <summary>
        /// Returns the singleton instance
        /// </summary>
        public static ConversionLog Instance
        {
            get
            {
                // Uses lazy initialization.
                // Note: this is not thread safe!
                if (ms_Instance == null)
                {
                    // The document and the remembered file name are set only here, on first
                    // access, so every later call shares the same static state.
                    ms_Instance = new ConversionLog();

                    ms_Document = new XDocument();
                    // AddConversionLog looks up this root element by name and appends each entry
                    // to it, so it must exist before any entry is added.
                    ms_Document.Add(new XElement(CONVERSION));

                    // Taking today's name here lets the first AddConversionLog on a later date
                    // detect the date change and save the old document under this name.
                    ms_strLastFileName = FileName;
                }
                return ms_Instance;
            }
        }

        /// <summary>
        /// Returns the full path including name of the log file.
        /// </summary>
        /// <remarks> A timestamp is inserted before the file extension.</remarks>
        public static string FileName
        {
            get
            {
                // The name is recomputed from DateTime.Now on every access, so it changes at
                // midnight; callers that read it twice may get two different names across a date
                // change.
                return Path.Combine(Properties.Settings.Default.Logfolder, 
                    "slidemaster_log_" + DateTime.Now.ToString("yyyyMMdd") + ".xml");
            }
        }

        /// <summary>
        /// Save the conversion log to an XML file in the log dirctory specified in the converter settings.
        /// </summary>
        public void Save()
        {
            // The bool result of the private overload is dropped, so a failed save is visible only
            // through the error log.
            Save(FileName);
        }

        /// <summary>
        /// Save the conversion log to a temporal XML file, then replace the intended one and remove backup then.
        /// </summary>
        private bool Save(string strFullPath)
        {
            // Which path is taken depends on whether the file already exists: an existing file is
            // replaced, while a new one is written directly after creating its folder.
            string strSavePath = strFullPath;

            if (File.Exists(strSavePath))
            {
                // Save the old log file as backup file and write the new log to the old file.
                // Remove the old backup file after a successfull save.
                string strTempSavePath = strSavePath + ".new";
                // The new content goes to a separate ".new" file first, so if that write fails the
                // existing log file is left as it was.
                string strTempBackupPath = strSavePath + ".bak";
                // File.Replace puts the ".new" content in place of the log file and moves the
                // previous content to ".bak"; the backup is then deleted, so after success only
                // the log file remains.
                try
                {
                    // save to temporal file
                    ms_Document.Save(strTempSavePath);

                    // rename files
                    if (File.Exists(strTempSavePath))
                    {
                        // replace existing file by new file and move the other file to backup
                        File.Replace(strTempSavePath, strSavePath, strTempBackupPath);

                        // remove backup file
                        if (File.Exists(strTempBackupPath))
                        {
                            File.Delete(strTempBackupPath);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure while writing or swapping files is reported to the error log and
                    // ends the save without changing the remembered file name.
                    ErrorLog.ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), ex);
                    return false;
                }
            }
            else
            {
                // create all directories if they do not exist
                string strDirectory = Path.GetDirectoryName(strSavePath);
                // Directory creation is only needed for a first file in a folder that doesn't
                // exist yet; on failure the document is not written.
                if (!Directory.Exists(strDirectory))
                {
                    try
                    {
                        Directory.CreateDirectory(strDirectory);
                    }
                    catch (System.Exception ex)
                    {
                        ErrorLog.ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), ex);
                        return false;
                    }
                }

                // save the log to the file
                try
                {
                    // A failure here leaves no file behind, and the next save takes this same
                    // branch again.
                    ms_Document.Save(strSavePath);
                }
                catch (System.Exception ex)
                {
                    ErrorLog.ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), ex);
                    return false;
                }
            }

            // Reached only after a successful save, so the remembered name always points to the
            // last file actually written.
            ms_strLastFileName = strSavePath;
            return true;
        }

        /// <summary>
        /// Load the conversion log.
        /// </summary>
        public bool Load()
        {
            // check whether the file exists
            if (!File.Exists(FileName))
                return false;

            // load the document
            try
            {
                // The loaded document replaces the in-memory one, so entries added but not yet
                // saved are dropped; the remembered file name is not changed here.
                ms_Document = XDocument.Load(FileName);
            }
            catch (System.Exception ex)
            {
                ErrorLog.ErrorLogSingleton.Instance.AddExceptionToLogFile(ErrorLog.CallerInfo.GetCurrent(), ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Add a conversion to the conversion log.
        /// </summary>
        public bool AddConversionLog(Command c)
        {
            // A null command adds nothing and reports failure instead of throwing.
            if (c == null)
                return false;

            // check for day change meaning the log file name has to be changed
            if (Path.GetFileName(FileName) != Path.GetFileName(ms_strLastFileName))
            {
                // save last log under the old name
                Save(ms_strLastFileName);

                // After the old document has been saved under the previous date's name, a fresh
                // document with only the root element starts the new day's log.
                ms_Document = new XDocument();
                ms_Document.Add(new XElement(CONVERSION));
            }
            
            XElement conversion = ms_Document.Element(CONVERSION);
            // The root can be missing only if a loaded file used a different root name; then no
            // entry is added.
            if (conversion == null)
                return false;

            XElement log = new XElement(LOG);
            log.Add(new XAttribute(STATUS, c.Status));
            // Status, input path and output file are attributes of the entry, while the formats
            // and all later values are child elements.
            log.Add(new XAttribute(INPUT, c.InputSlide.path));
            log.Add(new XAttribute(OUTPUT, c.OutputFile));
            log.Add(new XElement(INPUT_FORMAT, c.InputFormat));
            log.Add(new XElement(OUTPUT_FORMAT, c.OutputFormat));

            XElement properties = new XElement(PROPERTIES);
            // TIFF compression settings are logged for the three TIFF-based output formats; the
            // TIFF-specific settings below are added only for plain TIFF output.
            if (c.OutputFormat == SlideFormat.ROCHE
             || c.OutputFormat == SlideFormat.SVS
             || c.OutputFormat == SlideFormat.TIFF
             )
            {
                XElement tiffcompression = new XElement(TIFF_COMPRESSION);
                tiffcompression.Add(new XElement(CHANGE_COMPRESSION, c.swTiffCompressionChange.ToString()));
                tiffcompression.Add(new XElement(COMPRESSION_TYPE, c.swTiffCompressionType.ToString()));
                tiffcompression.Add(new XElement(COMPRESSION_RATE, c.swTiffCompressionRate.ToString()));
                properties.Add(tiffcompression);
            }
            if (c.OutputFormat == SlideFormat.TIFF)
            {
                properties.Add(new XElement(TIFF_TYPE, c.swTiffType.ToString()));
                properties.Add(new XElement(TIFF_ZERO_BASED_INDEX, c.swTiffZeroBasedIndex.ToString()));
                properties.Add(new XElement(NONTILED_TIFF_OUTPUT, c.swNonTiledTiffOutput.ToString()));
                properties.Add(new XElement(NONTILED_TIFF_AUTO_SELECT_ZOOM_LEVEL, c.swNonTiledTiffAutoSelectZoomLevel.ToString()));
            }

            // Colour adjustment settings are logged only for NDPI input.
            if (c.InputFormat == SlideFormat.NDPI)
            {
                XElement hamamatsucolor = new XElement(HAMAMATSU_COLOR);
                hamamatsucolor.Add(new XElement(BRIGHTNESS, c.swHamaBrightness.ToString()));
                hamamatsucolor.Add(new XElement(CONTRAST, c.swHamaContrast.ToString()));
                hamamatsucolor.Add(new XElement(GAMMA, c.swHamaGamma.ToString()));
                properties.Add(hamamatsucolor);
            }

            if (c.InputFormat == SlideFormat.MICRO_CT)
            {
                XElement volume = new XElement(VOLUME);
                // Slicing direction is stored as a number; 0, 1 and 2 map to x, y and z, and any
                // other value is written as z, so for example 5 is logged as z.
                switch (c.swVolumeSlicingDirection)
                {
                    case 0: // x
                        volume.Add(new XElement(VOLUME_SLICING_DIRECTION, VOLUME_SLICING_DIRECTION_X));
                        break;
                    case 1: // y
                        volume.Add(new XElement(VOLUME_SLICING_DIRECTION, VOLUME_SLICING_DIRECTION_Y));
                        break;
                    case 2: // z
                        volume.Add(new XElement(VOLUME_SLICING_DIRECTION, VOLUME_SLICING_DIRECTION_Z));
                        break;
                    // default case
                    default:
                        volume.Add(new XElement(VOLUME_SLICING_DIRECTION, VOLUME_SLICING_DIRECTION_Z));
                        break;
                }

                // Binning appears inside the Volume element only when a micro-CT volume is
                // converted to DICOM.
                if (c.OutputFormat == SlideFormat.DICOM)
                    volume.Add(new XElement(VOLUME_DATA_BINNING, c.swVolumeBinning.ToString()));

                properties.Add(volume);
            }

            if (c.OutputFormat == SlideFormat.DICOM)
            {
                XElement dicom = new XElement(DICOM);
                dicom.Add(new XElement(DICOM_USE_EXTENDED_OFFSET_TABLE, c.swDicomUseExtendedOffsetTable.ToString()));

                // dicom subtype
                string strDicomSubtype = string.Empty;
                // The subtype is written as a localized label from the application's resources, so
                // the logged text follows the UI language; a value other than 0, 1 or 2 leaves it
                // empty and writes an empty subtype element.
                switch (c.swDicomSubtype)
                {
                    case 0:
                        strDicomSubtype = XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, XliffEnums.RESOURCES.labelPropertyDicomSubtypeTiledFull);
                        break;
                    case 1:
                        strDicomSubtype = XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, XliffEnums.RESOURCES.labelPropertyDicomSubtypeTiledSparseNormal);
                        break;
                    case 2:
                        strDicomSubtype = XliffEnums.XliffStringLocalizerEnumExtension.GetString(App.ResourceLocalizer, XliffEnums.RESOURCES.labelPropertyDicomSubtypeTiledSparseMorton);
                        break;
                }
                dicom.Add(new XElement(DICOM_SUBTYPE, strDicomSubtype));
                properties.Add(dicom);
            }
            
            // Image resolution is logged only for JPG input.
            if (c.InputFormat == SlideFormat.JPG)
            {
                XElement imageresolution = new XElement(IMAGE_RESOLUTION);
                imageresolution.Add(new XElement(IMAGE_RESOLUTION_X, c.swXResolution.ToString()));
                imageresolution.Add(new XElement(IMAGE_RESOLUTION_Y, c.swYResolution.ToString()));
                properties.Add(imageresolution);
            }

            // The Other group is always written, holding the transfer-only, delete-input and
            // anonymize values; the remaining entries depend on the formats.
            XElement other = new XElement(OTHER);
            other.Add(new XElement(TRANSFER_ONLY, c.swTransferOnly.ToString()));
            if (c.InputFormat == SlideFormat.MRXS
             || c.InputFormat == SlideFormat.DICOM
             || c.InputFormat == SlideFormat.OME_TIFF
             )
            {
                // Extended focus is logged only when both input and output are among the listed
                // formats, so for example MRXS input converted to SVS output omits it.
                if (c.OutputFormat == SlideFormat.MRXS
                 || c.OutputFormat == SlideFormat.DICOM
                 || c.OutputFormat == SlideFormat.TIFF
                 || c.OutputFormat == SlideFormat.TIFF
                )
                {
                    other.Add(new XElement(EXTENDED_FOCUS_ONLY, c.swExtendedFocusOnly.ToString()));
                }
            }
            // The input-slide action is logged as a bool: True only when its value is 1, False for
            // any other value.
            other.Add(new XElement(DELETE_INPUT, (c.swActionForInputSlideOfFinishedConversions == 1).ToString()));
            other.Add(new XElement(ANONYMIZE_SLIDE, c.swAnonymizeSlide.ToString())); 
            if (c.InputFormat == SlideFormat.NDPI
             || c.InputFormat == SlideFormat.SVS
            )
            {
                // Rotation is logged only for NDPI and SVS input.
                other.Add(new XElement(ROTATE, c.swRotate.ToString()));
            }
            // MRXS output compression is logged when either side of the conversion is MRXS.
            if (c.InputFormat == SlideFormat.MRXS
             || c.OutputFormat == SlideFormat.MRXS
             )
            {
                other.Add(new XElement(CHANGE_OUTPUT_COMPRESSION, c.swChangeOutputCompression.ToString()));
                other.Add(new XElement(SELECTED_OUTPUT_COMPRESSION_TYPE, c.swSelectedOutputCompressionType.ToString()));
            }
            properties.Add(other);

            log.Add(properties);

            // Equal net start and end times are taken to mean no net timing was recorded, so the
            // gross times are logged instead; otherwise the net times are used.
            if (c.conversionStartNet == c.conversionEndNet)
            {
                log.Add(new XElement(CONVERSION_START,    c.conversionStartGross.ToString()));
                log.Add(new XElement(CONVERSION_END,      c.conversionEndGross.ToString()));
                // Duration is rounded to two decimals and given a unit suffix, so 12.3456 seconds
                // is written as "12.35 sec".
                log.Add(new XElement(CONVERSION_DURATION, Math.Round((c.conversionEndGross - c.conversionStartGross).TotalSeconds, 2).ToString() + " sec"));
            }
            else
            {
                log.Add(new XElement(CONVERSION_START,    c.conversionStartNet.ToString()));
                log.Add(new XElement(CONVERSION_END,      c.conversionEndNet.ToString()));
                log.Add(new XElement(CONVERSION_DURATION, Math.Round((c.conversionEndNet - c.conversionStartNet).TotalSeconds, 2).ToString() + " sec"));
            }
            
            // The error message attribute is added only for a non-empty message, so successful
            // entries carry no such attribute.
            if (c.errormessage != null && c.errormessage != string.Empty)
            {
                log.Add(new XAttribute(ERROR_MESSAGE, c.errormessage));
            }

            // Each string in the command's message list becomes its own Message element; an empty
            // list adds no LogMessages element.
            if (c.convertlog.Count > 0)
            {
                XElement log_messages = new XElement(LOG_MESSAGES);
                foreach(String str in c.convertlog)
			    {
                    log_messages.Add(new XElement(MESSAGE, str));
                }
                log.Add(log_messages);
            }

            // The entry is added only to the in-memory document; it reaches disk only when Save is
            // called.
            conversion.Add(log);
            return true;
        }

        /// <summary>
        /// Delete old log files from the specified log folder.
        /// </summary>
        /// <param name="strLogFolder">The log folder.</param>
        public bool UpdateLogFolder(string strLogFolder, int nMaxAgeOfLogFilesInDays)
        {
            // the log folder has to be a valid one
            if (!Directory.Exists(strLogFolder) || nMaxAgeOfLogFilesInDays <= 0)
                return false;

            // collect all log file paths that decline ddthe maxmimum age
            DirectoryInfo di = new DirectoryInfo(strLogFolder);
            // Only top-level .xml files are checked, and any whose names don't match the daily log
            // pattern are skipped.
            foreach (FileInfo fiXml in di.GetFiles("*.xml"))
            {
                // extract the date from the name slidemaster_log_<yyyyMMdd>.xml
                var arrName = Regex.Split(fiXml.Name, "^(slidemaster_log_)([0-9]{8})(.xml)$")
                    .Where(x=>x.Length>0)
                    .ToArray();
                // Split with capturing groups returns the captured parts; after empty strings are
                // dropped, a matching name yields prefix, eight digits and extension, so index 1
                // holds the digits, while a non-matching name comes back as one whole element and
                // is skipped here.
                if (arrName.Length <= 1)
                    continue;

                // extract year, month, day
                var arrDate = Regex.Split(arrName[1], "^([0-9]{4})([0-9]{2})([0-9]{2})$")
                    .Where(x => x.Length > 0)
                    .ToArray();

                // checkt whether the date is a valid one
                int nYear = int.Parse(arrDate[0]);
                // The second split cuts the eight digits into four, two and two, giving year,
                // month and day.
                int nMonth = int.Parse(arrDate[1]);
                int nDay = int.Parse(arrDate[2]);
                // This range check rejects clearly impossible values early; dates like day 31 in a
                // 30-day month pass it and are caught by the DateTime constructor below.
                if (nMonth < 1 || nMonth > 12 || nDay < 1 || nDay > 31)
                    continue;

                DateTime dtFile;
                try
                {
                    // DateTime throws for dates that don't exist, such as day 30 of February, and
                    // such files are skipped rather than deleted.
                    dtFile = new DateTime(nYear, nMonth, nDay);
                }
                catch // invalid date
                {
                    // Files with an invalid date are kept, so only files with a real date in their
                    // name can be removed.
                    continue;
                }

                // test whether the log file is too old
                if ((DateTime.Now - dtFile).TotalDays > nMaxAgeOfLogFilesInDays)
                    File.Delete(Path.Combine(strLogFolder, fiXml.Name));
            }

            // True means only that the folder and age limit were valid, not that any file was
            // deleted; an exception from File.Delete is not caught here.
            return true;
        }

        /// <summary>
        /// Renames each log file starting with "converter_log" in the folder's top level to the
        /// "slidemaster" name, so that FileName and UpdateLogFolder, which use only
        /// "slidemaster_log_", also cover these files. The whole path is passed through Replace,
        /// but only the resulting file name is kept and joined with the folder, so the folder part
        /// is not altered. For example "converter_log_x.xml" becomes "slidemaster_log_x.xml". The
        /// first failure, such as a target name that already exists, ends the loop and returns
        /// false, and files moved before that keep their new names.
        /// </summary>
        public bool ReNameLogFiles(string strLogFolder)
        {
            // the log folder has to be a valid one
            if (!Directory.Exists(strLogFolder))
                return false;

            try
            {
                foreach (string strLogFile in Directory.GetFiles(strLogFolder, "converter_log*.xml", SearchOption.TopDirectoryOnly))
                {
                    string strModifiedFile = Path.GetFileName(strLogFile.Replace("converter", "slidemaster"));
                    File.Move(strLogFile, Path.Combine(strLogFolder, strModifiedFile));
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
