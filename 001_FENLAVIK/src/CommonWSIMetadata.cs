/*
 * Builds and holds the shared DICOM data set for a whole slide microscopy image: patient, study,
 * series, frame of reference, SOP common and dimension organization attributes, plus a set of
 * proprietary scanner settings that each carry a "was set" flag. The constructor creates the data
 * set for a chosen transfer syntax, merges in the caller's module data, fills defaults, overwrites
 * them from optional XML, and builds the dimension organization sequences. Most public properties
 * read and write the data set directly. A few values (birth date, sex, study date and time as
 * ticks, species) live in plain properties and reach the data set only when CompleteDataSet runs.
 * CompleteDataSet runs under a lock each time CloneDataset is called, so a clone always carries
 * the finished module attributes.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using System.Buffers;
using System.Runtime.InteropServices;
namespace _fenlaVik
{
    /// <summary>
    /// Most attribute values live only in DataSet; the property accessors below are thin views over
    /// it, so setting a property and reading the data set give the same value immediately.
    /// </summary>
    public class CommonWSIMetadata
    {
        #region Constants
        /// <summary>
        /// Frame of Reference module attribute value: SLIDE_CORNER
        /// Note: this constant is defined in the DICOM standard
        /// </summary>
        public const string c_FrameOfReferenceIndicator = "SLIDE_CORNER";
        /// <summary>
        /// SOP Class UID: Whole slide microscopy image storage
        /// Note: this constant is defined in the DICOM standard
        /// </summary>
        public const string c_WSISOPClassUID = "1.2.840.10008.5.1.4.1.1.77.1.6";
        /// <summary>
        /// General Series module attribute value: SM
        /// Note: this constant is defined in the DICOM standard
        /// </summary> 
        public const string c_DefaultModality = "SM";
        /// <summary>
        /// ISO_IR 192 value for the Specific Character Set attribute:
        /// UTF-8 with no SpecificCharSet defined in the standard explicitly
        /// </summary>
        public const string c_DefaultCharacterSet = "ISO_IR 192";
        //one optical path can only reference 1 to 3 optical pathes
        public const int c_MaxValueForMaxAllowedOpticalPathReferencesNumber = 1;

        /// <summary>
        /// Defines the max number of the optical paths referenced by one frame.
        /// Note: DICOM doesn't define explicit maximum value so frames can reference all channels
        /// of all optical paths, but in Mirax there is only one physical camera device and there
        /// won't be more than 3 dye channels, therefore the expected value is 3.
        /// This value is a maximum limit, and a frame can reference up to this number of optical paths.
        /// </summary>
        private int m_MaxAllowedOpticalPathReferencesNumber = c_MaxValueForMaxAllowedOpticalPathReferencesNumber;
        /// <summary>
        /// Starts true together with the limit of 1; only
        /// SetMaxAllowedOpticalPathReferencesPerFrameNumber changes both, and it keeps them
        /// consistent (true only with a limit of 1).
        /// </summary>
        private bool m_IsStandardConformant = true;


        #endregion

        #region Public Properties
        /// <summary>
        /// This property is initialized to false.
        /// True value means that frames can miss from PerFrameFunctionalGroupsSequence any container if it has
        /// only one element and it's shared by all frames
        /// </summary>
        public bool OneValuedDimsCanMissFromPerFrame { get; set; } = false;

        /// <summary>
        /// This property is initialized to false.
        /// True value means that a sequence has to be created for the one valued dimensions shared
        /// by all frames, even if their length is one.
        /// If it's false then this property has an effect only if OneValuedDimsCanMissFromPerFrame is true,
        /// otherwise no sequences are created for these dimensions and their elements are included in all
        /// frames PerFrameFunctionalDataSequence.
        /// </summary>
        public bool OneValuedDimsNeedsSharing { get; set; } = false;

        /// <summary>
        /// Gets the configured max number of optical paths referenced by one frame.
        /// Note: DICOM doesn't define explicit maximum value so frames can reference all channels
        /// of all optical paths, but in Mirax there is only one physical camera device and there
        /// won't be more than 3 dye channels.
        /// </summary>
        /// <param name="IsStandardConformant">If the configured max value is greater then 1 (standard prescribed value)
        /// then IsStandardConformant return value is set to false.</param> 
        public int GetMaxAllowedOpticalPathReferencesPerFrameNumber(out bool IsStandardConformant)
        {
            // Reports the conformance flag stored by the setter, so a caller that raised the limit
            // above 1 learns that frames may break the one-reference rule.
            IsStandardConformant = m_IsStandardConformant;
            return m_MaxAllowedOpticalPathReferencesNumber; 
        }

        /// <summary>
        /// Sets the intended max number of optical paths referenced by one frame.
        /// Note: DICOM doesn't define explicit maximum value so frames can reference all channels
        /// of all optical paths, but in Mirax there is only one physical camera device and there
        /// won't be more than 3 dye channels.
        /// </summary>
        /// <param name="MaxAllowedOpticalPathReferencesNumber">The max number of optical paths referenced by one frame. </param>
        /// <param name="IsStandardConformant">If the sharing criterion by the other dimensions would be fulfilled
        /// then there could be coincidentally more than one optical path per frame.
        /// Sharing these dimensions can only be decided at the level of the ImageFramesList in the case of multi-dye acquisition.</param>
        /// <exception cref="ArgumentException"></exception>
        public void SetMaxAllowedOpticalPathReferencesPerFrameNumber(int MaxAllowedOpticalPathReferencesNumber, bool IsStandardConformant)
        {
            // Checked first, so (2, true) fails with the conformance message even though 2 is
            // inside the 1 to 3 range.
            if ((IsStandardConformant && (MaxAllowedOpticalPathReferencesNumber > 1)))
            {
                throw new System.ArgumentException(string.Format("The DICOM standard only allows one optical path reference per frame!"));
            }
            // Range check for the non-conformant case: (4, false) and (0, false) throw here, while
            // (2, false) passes and is stored.
            if (MaxAllowedOpticalPathReferencesNumber > 3 || MaxAllowedOpticalPathReferencesNumber < 1)
            {
                throw new System.ArgumentException(string.Format("One frame can only reference from 1 to 3 optical paths!"));
            }
            // Both fields are written only after both checks pass, so a rejected call leaves the
            // previous limit and flag unchanged.
            m_MaxAllowedOpticalPathReferencesNumber = MaxAllowedOpticalPathReferencesNumber;
            m_IsStandardConformant = IsStandardConformant;
        }
        #endregion

        /// <summary>
        /// Starts as an empty list, so callers can add channel entries without a null check;
        /// nothing in this class reads it.
        /// </summary>
        public List<MRXSProprietaryChannelData> ChannelProperties { get; set; } = new List<MRXSProprietaryChannelData>();

        /// <summary>
        /// Leaves DataSet, OpticalData and the date strings unset; members that touch DataSet need
        /// the full constructor to have run.
        /// </summary>
        public CommonWSIMetadata()
        { }

        /// <summary>
        /// SpecificCharSet defaults to UTF-8 (ISO_IR 192); TimeOffsetFromUTCInMinutes is only
        /// checked later, when CompleteDataSet runs, where it must lie within ±840.
        /// </summary>
        public CommonWSIMetadata(ExplicitDimensions[] DimensionOrg, WholeSlideMicroscopyImageCommonData WholeSlideMicroscopyImageCommonData,
                                 EnhancedGeneralEquipmentData EnhancedGeneralEquipmentData, OpticalPathsCommonData OpticalData,
                                 SpecimenCommonData Specimens, int TimeOffsetFromUTCInMinutes,
                                 _fenlaVik.VRs.WSITransferSyntaxes TransferSyntax, string XmlData, string SpecificCharSet = c_DefaultCharacterSet)
        {
            // One timestamp of 14 characters is captured here and reused for the study date,
            // accession number and generated patient name and ID, so all of them agree for this
            // instance.
            dateTimeString = (DateTime.Now.ToString("yyyyMMddHHmmss"));
            // The first 8 characters are the date part (yyyyMMdd) and the last 6 the time part
            // (HHmmss).
            dateString = dateTimeString.Substring(0, 8);
            timeString = dateTimeString.Substring(8);
            // Checked before any data set work, so an instance with no optical path is never
            // built.
            if (OpticalData.Count < 1)
            {
                throw new ArgumentException("At least one optical path is mandatory!");
            }
            this.OpticalData = OpticalData;

            // The data set must exist before any property setter below, since those setters write
            // straight into it.
            DataSet = __WrapperFactory.Instance.NewDcmDataSet(TransferSyntax);
            DataSet.Set(Keyword.SpecificCharacterSet, SpecificCharSet);
            this.TimezoneOffsetFromUTC = TimeOffsetFromUTCInMinutes;
            // Caller module data is merged before the Init calls, so the defaults set by the Init
            // calls overwrite any of the same attributes supplied here.
            WholeSlideMicroscopyImageCommonData.MergeAttrsTo(this.DataSet);
            EnhancedGeneralEquipmentData.MergeAttrsTo(this.DataSet);
            // The Init calls need dateString and dateTimeString from above;
            // InitGeneralStudyModuleAttrs uses them for the study date and accession number.
            InitSOPCommonModuleAttrs();
            InitFrameOfReferenceModuleAttrs();
            InitPatientModuleAttrs();
            InitGeneralStudyModuleAttrs();
            InitGeneralSeriesModuleAttrs();

            object WSIImageType;
            // Attributes is searched directly, so a missing DimensionOrganizationType leaves
            // tryGetResult false.
            var tryGetResult = WholeSlideMicroscopyImageCommonData.Attributes.TryGetValue(_fenlaVik.Keyword.DimensionOrganizationType, out WSIImageType);
            if (tryGetResult == true)
            {
                if (((string)WSIImageType) != "TILED_FULL") // if in any other format BUT TILED_FULL, it can contain one or multiple channels or depths in a frame thus the sharing criteria
                {
                    tryGetResult = false; // set tryGetResult to false and thus is IsTiledFull false too
                }
            }
            // IsTiledFull ends up true only when the attribute exists and equals exactly
            // "TILED_FULL"; a missing attribute or any other value gives false.
            IsTiledFull = tryGetResult; // set the field and property to that boolean
            // XML runs after the defaults so that each element it finds replaces the default; with
            // no XML a fresh study UID is the only study identifier created.
            if (XmlData.Length > 0)
            {
                ParseXml(XmlData);
            }
            else
            {
                // ParseXml sets StudyInstanceUID itself in every path that does not throw, so only
                // one of these two branches assigns it.
                StudyInstanceUID = _fenlaVik.VRs.TypeHelper.GetNewDicomUID();
            }
            // Initialize UIDs for each imaging operation
            this.SeriesUID = _fenlaVik.VRs.TypeHelper.GetNewDicomUID();
            // Specimen data is merged after the patient and study defaults, so specimen attributes
            // can replace them where keywords overlap.
            Specimens.MergeAttrsTo(this.DataSet);

            //create Sequence and DataSet containers for the dimension organization
            SetupDimensionOrganization(tryGetResult, DimensionOrg, true, false);
        }

        #region IWSIMetadata members

        /// <summary>
        /// Private setter: only the constructor assigns the data set, and every property view and
        /// clone works on this one instance.
        /// </summary>
        public IDcmDataSet DataSet { get; private set; }
        public string SOPClassUID
        {
            get
            {
                return DataSet.Get<string>(Keyword.SOPClassUID);
            }
            set
            {
                DataSet.Set(Keyword.SOPClassUID, value);
            }
        }
        //DICOM string PN
        public PN PatientName
        {
            get
            {
                // Wraps whatever string the data set holds; after the default constructor call in
                // InitPatientModuleAttrs this is a name built from a null string.
                return new PN(DataSet.Get<string>(Keyword.PatientName));
            }
            set
            {
                // Stored in its DICOM text form, so reading the property back builds a new PN from
                // that text rather than returning the same object.
                DataSet.Set(Keyword.PatientName, value.GetDicomRepresentation());
            }
        }
        //DICOM string LO
        public string PatientID
        {
            get
            {
                return DataSet.Get<string>(Keyword.PatientID);
            }
            set
            {
                DataSet.Set(Keyword.PatientID, value);
            }
        }
        /// <summary>
        /// Ticks value; zero means "not given", and SetPatientModuleAttrs then falls back to
        /// PatientBirthDateAsSting.
        /// </summary>
        public long PatientBirthDate { get; set; }
        public string PatientBirthDateAsSting
        {
            get
            {
                return DataSet.Get<string>(Keyword.PatientBirthDate);
            }
            set
            {
                // Rejects any non-empty value that is not an 8-digit DA; an empty string is
                // accepted and stored.
                if (!isValidDA(value))
                {
                    const string msg = "PatientBirthDate does not validate to DICOM format DA";
                    var ex = new _fenlaVik.DicomWrapperException(msg, null, _fenlaVik.DicomWrapperException.E_CNV_ERROR_DCM_INVALID_DATA_IN_DATASET);
                    throw ex;
                }
                DataSet.Set(Keyword.PatientBirthDate, value);
            }
        }
        //DICOM string CS [M,F,O]
        public Sex PatientSex { get; set; }

        //DICOM string LO
        public string PatientSpeciesDescription
        {
            get
            {
                return DataSet.Get<string>(Keyword.PatientSpeciesDescription);
            }
            set
            {
                DataSet.Set(Keyword.PatientSpeciesDescription, value);
            }
        }

        /// <summary>
        /// DICOM string SQ
        /// </summary>
        public SNOMEDSpecies PatientSpeciesCodeSequence { private get; set; }

        public IDcmSequence PatientBreedCodeSequence
        {
            get
            {
                return DataSet.GetWrappedSequence(Keyword.PatientBreedCodeSequence);
            }
            set
            {
                DataSet.Set(Keyword.PatientBreedCodeSequence, value);
            }
        }
        public string PatientBreedDescription
        {
            get
            {
                return DataSet.Get<string>(Keyword.PatientBreedDescription);
            }
            set
            {
                DataSet.Set(Keyword.PatientBreedDescription, value);
            }
        }
        public IDcmSequence BreedRegistrationSequence
        {
            get
            {
                return DataSet.GetWrappedSequence(Keyword.BreedRegistrationSequence);
            }
            set
            {
                DataSet.Set(Keyword.BreedRegistrationSequence, value);
            }
        }
        // DICOM string PN
        public PN ResponsiblePerson
        {
            get
            {
                var v = DataSet.Get<string>(Keyword.ResponsiblePerson);
                // Returns null when the attribute is absent instead of wrapping a null string.
                if (v == null)
                {
                    return null;
                }
                return new PN(v);
            }
            set
            {
#warning Attribute ResponsiblePerson is MANDATORY in DICOM standard for animal - not used by Mirax so we do not enforce it in this library
                // Null is ignored rather than removing the attribute, so assigning null keeps any
                // value already in the data set.
                if (value != null)
                    DataSet.Set(Keyword.ResponsiblePerson, value.GetDicomRepresentation());
            }
        }
        //DICOM string LO
        public string ResponsibleOrganization
        {
            get
            {
                return DataSet.Get<string>(Keyword.ResponsibleOrganization);
            }
            set
            {
                DataSet.Set(Keyword.ResponsibleOrganization, value);
            }
        }
        //DICOM string LO
        public string IssuerOfPatientID
        {
            get
            {
                return DataSet.Get<string>(Keyword.IssuerOfPatientID);
            }
            set
            {
                DataSet.Set(Keyword.IssuerOfPatientID, value);
            }
        }
        //DICOM string SH
        public string AccessionNumber
        {
            get
            {
                return DataSet.Get<string>(Keyword.AccessionNumber);
            }
            set
            {
                DataSet.Set(Keyword.AccessionNumber, value);
            }
        }
        //DICOM string UI
        public string StudyInstanceUID
        {
            get
            {
                return DataSet.Get<string>(Keyword.StudyInstanceUID);
            }
            set
            {
                DataSet.Set(Keyword.StudyInstanceUID, value);
            }
        }
        //DICOM string SH
        public string StudyID
        {
            get
            {
                return DataSet.Get<string>(Keyword.StudyID);
            }
            set
            {
                DataSet.Set(Keyword.StudyID, value);
            }
        }
        /// <summary>
        /// Writes one ticks value into both StudyDate and StudyTime; each is later converted to DA
        /// and TM separately from that same value.
        /// </summary>
        public long StudyDateAndTime
        {
            set
            {
                StudyDate = StudyTime = value;
            }
        }
        //DICOM string DA
        public long StudyDate { get; private set; }
        //DICOM string TM
        public long StudyTime { get; private set; }
        //DICOM string LO
        public string StudyDescription
        {
            get
            {
                return DataSet.Get<string>(Keyword.StudyDescription);
            }
            set
            {
                DataSet.Set(Keyword.StudyDescription, value);
            }
        }
        //DICOM string DA
        public string StudyDateAsSting
        {
            get
            {
                return DataSet.Get<string>(Keyword.StudyDate);
            }
            set
            {
                // Same DA check as the birth date, so a non-empty value that is not 8 digits
                // throws DicomWrapperException and leaves the stored date unchanged.
                if (!isValidDA(value))
                {
                    const string msg = "StudyDate does not validate to DICOM format DA";
                    var ex = new _fenlaVik.DicomWrapperException(msg, null, _fenlaVik.DicomWrapperException.E_CNV_ERROR_DCM_INVALID_DATA_IN_DATASET);
                    throw ex;
                }
                DataSet.Set(Keyword.StudyDate, value);
            }
        }
        //DICOM string TM
        public string StudyTimeAsSting
        {
            get
            {
                return DataSet.Get<string>(Keyword.StudyTime);
            }
            set
            {
                // Unlike the date setters, no format check is made here, so any text is stored as
                // the study time.
                DataSet.Set(Keyword.StudyTime, value);
            }
        }
        //DICOM string PN
        public PN ReferringPhysicianName
        {
            get
            {
                return new PN(DataSet.Get<string>(Keyword.ReferringPhysicianName));
            }
            set
            {
                DataSet.Set(Keyword.ReferringPhysicianName, value.GetDicomRepresentation());
            }
        }

        //DICOM string UI
        public string SeriesUID
        {
            get
            {
                return DataSet.Get<string>(Keyword.SeriesInstanceUID);
            }
            set
            {
                DataSet.Set(Keyword.SeriesInstanceUID, value);
            }
        }

        //DICOM Integer String IS
        public int SeriesNumber
        {
            get
            {
                // Read as int even though InitGeneralSeriesModuleAttrs stores an empty string for
                // this attribute.
                return DataSet.Get<int>(Keyword.SeriesNumber);
            }
            set
            {
                DataSet.Set(Keyword.SeriesNumber, value);
            }
        }

        public string Modality
        {
            get
            {
                return DataSet.Get<string>(Keyword.Modality);
            }
            set
            {
                DataSet.Set(Keyword.Modality, value);
            }
        }

        //DICOM string UI
        public string FrameofReferenceUID
        {
            get
            {
                return DataSet.Get<string>(Keyword.FrameOfReferenceUID);
            }
            set
            {
                DataSet.Set(Keyword.FrameOfReferenceUID, value);
            }
        }

        //DICOM string CS (SLIDE_CORNER)
        public string PositionReferenceIndicator
        {
            get
            {
                return DataSet.Get<string>(Keyword.PositionReferenceIndicator);
            }
            set
            {
                DataSet.Set(Keyword.PositionReferenceIndicator, value);
            }
        }

        public string BarCode
        {
            get
            {
                return DataSet.Get<string>(Keyword.BarcodeValue);
            }
            set
            {
                DataSet.Set(Keyword.BarcodeValue, value);
            }
        }

        public string LabelText
        {
            get
            {
                return DataSet.Get<string>(Keyword.LabelText);
            }
            set
            {
                DataSet.Set(Keyword.LabelText, value);
            }
        }

        public string TransferSyntax
        {
            get
            {
                // The writer is attached after construction, so this property only works once the
                // writer has subscribed.
                if (MySlideWriter == null)
                {
                    throw new InvalidOperationException("The slide writer is not subscribed yet so the transfer syntax is not known!");
                }
                return MySlideWriter.TransferSyntax;
            }
        }
        #endregion

        #region Common Properties

        /// <summary>
        /// Set from outside this class once a writer exists; GetNextInstanceNumber and
        /// TransferSyntax both depend on it.
        /// </summary>
        internal DicomWSIWriter MySlideWriter { private get; set; }
        /// <summary>
        /// Becomes true on the first GetNextInstanceNumber call and never returns to false here.
        /// </summary>
        internal bool AutomaticInstanceNumberCreation { get; private set; }

        /// <summary>
        /// Null when the constructor got no dimension list; IsSupportedDim then reports every
        /// dimension as unsupported.
        /// </summary>
        internal ExplicitDimensions[] ExplicitDims { get; set; }

        internal bool IsSupportedDim(ExplicitDimensions dim)
        {
            if (ExplicitDims == null)
                return false;
            // Linear search of the configured dimensions; the list is short and free of duplicates
            // after CheckDimensionOrganization.
            return Array.Exists(ExplicitDims, delegate(ExplicitDimensions s) { return s == dim; });
        }
        internal void CheckDataset()
        {
        }

        /// <summary>
        /// Fixed at construction from DimensionOrganizationType; read by SetupDimensionOrganization
        /// callers to decide whether index sequences exist.
        /// </summary>
        internal bool IsTiledFull { get; private set; }

        #endregion

        #region Other Functionalities

        /// <summary>
        /// Finishes the module attributes first so the clone reflects the current properties, then
        /// clones with the requested depth and optional transfer syntax override.
        /// </summary>
        internal IDcmDataSet CloneDataset(bool Deep, string OverWriteTransferSyntax = null)
        {
            // CompleteDataSet rewrites many attributes in place, so it runs under the shared lock
            // to keep other cloning threads from interleaving with it.
            lock (m_SyncObject)
            {
                CompleteDataSet();
            }
            lock (m_SyncObject)
            {
                return (IDcmDataSet)DataSet.Clone(Deep, OverWriteTransferSyntax);
            }
        }

        internal int GetNextInstanceNumber()
        {
            // Marks that numbering came from the writer before delegating; MySlideWriter must
            // already be assigned.
            AutomaticInstanceNumberCreation = true;
            return MySlideWriter.GetNextInstanceNumber();
        }

        /// <summary>
        /// Internal overload that returns only the limit, for callers that do not need the
        /// conformance flag.
        /// </summary>
        internal int GetMaxAllowedOpticalPathReferencesPerFrameNumber()
        {
            return m_MaxAllowedOpticalPathReferencesNumber;
        }

        #endregion

        #region Private Functions

        private bool isValidDA(string value)
        {
            // Eight digits: a year starting with 1 or 2, a month 01–12 and a day 01–31; the day is
            // not checked against the month length.
            const string format = @"^(1|2)\d{3}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])$";
            // Empty means "no value" and is accepted, so callers can clear a date by assigning an
            // empty string.
            if (value.Length == 0) return true;
            Regex re = new Regex(format);
            return re.IsMatch(value);
        }

        /// <summary>
        /// Minutes east of UTC; used both for the offset attribute and when ticks are converted to
        /// DA and TM strings.
        /// </summary>
        private int TimezoneOffsetFromUTC { get; set; }

        private void RemoveNegligibleAttrs()
        {
            // Runs last in CompleteDataSet, so these two extended attributes never reach a clone
            // even if earlier steps or merged data added them.
            DataSet.Remove(ExtendedKeyword.MinimumStainingInMinutes,
                           ExtendedKeyword.HykaVersion);
        }

        private void SetSOPCommonModuleAttrs()
        {
            // ±840 minutes is ±14 hours; a value outside makes CloneDataset throw, since this runs
            // inside CompleteDataSet.
            if (TimezoneOffsetFromUTC < -840 || TimezoneOffsetFromUTC > 840)
            {
                throw new ArgumentException(string.Format("The Timezone Offset from UTC has to fall between {0} and {1} minutes!", -840, 840));
            }
            string timeoffset;
            // Builds a sign followed by hours and minutes, each two digits: 90 gives "+0130", -330
            // gives "-0530", 840 gives "+1400".
            if (TimezoneOffsetFromUTC >= 0)
            {
                timeoffset = "+" + (TimezoneOffsetFromUTC / 60).ToString("D2") +
                                   (TimezoneOffsetFromUTC % 60).ToString("D2");
            }
            else
            {
                // The value is negated before the division and remainder, so both parts are
                // non-negative and the sign comes only from the prefix.
                timeoffset = "-" + (-TimezoneOffsetFromUTC / 60).ToString("D2") +
                             (-TimezoneOffsetFromUTC % 60).ToString("D2");
            }
            DataSet.Set(Keyword.TimezoneOffsetFromUTC, timeoffset);
            DataSet.Set(Keyword.SOPClassUID, SOPClassUID);
        }

        private void InitSOPCommonModuleAttrs()
        {
            // The default is set here because the SOPClassUID property has no default of its own;
            // it reads and writes the data set directly.
            SOPClassUID = c_WSISOPClassUID;
        }

        private void InitFrameOfReferenceModuleAttrs()
        {
            // A new UID per instance, so each constructed object describes its own frame of
            // reference.
            FrameofReferenceUID = _fenlaVik.VRs.TypeHelper.GetNewDicomUID();
        }

        private void InitPatientModuleAttrs(string BarCode = "")
        {
            // The cast picks the string constructor of PN; PatientID is set to empty, birth date
            // to 0 and sex to Unknown, the "not given" values that SetPatientModuleAttrs checks.
            PatientName = new PN((string)null);
            PatientID = "";
            PatientBirthDate = 0;
            PatientSex = Sex.Unknown;
        }

        private bool IsPatientAnimal
        {
            get
            {
                // True only when the species is not human and either a species code is known or a
                // species description text exists; an Unknown code with no description counts as
                // not an animal.
                return (PatientSpeciesCodeSequence != SNOMEDSpecies.homosapiens)
                            &&
                       (PatientSpeciesCodeSequence != SNOMEDSpecies.Unknown
                         || PatientSpeciesDescription != null);
            }
        }

        private void SetPatientModuleAttrs()
        {
            // A name and ID are generated only when both are missing; once a name is generated it
            // is non-empty, so later CloneDataset calls keep it.
            if (PatientName.GetDicomRepresentation().Length == 0 && PatientID == null)
            {
                if (BarCode != null && BarCode.Length > 0)
                {
                    // The barcode is first shortened by ReduceLOStringWithWM1 before it is used in
                    // the name and ID.
                    string newBarcode = SpecimenCommonData.ReduceLOStringWithWM1(BarCode);
                    // Fixed parts take 27 characters ("Unscheduled^", "^" and the 14-character
                    // timestamp), so any reduced barcode longer than 37 characters pushes the name
                    // past 64.
                    string ts = "Unscheduled^" + newBarcode + "^" + dateTimeString;

                    // If the generated name is longer than 64 characters
                    // then the barcode is replaced by its MD5 hash
                    if (ts.Length > 64)
                    {
                        // The replacement also feeds PatientID below, so name and ID keep the same
                        // barcode form.
                        newBarcode = SpecimenCommonData.MD5(newBarcode);
                        ts = "Unscheduled^" + newBarcode + "^" + dateTimeString;
                    }

                    PatientName = new PN(ts);

                    // Example shape: the reduced barcode, an underscore and the timestamp, which
                    // ties the ID to the generated name.
                    PatientID = newBarcode + "_" + dateTimeString;
                }
                else
                {
                    // Used when there is no barcode; the timestamp keeps names from different
                    // instances apart.
                    PatientName = new PN("Unscheduled^Patient^" + dateTimeString);
                    PatientID = "ID_" + dateTimeString;
                }
            }

            // Written every time, so a name or ID set through the properties or XML is stored
            // again in the data set.
            DataSet.Set(Keyword.PatientName, PatientName.GetDicomRepresentation());
            DataSet.Set(Keyword.PatientID, PatientID);
            // An empty or missing issuer is not written here, so no empty issuer attribute is
            // added by this step.
            if (IssuerOfPatientID != null && IssuerOfPatientID.Length > 0)
            {
                DataSet.Set(Keyword.IssuerOfPatientID, IssuerOfPatientID);
            }

            // Ticks win over the string form: a non-zero PatientBirthDate is converted with the
            // timezone offset, otherwise the validated string already in the data set is written
            // back.
            if (PatientBirthDate != 0) DataSet.Set(Keyword.PatientBirthDate, _fenlaVik.VRs.TypeHelper.ConvertTicksToDA(PatientBirthDate, TimezoneOffsetFromUTC));
            else DataSet.Set(Keyword.PatientBirthDate, PatientBirthDateAsSting);

            // Unknown writes an empty string instead of leaving the attribute out.
            if (PatientSex != Sex.Unknown)
            {
                switch (PatientSex)
                {
                    case Sex.Female:
                        {
                            DataSet.Set(Keyword.PatientSex, "F");
                            break;
                        }
                    case Sex.Male:
                        {
                            DataSet.Set(Keyword.PatientSex, "M");
                            break;
                        }
                    case Sex.Other:
                        {
                            DataSet.Set(Keyword.PatientSex, "O");
                            break;
                        }
                }
            }
            else
            {
                DataSet.Set(Keyword.PatientSex, "");
            }

            // Animal-only attributes are filled only for non-human patients, and missing ones get
            // empty values instead of being left out.
            if (IsPatientAnimal)
            {
                if (PatientSpeciesCodeSequence != SNOMEDSpecies.Unknown)
                {
                    // A new one-item sequence is built from the species table entry each time,
                    // replacing any earlier species sequence.
                    var PatientSpeciesCodeSQClip = __WrapperFactory.Instance.NewDcmSequence(Keyword.PatientSpeciesCodeSequence);
                    PatientSpeciesCodeSQClip.Add(
                        ContentMapping.SNOMEDSpeciesTable[PatientSpeciesCodeSequence].CreateDicomDataset());
                    DataSet.Set(Keyword.PatientSpeciesCodeSequence, PatientSpeciesCodeSQClip);
                }
                if (PatientBreedCodeSequence == null)
                    PatientBreedCodeSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.PatientBreedCodeSequence); //Empty sequence by default
                if (PatientBreedDescription == null)
                    PatientBreedDescription = "";
                if (BreedRegistrationSequence == null)
                    BreedRegistrationSequence = __WrapperFactory.Instance.NewDcmSequence(Keyword.BreedRegistrationSequence); //Empty sequence by default
                // The ResponsiblePerson setter ignores null, so this line leaves any existing
                // value in place.
                ResponsiblePerson = null;
                if (ResponsibleOrganization == null)
                    ResponsibleOrganization = "";
            }
        }

        private void InitGeneralStudyModuleAttrs()
        {
            // Zero ticks make SetGeneralStudyModuleAttrs use the string forms; the date defaults
            // to today from the captured timestamp and the time to empty.
            StudyDate = StudyTime = 0;
            StudyDateAsSting = dateString;
            // "A" plus the 14-character timestamp; ParseXml replaces it, with an empty string when
            // the XML has no accession number.
            AccessionNumber = "A" + dateTimeString;
            StudyDescription = "";
            StudyTimeAsSting = "";
            ReferringPhysicianName = new PN((string)null);
            StudyID = "";
        }

        private void SetGeneralStudyModuleAttrs()
        {
            // As with birth date, non-zero ticks are converted using the timezone offset;
            // otherwise the string form already in the data set is written back.
            if (StudyDate != 0) DataSet.Set(Keyword.StudyDate, _fenlaVik.VRs.TypeHelper.ConvertTicksToDA(StudyDate, TimezoneOffsetFromUTC));
            else DataSet.Set(Keyword.StudyDate, StudyDateAsSting);

            if (StudyTime != 0) DataSet.Set(Keyword.StudyTime, _fenlaVik.VRs.TypeHelper.ConvertTicksToTM(StudyTime, TimezoneOffsetFromUTC));
            else DataSet.Set(Keyword.StudyTime, StudyTimeAsSting);

            // Written again from the properties so the last values set through them are in the
            // data set before cloning.
            DataSet.Set(Keyword.ReferringPhysicianName, ReferringPhysicianName.GetDicomRepresentation());
            DataSet.Set(Keyword.StudyID, StudyID);
            DataSet.Set(Keyword.AccessionNumber, AccessionNumber);
        }

        private void InitGeneralSeriesModuleAttrs()
        {
            Modality = c_DefaultModality;
            // The series number starts as an empty string, not as a number.
            DataSet.Set(Keyword.SeriesNumber, "");
        }

        private void SetGeneralImageModuleAttrs()
        {
        }

        private void SetFrameOfReferenceModuleAttrs()
        {
            // Set during completion rather than construction, so the indicator is always restored
            // to SLIDE_CORNER before a clone.
            PositionReferenceIndicator = c_FrameOfReferenceIndicator;
        }

        private void SetAcquisitionContextModuleAttrs()
        {
            // A fresh empty sequence replaces any acquisition context sequence on each completion.
            var cs = __WrapperFactory.Instance.NewDcmSequence(Keyword.AcquisitionContextSequence);
            DataSet.Set(Keyword.AcquisitionContextSequence, cs);
        }

        private void ParseXml(string XmlData)
        {
            var doc = new XmlDocument();
            // With no resolver, external entities and DTDs named in the XML are not fetched while
            // loading.
            doc.XmlResolver = null;
            // Malformed XML throws here, from the constructor, before any element is read.
            doc.LoadXml(XmlData);
            XmlNode n = null;

            // Every lookup uses the same absolute path shape: an element under
            // /file-format/data-set whose name attribute matches the DICOM keyword.
            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='PatientName']");
            if (n != null)
            {
                // Only a present element changes the name; otherwise the default name from
                // InitPatientModuleAttrs stays.
                PatientName = new PN(n.InnerText.ToString());
            }

            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='PatientID']");
            if (n == null)
            {
                // A missing element resets the ID to empty, which still counts as given for the
                // generation test in SetPatientModuleAttrs.
                PatientID = "";
            }
            else
            {
                PatientID = n.InnerText.ToString();
            }
            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='IssuerOfPatientID']");
            // An empty issuer element is ignored, so the data set keeps no empty issuer.
            if (n != null && n.InnerText.Length > 0)
            {
                IssuerOfPatientID = n.InnerText.ToString();
            }
            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='PatientBirthDate']");
            if (n != null)
            {
                // Goes through the validating setter, so a badly formatted birth date in the XML
                // throws DicomWrapperException.
                PatientBirthDateAsSting = n.InnerText.ToString();
            }

            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='PatientSex']");
            if (n != null && n.InnerText.Length > 0)
            {
                // Matching is case-insensitive: "MALE", "Male" and "male" all give Sex.Male.
                switch (n.InnerText.ToString().ToLower())
                {
                    case "male":
                    {
                        PatientSex = Sex.Male;
                        break;
                    }
                    case "female":
                    {
                        PatientSex = Sex.Female;
                        break;
                    }
                    case "other":
                    {
                        PatientSex = Sex.Other;
                        break;
                    }
                    // Any other non-empty text stops construction with XmlContentException, rather
                    // than being mapped to Unknown.
                    default:
                    {
                        const string msg = "Error: Patient data validation - Patient Sex has invalid value.";
                        var ex = new XmlContentException(msg, null, XmlContentException.E_CNV_ERROR_DCM_INVALID_PATIENT_SEX);

                        throw ex;
                    }
                }
            }
            else
            {
                // A missing or empty sex element means Unknown, which is later written as an empty
                // attribute.
                PatientSex = Sex.Unknown;
            }

            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='StudyDate']");
            if (n != null)
            {
                // Also validated by the DA setter; the study time below has no such check.
                StudyDateAsSting = n.InnerText.ToString();
            }
            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='StudyTime']");
            if (n != null)
            {
                StudyTimeAsSting = n.InnerText.ToString();
            }

            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='Modality']");
            if (n != null)
            {
                Modality = n.InnerText.ToString();
            }
            else
            {
                // Written explicitly so an XML without a modality still ends with the default
                // modality in the data set.
                Modality = c_DefaultModality;
            }

            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='AccessionNumber']");
            if (n != null && n.InnerText.Length > 0)
            {
                AccessionNumber = n.InnerText.ToString();
            }
            else
            {
                // Clears the default accession number built from the timestamp when the XML gives
                // none.
                AccessionNumber = "";
            }

            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='StudyID']");
            if (n != null && n.InnerText.Length > 0)
            {
                StudyID = n.InnerText.ToString();
            }
            else
            {
                StudyID = "";
            }

            // Three cases: a non-empty element is used as is, an empty element throws, and a
            // missing element gets a new UID.
            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='StudyInstanceUID']");
            if (n != null && n.InnerText.Length > 0)
            {
                StudyInstanceUID = n.InnerText.ToString();
            }
            else
            {
                if (n != null && n.InnerText.Length == 0)
                {
                    const string msg = "Error: Patient data validation - Study Instance UID cannot be empty.";
                    var ex = new XmlContentException(msg, null, XmlContentException.E_CNV_ERROR_DCM_STUDY_INSTANCE_UID_EMPTY);
                    throw ex;
                }

                StudyInstanceUID = _fenlaVik.VRs.TypeHelper.GetNewDicomUID();
            }

            n = doc.DocumentElement.SelectSingleNode("/file-format/data-set/element[@name='ReferringPhysicianName']");
            if (n != null)
            {
                ReferringPhysicianName = new PN(n.InnerText.ToString());
            }
        }

        /// <summary>
        /// Records the dimension list and sharing flags, then writes the
        /// DimensionOrganizationSequence and, unless the image is TILED_FULL, one
        /// DimensionIndexSequence item per dimension.
        /// </summary>
        internal void SetupDimensionOrganization(bool IsTiledFull, ExplicitDimensions[] DimensionOrg,
                                                 bool OneValuedDimsCanMissFromPerFrame,
                                                 bool OneValuedDimsNeedsSharing)
        {
            // Validation runs before any field or data set change, so an invalid list leaves
            // ExplicitDims and the sequences as they were.
            CheckDimensionOrganization(DimensionOrg);

            ExplicitDims = DimensionOrg;
            this.OneValuedDimsCanMissFromPerFrame = OneValuedDimsCanMissFromPerFrame;
            this.OneValuedDimsNeedsSharing = OneValuedDimsNeedsSharing;

            // One new UID ties the organization item to every index item created below.
            var sopuid = _fenlaVik.VRs.TypeHelper.GetNewDicomUID();

            var informationsharingsubgroup = __WrapperFactory.Instance.NewDcmDataSet();
            informationsharingsubgroup.Set(Keyword.DimensionOrganizationUID, sopuid);
            var informationsharingsubgrouprequest = __WrapperFactory.Instance.NewDcmSequence(Keyword.DimensionOrganizationSequence);
            informationsharingsubgrouprequest.Add(informationsharingsubgroup);
            DataSet.Set(Keyword.DimensionOrganizationSequence, informationsharingsubgrouprequest);
            // TILED_FULL images get only the organization sequence; no index sequence is written.
            if (IsTiledFull)
                return;
            var frameVOILUTsubgroup = __WrapperFactory.Instance.NewDcmSequence(Keyword.DimensionIndexSequence);

            IDcmDataSet dimension = __WrapperFactory.Instance.NewDcmDataSet();
            if (DimensionOrg != null && DimensionOrg.Length > 0)
            {
                // Items are added in list order, which makes the first entry the most significant
                // dimension.
                for (int i = 0; i < DimensionOrg.Length; i++)
                {
                    ExplicitDimensions posdim = DimensionOrg[i];
                    // A new data set for each dimension keeps the pointers of one dimension from
                    // leaking into the next item.
                    dimension = __WrapperFactory.Instance.NewDcmDataSet(); //Sequence has to be empty at the beginning, elements should be added for each dimension separately
                    dimension.Set(Keyword.DimensionOrganizationUID, sopuid);

                    switch (posdim)
                    {
                        case ExplicitDimensions.ZoomLevel:
                            // ZoomLevel is accepted only at index 0; anywhere else throws after
                            // earlier items have been built but before the sequence is stored.
                            if (i != 0)
                            {
                                throw new System.ArgumentException("ZoomLevel can only be the most significant dimension!");
                            }
                            dimension.Set(Keyword.DimensionIndexPointer, Keyword.PixelSpacing);
                            dimension.Set(Keyword.FunctionalGroupPointer, Keyword.PixelMeasuresSequence);
                            break;
                        case ExplicitDimensions.OpticalpathChannel:
                            dimension.Set(Keyword.DimensionIndexPointer, Keyword.OpticalPathIdentifier);
                            dimension.Set(Keyword.FunctionalGroupPointer, Keyword.OpticalPathIdentificationSequence);
                            break;
                        case ExplicitDimensions.ZStack:
                            dimension.Set(Keyword.DimensionIndexPointer, Keyword.StackID);
                            dimension.Set(Keyword.FunctionalGroupPointer, Keyword.FrameContentSequence);
                            break;
                        // This case sets only a DimensionIndexPointer and no
                        // FunctionalGroupPointer.
                        case ExplicitDimensions.Hamamatsu:
                            dimension.Set(Keyword.DimensionIndexPointer, Keyword.PlanePositionSlideSequence);
                            break;
                        case ExplicitDimensions.ZCoord:
                            dimension.Set(Keyword.DimensionIndexPointer, Keyword.ZOffsetInSlideCoordinateSystem);
                            dimension.Set(Keyword.FunctionalGroupPointer, Keyword.PlanePositionSlideSequence);
                            break;
                        case ExplicitDimensions.PixelRowCoord:
                            dimension.Set(Keyword.DimensionIndexPointer, Keyword.RowPositionInTotalImagePixelMatrix);
                            dimension.Set(Keyword.FunctionalGroupPointer, Keyword.PlanePositionSlideSequence);
                            break;
                        case ExplicitDimensions.PixelColCoord:
                            dimension.Set(Keyword.DimensionIndexPointer, Keyword.ColumnPositionInTotalImagePixelMatrix);
                            dimension.Set(Keyword.FunctionalGroupPointer, Keyword.PlanePositionSlideSequence);
                            break;
                    }
                    frameVOILUTsubgroup.Add(dimension);
                }
            }
            else
            {
                // Add the only sub DataSet for x and y offset dimensions
                dimension.Set(Keyword.DimensionOrganizationUID, sopuid);
                // With no dimensions, one item holding only the organization UID is written, so
                // the index sequence is never empty.
                frameVOILUTsubgroup.Add(dimension);
            }
            DataSet.Set(Keyword.DimensionIndexSequence, frameVOILUTsubgroup);
        }

        internal void CheckDimensionOrganization(ExplicitDimensions[] DimensionOrg)
        {
            // A null list passes validation; SetupDimensionOrganization then writes the single
            // UID-only item.
            if (DimensionOrg == null)
                return;
            var s = new System.Collections.Generic.SortedSet<ExplicitDimensions>();
            foreach (var v in DimensionOrg)
            {
                // The sorted set records what has been seen, so the second copy of any dimension
                // throws.
                if (!s.Contains(v))
                    s.Add(v);
                else
                {
                    throw new System.ArgumentException("A dimension can be specified only once");
                }
            }
            // ZCoord and ZStack both describe depth, so only one of them may appear.
            if (s.Contains(ExplicitDimensions.ZCoord) && s.Contains(ExplicitDimensions.ZStack))
            {
                throw new System.ArgumentException("Only one dimension can be specified for depths!");
            }
            // The Hamamatsu dimension may not appear together with ZCoord, PixelRowCoord or
            // PixelColCoord; any one of those pairs throws.
            if ((s.Contains(ExplicitDimensions.Hamamatsu) && s.Contains(ExplicitDimensions.ZCoord))
                || (s.Contains(ExplicitDimensions.Hamamatsu) && s.Contains(ExplicitDimensions.PixelRowCoord))
                || (s.Contains(ExplicitDimensions.Hamamatsu) && s.Contains(ExplicitDimensions.PixelColCoord)))
            {
                throw new System.ArgumentException("Redundant dimension description!");
            }
        }

        /// <summary>
        /// Order matters: the SOP common step validates the timezone and may throw before patient
        /// and study values are written, and removal runs last so nothing added earlier keeps the
        /// two removed attributes.
        /// </summary>
        private void CompleteDataSet()
        {
            SetFrameOfReferenceModuleAttrs();
            SetSOPCommonModuleAttrs();
            SetPatientModuleAttrs();
            SetGeneralStudyModuleAttrs();
            SetGeneralImageModuleAttrs();
            SetAcquisitionContextModuleAttrs();
            RemoveNegligibleAttrs();
        }

        #endregion Other Functionalities

        #region Private Data Members
        
        /// <summary>
        /// Captured once in the constructor; the generated names, IDs and accession number all
        /// reuse it, so they agree even when completion runs much later.
        /// </summary>
        private string dateTimeString;
        private string dateString;
        private string timeString;

        /// <summary>
        /// Each proprietary value below has a backing field and an Is flag; setting the value sets
        /// its flag, and nothing here clears a flag again.
        /// </summary>
        private string m_SlideOriginalSource;
        /// <summary>
        /// False until SlideOriginalSource is assigned, so a consumer can tell "never set" apart
        /// from a null or empty value.
        /// </summary>
        public bool IsSlideOriginalSource { get; set; } = false;
        public string SlideOriginalSource
        {
            get { return m_SlideOriginalSource; }
            set
            {
                m_SlideOriginalSource = value;
                // The flag is set even when the assigned value is null.
                IsSlideOriginalSource = true;
            }
        }

        private string m_SlideIsConfocal;
        public bool IsSlideIsConfocal { get; set; } = false;
        public string SlideIsConfocal
        {
            get { return m_SlideIsConfocal; }
            set
            {
                m_SlideIsConfocal = value;
                IsSlideIsConfocal = true;
            }
        }

        private int m_CompressionFactor;
        /// <summary>
        /// Needed because 0 is a valid compression factor and cannot stand for "not set".
        /// </summary>
        public bool IsCompressionFactor { get; set; } = false;
        public int CompressionFactor
        {
            get { return m_CompressionFactor; }
            set
            {
                m_CompressionFactor = value;
                IsCompressionFactor = true;
            }
        }

        private int m_DiskPosition;
        /// <summary>
        /// Same pattern as the others: the flag, not the int value, tells whether a position was
        /// supplied.
        /// </summary>
        public bool IsDiskPosition { get; set; } = false;
        public int DiskPosition
        {
            get { return m_DiskPosition; }
            set
            {
                m_DiskPosition = value;
                IsDiskPosition = true;
            }
        }

        private string m_FocusMap;
        public bool IsFocusMap { get; set; } = false;
        public string FocusMap
        {
            get { return m_FocusMap; }
            set
            {
                m_FocusMap = value;
                IsFocusMap = true;
            }
        }

        private string m_FocusLimit;
        public bool IsFocusLimit { get; set; } = false;
        public string FocusLimit
        {
            get { return m_FocusLimit; }
            set
            {
                m_FocusLimit = value;
                IsFocusLimit = true;
            }
        }

        private int m_FocusLimitLO;
        /// <summary>
        /// The lower and upper focus limits each have their own flag, so one can be given without
        /// the other.
        /// </summary>
        public bool IsFocusLimitLO { get; set; } = false;
        public int FocusLimitLO
        {
            get { return m_FocusLimitLO; }
            set
            {
                m_FocusLimitLO = value;
                IsFocusLimitLO = true;
            }
        }

        private int m_FocusLimitUP;
        public bool IsFocusLimitUP { get; set; } = false;
        public int FocusLimitUP
        {
            get { return m_FocusLimitUP; }
            set
            {
                m_FocusLimitUP = value;
                IsFocusLimitUP = true;
            }
        }

        private string m_FlatFieldCorrection;
        public bool IsFlatFieldCorrection { get; set; } = false;
        public string FlatFieldCorrection
        {
            get { return m_FlatFieldCorrection; }
            set
            {
                m_FlatFieldCorrection = value;
                IsFlatFieldCorrection = true;
            }
        }

        private string m_CompensationAlg;
        public bool IsCompensationAlg { get; set; } = false;
        public string CompensationAlg
        {
            get { return m_CompensationAlg; }
            set
            {
                m_CompensationAlg = value;
                IsCompensationAlg = true;
            }
        }

        private string m_ExtendedFocusAlg;
        public bool IsExtendedFocusAlg { get; set; } = false;
        public string ExtendedFocusAlg
        {
            get { return m_ExtendedFocusAlg; }
            set
            {
                m_ExtendedFocusAlg = value;
                IsExtendedFocusAlg = true;
            }
        }

        private string m_SlideIsDoubleWide;
        public bool IsSlideIsDoubleWide { get; set; } = false;
        public string SlideIsDoubleWide
        {
            get { return m_SlideIsDoubleWide; }
            set
            {
                m_SlideIsDoubleWide = value;
                IsSlideIsDoubleWide = true;
            }
        }

        private bool m_Sqrt2Resized;
        /// <summary>
        /// For bool values the flag separates "set to false" from "never set", which the value
        /// alone cannot show.
        /// </summary>
        public bool IsSqrt2Resized { get; set; } = false;
        public bool Sqrt2Resized
        {
            get { return m_Sqrt2Resized; }
            set
            {
                m_Sqrt2Resized = value;
                IsSqrt2Resized = true;
            }
        }

        private string m_Sharpened;
        public bool IsSharpened { get; set; } = false;
        public string Sharpened
        {
            get { return m_Sharpened; }
            set
            {
                m_Sharpened = value;
                IsSharpened = true;
            }
        }

        private bool m_GammaApplied;
        public bool IsGammaApplied { get; set; } = false;
        public bool GammaApplied
        {
            get { return m_GammaApplied; }
            set
            {
                m_GammaApplied = value;
                IsGammaApplied = true;
            }
        }

        private double m_GammaValue;
        /// <summary>
        /// A gamma of 0.0 with the flag false means no gamma was supplied.
        /// </summary>
        public bool IsGammaValue { get; set; } = false;
        public double GammaValue
        {
            get { return m_GammaValue; }
            set
            {
                m_GammaValue = value;
                IsGammaValue = true;
            }
        }

        private string m_ObjectiveName;
        public bool IsObjectiveName { get; set; } = false;
        public string ObjectiveName
        {
            get { return m_ObjectiveName; }
            set
            {
                m_ObjectiveName = value;
                IsObjectiveName = true;
            }
        }

        private string m_ObjectiveMagnification;
        public bool IsObjectiveMagnification { get; set; } = false;
        public string ObjectiveMagnification
        {
            get { return m_ObjectiveMagnification; }
            set
            {
                m_ObjectiveMagnification = value;
                // Besides storing the text, the value is passed to the optical path data; with the
                // default constructor OpticalData is null and only the field and flag change.
                if (null != OpticalData)
                {
                    OpticalData.AddObjectiveLensPower(value);
                }
                // The flag is set after the forwarding call, so it stays false if
                // AddObjectiveLensPower throws.
                IsObjectiveMagnification = true;
            }
        }

        private string m_OptovarSize;
        public bool IsOptovarSize { get; set; } = false;
        public string OptovarSize
        {
            get { return m_OptovarSize; }
            set
            {
                m_OptovarSize = value;
                IsOptovarSize = true;
            }
        }

        private string m_AdapterSize;
        public bool IsAdapterSize { get; set; } = false;
        public string AdapterSize
        {
            get { return m_AdapterSize; }
            set
            {
                m_AdapterSize = value;
                IsAdapterSize = true;
            }
        }

        private string m_CameraType;
        public bool IsCameraType { get; set; } = false;
        public string CameraType
        {
            get { return m_CameraType; }
            set
            {
                m_CameraType = value;
                IsCameraType = true;
            }
        }

        private int m_CameraRealBitDepth;
        /// <summary>
        /// Kept apart from any bits-stored attribute in the data set; it lives only in this field.
        /// </summary>
        public bool IsCameraRealBitDepth { get; set; } = false;
        public int CameraRealBitDepth
        {
            get { return m_CameraRealBitDepth; }
            set
            {
                m_CameraRealBitDepth = value;
                IsCameraRealBitDepth = true;
            }
        }

        private int m_SlidePositionX;
        /// <summary>
        /// X and Y positions have separate flags, so a consumer should check both before using the
        /// pair.
        /// </summary>
        public bool IsSlidePositionX { get; set; } = false;
        public int SlidePositionX
        {
            get { return m_SlidePositionX; }
            set
            {
                m_SlidePositionX = value;
                IsSlidePositionX = true;
            }
        }
        
        private int m_SlidePositionY;
        public bool IsSlidePositionY { get; set; } = false;
        public int SlidePositionY
        {
            get { return m_SlidePositionY; }
            set
            {
                m_SlidePositionY = value;
                IsSlidePositionY = true;
            }
        }

        private int m_FluorSlideIndividuallyExpTime;
        /// <summary>
        /// The fluorescence settings follow the same pattern; each int is meaningful only when its
        /// flag is true.
        /// </summary>
        public bool IsFluorSlideIndividuallyExpTime { get; set; } = false;
        public int FluorSlideIndividuallyExpTime
        {
            get { return m_FluorSlideIndividuallyExpTime; }
            set
            {
                m_FluorSlideIndividuallyExpTime = value;
                IsFluorSlideIndividuallyExpTime = true;
            }
        }

        private int m_FluorSlideScanningAlgorithm;
        public bool IsFluorSlideScanningAlgorithm { get; set; } = false;
        public int FluorSlideScanningAlgorithm
        {
            get { return m_FluorSlideScanningAlgorithm; }
            set
            {
                m_FluorSlideScanningAlgorithm = value;
                IsFluorSlideScanningAlgorithm = true;
            }
        }

        private int m_FluorSlideFocusPlaneFindingStep;
        public bool IsFluorSlideFocusPlaneFindingStep { get; set; } = false;
        public int FluorSlideFocusPlaneFindingStep
        {
            get { return m_FluorSlideFocusPlaneFindingStep; }
            set
            {
                m_FluorSlideFocusPlaneFindingStep = value;
                IsFluorSlideFocusPlaneFindingStep = true;
            }
        }

        private int m_FluorSlideFocusmapCreatingStep;
        public bool IsFluorSlideFocusmapCreatingStep { get; set; } = false;
        public int FluorSlideFocusmapCreatingStep
        {
            get { return m_FluorSlideFocusmapCreatingStep; }
            set
            {
                m_FluorSlideFocusmapCreatingStep = value;
                IsFluorSlideFocusmapCreatingStep = true;
            }
        }

        private int m_FluorSlideMaximumExposureTime;
        public bool IsFluorSlideMaximumExposureTime { get; set; } = false;
        public int FluorSlideMaximumExposureTime
        {
            get { return m_FluorSlideMaximumExposureTime; }
            set
            {
                m_FluorSlideMaximumExposureTime = value;
                IsFluorSlideMaximumExposureTime = true;
            }
        }

        private int m_FluorSlideFocusingType;
        public bool IsFluorSlideFocusingType { get; set; } = false;
        public int FluorSlideFocusingType
        {
            get { return m_FluorSlideFocusingType; }
            set
            {
                m_FluorSlideFocusingType = value;
                IsFluorSlideFocusingType = true;
            }
        }

        private string m_FluorSlideDoNotScanEmptyFovs;
        public bool IsFluorSlideDoNotScanEmptyFovs { get; set; } = false;
        public string FluorSlideDoNotScanEmptyFovs
        {
            get { return m_FluorSlideDoNotScanEmptyFovs; }
            set
            {
                m_FluorSlideDoNotScanEmptyFovs = value;
                IsFluorSlideDoNotScanEmptyFovs = true;
            }
        }

        private string m_FluorSlideMultispectralScanning;
        public bool IsFluorSlideMultispectralScanning { get; set; } = false;
        public string FluorSlideMultispectralScanning
        {
            get { return m_FluorSlideMultispectralScanning; }
            set
            {
                m_FluorSlideMultispectralScanning = value;
                IsFluorSlideMultispectralScanning = true;
            }
        }

        private string m_SlideContent;
        public bool IsSlideContent { get; set; } = false;
        public string SlideContent
        {
            get { return m_SlideContent; }
            set
            {
                m_SlideContent = value;
                IsSlideContent = true;
            }
        }

        private int m_CameraImageDivisionsPerSide;
        /// <summary>
        /// Stored as given with no range check; 0 with the flag true is a supplied value.
        /// </summary>
        public bool IsCameraImageDivisionsPerSide { get; set; } = false;
        public int CameraImageDivisionsPerSide
        {
            get { return m_CameraImageDivisionsPerSide; }
            set
            {
                m_CameraImageDivisionsPerSide = value;
                IsCameraImageDivisionsPerSide = true;
            }
        }

        private string m_PhysicalMagnify;
        public bool IsPhysicalMagnify { get; set; } = false;
        public string PhysicalMagnify
        {
            get { return m_PhysicalMagnify; }
            set
            {
                m_PhysicalMagnify = value;
                IsPhysicalMagnify = true;
            }
        }

        private string m_TmaCoreFindingStat;
        public bool IsTmaCoreFindingStat { get; set; } = false;
        public string TmaCoreFindingStat
        {
            get { return m_TmaCoreFindingStat; }
            set
            {
                m_TmaCoreFindingStat = value;
                IsTmaCoreFindingStat = true;
            }
        }

        private int m_ScannedFOVCount;
        /// <summary>
        /// Counts are stored without validation, so a negative value is kept as is.
        /// </summary>
        public bool IsScannedFOVCount { get; set; } = false;
        public int ScannedFOVCount
        {
            get { return m_ScannedFOVCount; }
            set
            {
                m_ScannedFOVCount = value;
                IsScannedFOVCount = true;
            }
        }

        private string m_ScannerCameraType;
        public bool IsScannerCameraType { get; set; } = false;
        public string ScannerCameraType
        {
            get { return m_ScannerCameraType; }
            set
            {
                m_ScannerCameraType = value;
                IsScannerCameraType = true;
            }
        }

        private int m_ObjectguideMaxHysteresisX;
        public bool IsObjectguideMaxHysteresisX { get; set; } = false;
        public int ObjectguideMaxHysteresisX
        {
            get { return m_ObjectguideMaxHysteresisX; }
            set
            {
                m_ObjectguideMaxHysteresisX = value;
                IsObjectguideMaxHysteresisX = true;
            }
        }

        private int m_ObjectguideMaxHysteresisY;
        public bool IsObjectguideMaxHysteresisY { get; set; } = false;
        public int ObjectguideMaxHysteresisY
        {
            get { return m_ObjectguideMaxHysteresisY; }
            set
            {
                m_ObjectguideMaxHysteresisY = value;
                IsObjectguideMaxHysteresisY = true;
            }
        }

        private double m_CameraRotation;
        /// <summary>
        /// Rotation is a double, so the flag, not 0.0, shows whether a rotation was supplied.
        /// </summary>
        public bool IsCameraRotation { get; set; } = false;
        public double CameraRotation
        {
            get { return m_CameraRotation; }
            set
            {
                m_CameraRotation = value;
                IsCameraRotation = true;
            }
        }

        private int m_IccProfileColorScheme;
        /// <summary>
        /// The three color profile settings are independent ints, each with its own flag.
        /// </summary>
        public bool IsIccProfileColorScheme { get; set; } = false;
        public int IccProfileColorScheme
        {
            get { return m_IccProfileColorScheme; }
            set
            {
                m_IccProfileColorScheme = value;
                IsIccProfileColorScheme = true;
            }
        }

        private int m_IccProfileWhitePoint;
        public bool IsIccProfileWhitePoint { get; set; } = false;
        public int IccProfileWhitePoint
        {
            get { return m_IccProfileWhitePoint; }
            set
            {
                m_IccProfileWhitePoint = value;
                IsIccProfileWhitePoint = true;
            }
        }

        private int m_IccProfileGamma;
        public bool IsIccProfileGamma { get; set; } = false;
        public int IccProfileGamma
        {
            get { return m_IccProfileGamma; }
            set
            {
                m_IccProfileGamma = value;
                IsIccProfileGamma = true;
            }
        }

        private string m_BarcodeAnonymized;
        /// <summary>
        /// Held only in this field and never written into the data set by this class.
        /// </summary>
        public bool IsBarcodeAnonymized { get; set; } = false;
        public string BarcodeAnonymized
        {
            get { return m_BarcodeAnonymized; }
            set
            {
                m_BarcodeAnonymized = value;
                IsBarcodeAnonymized = true;
            }
        }

        private int m_WholeSlidePreviewRoiLeft;
        /// <summary>
        /// The preview region has four edges with four separate flags; setting some edges leaves
        /// the others flagged false.
        /// </summary>
        public bool IsWholeSlidePreviewRoiLeft { get; set; } = false;
        public int WholeSlidePreviewRoiLeft
        {
            get { return m_WholeSlidePreviewRoiLeft; }
            set
            {
                m_WholeSlidePreviewRoiLeft = value;
                IsWholeSlidePreviewRoiLeft = true;
            }
        }

        private int m_WholeSlidePreviewRoiTop;
        public bool IsWholeSlidePreviewRoiTop { get; set; } = false;
        public int WholeSlidePreviewRoiTop
        {
            get { return m_WholeSlidePreviewRoiTop; }
            set
            {
                m_WholeSlidePreviewRoiTop = value;
                IsWholeSlidePreviewRoiTop = true;
            }
        }

        private int m_WholeSlidePreviewRoiRight;
        public bool IsWholeSlidePreviewRoiRight { get; set; } = false;
        public int WholeSlidePreviewRoiRight
        {
            get { return m_WholeSlidePreviewRoiRight; }
            set
            {
                m_WholeSlidePreviewRoiRight = value;
                IsWholeSlidePreviewRoiRight = true;
            }
        }

        private int m_WholeSlidePreviewRoiBottom;
        public bool IsWholeSlidePreviewRoiBottom { get; set; } = false;
        public int WholeSlidePreviewRoiBottom
        {
            get { return m_WholeSlidePreviewRoiBottom; }
            set
            {
                m_WholeSlidePreviewRoiBottom = value;
                IsWholeSlidePreviewRoiBottom = true;
            }
        }

        private int m_WholeSlideBarcodeRoiLeft;
        /// <summary>
        /// Same four-edge layout as the preview region, each edge with its own flag.
        /// </summary>
        public bool IsWholeSlideBarcodeRoiLeft { get; set; } = false;
        public int WholeSlideBarcodeRoiLeft
        {
            get { return m_WholeSlideBarcodeRoiLeft; }
            set
            {
                m_WholeSlideBarcodeRoiLeft = value;
                IsWholeSlideBarcodeRoiLeft = true;
            }
        }

        private int m_WholeSlideBarcodeRoiTop;
        public bool IsWholeSlideBarcodeRoiTop { get; set; } = false;
        public int WholeSlideBarcodeRoiTop
        {
            get { return m_WholeSlideBarcodeRoiTop; }
            set
            {
                m_WholeSlideBarcodeRoiTop = value;
                IsWholeSlideBarcodeRoiTop = true;
            }
        }

        private int m_WholeSlideBarcodeRoiRight;
        public bool IsWholeSlideBarcodeRoiRight { get; set; } = false;
        public int WholeSlideBarcodeRoiRight
        {
            get { return m_WholeSlideBarcodeRoiRight; }
            set
            {
                m_WholeSlideBarcodeRoiRight = value;
                IsWholeSlideBarcodeRoiRight = true;
            }
        }

        private int m_WholeSlideBarcodeRoiBottom;
        public bool IsWholeSlideBarcodeRoiBottom { get; set; } = false;
        public int WholeSlideBarcodeRoiBottom
        {
            get { return m_WholeSlideBarcodeRoiBottom; }
            set
            {
                m_WholeSlideBarcodeRoiBottom = value;
                IsWholeSlideBarcodeRoiBottom = true;
            }
        }

        private uint m_OriginalScanmapROIOffsetXPixels;
        /// <summary>
        /// Unsigned, so negative offsets cannot be stored; each of the four scan map values has its
        /// own flag.
        /// </summary>
        public bool IsOriginalScanmapROIOffsetXPixels { get; set; } = false;
        public uint OriginalScanmapROIOffsetXPixels
        {
            get { return m_OriginalScanmapROIOffsetXPixels; }
            set
            {
                m_OriginalScanmapROIOffsetXPixels = value;
                IsOriginalScanmapROIOffsetXPixels = true;
            }
        }

        private uint m_OriginalScanmapROIOffsetYPixels;
        public bool IsOriginalScanmapROIOffsetYPixels { get; set; } = false;
        public uint OriginalScanmapROIOffsetYPixels
        {
            get { return m_OriginalScanmapROIOffsetYPixels; }
            set
            {
                m_OriginalScanmapROIOffsetYPixels = value;
                IsOriginalScanmapROIOffsetYPixels = true;
            }
        }

        private uint m_OriginalScanmapWidthPixels;
        public bool IsOriginalScanmapWidthPixels { get; set; } = false;
        public uint OriginalScanmapWidthPixels
        {
            get { return m_OriginalScanmapWidthPixels; }
            set
            {
                m_OriginalScanmapWidthPixels = value;
                IsOriginalScanmapWidthPixels = true;
            }
        }

        private uint m_OriginalScanmapHeightPixels;
        public bool IsOriginalScanmapHeightPixels { get; set; } = false;
        public uint OriginalScanmapHeightPixels
        {
            get { return m_OriginalScanmapHeightPixels; }
            set
            {
                m_OriginalScanmapHeightPixels = value;
                IsOriginalScanmapHeightPixels = true;
            }
        }

        private int m_OriginalCompressionType;
        /// <summary>
        /// Type and factor are flagged separately, so one can be known without the other.
        /// </summary>
        public bool IsOriginalCompressionType { get; set; } = false;
        public int OriginalCompressionType
        {
            get { return m_OriginalCompressionType; }
            set
            {
                m_OriginalCompressionType = value;
                IsOriginalCompressionType = true;
            }
        }

        private int m_OriginalCompressionFactor;
        public bool IsOriginalCompressionFactor { get; set; } = false;
        public int OriginalCompressionFactor
        {
            get { return m_OriginalCompressionFactor; }
            set
            {
                m_OriginalCompressionFactor = value;
                IsOriginalCompressionFactor = true;
            }
        }
        #endregion

        #region Common Members
        /// <summary>
        /// Assigned only by the full constructor after the count check, so it holds at least one
        /// optical path there; the ObjectiveMagnification setter handles the null case left by the
        /// default constructor.
        /// </summary>
        internal OpticalPathsCommonData OpticalData { get; set; }
        #endregion

        #region SyncObject
        /// <summary>
        /// A private object used only to serialize CompleteDataSet and cloning in CloneDataset.
        /// </summary>
        private readonly object m_SyncObject = new object();
        #endregion
    }
}
