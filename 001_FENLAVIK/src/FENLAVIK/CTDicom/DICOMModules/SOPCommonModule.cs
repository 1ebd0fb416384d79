using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;
using System.Linq;
using System.Xml;

namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// An internal dicom module to add 'SOP Common Module' (PS3.3-C.12.2.1.1) into CT Read-Only Enhanced SOP Instances.
    /// </summary>
    public class SOPCommonModule : IDicomModule
    {
        /// <summary>
        /// Enhanced CT image SOP Class UID 
        /// </summary>
        public const string c_EnhancedCTSOPClassUID = "1.2.840.10008.5.1.4.1.1.2.1";

        /// <summary>
        /// Default character set "ISO_IR 192"
        /// </summary>
        public const string c_DefaultCharacterSet = "ISO_IR 192";             // UTF-8

        /// <summary>
        /// The timezone offset from UTC in minutes
        /// </summary>
        public int TimezoneOffsetFromUTC { get; set; }

        /// <summary>
        /// Unique identifier for the type of SOP Class.
        /// </summary>
        public string SOPClassUID { get; set; }

        /// <summary>
        /// Unique identifier for the SOP Instance.
        /// </summary>
        public string SOPInstanceUID { get; set; }
        
        /// <summary>
        /// Encodes the order of instances in a single series.
        /// </summary>
        public string InstanceNumber { get; set; }

        /// <summary>
        /// Content of barcode is realized by a barcode reader
        /// </summary>
        public string BarcodeValue { get; set; }

        /// <summary>
        /// Code extension techniques to be used for character encoding
        /// </summary>
        public string SpecificCharacterSet { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SOPCommonModule()
        {
            InitModule();
        }

        /// <summary>
        /// Initiation of the Module
        /// </summary>
        public void InitModule()
        {
            SOPClassUID = c_EnhancedCTSOPClassUID;
            SpecificCharacterSet = c_DefaultCharacterSet;
            InstanceNumber = "1";
        }

        /// <summary>
        /// Configures the Module by reading values of the corresponding configuration keys gathered by a scan protocol
        /// </summary>
        /// <param name="CTParametersDocument">Configuration XML document</param>
        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "InstanceNumber"))
            {
                InstanceNumber = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "InstanceNumber");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "BarCode"))
            {
                BarcodeValue = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "BarCode");
            }
        }

        /// <summary>
        /// Checks the completeness of SOP Common Module info and generates a new DICOM UID as 
        /// SOP Instance UID value.
        /// </summary>
        public void PrepareModule()
        {
            if (string.IsNullOrEmpty(SOPInstanceUID))
            {
                SOPInstanceUID = TypeHelper.GetNewDicomUID();
            }

            if (DicomCTWriter.IsAnonymize)
            {
                BarcodeValue = "";
            }
        }

        /// <summary>
        /// Add all atrributes of SOP Common Module (PS3.3-C.12.1.1) into a container of dicom attributes
        /// </summary>
        /// <param name="dicomItems">Dicom attributes container</param>
        public void SetModule(IDcmDataSet dicomItems)
        {
            if (TimezoneOffsetFromUTC < - 840 || TimezoneOffsetFromUTC > 840)
            {
                throw new CTXmlContentException(
                    $"The Timezone Offset from UTC has to fall between {-840} and {840} minutes!");
            }
            if (TimezoneOffsetFromUTC >= 0)
                dicomItems.Set(Keyword.TimezoneOffsetFromUTC, "+" + (TimezoneOffsetFromUTC / 60).ToString("D2") + ((TimezoneOffsetFromUTC % 60)).ToString("D2"));
            else
                dicomItems.Set(Keyword.TimezoneOffsetFromUTC, "-" + (-TimezoneOffsetFromUTC / 60).ToString("D2") + ((-TimezoneOffsetFromUTC % 60)).ToString("D2"));

            if (!string.IsNullOrEmpty(BarcodeValue)) { dicomItems.Set(Keyword.BarcodeValue, BarcodeValue); }

            if(!string.IsNullOrEmpty(InstanceNumber)) { dicomItems.Set(Keyword.InstanceNumber, InstanceNumber); }

            dicomItems.Set(Keyword.SOPClassUID, SOPClassUID);
            dicomItems.Set(Keyword.SOPInstanceUID, SOPInstanceUID);
            dicomItems.Set(Keyword.SpecificCharacterSet, SpecificCharacterSet);
        }
    }
}
