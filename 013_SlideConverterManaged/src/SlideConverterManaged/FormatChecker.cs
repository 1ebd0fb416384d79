using SlideConverterManagedInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SlideConverterManaged
{
    /// <summary>
    /// Tells the format of a slide from its files, and finds the slides of a directory and the files each consists of.
    /// </summary>
    public class FormatChecker : IDisposable
    {
        #region Constants

        private const string c_strMrxsIndexFile = "Slidedat.ini";
        private const string c_strOmeCompanionExtension = ".companion.ome";

        private const ushort c_usTagImageDescription = 270;
        private const ushort c_usTagTileWidth = 322;
        private const ushort c_usTagXmp = 700;
        private const ushort c_usTagNdpiFormatFlag = 65420;

        #endregion

        #region Private fields

        private bool m_bFastFormatChecking;
        private SlideFormat m_eFormatCheckFocus = SlideFormat.NOT_IMPLEMENTED;

        #endregion

        /// <summary>
        /// Switches fast format checking on or off. Fast checking tells a format from the file names where these
        /// tell it (extension, the index file of a MRXS slide, the DICOM files of a folder) without reading the
        /// files; otherwise formats are told from the contents of the files.
        /// </summary>
        /// <param name="bFast">True for fast checking.</param>
        public void FastFormatChecking(bool bFast)
        {
            m_bFastFormatChecking = bFast;
        }

        /// <summary>
        /// Restricts <see cref="GetSlideFormat"/> to one format: it then answers this format or
        /// <see cref="SlideFormat.NOT_IMPLEMENTED"/>. <see cref="SlideFormat.NOT_IMPLEMENTED"/> lifts the restriction.
        /// </summary>
        /// <param name="eFormat">The format to check for.</param>
        public void FormatCheckFocus(SlideFormat eFormat)
        {
            m_eFormatCheckFocus = eFormat;
        }

        /// <summary>
        /// Tells the format of the slide at a path (a file or a directory). A format of a group is told as the one
        /// that stands for the group: <see cref="SlideFormat.NDPI"/> for the Hamamatsu formats (VMS, VMU, NDPIS),
        /// <see cref="SlideFormat.JPG"/> for the images (PNG, BMP, JPEG 2000, JPEG XR, TIFF); the exact format
        /// follows from the file extension.
        /// </summary>
        /// <param name="strPath">Path of the slide.</param>
        /// <returns>The format, or <see cref="SlideFormat.NOT_IMPLEMENTED"/> if it isn't a slide of a known format.</returns>
        public SlideFormat GetSlideFormat(string strPath)
        {
            SlideFormat eFormat = Directory.Exists(strPath) ? GetDirectoryFormat(strPath) : GetGroupFormat(GetFileFormat(strPath));

            if (m_eFormatCheckFocus != SlideFormat.NOT_IMPLEMENTED && eFormat != m_eFormatCheckFocus)
            {
                return SlideFormat.NOT_IMPLEMENTED;
            }
            return eFormat;
        }

        /// <summary>
        /// Tells the kind of a TIFF file from its first image directory: Aperio (SVS), Hamamatsu (NDPI), Roche (BIF),
        /// OME-TIFF, a tiled or multi-image TIFF, or a simple TIFF. For a directory, the kind of the TIFF files in it:
        /// OME-TIFF if it holds an OME companion file, else the kind of its first TIFF file.
        /// </summary>
        /// <param name="strPath">Path of the file or directory.</param>
        /// <returns>The format, or <see cref="SlideFormat.NOT_IMPLEMENTED"/> if it is not a TIFF file.</returns>
        public SlideFormat GetTiffFormat(string strPath)
        {
            if (Directory.Exists(strPath))
            {
                List<string> listFiles = Directory.EnumerateFiles(strPath).OrderBy(x => x, StringComparer.Ordinal).ToList();
                if (listFiles.Any(x => x.EndsWith(c_strOmeCompanionExtension, StringComparison.OrdinalIgnoreCase)))
                {
                    return SlideFormat.OME_TIFF;
                }
                return listFiles.Select(GetTiffFormat).FirstOrDefault(x => x != SlideFormat.NOT_IMPLEMENTED, SlideFormat.NOT_IMPLEMENTED);
            }

            if (!File.Exists(strPath))
            {
                return SlideFormat.NOT_IMPLEMENTED;
            }

            Dictionary<ushort, byte[]>? dictTags = ReadFirstTiffDirectory(strPath, out bool bHasMoreImages);
            if (dictTags == null)
            {
                return SlideFormat.NOT_IMPLEMENTED;
            }

            string strDescription = dictTags.TryGetValue(c_usTagImageDescription, out byte[]? aDescription) ? DecodeText(aDescription) : string.Empty;
            string strXmp = dictTags.TryGetValue(c_usTagXmp, out byte[]? aXmp) ? DecodeText(aXmp) : string.Empty;

            if (dictTags.ContainsKey(c_usTagNdpiFormatFlag))
            {
                return SlideFormat.NDPI;
            }
            if (strDescription.StartsWith("Aperio", StringComparison.Ordinal))
            {
                return SlideFormat.SVS;
            }
            if (strXmp.Contains("<iScan", StringComparison.Ordinal))
            {
                return SlideFormat.ROCHE;
            }
            if (strDescription.Contains("<OME", StringComparison.Ordinal))
            {
                return SlideFormat.OME_TIFF;
            }
            if (bHasMoreImages || dictTags.ContainsKey(c_usTagTileWidth))
            {
                return SlideFormat.TIFF;
            }
            return SlideFormat.SIMPLE_TIFF;
        }

        /// <summary>
        /// Finds the master files of the slides of a format in a directory.
        /// </summary>
        /// <param name="strDirectory">The directory.</param>
        /// <param name="eFormat">Format of the slides.</param>
        /// <param name="bExpectDedicatedMasterFiles">OME-TIFF: true if the metadata are in dedicated companion files
        /// (*.companion.ome), false if they are in the TIFF files.</param>
        /// <param name="oMasterFiles">An object[2, n]: [0, i] the time series index (int), [1, i] the name of the master
        /// file (string) of the i-th slide; an OME-TIFF master file holds a time series for each of its images.</param>
        public void GetMasterFilesOfSlidesInDirectory(string strDirectory, SlideFormat eFormat, bool bExpectDedicatedMasterFiles, out object oMasterFiles)
        {
            List<Tuple<int, string>> listMasterFiles = new List<Tuple<int, string>>();

            foreach (string strFile in Directory.EnumerateFiles(strDirectory).OrderBy(x => x, StringComparer.Ordinal))
            {
                string strName = Path.GetFileName(strFile);
                if (eFormat == SlideFormat.OME_TIFF)
                {
                    bool bIsCompanion = strName.EndsWith(c_strOmeCompanionExtension, StringComparison.OrdinalIgnoreCase);
                    if (bIsCompanion != bExpectDedicatedMasterFiles)
                    {
                        continue;
                    }

                    List<XElement> listImages = GetOmeImages(strFile);
                    for (int i = 0; i < listImages.Count; i++)
                    {
                        listMasterFiles.Add(Tuple.Create(i, strName));
                    }
                }
                else if (GetFileFormat(strFile) == eFormat)
                {
                    listMasterFiles.Add(Tuple.Create(0, strName));
                }
            }

            object[,] aMasterFiles = new object[2, listMasterFiles.Count];
            for (int i = 0; i < listMasterFiles.Count; i++)
            {
                aMasterFiles[0, i] = listMasterFiles[i].Item1;
                aMasterFiles[1, i] = listMasterFiles[i].Item2;
            }
            oMasterFiles = aMasterFiles;
        }

        /// <summary>
        /// Lists the files that the slide of a master file consists of.
        /// </summary>
        /// <param name="strDirectory">The directory of the master file.</param>
        /// <param name="strMasterFile">Name of the master file.</param>
        /// <param name="iTimeSeriesIndex">Time series index of the slide in the master file.</param>
        /// <param name="eFormat">Format of the slide.</param>
        /// <param name="oInvolvedFiles">A string[] of file names relative to the directory: for OME-TIFF the TIFF
        /// files holding the planes of the time series; for MRXS the master file and the files of its data
        /// directory; otherwise the master file.</param>
        public void GetInvolvedFilesOfMasterFileInDirectory(string strDirectory, string strMasterFile, int iTimeSeriesIndex, SlideFormat eFormat, out object oInvolvedFiles)
        {
            List<string> listFiles = new List<string>();
            string strMasterPath = Path.Combine(strDirectory, strMasterFile);

            if (eFormat == SlideFormat.OME_TIFF)
            {
                List<XElement> listImages = GetOmeImages(strMasterPath);
                if (iTimeSeriesIndex >= 0 && iTimeSeriesIndex < listImages.Count)
                {
                    bool bMasterIsTiff = !strMasterFile.EndsWith(c_strOmeCompanionExtension, StringComparison.OrdinalIgnoreCase);
                    foreach (XElement TiffData in listImages[iTimeSeriesIndex].Descendants().Where(x => x.Name.LocalName == "TiffData"))
                    {
                        XElement? Uuid = TiffData.Elements().FirstOrDefault(x => x.Name.LocalName == "UUID");
                        string? strFile = Uuid != null ? (string?)Uuid.Attribute("FileName") : (bMasterIsTiff ? strMasterFile : null);
                        if (strFile != null && !listFiles.Contains(strFile))
                        {
                            listFiles.Add(strFile);
                        }
                    }
                }
            }
            else if (eFormat == SlideFormat.MRXS)
            {
                listFiles.Add(strMasterFile);
                string strDataDirectory = Path.Combine(strDirectory, Path.GetFileNameWithoutExtension(strMasterFile));
                if (Directory.Exists(strDataDirectory))
                {
                    listFiles.AddRange(Directory.EnumerateFiles(strDataDirectory).OrderBy(x => x, StringComparer.Ordinal)
                                                .Select(x => Path.GetRelativePath(strDirectory, x)));
                }
            }
            else
            {
                listFiles.Add(strMasterFile);
            }

            oInvolvedFiles = listFiles.ToArray();
        }

        /// <summary>
        /// The format checker holds no resources between its calls.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #region Private functions

        private SlideFormat GetDirectoryFormat(string strDirectory)
        {
            string strIndexFile = Path.Combine(strDirectory, c_strMrxsIndexFile);
            if (File.Exists(strIndexFile) && (m_bFastFormatChecking || IsMrxsIndexFile(strIndexFile)))
            {
                return SlideFormat.MRXS;
            }

            // A directory of DICOM files, or one holding an iSyntax file.
            IEnumerable<string> Files = Directory.EnumerateFiles(strDirectory);
            bool bIsDicom = m_bFastFormatChecking
                ? Files.Any(x => string.Equals(Path.GetExtension(x), ".dcm", StringComparison.OrdinalIgnoreCase))
                : Files.Any(IsDicomFile);
            if (bIsDicom)
            {
                return SlideFormat.DICOM;
            }

            // A directory holding an OME-TIFF slide: an OME companion file or OME-TIFF files.
            if (GetTiffFormat(strDirectory) == SlideFormat.OME_TIFF)
            {
                return SlideFormat.OME_TIFF;
            }
            return Files.Any(x => GetFileFormat(x) == SlideFormat.ISYNTAX) ? SlideFormat.ISYNTAX : SlideFormat.NOT_IMPLEMENTED;
        }

        private SlideFormat GetFileFormat(string strPath)
        {
            if (!File.Exists(strPath))
            {
                return SlideFormat.NOT_IMPLEMENTED;
            }

            string strExtension = Path.GetExtension(strPath).ToLowerInvariant();
            if (strExtension == ".mrxs")
            {
                string strIndexFile = Path.Combine(Path.ChangeExtension(strPath, null), c_strMrxsIndexFile);
                return File.Exists(strIndexFile) && (m_bFastFormatChecking || IsMrxsIndexFile(strIndexFile)) ? SlideFormat.MRXS : SlideFormat.NOT_IMPLEMENTED;
            }
            if (strExtension == ".raw")
            {
                // A MicroCT slide: the volume data and beside it its XML metadata (<name>.xml, or <name>.raw.xml).
                return File.Exists(Path.ChangeExtension(strPath, ".xml")) || File.Exists(strPath + ".xml") ? SlideFormat.MICRO_CT : SlideFormat.NOT_IMPLEMENTED;
            }

            if (m_bFastFormatChecking)
            {
                switch (strExtension)
                {
                    case ".jpg":
                    case ".jpeg":
                        return SlideFormat.JPG;
                    case ".png":
                        return SlideFormat.PNG;
                    case ".bmp":
                        return SlideFormat.BMP;
                    case ".jp2":
                        return SlideFormat.JP2;
                    case ".jxr":
                        return SlideFormat.JPEGXR;
                    case ".dcm":
                        return SlideFormat.DICOM;
                    case ".isyntax":
                        return SlideFormat.ISYNTAX;
                    case ".vms":
                        return SlideFormat.VMS;
                    case ".vmu":
                        return SlideFormat.VMU;
                    case ".ndpis":
                        return SlideFormat.NDPIS;
                    case ".svs":
                        return SlideFormat.SVS;
                    case ".ndpi":
                        return SlideFormat.NDPI;
                    case ".bif":
                        return SlideFormat.ROCHE;
                }
            }

            byte[] aHead = ReadHead(strPath, 132);
            if (StartsWith(aHead, 0xFF, 0xD8, 0xFF))
            {
                return SlideFormat.JPG;
            }
            if (StartsWith(aHead, 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A))
            {
                return SlideFormat.PNG;
            }
            if (StartsWith(aHead, (byte)'B', (byte)'M'))
            {
                return SlideFormat.BMP;
            }
            if (StartsWith(aHead, 0x00, 0x00, 0x00, 0x0C, (byte)'j', (byte)'P', 0x20, 0x20))
            {
                return SlideFormat.JP2;
            }
            if (StartsWith(aHead, (byte)'I', (byte)'I', 0xBC))
            {
                return SlideFormat.JPEGXR;
            }
            if (aHead.Length >= 132 && Encoding.ASCII.GetString(aHead, 128, 4) == "DICM")
            {
                return SlideFormat.DICOM;
            }
            if (StartsWith(aHead, (byte)'I', (byte)'I') || StartsWith(aHead, (byte)'M', (byte)'M'))
            {
                return GetTiffFormat(strPath);
            }

            string strText = Encoding.ASCII.GetString(aHead);
            if (strText.StartsWith("<DataObject ObjectType=\"DPUfsImport\"", StringComparison.Ordinal))
            {
                return SlideFormat.ISYNTAX;
            }
            if (strText.Contains("[Virtual Microscope Specimen]", StringComparison.Ordinal))
            {
                return strExtension == ".vmu" ? SlideFormat.VMU : SlideFormat.VMS;
            }
            if (strText.Contains("[NanoZoomer Digital Pathology Image Set]", StringComparison.Ordinal))
            {
                return SlideFormat.NDPIS;
            }
            return SlideFormat.NOT_IMPLEMENTED;
        }

        private static SlideFormat GetGroupFormat(SlideFormat eFormat)
        {
            switch (eFormat)
            {
                case SlideFormat.VMS:
                case SlideFormat.VMU:
                case SlideFormat.NDPIS:
                    return SlideFormat.NDPI;
                case SlideFormat.PNG:
                case SlideFormat.BMP:
                case SlideFormat.JP2:
                case SlideFormat.JPEGXR:
                case SlideFormat.SIMPLE_TIFF:
                case SlideFormat.TIFF:
                    return SlideFormat.JPG;
                default:
                    return eFormat;
            }
        }

        private static bool IsMrxsIndexFile(string strIndexFile)
        {
            return File.ReadLines(strIndexFile).Any(x => x.Trim() == "[GENERAL]");
        }

        private static bool IsDicomFile(string strPath)
        {
            byte[] aHead = ReadHead(strPath, 132);
            return aHead.Length >= 132 && Encoding.ASCII.GetString(aHead, 128, 4) == "DICM";
        }

        private static byte[] ReadHead(string strPath, int iLength)
        {
            using FileStream Stream = File.OpenRead(strPath);
            byte[] aHead = new byte[Math.Min(iLength, Stream.Length)];
            Stream.ReadExactly(aHead);
            return aHead;
        }

        private static bool StartsWith(byte[] aData, params byte[] aPrefix)
        {
            return aData.Length >= aPrefix.Length && aData.AsSpan(0, aPrefix.Length).SequenceEqual(aPrefix);
        }

        private static string DecodeText(byte[] aData)
        {
            return Encoding.UTF8.GetString(aData).TrimEnd('\0');
        }

        /// <summary>
        /// Gets the OME images of an OME-TIFF file or of an OME companion file, without those of a file whose
        /// metadata are only in another file (BinaryOnly).
        /// </summary>
        private List<XElement> GetOmeImages(string strPath)
        {
            string? strXml;
            if (strPath.EndsWith(c_strOmeCompanionExtension, StringComparison.OrdinalIgnoreCase))
            {
                strXml = File.ReadAllText(strPath);
            }
            else
            {
                Dictionary<ushort, byte[]>? dictTags = ReadFirstTiffDirectory(strPath, out _);
                strXml = dictTags != null && dictTags.TryGetValue(c_usTagImageDescription, out byte[]? aDescription) ? DecodeText(aDescription) : null;
            }

            if (strXml == null || !strXml.Contains("<OME", StringComparison.Ordinal))
            {
                return new List<XElement>();
            }

            XElement Ome = XDocument.Parse(strXml).Root!;
            return Ome.Elements().Where(x => x.Name.LocalName == "Image").ToList();
        }

        /// <summary>
        /// Reads the tags of the first image file directory of a TIFF or BigTIFF file.
        /// </summary>
        /// <param name="strPath">Path of the file.</param>
        /// <param name="bHasMoreImages">True if another image directory follows the first.</param>
        /// <returns>The values of the tags by tag number, or null if the file is not a TIFF file.</returns>
        private static Dictionary<ushort, byte[]>? ReadFirstTiffDirectory(string strPath, out bool bHasMoreImages)
        {
            bHasMoreImages = false;
            using FileStream Stream = File.OpenRead(strPath);
            byte[] aHeader = new byte[16];
            if (Stream.Read(aHeader, 0, aHeader.Length) < 8)
            {
                return null;
            }

            bool bLittleEndian;
            if (aHeader[0] == 'I' && aHeader[1] == 'I')
            {
                bLittleEndian = true;
            }
            else if (aHeader[0] == 'M' && aHeader[1] == 'M')
            {
                bLittleEndian = false;
            }
            else
            {
                return null;
            }

            ulong ReadUInt(byte[] aData, int iOffset, int iSize)
            {
                ulong ulValue = 0;
                for (int i = 0; i < iSize; i++)
                {
                    ulValue = (ulValue << 8) | aData[iOffset + (bLittleEndian ? iSize - 1 - i : i)];
                }
                return ulValue;
            }

            ulong ulVersion = ReadUInt(aHeader, 2, 2);
            bool bBigTiff;
            ulong ulDirectoryOffset;
            if (ulVersion == 42)
            {
                bBigTiff = false;
                ulDirectoryOffset = ReadUInt(aHeader, 4, 4);
            }
            else if (ulVersion == 43)
            {
                bBigTiff = true;
                ulDirectoryOffset = ReadUInt(aHeader, 8, 8);
            }
            else
            {
                return null;
            }

            int iCountSize = bBigTiff ? 8 : 2;
            int iEntrySize = bBigTiff ? 20 : 12;
            int iValueSize = bBigTiff ? 8 : 4;
            if (ulDirectoryOffset == 0 || ulDirectoryOffset + (ulong)iCountSize > (ulong)Stream.Length)
            {
                return null;
            }

            byte[] aCount = new byte[iCountSize];
            Stream.Seek((long)ulDirectoryOffset, SeekOrigin.Begin);
            Stream.ReadExactly(aCount);
            ulong ulEntryCount = ReadUInt(aCount, 0, iCountSize);
            if ((ulong)Stream.Position + ulEntryCount * (ulong)iEntrySize + (ulong)iValueSize > (ulong)Stream.Length)
            {
                return null;
            }

            byte[] aEntries = new byte[(int)ulEntryCount * iEntrySize + iValueSize];
            Stream.ReadExactly(aEntries);
            bHasMoreImages = ReadUInt(aEntries, (int)ulEntryCount * iEntrySize, iValueSize) != 0;

            Dictionary<ushort, byte[]> dictTags = new Dictionary<ushort, byte[]>();
            for (int i = 0; i < (int)ulEntryCount; i++)
            {
                int iEntry = i * iEntrySize;
                ushort usTag = (ushort)ReadUInt(aEntries, iEntry, 2);
                ushort usType = (ushort)ReadUInt(aEntries, iEntry + 2, 2);
                ulong ulCount = ReadUInt(aEntries, iEntry + 4, bBigTiff ? 8 : 4);
                int iValueField = iEntry + (bBigTiff ? 12 : 8);

                // Only byte-sized values (BYTE, ASCII, SBYTE, UNDEFINED) are kept; the checks need no others.
                if (usType != 1 && usType != 2 && usType != 6 && usType != 7)
                {
                    dictTags[usTag] = Array.Empty<byte>();
                    continue;
                }

                if (ulCount <= (ulong)iValueSize)
                {
                    dictTags[usTag] = aEntries.AsSpan(iValueField, (int)ulCount).ToArray();
                }
                else
                {
                    ulong ulValueOffset = ReadUInt(aEntries, iValueField, iValueSize);
                    if (ulValueOffset + ulCount > (ulong)Stream.Length || ulCount > int.MaxValue)
                    {
                        continue;
                    }
                    byte[] aValue = new byte[(int)ulCount];
                    long lPosition = Stream.Position;
                    Stream.Seek((long)ulValueOffset, SeekOrigin.Begin);
                    Stream.ReadExactly(aValue);
                    Stream.Seek(lPosition, SeekOrigin.Begin);
                    dictTags[usTag] = aValue;
                }
            }
            return dictTags;
        }

        #endregion
    }
}
