using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;
using System.Xml;

namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// An internal dicom module to add 'General Series Module'(PS3.3-C.7.3.1) into CT Read-Only Enhanced SOP Instances.
    /// </summary>
    public class SeriesModule : IDicomModule
    {
        /// <summary>
        /// Default modality 'CT'
        /// </summary>
        public const string c_DefaultModality = "CT";

        /// <summary>
        /// Modality of the series.
        /// </summary>
        public string Modality { get; set; }

        /// <summary>
        /// A number that identifies this series, which is usually corresponding to the series order number.
        /// </summary>
        public string SeriesNumber { get; set; }

        /// <summary>
        /// Unique identifier of the Series.
        /// </summary>
        public string SeriesInstanceUID { get; set; }

        /// <summary>
        /// Date the Series started.
        /// </summary>
        public string SeriesDate { get; set; }

        /// <summary>
        /// Time the Series started.
        /// </summary>
        public string SeriesTime { get; set; }

        /// <summary>
        /// Description of the Series.
        /// </summary>
        public string SeriesDescription { get; set; }


        /// <summary>
        /// Constructor
        /// </summary>
        public SeriesModule()        
        {
            InitModule();
        }

        /// <summary>
        /// Initiation of module
        /// </summary>
        public void InitModule()
        {
            Modality = c_DefaultModality;
            SeriesNumber = "";
        }

        /// <summary>
        /// Configures the Module by reading values of the corresponding configuration keys gathered by a scan protocol
        /// </summary>
        /// <param name="CTParametersDocument">Configuration XML document</param>
        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "Modality"))
            {
                Modality = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "Modality");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "SeriesNumber"))
            {
                SeriesNumber = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SeriesNumber");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "SeriesInstanceUID"))
            {
                SeriesInstanceUID = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SeriesInstanceUID");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "SeriesDate"))
            {
                SeriesDate = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SeriesDate");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "SeriesTime"))
            {
                SeriesTime = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SeriesTime");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "SeriesDescription"))
            {
                SeriesDescription = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "SeriesDescription");
            }
        }

        /// <summary>
        /// Checks the completeness of series infomation
        /// </summary>
        public void PrepareModule()
        {
            if (string.IsNullOrEmpty(SeriesInstanceUID))
            {
                SeriesInstanceUID = TypeHelper.GetNewDicomUID();
            }
        }

        /// <summary>
        /// Add all atrributes of General Series Module (PS3.3-C.7.3.1) into a container of dicom attributes
        /// </summary>
        /// <param name="dicomItems">Dicom attributes container</param>
        public void SetModule(IDcmDataSet dicomItems)
        {
            dicomItems.Set(Keyword.SeriesInstanceUID, SeriesInstanceUID);
            dicomItems.Set(Keyword.Modality, Modality);
            dicomItems.Set(Keyword.SeriesNumber, SeriesNumber);
            dicomItems.Set(Keyword.PatientPosition, ""); // is type 2 and thus it gets an empty string if no value is defined
            if (!string.IsNullOrEmpty(SeriesDate)) { dicomItems.Set(Keyword.SeriesDate, SeriesDate); } 
            if (!string.IsNullOrEmpty(SeriesTime)) { dicomItems.Set(Keyword.SeriesTime, SeriesTime); } 
            if (!string.IsNullOrEmpty(SeriesDescription)) { dicomItems.Set(Keyword.SeriesDescription, SeriesDescription); } 
        }
    }
}
