using System;
using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;
using System.Xml;


namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// An internal dicom module to add 'General Study Module'(PS3.3-A.17) into CT Read-Only Enhanced SOP Instances.
    /// </summary>
    public class StudyModule : IDicomModule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StudyModule()
        {
            // InitModule reads PatientModule.dateString. StudyDate is therefore empty unless a
            // PatientModule was constructed first.
            InitModule();
        }

        /// <summary>
        /// A RIS generated number that identifies the order for the Imaging Service Request.
        /// </summary>
        public string AccessionNumber { get; set; }


        /// <summary>
        /// Unique identifier for the Study.
        /// </summary>
        public string StudyInstanceUID { get; set; }

        /// <summary>
        /// User or equipment generated Study identifier.
        /// </summary>
        public string StudyID { get; set; }

        /// <summary>
        /// Institution-generated description or classification of the Study (component) performed.
        /// </summary>
        public string StudyDescription { get; set; }

        /// <summary>
        /// Date the Study started (=Acquisitution Date).
        /// </summary>
        public string StudyDate { get; set; }

        /// <summary>
        /// Time the Study started (=Acquisitution Time). 
        /// </summary>
        public string StudyTime { get; set; }

        /// <summary>
        /// Referring physician's name.
        /// </summary>
        public string ReferringPhysicianName { get; set; }


        /// <summary>
        /// Configures the Module by reading values of the corresponding configuration keys gathered by a scan protocol
        /// </summary>
        /// <param name="CTParametersDocument">Configuration XML document</param>
        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "AccessionNumber"))
            {
                AccessionNumber = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "AccessionNumber");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "StudyInstanceUID"))
            {
                StudyInstanceUID = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "StudyInstanceUID");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "StudyID"))
            {
                StudyID = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "StudyID");
            }


            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "StudyDescription"))
            {
                StudyDescription = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "StudyDescription");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "StudyDate"))
            {
                // ParseExact rejects any layout other than yyyyMMdd with a FormatException. The
                // value is then written back in the same form.
                StudyDate = DateTime.ParseExact(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "StudyDate"), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyyMMdd");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "StudyTime"))
            {
                // Only exact HHmmss is accepted. Fractional seconds or separators throw.
                StudyTime = DateTime.ParseExact(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "StudyTime"), "HHmmss", System.Globalization.CultureInfo.InvariantCulture).ToString("HHmmss");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ReferringPhysicianName"))
            {
                ReferringPhysicianName = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ReferringPhysicianName");
            }

        }

        /// <summary>
        /// Initiation of module with some other default values
        /// </summary>
        public void InitModule()
        {
            // StudyDate defaults to the shared timestamp date, while StudyTime defaults to empty.
            // StudyInstanceUID stays unset until PrepareModule.
            StudyDate = PatientModule.dateString;
            AccessionNumber = "";
            StudyDescription = "";
            StudyTime = "";
            ReferringPhysicianName = "";
            StudyID = "";
        }

        /// <summary>
        /// Checks the completeness of Study info 
        /// </summary>
        public void PrepareModule()
        {
            // A UID is generated only when none was configured. Later calls keep the same value.
            if(string.IsNullOrEmpty(StudyInstanceUID))
            {
                StudyInstanceUID = TypeHelper.GetNewDicomUID();
            }
            // Anonymizing clears only the accession number here. StudyDescription,
            // ReferringPhysicianName and StudyID are written unchanged.
            if (DicomCTWriter.IsAnonymize)
            {
                AccessionNumber = "";
            }
        }

        /// <summary>
        /// Add all atrributes of General Study Module (PS3.3-C.7.2.1) into a container of dicom attributes
        /// </summary>
        /// <param name="dicomItems">Dicom attributes container</param>
        public void SetModule(IDcmDataSet dicomItems)
        {
            // StudyInstanceUID is set only by configuration or PrepareModule. Calling SetModule
            // before either writes a null value.
            dicomItems.Set(Keyword.StudyInstanceUID, StudyInstanceUID);
            dicomItems.Set(Keyword.StudyDate, StudyDate);
            dicomItems.Set(Keyword.StudyTime, StudyTime);
            dicomItems.Set(Keyword.ReferringPhysicianName, ReferringPhysicianName);
            dicomItems.Set(Keyword.StudyID, StudyID);
            dicomItems.Set(Keyword.AccessionNumber, AccessionNumber);
            dicomItems.Set(Keyword.StudyDescription, StudyDescription);
        }
    }
}
