using System;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;

namespace _fenlaVik
{
    public class CompositeInstance
    {
        protected internal IDcmDataSet DataSet
        {
            get;
            set;
        }

        // 2: General subject (patient) information

        /// <summary>
        /// PatientName PatientName (0x0010, 0x0010)
        /// </summary>
        public PN PatientName
        {
            get { return new PN(DataSet.Get<string>(Keyword.PatientName)); }
            set { DataSet.Set(Keyword.PatientName, value.GetDicomRepresentation()); }
        }
        /// <summary>
        /// PatientID (0x0010, 0x0020)
        /// </summary>
        public string PatientID
        {
            get { return DataSet.Get<string>(Keyword.PatientID); }
            set { DataSet.Set(Keyword.PatientID, value); }
        }
        /// <summary> + Main Info 
        /// IssuerOfPatientID (0x0010, 0x0021)
        /// </summary>
        public string IssuerOfPatientID
        {
            get { return DataSet.Get<string>(Keyword.IssuerOfPatientID); }
            set { DataSet.Set(Keyword.IssuerOfPatientID, value); }
        }
        /// <summary> + Main Info 
        /// 	PatientBirthDate	Date of birth of the named patient.	(0010,0030) 
        /// </summary>
        public string PatientBirthDate
        {
            get { return DataSet.Get<string>(Keyword.PatientBirthDate); }
            set { DataSet.Set(Keyword.PatientBirthDate, value); }
        }
        /// <summary> + Main Info
        /// PatientSex Sex of the named patient. (0x0010,0x0040) 
        /// </summary>
        public string PatientSex
        {
            get { return DataSet.Get<string>(Keyword.PatientSex); }
            set { DataSet.Set(Keyword.PatientSex, value); }
        }

        /// <summary> + Main Info
        /// Patient Species Identification
        /// PatientSpeciesDescription Description of the patient's species (0x0010, 0x2201)
        /// </summary>
        public string PatientSpeciesDescription
        {
            get { return DataSet.Get<string>(Keyword.PatientSpeciesDescription); }
            set { DataSet.Set(Keyword.PatientSpeciesDescription, value); }
        }


        /// <summary> + Main Info
        /// Patient Species Identification
        /// PatientSpeciesCodeSequence (0x0010, 0x2202) Type 2 
        /// </summary>
        public IDcmSequence PatientSpeciesCodeSequence
        {
            get { return DataSet.GetWrappedSequence(Keyword.PatientSpeciesCodeSequence); }
            set { DataSet.Set<IDcmSequence>(Keyword.PatientSpeciesCodeSequence, value); }
            //	2	Sequence of codes identifying the species of the patient/subject being imaged. Exactly one Item is permitted in this Sequence. 
        }

        /// <summary> + Main Info
        ///  (0010, 2293) SQ PatientBreedCodeSequence
        /// </summary>
        public IDcmSequence PatientBreedCodeSequence
        {
            get { return DataSet.GetWrappedSequence(Keyword.PatientBreedCodeSequence); }
            set { DataSet.Set<IDcmSequence>(Keyword.PatientBreedCodeSequence, value); }
            //	2	Sequence of codes identifying the breed of the patient/subject being imaged. 
        }
        /// <summary> + Main Info
        ///  Patient Breed Identification
        /// (0010, 2292) LO PatientBreedDescription
        /// </summary>
        public string PatientBreedDescription
        {
            get { return DataSet.Get<string>(Keyword.PatientBreedDescription); }
            set { DataSet.Set(Keyword.PatientBreedDescription, value); }
        }
        /// <summary> + Main Info
        /// (0010, 2294) SQ BreedRegistrationSequence
        /// </summary>
        public IDcmSequence BreedRegistrationSequence
        {
            get { return DataSet.GetWrappedSequence(Keyword.BreedRegistrationSequence); }
            set { DataSet.Set<IDcmSequence>(Keyword.BreedRegistrationSequence, value); }
        }
        /// <summary>
        /// ResponsiblePerson Person responsible for the subject (may also be the subject) (0x0010, 0x2297) 
        /// </summary>
        public PN? ResponsiblePerson
        {
            get { return DataSet.Get<string>(Keyword.ResponsiblePerson) == null ? null : new PN(DataSet.Get<string>(Keyword.ResponsiblePerson)); }
            set { if (value is not null) DataSet.Set(Keyword.ResponsiblePerson, value.GetDicomRepresentation()); }
        }
        /// <summary>
        /// ResponsibleOrganization Organization responsible for the subject (may also be the subject) (0x0010, 0x2299) 
        /// </summary>
        public string ResponsibleOrganization
        {
            get { return DataSet.Get<string>(Keyword.ResponsibleOrganization); }
            set { DataSet.Set(Keyword.ResponsibleOrganization, value); }
        }


        // 10: Patient Identification Module
        /// <summary>
        /// DeidentificationMethod Description of the type of de-identification that has been performed on the instance (0x0012, 0x0063) 
        /// </summary>
        public string DeidentificationMethod
        {
            get { return DataSet.Get<string>(Keyword.DeidentificationMethod); }
            set { DataSet.Set(Keyword.DeidentificationMethod, value); }
        }
        /// <summary>
        /// DeidentificationMethodCodeSequence A DICOM representation of a Code indicating the type of de-identification that has been performed on the instance (0x0012, 0x0064) 
        /// </summary>
        public IDcmSequence DeidentificationMethodCodeSequence
        {
            get { return DataSet.GetWrappedSequence(Keyword.DeidentificationMethodCodeSequence); }
            set { DataSet.Set<IDcmSequence>(Keyword.DeidentificationMethodCodeSequence, value); }
        }


        // 9.5: General Composite IOD Entity-Relationship Model
        // 9.5.2: Study Entity Attributes
        //     9.5.2.1: General Study Module

        /// <summary>
        /// - StudyDate (0008,0020) 
        /// </summary>
        public string StudyDate
        {
            get { return DataSet.Get<string>(Keyword.StudyDate); }
            set { DataSet.Set(Keyword.StudyDate, value); }
        }
        /// <summary>
        /// - StudyTime (0008,0030) 
        /// </summary>
        public string StudyTime
        {
            get { return DataSet.Get<string>(Keyword.StudyTime); }
            set { DataSet.Set(Keyword.StudyTime, value); }
        }
        /// <summary>
        /// - AccessionNumber (0008,0050) 
        /// </summary>
        public string AccessionNumber
        {
            get { return DataSet.Get<string>(Keyword.AccessionNumber); }
            set { DataSet.Set(Keyword.AccessionNumber, value); }
        }
        /// <summary>
        /// - ReferringPhysicianName Name of the patient's referring physician (0008,0090)  
        /// </summary>
        public string ReferringPhysicianName
        {
            get { return DataSet.Get<string>(Keyword.ReferringPhysicianName); }
            set { DataSet.Set(Keyword.ReferringPhysicianName, value); }
        }
        /// <summary>
        /// - StudyInstanceUID Unique identifier for the Study.(0020,000D) 
        /// </summary>
        public string StudyInstanceUID
        {
            get { return DataSet.Get<string>(Keyword.StudyInstanceUID); }
            set { DataSet.Set(Keyword.StudyInstanceUID, value); }
        }
        /// <summary>
        /// - StudyID User or equipment generated Study identifier (0020,0010) 
        /// </summary>
        public string StudyID
        {
            get { return DataSet.Get<string>(Keyword.StudyID); }
            set { DataSet.Set(Keyword.StudyID, value); }
        }

        // 9.5.3: Series Entity Attributes
        //     9.5.3.3: General Series Module
        /// <summary>
        /// - SeriesUID Unique identifier of the Series (0020,000E) 
        /// </summary>
        public string SeriesUID
        {
            get { return DataSet.Get<string>(Keyword.SeriesInstanceUID); }
            set { DataSet.Set(Keyword.SeriesInstanceUID, value); }
        }

        // -------------------------------
        // 5: Content Identification
        /// <summary>
        /// -SpecificCharacterSet (0008,0005)
        /// </summary>
        public string SpecificCharacterSet
        {
            get { return DataSet.Get<string>(Keyword.SpecificCharacterSet); }
            set { DataSet.Set(Keyword.SpecificCharacterSet, value); }
        }
        /// <summary>
        /// -SOPClassUID (0008,0016)
        /// </summary>
        public string? SOPClassUID
        {
            get { return DataSet.Get<string>(Keyword.SOPClassUID); }
            set { DataSet.Set(Keyword.SOPClassUID, value); }
        }
        /// <summary>
        /// -SOPInstanceUID (0008,0018)
        /// </summary>
        public string? SOPInstanceUID
        {
            get { return DataSet.Get<string>(Keyword.SOPInstanceUID); }
            set { DataSet.Set(Keyword.SOPInstanceUID, value); }
        }

        // -------------------------------
        // 6.9: Equipment
        /// <summary>
        /// - Manufacturer              Tag:(0008, 0070) Manufacturer of the equipment that produced the Instance
        /// </summary>
        public string Manufacturer
        {
            get { return DataSet.Get<string>(Keyword.Manufacturer); }
            set { DataSet.Set(Keyword.Manufacturer, value); }
        }
        /// <summary>
        /// - ManufacturersModelName   Tag:(0008, 1090) Manufacturer's model name of the equipment that produced the Instance. 
        /// </summary>
        public string ManufacturersModelName
        {
            get { return DataSet.Get<string>(Keyword.ManufacturerModelName); }
            set { DataSet.Set(Keyword.ManufacturerModelName, value); }
        }
        /// <summary> 6.9: DeviceSerialNumber	Serial number of the equipment that produced the instance. (0018,1000) 
        /// </summary>
        public string DeviceSerialNumber
        {
            get { return DataSet.Get<string>(Keyword.DeviceSerialNumber); }
            set { DataSet.Set(Keyword.DeviceSerialNumber, value); }
        }
        /// <summary> 6.9: SoftwareVersions	Manufacturer's designation of software version of the equipment that produced the Instance. (0018,1020)  
        /// </summary>
        public string[] SoftwareVersions
        {
            get { return DataSet.GetValues<string>(Keyword.SoftwareVersions); }
        }

        public CompositeInstance()
        {

        }

        protected internal virtual void InitSOPCommonModuleAttrs()
        {
            this.DataSet.Set(Keyword.SOPInstanceUID, TypeHelper.GetNewDicomUID());
        }
    }
}
