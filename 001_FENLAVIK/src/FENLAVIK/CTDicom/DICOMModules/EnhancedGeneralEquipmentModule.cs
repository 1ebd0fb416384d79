/*
 * Collects equipment identity for a DICOM data set. The manufacturer starts at a default, and
 * ConfigureModule can override each value from tags in the XML parameters document. SetModule
 * validates the three identity strings before writing them, plus a composed software-versions
 * string, into the data set. PrepareModule does nothing, so SetModule can follow ConfigureModule
 * directly. It throws if the model name, serial number or manufacturer is still null or empty at
 * that point.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;

namespace _fenlaVik.CTDicom.DICOMModules
{
    public class EnhancedGeneralEquipmentModule : IDicomModule
    {
        public const string c_DefaultManufacturer = "CALVONOR Kft."; //ControlId0009
        public const string c_Unknown = "Unknown";

        #region Properties
        public string Manufacturer { get; set; }
        public string DeviceSerialNumber { get; set; }
        public string ManufacturerModelName { get; set; }
        public string[] SoftwareVersions { get; set; }
        #endregion Properties

        #region IDicomModule interface
        public EnhancedGeneralEquipmentModule()
        {
            InitModule();
        }
        /// <summary>
        /// Only the manufacturer gets a default here. Serial number and model name stay null until
        /// configured or assigned, so SetModule throws unless both are supplied.
        /// </summary>
        public void InitModule()
        {
            Manufacturer = c_DefaultManufacturer;
        }

        /// <summary>
        /// A tag missing from the document leaves the current value in place, so the default
        /// manufacturer survives when no Manufacturer tag exists.
        /// </summary>
        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "Manufacturer"))
            {
                Manufacturer = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "Manufacturer");
            }
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "DeviceSerialNumber"))
            {
                DeviceSerialNumber = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "DeviceSerialNumber");
            }
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ManufacturerModelName"))
            {
                ManufacturerModelName = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ManufacturerModelName");
            }
            // Software versions are always replaced. A null or empty configured value yields an
            // empty array, otherwise a one-entry array, so an entry from configuration is never an
            // empty string.
            var lSoftwareVersionNodeSet = new List<string>();
            var lNode = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SoftwareVersions");
            if (!string.IsNullOrEmpty(lNode))
            {
                lSoftwareVersionNodeSet.Add(lNode);
            }
            SoftwareVersions = lSoftwareVersionNodeSet.ToArray();
        }

        public void PrepareModule()
        {
        }

        /// <summary>
        /// Validation runs before any Set call, so nothing is written to the data set when a
        /// required value is missing.
        /// </summary>
        public void SetModule(IDcmDataSet dicomItems)
        {
            CheckParameters();

            // Set 0x0008, 0x0070: Manufacturer
            dicomItems.Set<string>(Keyword.Manufacturer, Manufacturer, false);

            // Set 0x0008, 0x1090: Manufacturer's Model Name
            dicomItems.Set<string>(Keyword.ManufacturerModelName, ManufacturerModelName, false);

            // Set 0x0018,0x1000: Device Serial Number
            dicomItems.Set<string>(Keyword.DeviceSerialNumber, DeviceSerialNumber, false);

            // Set 0x0018, 0x1020: Software Versions
            dicomItems.Set<string>(Keyword.SoftwareVersions, CompleteSoftwareVersionInfo(), false);
        }


        /// <summary>
        /// ControlID0040
        /// </summary>
        /// <returns>Software Versions info string</returns>
        private string CompleteSoftwareVersionInfo()
        {
            // Builds one backslash-separated string, backslash being the DICOM multi-value
            // delimiter. It holds each entry of SoftwareVersions in turn, then this assembly's
            // version, then fixed literal segments, and last the DICOM API version. For example,
            // SoftwareVersions {"", "A"} starts Unknown\A\ followed by the assembly version.
            StringBuilder lSoftwareVersionString = new StringBuilder();
            if (this.SoftwareVersions != null)
            {
                for (int i = 0; i < this.SoftwareVersions.Length; ++i)
                {
                    //ControlId0041
                    if (this.SoftwareVersions[i].Length < 1) //ControlId0011
                    {
                        // Empty entries only reach this branch when SoftwareVersions was assigned
                        // directly, since ConfigureModule never stores an empty one.
                        lSoftwareVersionString.Append(c_Unknown);
                    }
                    else
                    {
                        lSoftwareVersionString.Append(this.SoftwareVersions[i]);
                    }
                    // Every entry gets a trailing separator, so the assembly version appended next
                    // starts its own value.
                    lSoftwareVersionString.Append('\\');
                    //ControlId0041
                }
            }
            // Fetched here but appended last, after the fixed segments.
            string lDICOMAPISoftwareVersion = __WrapperFactory.Instance.GetDICOMAPISoftwareVersion(); //ControlId0156
            lSoftwareVersionString.Append(Assembly.GetExecutingAssembly().GetName().Version); //ControlId0156
            lSoftwareVersionString.Append('\\');
            lSoftwareVersionString.Append("RX"); //RX type
            lSoftwareVersionString.Append('\\');
            lSoftwareVersionString.Append("3"); //Major Version
            lSoftwareVersionString.Append('.');
            lSoftwareVersionString.Append("1"); //Minor Version
            lSoftwareVersionString.Append('.');
            lSoftwareVersionString.Append("0"); //Patch Version
            lSoftwareVersionString.Append('.');
            lSoftwareVersionString.Append("254167");
            lSoftwareVersionString.Append('\\');
            lSoftwareVersionString.Append(lDICOMAPISoftwareVersion);
            return lSoftwareVersionString.ToString();
        }


        /// <summary>
        /// Checks run in this order, so when several values are missing the exception reports the
        /// model name first.
        /// </summary>
        private void CheckParameters()
        {
            //ControlId0014
            if (string.IsNullOrEmpty(ManufacturerModelName))
            { throw new ArgumentNullException("Manufacturer's Model Name (0008,1090) cannot be empty"); }//BugID738

            if (string.IsNullOrEmpty(DeviceSerialNumber))
            { throw new ArgumentNullException("Device Serial Number (0018,1000) cannot be empty"); }//BugID738

            if (string.IsNullOrEmpty(Manufacturer))
            { throw new ArgumentNullException("Manufacturer (0008,0070) cannot be empty"); }//BugID738
        }
        #endregion IDicomModule interface

    }
}
