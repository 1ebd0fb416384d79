using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// An internal dicom module to add 'Multi-Frame Functional Groups Module' (PS3.3-A.17) into CT Read-Only Enhanced SOP Instances.
    /// </summary>
    public class MultiFrameFunctionalGroupsModule : IDicomModule
    {
        /// <summary>
        /// Date the Content Creation Date (not the Slices Creation Date).
        /// </summary>
        public string ContentDate { get; set; }

        /// <summary>
        /// Time the Content Creation Date.
        /// </summary>
        public string ContentTime { get; set; }

        /// <summary>
        /// Configured number of frames.
        /// </summary>
        public int NumberOfFrames { get; set; }

        /// <summary>
        /// The running instance number of the SOP instance in a concatenation; 1..<see cref="concatenationInstancesNumber"/>
        /// </summary>
        public ushort InConcatenationNumber { get; set; } = 1;

        /// <summary>
        /// The total number of SOP Instances in the Concatenation (In-concatenation Total Number).
        /// </summary>
        public ushort concatenationInstancesNumber;

        /// <summary>
        /// Offset of the first frame of this SOP Instance relative to the first frame of the Concatenation.
        /// </summary>
        public uint ConcatenationFrameOffsetNumber { get; set; } = 0;

        /// <summary>
        /// Identifier shared by all Image Instances in a Concatenation
        /// </summary>
        public string ConcatenationUID { get; private set; }

        /// <summary>
        /// Identifies the Source Image from which a Concatenation was created by transfer syntax conversion 
        /// </summary>
        public string SOPInstanceUIDOfConcatenationSource { get; set; }

        /// <summary>
        /// Boolean for concatenation/multiframe
        /// </summary>
        private bool isConcatenation;

        /// <summary>
        /// Code Meaning of a configured anatomic region code
        /// </summary>
        private string CodeMeaning;

        /// <summary>
        /// Coding Scheme Designator of a configured anatomic region code
        /// </summary>
        private string CodingSchemeDesignator;

        /// <summary>
        /// Code Value of a configured anatomic region code
        /// </summary>
        private string CodeValue;

        /// <summary>
        /// Dicom Module to add Pixel Measures macro
        /// </summary>
        public Macros.PixelMeasuresSequence PixelMeasuresSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add Plane Orientation macro
        /// </summary>
        public Macros.PlaneOrientationSequence PlaneOrientationSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add Frame Anatomy macro
        /// </summary>
        public Macros.FrameAnatomySequence FrameAnatomySequence { get; private set; }

        /// <summary>
        /// Defined Terms for Common Anatomic Region.
        /// </summary>
        public CommonAnatomicRegion commonAnatomicRegion { get; set; }

        /// <summary>
        /// CID 4021 CT and MR and PET Anatomy Imaged
        /// </summary>
        public CTMRandPETAnatomyImaged CTMRandPETAnatomyImaged { get; set; }

        /// <summary>
        /// Dicom Module to add Irradiation Event Information Sequence macro
        /// </summary>
        public Macros.IrradiationEventIdentificationSequence IrradiationEventIdentificationSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add CT Image Frame Type Sequence macro
        /// </summary>
        public Macros.CTImageFrameTypeSequence CTImageFrameTypeSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add Pixel Value Transformation macro
        /// </summary>
        public Macros.PixelValueTransformationSequence PixelValueTransformationSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add CT Acquisition Type macro
        /// </summary>
        public Macros.CTAcquisitionTypeSequence CTAcquisitionTypeSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add CT Acquisition Details Sequence macro
        /// </summary>
        public Macros.CTAcquisitionDetailsSequence CTAcquisitionDetailsSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add CT Table Dynamics macro
        /// </summary>
        public Macros.CTTableDynamicsSequence CTTableDynamicsSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add CT Geometry macro
        /// </summary>
        public Macros.CTGeometrySequence CTGeometrySequence { get; private set; }

        /// <summary>
        /// Dicom Module to add CT Reconstruction macro
        /// </summary>
        public Macros.CTReconstructionSequence CTReconstructionSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add CT Exposure macro
        /// </summary>
        public Macros.CTExposureSequence CTExposureSequence { get; private set; }

        /// <summary>
        /// Dicom Module to add CTX-Ray Details macro
        /// </summary>
        public Macros.CTXRayDetailsSequence CTXRayDetailsSequence { get; private set; }


        /// <summary>
        /// Sequence containing all the above seperate macros  
        /// </summary>
        private IDcmSequence SharedFunctionalGroupSequence{ get; set; }

        /// <summary>
        /// A container of different SharedFunctionalGroup items from distinct DICOM Modules
        /// </summary>
        private List<IDcmDataSet> SharedFunctionalGroupSequenceList { get; set; } = new List<IDcmDataSet>();


        /// <summary>
        /// A container for references to all the Dicom modules which will be used to create an instance
        /// </summary>
        private List<IDicomModule> dicomModules { get; set; } = new List<IDicomModule>();

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiFrameFunctionalGroupsModule()
        {
            // The macro objects are created here so that ConfigureModule, which may be called
            // right after construction, has macros to pass the configuration on to.
            InitModule();
        }

        /// <summary>
        /// Initiation of module with all macros accounting only Mandatory attributes(Type-1) and some Conditional Macros which will be used most of the time
        /// </summary>
        public void InitModule()
        {
            // Each call adds another full set of macros to dicomModules, because the list is never
            // cleared. The order of adding is the order in which the macros are configured,
            // prepared and written.
            PixelMeasuresSequence = new Macros.PixelMeasuresSequence();
            dicomModules.Add(PixelMeasuresSequence);

            PlaneOrientationSequence = new Macros.PlaneOrientationSequence();
            dicomModules.Add(PlaneOrientationSequence);

            IrradiationEventIdentificationSequence = new Macros.IrradiationEventIdentificationSequence();
            dicomModules.Add(IrradiationEventIdentificationSequence);

            CTImageFrameTypeSequence = new Macros.CTImageFrameTypeSequence();
            dicomModules.Add(CTImageFrameTypeSequence);

            PixelValueTransformationSequence = new Macros.PixelValueTransformationSequence();
            dicomModules.Add(PixelValueTransformationSequence);

            CTAcquisitionTypeSequence = new Macros.CTAcquisitionTypeSequence();
            dicomModules.Add(CTAcquisitionTypeSequence);

            CTAcquisitionDetailsSequence = new Macros.CTAcquisitionDetailsSequence();
            dicomModules.Add(CTAcquisitionDetailsSequence);

            CTTableDynamicsSequence = new Macros.CTTableDynamicsSequence();
            dicomModules.Add(CTTableDynamicsSequence);

            CTGeometrySequence = new Macros.CTGeometrySequence();
            dicomModules.Add(CTGeometrySequence);

            CTReconstructionSequence = new Macros.CTReconstructionSequence();
            dicomModules.Add(CTReconstructionSequence);

            CTExposureSequence = new Macros.CTExposureSequence();
            dicomModules.Add(CTExposureSequence);

            CTXRayDetailsSequence = new Macros.CTXRayDetailsSequence();
            dicomModules.Add(CTXRayDetailsSequence);
        }

        /// <summary>
        /// Configures the Module by reading values of the corresponding configuration keys gathered by a scan protocol
        /// </summary>
        /// <param name="CTParametersDocument">Configuration XML document with 'CTParameters' as parent xml-node</param>
        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
            // The round trip through ParseExact checks that the value matches yyyyMMdd exactly and
            // writes it back in the same form. A value with any other layout throws a
            // FormatException.
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ContentDate"))
            {
                ContentDate = DateTime.ParseExact(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ContentDate"), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyyMMdd");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "ContentTime"))
            {
                ContentTime = DateTime.ParseExact(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "ContentTime"), "HHmmss", System.Globalization.CultureInfo.InvariantCulture).ToString("HHmmss");
            }

            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "NumberOfFrames"))
            {
                // A value that is not a number throws here. Zero or a negative count passes this
                // point and is only rejected by CheckParameters when SetModule runs.
                NumberOfFrames = Convert.ToInt32(Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "NumberOfFrames"));
            }

            // Only one anatomy source is read, in this order of precedence: CommonAnatomicRegion,
            // then CTMRandPETAnatomyImaged, then the code triple. The triple is used only when all
            // three of its tags are present. Enum.TryParse is case-sensitive and also accepts
            // numeric strings.
            if (Configuration.IsConfigItemByTagName(CTParametersDocument, "CommonAnatomicRegion"))
            {
                string CommonAnatomicRegionStr = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "CommonAnatomicRegion");
                if (Enum.TryParse(CommonAnatomicRegionStr, out CommonAnatomicRegion anatomicRegion))
                {
                    commonAnatomicRegion = anatomicRegion;
                }
                else
                {
                    throw new CTXmlContentException($"Invalid value for CommonAnatomicRegion '{CommonAnatomicRegionStr}' ");
                }
            }
            else if (Configuration.IsConfigItemByTagName(CTParametersDocument, "CTMRandPETAnatomyImaged"))
            {
                string CTMRandPETAnatomyImagedStr = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "CTMRandPETAnatomyImaged");
                if (Enum.TryParse(CTMRandPETAnatomyImagedStr, out CTMRandPETAnatomyImaged codeValue))
                {
                    CTMRandPETAnatomyImaged = codeValue;
                }
                else
                {
                    throw new CTXmlContentException($"Invalid value for CTMRandPETAnatomyImaged '{CTMRandPETAnatomyImagedStr}' ");
                }
            }
            else if (Configuration.IsConfigItemByTagName(CTParametersDocument, "CodingSchemeDesignator") &&
                Configuration.IsConfigItemByTagName(CTParametersDocument, "CodeMeaning") &&
                Configuration.IsConfigItemByTagName(CTParametersDocument, "CodeValue"))
            {
                CodeMeaning = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "CodeMeaning");
                CodingSchemeDesignator = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "CodingSchemeDesignator");
                CodeValue = Configuration.GetSingleConfigItemByTagName(CTParametersDocument, "CodeValue");
            }
            // The macros are configured after this module's own fields. Null entries are skipped.
            foreach (var dicomModule in dicomModules) { dicomModule?.ConfigureModule(CTParametersDocument); }
        }

        /// <summary>
        /// checks the basic parameters like the number of frames.
        /// </summary>
        void CheckParameters()
        {
            // This check runs only from SetModule, so no attribute is written when the frame count
            // is invalid.
            if (NumberOfFrames <= 0) { throw new CTXmlContentException("NumberOfFrames (0028,0008) cannot less than 1"); }
        }

        /// <summary>
        /// This method calls the PrepareModule() of the submodules and macros to get all prepared
        /// </summary>
        public void PrepareModule()
        {
            // The content date and time are taken from the static timestamp of the PatientModule
            // that was constructed last. This replaces any value read in ConfigureModule. If no
            // PatientModule has been constructed, both are empty strings.
            ContentDate = PatientModule.dateString;
            ContentTime = PatientModule.timeString;
            // A total of 0 or 1 means a single multi-frame instance, and no concatenation
            // attributes are written.
            isConcatenation = concatenationInstancesNumber>1;
            // The UIDs are generated only when they are still empty. Repeated PrepareModule calls
            // on the same object therefore keep the same values.
            if (isConcatenation && string.IsNullOrEmpty(ConcatenationUID)) { ConcatenationUID = TypeHelper.GetNewDicomUID(); }
            if (isConcatenation && string.IsNullOrEmpty(SOPInstanceUIDOfConcatenationSource)) { SOPInstanceUIDOfConcatenationSource = TypeHelper.GetNewDicomUID();}

            // This uses the same precedence as ConfigureModule. Enumeration values of None count
            // as unset. Without any anatomy source the instance cannot be built, so an exception
            // is thrown.
            if(commonAnatomicRegion!=CommonAnatomicRegion.None) { FrameAnatomySequence = new Macros.FrameAnatomySequence(commonAnatomicRegion); }
            else if (CTMRandPETAnatomyImaged != CTMRandPETAnatomyImaged.None) { FrameAnatomySequence = new Macros.FrameAnatomySequence(CTMRandPETAnatomyImaged); }
            else if (!string.IsNullOrEmpty(CodeValue)) { FrameAnatomySequence = new Macros.FrameAnatomySequence(CodingSchemeDesignator, CodeValue,CodeMeaning); }
            else { throw new CTXmlContentException("Enhanced CT images must have Frame Anatomy Sequence!"); }
            // FrameAnatomySequence is added after the InitModule macros, so it is prepared and
            // written last. Each PrepareModule call adds it again.
            dicomModules.Add(FrameAnatomySequence);

            // The loop runs after FrameAnatomySequence has been added, so that macro is prepared
            // as well.
            foreach (var dicomModule in dicomModules) { dicomModule?.PrepareModule(); }
        }

        /// <summary>
        /// Add all atrributes of Multi-Frame Functional Groups Module (PS3.3-C.7.6.16) and macros (PS3.3-C.8.6.21.x) into a container of dicom attributes 
        /// </summary>
        /// <param name="dicomItems">Dicom attributes container</param>
        public void SetModule(IDcmDataSet dicomItems)
        {
            // The check runs before any Set call, so an invalid frame count leaves dicomItems
            // untouched.
            CheckParameters();
            dicomItems.Set(Keyword.ContentDate, ContentDate);
            dicomItems.Set(Keyword.ContentTime, ContentTime);
            dicomItems.Set(Keyword.NumberOfFrames, NumberOfFrames);

            // isConcatenation is set only by PrepareModule. If SetModule is called before
            // PrepareModule, no concatenation attributes are written.
            if (isConcatenation)
            {
                dicomItems.Set(Keyword.ConcatenationFrameOffsetNumber, ConcatenationFrameOffsetNumber);
                dicomItems.Set(Keyword.ConcatenationUID, ConcatenationUID);
                dicomItems.Set(Keyword.SOPInstanceUIDOfConcatenationSource, SOPInstanceUIDOfConcatenationSource);
                dicomItems.Set(Keyword.InConcatenationNumber, InConcatenationNumber);
                if (concatenationInstancesNumber > 1) { dicomItems.Set(Keyword.InConcatenationTotalNumber, concatenationInstancesNumber); }
            }

            SetSharedFunctionalGroupMacros(dicomItems);
        }

        /// <summary>
        /// In the Functional Group Sequence Module, prepares all base macros and sets them into 'Shared Functional Group Sequence'.
        /// </summary>
        /// <param name="dicomItems">Dicom attributes container</param>
        public void SetSharedFunctionalGroupMacros(IDcmDataSet dicomItems)
        {            
            // A new sequence with a single item is built on every call, so earlier results are not
            // carried over.
            SharedFunctionalGroupSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.SharedFunctionalGroupsSequence);
            IDcmDataSet SharedFunctionalGroupItem = __WrapperFactory.Instance.NewDcmDataSet();

            // Both macros read the acquisition type while they are being written. These links must
            // therefore be set before the SetModule loop below.
            CTAcquisitionDetailsSequence.cTAcquisitionTypeSequence = CTAcquisitionTypeSequence;
            CTTableDynamicsSequence.cTAcquisitionTypeSequence = CTAcquisitionTypeSequence;

            foreach (var dicomModule in dicomModules) { dicomModule?.SetModule(SharedFunctionalGroupItem); }
            // Datasets added through AddToSharedFunctionalGroup are placed into the same single
            // item after the macros.
            foreach (var triggerTime in SharedFunctionalGroupSequenceList) { SharedFunctionalGroupItem.Set(Keyword.SharedFunctionalGroupsSequence, triggerTime); }

            SharedFunctionalGroupSequence.Add(SharedFunctionalGroupItem);
            dicomItems.Set(Keyword.SharedFunctionalGroupsSequence, SharedFunctionalGroupSequence);
        }

        /// <summary>
        /// Public method to add items to the Shared Functional Group Sequence by types, which have OB or OW types
        /// </summary>
        /// <param name="dicomDataset">The dataset consists of dicom elements</param>
        public void AddToSharedFunctionalGroup(IDcmDataSet dicomDataset)
        {
            // The datasets are only stored here. They reach the output only if this method is
            // called before SetModule.
            SharedFunctionalGroupSequenceList.Add(dicomDataset);
        }

    }
}
