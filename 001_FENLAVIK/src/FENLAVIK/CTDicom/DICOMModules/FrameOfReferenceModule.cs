/*
 * Supplies the frame of reference UID and position reference indicator for a DICOM data set.
 * ConfigureModule may take the UID from the XML parameters. PrepareModule must run before
 * SetModule, because it generates a new DICOM UID when none was configured. Without it, a null or
 * empty UID is written.
 */
using System.Xml;
using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;

namespace _fenlaVik.CTDicom.DICOMModules
{
    public class FrameOfReferenceModule : IDicomModule
    {
        public const string c_FrameOfReferenceIndicator = ""; //patient placement unknown
        public string FrameOfReferenceUID { get; set; }
        public string PositionReferenceIndicator { get; set; }

        #region IDicomModule interface
        public FrameOfReferenceModule()
        {
            InitModule();
        }
        /// <summary>
        /// The indicator is only ever set from the constant here, and configuration does not change
        /// it.
        /// </summary>
        public void InitModule() //ControlId0013
        {
            PositionReferenceIndicator = c_FrameOfReferenceIndicator;
        }

        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "FrameOfReferenceUID"))
            {
                FrameOfReferenceUID = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "FrameOfReferenceUID");
            }
        }

        /// <summary>
        /// An existing UID is kept, so repeated calls leave one UID instead of generating a new one
        /// each time.
        /// </summary>
        public void PrepareModule() //ControlId0018
        {
            if (string.IsNullOrEmpty(FrameOfReferenceUID))
            {
                FrameOfReferenceUID = TypeHelper.GetNewDicomUID();
            }
        }

        public void SetModule(IDcmDataSet dicomItems)
        {
            // Set 0x0020,0x0052: Frame Of Reference UID
            dicomItems.Set<string>(Keyword.FrameOfReferenceUID, FrameOfReferenceUID, false);
            // Set 0x0020,0x1040: Position Reference Indicator
            dicomItems.Set<string>(Keyword.PositionReferenceIndicator, PositionReferenceIndicator, false);
        }
        #endregion IDicomModule interface
    }
}
