/*
 * Starts a report as a new dataset that carries over the patient and study identity of a source
 * instance. The constructor first creates an empty explicit VR little endian dataset. It then
 * copies attributes from the source through the property accessors: required ones always, optional
 * ones only when the source returns a value. ExtensibleSR builds on this by adding its own SOP
 * class, series and document attributes.
 */
using _fenlaVik.VRs;
using _fenlaVik.Interfaces;

namespace _fenlaVik
{
    /// <summary>
    /// DICOM Structured Report base class
    /// </summary>
    public class StructuredReport : CompositeInstance
    {
        #region CTOR
        public StructuredReport(CompositeInstance SourceInstance)
        {
            // Runs first, so the instance holds a new dataset before any copied attribute is
            // assigned.
            CreateTheDataset();
            
            #region Created this block based on Preservations.cs
            /* add the non-pixel public overable PS Copyable attributes */
            this.SpecificCharacterSet = SourceInstance.SpecificCharacterSet;
            // Required attributes are copied without a null check, so whatever the source returns
            // is passed on as it is.
            this.PatientName = SourceInstance.PatientName;
            this.PatientID = SourceInstance.PatientID;
            this.PatientBirthDate = SourceInstance.PatientBirthDate;
            this.PatientSex = SourceInstance.PatientSex;
            //OPT 
            string patientSpeciesDescription = SourceInstance.PatientSpeciesDescription;
            // Optional attributes are assigned only when present. A value missing in the source
            // stays unset here and is not assigned as null.
            if (patientSpeciesDescription != null)
                this.PatientSpeciesDescription = patientSpeciesDescription;            

            //OPT
            IDcmSequence patientSpeciesCodeSequence = SourceInstance.PatientSpeciesCodeSequence;
            // The object cast makes this a plain reference check, which bypasses any == overload
            // the sequence type may define.
            if ((object)patientSpeciesCodeSequence != null)
                this.PatientSpeciesCodeSequence = patientSpeciesCodeSequence;
            
            //OPT
            IDcmSequence patientBreedCodeSequence = SourceInstance.PatientBreedCodeSequence;
            if ((object)patientBreedCodeSequence != null)
                this.PatientBreedCodeSequence = patientBreedCodeSequence;          
            
            //OPT
            string patientBreedDescription = SourceInstance.PatientBreedDescription;
            if (patientBreedDescription != null)
                this.PatientBreedDescription = patientBreedDescription;

            
            //OPT
            IDcmSequence breedRegistrationSequence = SourceInstance.BreedRegistrationSequence;
            if ((object)breedRegistrationSequence != null)
                this.BreedRegistrationSequence = breedRegistrationSequence;
            
            //OPT VM:1 #VR:PN
            PN responsiblePerson = SourceInstance.ResponsiblePerson;
            // The PN value is checked the same way as the sequences, by reference through the
            // object cast.
            if ((object)responsiblePerson != null)
                this.ResponsiblePerson = responsiblePerson;
            
            //OPT VM:1 #VR:LO
            string responsibleOrganization = SourceInstance.ResponsibleOrganization;
            if (responsibleOrganization != null)
                this.ResponsibleOrganization = responsibleOrganization;
            

            //OPT
            string deidentificationMethod = SourceInstance.DeidentificationMethod;
            if (deidentificationMethod != null)
                this.DeidentificationMethod = deidentificationMethod;



            //OPT
            IDcmSequence deidentificationMethodCodeSequence = SourceInstance.DeidentificationMethodCodeSequence;
            if ((object)deidentificationMethodCodeSequence != null)
                this.DeidentificationMethodCodeSequence = deidentificationMethodCodeSequence;

            // Using the same StudyInstanceUID places the report in the same study as the source.
            this.StudyInstanceUID = SourceInstance.StudyInstanceUID;
            
            this.StudyDate = SourceInstance.StudyDate;
            this.StudyTime = SourceInstance.StudyTime;
            this.ReferringPhysicianName = SourceInstance.ReferringPhysicianName;
            /* add the non-pixel public Min2 PS Copyable  attributes */
            this.StudyID = SourceInstance.StudyID;
            this.AccessionNumber = SourceInstance.AccessionNumber;
            this.Manufacturer = SourceInstance.Manufacturer;
            #endregion

        }

        #endregion
        void CreateTheDataset()
        {
            // Any dataset the instance already held is replaced, not merged.
            this.DataSet = __WrapperFactory.Instance.NewDcmDataSet(WSITransferSyntaxes.ExplicitVRLittleEndian);
        }
    }
}
