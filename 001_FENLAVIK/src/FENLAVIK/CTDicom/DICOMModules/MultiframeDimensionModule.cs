using System;
using System.Xml;
using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;

namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// An internal dicom module to add 'Multi-Frame Dimension Module' (PS3.3-A.17) into CT Read-Only Enhanced SOP Instances.
    /// </summary>
    public class MultiFrameDimensionModule : IDicomModule
    {
        /// <summary>
        /// Default Dimension Organization Type ("3D")
        /// </summary>
        public const string c_DefaultDimensionOrganizationType = "3D";

        /// <summary>
        /// uniquely identifies a Dimension Organization.
        /// </summary>
        public string DimensionOrganizationUID { get; set; }

        /// <summary>
        /// Identifies the type of dimension organization represented in the instance.
        /// </summary>
        public string DimensionOrganizationType { get; set; } = c_DefaultDimensionOrganizationType;

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiFrameDimensionModule()
        {
            InitModule();
        }

        /// <summary>
        /// Initiation of module
        /// </summary>
        public void InitModule() { }

        /// <summary>
        /// Configures the Module by reading values of the corresponding configuration keys gathered by a scan protocol
        /// </summary>
        /// <param name="CTParametersDocument">Configuration XML document with 'CTParameters' as parent xml-node</param>
        public void ConfigureModule(XmlDocument CTParametersDocument) { }

        /// <summary>
        /// Checks the completeness of Multi-frame Dimension info and generates a new DICOM UID as 
        /// Dimension Organization UID value  
        /// </summary>
        public void PrepareModule()
        {
            if (string.IsNullOrEmpty(DimensionOrganizationUID))
            {
                DimensionOrganizationUID = TypeHelper.GetNewDicomUID();                
            }
        }

        /// <summary>
        /// Add all atrributes of Multi-Frame Dimension Module (PS3.3-C.7.6.7) and macros (PS3.3-C.8.10.6.x) into a container of dicom attributes 
        /// </summary>
        /// <param name="dicomItems">Dicom attributes container</param>
        public void SetModule(IDcmDataSet dicomItems)
        {
            IDcmSequence Dimension_Organization_Sequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.DimensionOrganizationSequence);
            IDcmDataSet OrganizationItem = __WrapperFactory.Instance.NewDcmDataSet();
            OrganizationItem.Set(Keyword.DimensionOrganizationUID, DimensionOrganizationUID);
            Dimension_Organization_Sequence.Add(OrganizationItem);
            dicomItems.Set(Keyword.DimensionOrganizationSequence, Dimension_Organization_Sequence);

            IDcmSequence Dimension_Index_Sequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.DimensionIndexSequence);
            IDcmDataSet IndexItem = __WrapperFactory.Instance.NewDcmDataSet();
            IndexItem.Set(Keyword.DimensionOrganizationUID, DimensionOrganizationUID);
            IndexItem.Set(Keyword.DimensionIndexPointer, Keyword.StackID); // stackid
            IndexItem.Set(Keyword.FunctionalGroupPointer, Keyword.FrameContentSequence);
            Dimension_Index_Sequence.Add(IndexItem);
            IDcmDataSet IndexItem2 = __WrapperFactory.Instance.NewDcmDataSet();
            IndexItem2.Set(Keyword.DimensionOrganizationUID, DimensionOrganizationUID);
            IndexItem2.Set(Keyword.DimensionIndexPointer, Keyword.InStackPositionNumber); // instack
            IndexItem2.Set(Keyword.FunctionalGroupPointer, Keyword.FrameContentSequence);
            Dimension_Index_Sequence.Add(IndexItem2);
            dicomItems.Set(Keyword.DimensionIndexSequence, Dimension_Index_Sequence);

            dicomItems.Set(Keyword.DimensionOrganizationType, DimensionOrganizationType);
        }
    }
}
