/*
 * Holds the equipment attributes for a DICOM dataset. The constructor puts model name, serial
 * number and manufacturer into the inherited Attributes dictionary and keeps the software version
 * array aside. MergeAttrsTo does the work in a fixed order: it first folds the software versions
 * and the wrapper's API version into one backslash-separated attribute, then rejects an empty
 * model name or serial number, and only then copies the dictionary into the dataset through the
 * base class.
 */
using _fenlaVik.Interfaces;
using System;
using System.Text;

namespace _fenlaVik
{
    /// <summary>
    /// Enhanced General Equipment Module.
    /// </summary>
    public class EnhancedGeneralEquipmentData : DicomAttributes
    {
        /// <summary>
        /// Default Manufacturer name.
        /// </summary>
        public const string c_DefaultManufacturer = "CALVONOR Kft.";

        /// <summary>
        /// Attribute which describes an unknown value.
        /// </summary>
        public const string c_Unknown = "Unknown";

        /// <summary>
        /// Constructor for Enhanced General Equipment Module.
        /// </summary>
        /// <param name="ManufacturerModelName">(0008,1090) Manufacturer Model Name, Type 3.</param>
        /// <param name="DeviceSerialNumber">(0018,1000) Device Serial Number, Type 3.</param>
        /// <param name="Manufacturer">(0008,0070) Manufacturer, Type 2, not null if it is empty-string.</param>
        /// <param name="SoftwareVersions">(0008,1020,1021...) Software Versions, Type 1.</param>
        public EnhancedGeneralEquipmentData(string ManufacturerModelName, string DeviceSerialNumber, string Manufacturer = c_DefaultManufacturer, string[] SoftwareVersions = null)
        {
            InitEnhancedGeneralEquipmentModuleAttrs(ManufacturerModelName, DeviceSerialNumber, Manufacturer, SoftwareVersions);
        }

        /// <summary>
        /// (0008,0070) Manufacturer, Type 2, default value: "", Default Equipment manufacturer: CALVONOR Kft.
        /// </summary>
        public string Manufacturer
        {
            // The key is always present because the constructor sets it, and the value is null
            // only if the caller passed null.
            get { return Attributes[Keyword.Manufacturer] as string; }
            set { Attributes[Keyword.Manufacturer] = value; }
        }

        /// <summary>
        /// (0008,1020,1021...) Software Versions, Type 1.
        /// </summary>
        public string[] SoftwareVersions
        {
            // Kept outside Attributes so it can be replaced freely; it becomes the
            // SoftwareVersions attribute only at merge time.
            get;
            set;
        }

        /// <summary>
        /// Merges Enhanced Equipment Module to the Dataset.
        /// </summary>
        /// <param name="Dataset"> Dataset to which merged.</param>
        internal override void MergeAttrsTo(IDcmDataSet Dataset)
        {
            // Both steps run before the base copy, so the dataset gets the joined version string
            // and never an empty model name or serial number. Because the join uses Add, a second
            // MergeAttrsTo on the same instance throws ArgumentException for the duplicate
            // SoftwareVersions key.
            CompleteEnhancedEquipmentModule();
            CheckDataset();

            base.MergeAttrsTo(Dataset);
        }

        private void InitEnhancedGeneralEquipmentModuleAttrs(string ManufacturerModelName, string DeviceSerialNumber, string Manufacturer, string[] SoftwareVersions)
        {
            // Add works here because the dictionary is still empty; Manufacturer goes through its
            // setter, which uses the indexer.
            Attributes.Add(Keyword.ManufacturerModelName, ManufacturerModelName);
            Attributes.Add(Keyword.DeviceSerialNumber, DeviceSerialNumber);
            this.Manufacturer = Manufacturer;
            this.SoftwareVersions = SoftwareVersions;
        }

        private void CompleteEnhancedEquipmentModule()
        {
            string DICOMAPISoftwareVersion = __WrapperFactory.Instance.GetDICOMAPISoftwareVersion();
            string SoftwareAttribute;
            if (SoftwareVersions != null)
            {
                StringBuilder SoftwareVersionBuilder = new StringBuilder();
                // Each element is followed by a backslash, the DICOM multi-value delimiter, and an
                // empty element becomes Unknown; elements must not be null. For {"2.0", ""} the
                // result is 2.0\Unknown\ followed by the fixed dotted version, a backslash and the
                // API version.
                for (int i = 0; i < SoftwareVersions.Length; ++i)
                {
                    if (SoftwareVersions[i].Length < 1)
                    {
                        SoftwareVersionBuilder.Append(c_Unknown);
                    }
                    else
                    {
                        SoftwareVersionBuilder.Append(SoftwareVersions[i]);
                    }
                    SoftwareVersionBuilder.Append('\\');
                }
                // The fixed dotted version sits between the caller's values and the API version.
                SoftwareVersionBuilder.Append("3");
                SoftwareVersionBuilder.Append('.');
                SoftwareVersionBuilder.Append("1");
                SoftwareVersionBuilder.Append('.');
                SoftwareVersionBuilder.Append("0");
                SoftwareVersionBuilder.Append('.');
                SoftwareVersionBuilder.Append("254167");
                SoftwareVersionBuilder.Append('\\');
                SoftwareVersionBuilder.Append(DICOMAPISoftwareVersion);

                SoftwareAttribute = SoftwareVersionBuilder.ToString();
            }
            else
            {
                SoftwareAttribute = DICOMAPISoftwareVersion;
            }

            Attributes.Add(Keyword.SoftwareVersions, SoftwareAttribute);
        }

        private void CheckDataset()
        {
            // A missing key, a null value and a non-string value (which as turns into null) all
            // count as empty and raise DatasetContentError.
            if (!Attributes.ContainsKey(Keyword.ManufacturerModelName) || string.IsNullOrEmpty(Attributes[Keyword.ManufacturerModelName] as string))
            {
                throw new DicomWSIWriterException("Manufacturer's Model Name (0008,1090) cannot be empty", Errors.DatasetContentError);
            }

            if (!Attributes.ContainsKey(Keyword.DeviceSerialNumber) || string.IsNullOrEmpty(Attributes[Keyword.DeviceSerialNumber] as string))
            {
                throw new DicomWSIWriterException("Device Serial Number (0018,1000) cannot be empty", Errors.DatasetContentError);
            }
        }
    }
}
