/*
 * Builds a structured report from a source instance and fills in its report-specific attributes.
 * The base constructor copies the patient and study data. Init, which the constructor does not
 * call, then sets the SOP class, a new series and the document header, in that order.
 */
using System;
using _fenlaVik.VRs;
using _fenlaVik.Interfaces;

namespace _fenlaVik
{
    public class ExtensibleSR : StructuredReport
    {
        #region public Constants

        public const string c_ExtensibleSRSOPClassUID = "1.2.840.10008.5.1.4.1.1.88.35";

        #endregion

        #region CTOR
        public  ExtensibleSR(CompositeInstance SourceInstance) : base(SourceInstance)
        {
          
        }

        #endregion
        #region Init Methods
        /// <summary>
        /// Must be called after construction. Each call writes a newly generated SeriesInstanceUID
        /// and a new content timestamp.
        /// </summary>
        protected internal void Init()
        {
            InitSOPCommonModuleAttrs();
            InitSRDocumentSeriesModuleAttrs();

            InitSRDocumentGeneralModuleAttrs();
        }
        protected internal override void InitSOPCommonModuleAttrs()
        {
            base.InitSOPCommonModuleAttrs();
            // Comes after the base call, so this class's SOP class UID is the last value written
            // to SOPClassUID.
            DataSet.Set<string>(Keyword.SOPClassUID, c_ExtensibleSRSOPClassUID, false);            
        }
        protected internal virtual void InitSRDocumentSeriesModuleAttrs()
        {
            DataSet.Set<string>(Keyword.Modality,"SR", false);        
            DataSet.Set<string>(Keyword.SeriesInstanceUID, TypeHelper.GetNewDicomUID(), false);
            DataSet.Set<int>(Keyword.SeriesNumber, 1, false);        
            // The referenced procedure step sequence and the referenced request sequence are both
            // created empty.
            var v = __WrapperFactory.Instance.NewDcmSequence(Keyword.ReferencedPerformedProcedureStepSequence);  
            DataSet.Set<IDcmSequence>(Keyword.ReferencedPerformedProcedureStepSequence, v, false);
        }
        protected internal virtual void InitSRDocumentGeneralModuleAttrs()
        {
            DataSet.Set<int>(Keyword.InstanceNumber, 1, false);         
            DataSet.Set<string>(Keyword.CompletionFlag, "PARTIAL", false);
            DataSet.Set<string>(Keyword.VerificationFlag, "UNVERIFIED", false);
            var v = __WrapperFactory.Instance.NewDcmSequence(Keyword.ReferencedRequestSequence);
            DataSet.Set<IDcmSequence>(Keyword.ReferencedRequestSequence, v, false);
            // One DateTime snapshot feeds both ContentDate and ContentTime, so the stored date and
            // time describe the same instant and cannot fall on either side of midnight.
            var ContentDate = System.DateTime.Now;         
            DataSet.Set<DateTime>(Keyword.ContentDate, ContentDate, false);
            DataSet.Set<DateTime>(Keyword.ContentTime, ContentDate, false);
        }
        #endregion
    }
}
