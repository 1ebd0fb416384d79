using System;
using System.Security.Cryptography;
using System.Text;
using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;

using System.Xml;

namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// An internal dicom module to add 'Patient Module' (PS3.3-C.7.1.1) into CT Read-Only Enhanced SOP Instances.
    /// </summary>
    public class PatientModule : IDicomModule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PatientModule()
        {
            // The static timestamp fields are shared by all instances. StudyModule.InitModule and
            // MultiFrameFunctionalGroupsModule.PrepareModule also read them. The value uses local
            // time and has 14 characters, split 8 + 6 into the yyyyMMdd and HHmmss parts.
            // Constructing another PatientModule replaces the timestamp for every reader.
            dateTimeString = DateTime.Now.ToString("yyyyMMddHHmmss");
            dateString = dateTimeString.Substring(0, 8);
            timeString = dateTimeString.Substring(8);
            InitModule();
        }

        /// <summary>
        /// Patient's Name
        /// </summary>
        public string PatientName { get; set; }

        /// <summary>
        /// Primary Hospital Identification Number or Patient's Identification.
        /// </summary>
        public string PatientID { get; set; }

        /// <summary>
        /// Patient's Date of Birth.
        /// </summary>
        public string PatientBirthDate { get; set; }

        /// <summary>
        /// Indicates whether the part is male, female or other.
        /// </summary>
        public Sex PatientSex { get; set; }

        /// <summary>
        /// This field is only used for overwriting the default patient name and patient id strings.
        /// The barcode will be directly inserted into the patient name (because there seems to be no DICOM tag for barcodes).
        /// </summary>
        public string BarCode { get; set; }

        public static string dateTimeString = "";
        public static string dateString = "";
        public static string timeString = "";

        /// <summary>
        /// This function converts a string to MD5 (will be needed if the length of the patient name exceeds 64 characters).
        /// </summary>
        public static string MD5(string s)
        {
            // The 16 hash bytes become 32 lowercase hex characters. The result therefore fits
            // within the 64-character limit.
            using (var provider = System.Security.Cryptography.MD5.Create())
            {
                StringBuilder builder = new StringBuilder();

                foreach (byte b in provider.ComputeHash(Encoding.UTF8.GetBytes(s)))
                    builder.Append(b.ToString("x2").ToLower());

                return builder.ToString();
            }
        }

        /// <summary>
        /// This function deletes backslashes. If length still exceeds 64, it calculates the md5 hash
        /// of the remaining string. Also the remaining string is extended by a suffix.
        /// </summary>
        public static string ReduceLOStringWithWM1(string s, string extraText)
        {
            // The backslash separates multiple values in DICOM, so removing it keeps the value
            // single-valued. If the string is still over 64 characters, it becomes extraText
            // followed by 32 hex characters. For example, with an empty extraText a 70-character
            // input gives a 32-character result.
            if (s.Contains(@"\"))
                s = string.Concat(s.Split('\\'));
            if (s.Length > 64)
                s = extraText + MD5(s);
            return s;
        }

        /// <summary>
        /// Initiation of module
        /// </summary>
        public void InitModule()
        {
            PatientName = "";
            PatientID = "";
            PatientBirthDate = "";
            PatientSex = Sex.Unknown;
        }

        /// <summary>
        /// Configures the Module by reading values of the corresponding configuration keys gathered by a scan protocol
        /// </summary>
        /// <param name="CTParametersDocument">Configuration XML document with 'CTParameters' as parent xml-node</param>
        /// <exception cref="ArgumentException"></exception>
        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "PatientName"))
            {                
                PatientName = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "PatientName");
            }
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "PatientID"))
            {
                PatientID = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "PatientID");
            }
            
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "PatientBirthDate"))
            {
                PatientBirthDate = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "PatientBirthDate");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "PatientSex"))
            {
                string PatientSexStr = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "PatientSex");
                if (Enum.TryParse(PatientSexStr, out Sex sex))
                {
                    PatientSex = sex;
                }
                else
                {
                    throw new ArgumentException($"Invalid value for PatientSex '{PatientSexStr}' ");
                }
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "BarCode"))
            {
                BarCode = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "BarCode");
            }
        }

        /// <summary>
        /// Checks the completeness of Patient info with constraints on the fields.
        /// </summary>
        public void PrepareModule()
        {
            // The fallback applies only when both the name and the ID are empty. If only one of
            // them is set, both are kept as they are.
            if (string.IsNullOrEmpty(PatientName) && string.IsNullOrEmpty(PatientID))
            {
                if (!string.IsNullOrEmpty(BarCode))
                {
                    // The reduced barcode is at most 64 characters long.
                    string BarCode_reduced = ReduceLOStringWithWM1(BarCode, "");

                    // The Longstring is composed like this, ID^CaseNumber^TimeStamp (it contains "^"-tokens 
                    // because the validation might be able to split it at these tokens, more easily.
                    string Name = "Unscheduled^" + BarCode_reduced + "^" + dateTimeString;

                    // The fixed parts take 12 + 1 + 14 = 27 characters, so a reduced barcode
                    // longer than 37 characters overflows. For example, 40 characters give 67.
                    // After hashing, the name is 59 characters and the ID is 47.
                    if (Name.Length > 64)
                    {
                        BarCode_reduced = MD5(BarCode_reduced);
                        Name = "Unscheduled^" + BarCode_reduced + "^" + dateTimeString;
                    }

                    PatientName = Name;
                    PatientID = BarCode_reduced + "_" + dateTimeString;
                }
                else
                {
                    // There is no barcode, so the name and the ID are derived only from the shared
                    // timestamp.
                    PatientName = "Unscheduled^Patient^" + dateTimeString;
                    PatientID = "ID_" + dateTimeString;
                }
            }

            // This runs after the fallback and overwrites configured or barcode-derived values.
            // PatientSex is left unchanged.
            if (DicomCTWriter.IsAnonymize)
            {
                PatientName = "Unscheduled^Patient^" + dateTimeString;
                PatientID = "ID_" + dateTimeString;
                PatientBirthDate = "";
                BarCode = "";
            }
        }

        /// <summary>
        /// Add all atrributes of Patient Module (PS3.3-C.7.1.1) into a container of dicom attributes 
        /// </summary>
        /// <param name="dicomItems">Dicom attributes container</param>
        public void SetModule(IDcmDataSet dicomItems)
        {
            dicomItems.Set(Keyword.PatientName, PatientName);
            dicomItems.Set(Keyword.PatientID, PatientID);
            dicomItems.Set(Keyword.PatientBirthDate, PatientBirthDate);
            // Sex.Unknown is written as an empty value.
            if (PatientSex == Sex.Female) dicomItems.Set(Keyword.PatientSex, "F");
            else if (PatientSex == Sex.Male) dicomItems.Set(Keyword.PatientSex, "M");
            else if (PatientSex == Sex.Other) dicomItems.Set(Keyword.PatientSex, "O");
            else if (PatientSex == Sex.Unknown) dicomItems.Set(Keyword.PatientSex, "");
        }
    }
}
