/*
 * Reads and writes the XML sidecar files that hold metadata for slides and slide folders. The two
 * slide readers look for a sidecar next to a local slide and fill a CaseCenterSlideData; when the
 * slide is anonymized, its descriptive fields are left empty. WriteSlideData and WriteFolderData
 * build sidecars from a Command or a FolderData. They use the same lowercase element names that
 * ReadSlideData and ReadFolderData later look up, so the writer and reader pairs must be kept in
 * step. Most failures end as a false or null result rather than an exception; the one exception is
 * ReadFolderData, which lets errors from loading the XML reach its caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;

namespace Converter
{
    // This class handles the metadata of new slides and folders.
    public class CaseCenterMetadata
    {
        /// <summary>
        /// Looks for the sidecar in two places: for C:\s\a.svs it tries C:\s\a.xml first, then
        /// C:\s\a.svs.xml. It returns false when neither file exists or when loading or parsing
        /// throws. For any input type other than FT_LOCAL it returns true without touching ccdata,
        /// so the caller's value stays as it was passed in.
        /// </summary>
        public static bool ReadSlideData(FileType eInputType, string strSlidePath, bool bAnonymized, ref CaseCenterSlideData ccdata)
        {
            try
            {
                if (eInputType == FileType.FT_LOCAL)
                {
                    // Get slide xml metadata path.
                    string strSlideMetadataPath = Path.Combine(Path.GetDirectoryName(strSlidePath), Path.GetFileNameWithoutExtension(strSlidePath)) + ".xml";

                    // Check if metadata path exists with the old naming convention.
                    if (!File.Exists(strSlideMetadataPath))
                        strSlideMetadataPath = strSlidePath + ".xml";

                    // If it exists load and parse the necessary metadata fields.
                    if (File.Exists(strSlideMetadataPath))
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.Load(strSlideMetadataPath);
                        // ccdata is replaced only after Load has succeeded, so a file that fails
                        // to parse leaves the caller's object as it was.
                        ccdata = new CaseCenterSlideData();

                        XmlNode xmlroot = xmldoc.DocumentElement;

                        // slidename is required: if the element is missing, InnerText is read on
                        // null, the exception is caught and the method returns false. The name is
                        // kept even for anonymized slides.
                        string strname = xmlroot.SelectSingleNode("slidename").InnerText;
                        
                        // If converted slide is anonymized clear all metadata fields.
                        if (bAnonymized)
                        {
                            ccdata.organ = string.Empty;
                            ccdata.staining = string.Empty;
                            ccdata.description = string.Empty;
                            ccdata.barcode = string.Empty;
                        }
                        else
                        {
                            // Each optional element falls back to an empty string when it is
                            // absent, so no field is left null for later writers such as
                            // WriteSlideData.
                            XmlNode xmlNode = xmlroot.SelectSingleNode("organ");
                            ccdata.organ = xmlNode == null ? string.Empty : xmlNode.InnerText;
                            xmlNode = xmlroot.SelectSingleNode("staining");
                            ccdata.staining = xmlNode == null ? string.Empty : xmlNode.InnerText;
                            xmlNode = xmlroot.SelectSingleNode("description");
                            ccdata.description = xmlNode == null ? string.Empty : xmlNode.InnerText;
                            xmlNode = xmlroot.SelectSingleNode("barcode");
                            ccdata.barcode = xmlNode == null ? string.Empty : xmlNode.InnerText;
                        }
                        ccdata.name = strname;
                    }
                    else
                        return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same sidecar lookup and return rules as ReadSlideData. From the XML it reads
        /// only Organ and BarCode. XPath matching is case-sensitive, so these are different
        /// elements from the lowercase ones WriteSlideData writes. The name comes from the slide's
        /// file name instead of the XML, e.g. C:\s\a.ct gives a.
        /// </summary>
        public static bool ReadCTSlideData(FileType eInputType, string strSlidePath, bool bAnonymized, ref CaseCenterSlideData ccdata)
        {
            try
            {
                if (eInputType == FileType.FT_LOCAL)
                {
                    // Get slide xml metadata path.
                    string strSlideMetadataPath = Path.Combine(Path.GetDirectoryName(strSlidePath), Path.GetFileNameWithoutExtension(strSlidePath)) + ".xml";

                    // Check if metadata path exists with the old naming convention.
                    if (!File.Exists(strSlideMetadataPath))
                        strSlideMetadataPath = strSlidePath + ".xml";

                    // If it exists load and parse the necessary metadata fields.
                    if (File.Exists(strSlideMetadataPath))
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.Load(strSlideMetadataPath);
                        ccdata = new CaseCenterSlideData();

                        XmlNode xmlroot = xmldoc.DocumentElement;


                        // Dummy values.
                        ccdata.organ = string.Empty;
                        // Staining and description are never read from the XML here, so they stay
                        // empty whether or not the slide is anonymized.
                        ccdata.staining = string.Empty;
                        ccdata.description = string.Empty;
                        ccdata.barcode = string.Empty;

                        // If converted slide is anonymized keep the metadata fields empty.
                        if (!bAnonymized)
                        {
                            XmlNode xmlNode = xmlroot.SelectSingleNode("Organ");
                            ccdata.organ = xmlNode == null ? string.Empty : xmlNode.InnerText;
                            xmlNode = xmlroot.SelectSingleNode("BarCode");
                            ccdata.barcode = xmlNode == null ? string.Empty : xmlNode.InnerText;
                        }

                        // Slide name is the file name.
                        ccdata.name = Path.GetFileNameWithoutExtension(strSlidePath);

                        
                    }
                    else
                        return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Write the corresponding metadata of converted slide.
        /// </summary>
        public static bool WriteSlideData (Command c)
        {
            try
            {
                // Create metadata xml file path.
                string metadataxmlfile = c.OutputFile + ".xml";
                // The sidecar path is the output path with .xml appended, e.g. out\a.svs becomes
                // out\a.svs.xml, which is the second name ReadSlideData tries. When the slide is
                // not anonymized, metadata.ccdata must be set; if it is not, the access throws and
                // the method returns false.
                SlideData metadata = c.InputSlide;

                // Start writing the xml file.
                using (XmlWriter xmlWriter = XmlWriter.Create(metadataxmlfile))
                {
                    // XmlWriter.Create with a file path replaces any existing file of that name,
                    // so rewriting a slide's metadata overwrites the earlier sidecar.
                    xmlWriter.WriteStartDocument();

                    xmlWriter.WriteStartElement("CaseCenterSlideMetadata");

                    // slidename is written even for anonymized slides, because ReadSlideData fails
                    // without it.
                    xmlWriter.WriteStartElement("slidename");
                    xmlWriter.WriteString(metadata.name);
                    xmlWriter.WriteEndElement();

                    // If slide anonymized don't write its metadata.
                    if (!c.swAnonymizeSlide)
                    {
                        // Write every metadata element.
                        xmlWriter.WriteStartElement("organ");
                        // These element names must stay identical to the ones ReadSlideData
                        // selects; if one is renamed, the reader silently falls back to an empty
                        // string.
                        xmlWriter.WriteString(metadata.ccdata.organ);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteStartElement("staining");
                        xmlWriter.WriteString(metadata.ccdata.staining);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteStartElement("description");
                        xmlWriter.WriteString(metadata.ccdata.description);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteStartElement("barcode");
                        xmlWriter.WriteString(metadata.ccdata.barcode);
                        xmlWriter.WriteEndElement();
                    }

                    // Closes the root element; disposing the writer at the end of the using block
                    // flushes the document to the file.
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndDocument();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a slide folder's metadata from wherever necessary.
        /// </summary>
        public static object[] ReadFolderData(string path, bool bAnonymized)
        {
            // The sidecar path drops the extension: for D:\f\case.tif it reads D:\f\case.xml. The
            // method returns null when the file is absent or lacks a name or type element.
            // Otherwise it returns three strings: name, type (the integer text WriteFolderData
            // writes) and description.
            FileInfo fileInfo = new FileInfo(path);
            FileInfo xmlFileInfo = new FileInfo(Path.Combine(fileInfo.DirectoryName, Path.GetFileNameWithoutExtension(fileInfo.FullName).ToString()) + ".xml");


            // If metadata file exists proceed to translate it's contents.
            if (xmlFileInfo.Exists)
            {
                object[] folderparams = new object[3];

                // Read XML file.
                XmlDocument doc = new XmlDocument();
                // Load is outside any try, so a malformed or unreadable sidecar throws to the
                // caller instead of producing null.
                doc.Load(xmlFileInfo.FullName);
                XmlNode root = doc.DocumentElement;

                try
                {
                    // Name.
                    folderparams[0] = root.SelectSingleNode("name").InnerText;

                    // Type.
                    folderparams[1] = root.SelectSingleNode("type").InnerText;
                }
                catch
                {
                    // Something went wrong. Raw folder.
                    return null;
                }
                

                // If anonymized want the description field empty.
                if (bAnonymized)
                    folderparams[2] = string.Empty;
                else
                {
                    // A missing description becomes an empty string, the same value used for
                    // anonymized folders, so callers cannot tell the two cases apart.
                    folderparams[2] = root.SelectSingleNode("description") == null ? string.Empty : root.SelectSingleNode("description").InnerText;
                }

                return folderparams;
            }

            return null;
        }

        /// <summary>
        /// Writes folder's metadata.
        /// </summary>
        public static bool WriteFolderData(string path, FolderData f, bool bAnonymize)
        {
            try
            {
                // The file name is path plus .xml with nothing removed, e.g. D:\f\case becomes
                // D:\f\case.xml. ReadFolderData finds that file from D:\f\case or from
                // D:\f\case.tif, because it strips the extension.
                using (XmlWriter xmlWriter = XmlWriter.Create(path + ".xml"))
                {
                    // Start writing the xml file.
                    xmlWriter.WriteStartDocument();

                    // Add folder metadata.
                    xmlWriter.WriteStartElement("CaseCenterFolderMetadata");

                    // Folder name.
                    xmlWriter.WriteStartElement("name");
                    xmlWriter.WriteString(f.name);
                    xmlWriter.WriteEndElement();

                    // Folder type.
                    xmlWriter.WriteStartElement("type");
                    // The type is stored as the enum's integer, e.g. a member with value 2 is
                    // written as "2", so readers get text and must convert it back.
                    xmlWriter.WriteString(((int)f.type).ToString());
                    xmlWriter.WriteEndElement();

                    // Folder description.
                    if (!bAnonymize)
                    {
                        // With anonymization the element is omitted entirely, and ReadFolderData
                        // then yields an empty description.
                        xmlWriter.WriteStartElement("description");
                        xmlWriter.WriteString(f.ccdata.description);
                        xmlWriter.WriteEndElement();
                    }


                    // End writing the xml file.
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
            }
            catch
            {
                // Any failure, such as an unwritable path or a null f or f.ccdata, returns false;
                // the file created by XmlWriter.Create may remain only partly written.
                return false;
            }

            return true;
            
        }
    }
}
