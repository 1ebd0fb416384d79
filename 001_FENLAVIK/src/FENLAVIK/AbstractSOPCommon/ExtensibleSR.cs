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
        protected internal void Init()
        {
            InitSOPCommonModuleAttrs();
            InitSRDocumentSeriesModuleAttrs();

            InitSRDocumentGeneralModuleAttrs();
        }
        protected internal override void InitSOPCommonModuleAttrs()
        {
            base.InitSOPCommonModuleAttrs();
            DataSet.Set<string>(DcmKeyWords.Get(DcmKeyCodes.SOPClassUID), c_ExtensibleSRSOPClassUID, false);            
        }
        protected internal virtual void InitSRDocumentSeriesModuleAttrs()
        {
            DataSet.Set<string>(DcmKeyWords.Get(DcmKeyCodes.Modality),"SR", false);        
            DataSet.Set<string>(DcmKeyWords.Get(DcmKeyCodes.SeriesInstanceUID), TypeHelper.GetNewDicomUID(), false);
            DataSet.Set<int>(DcmKeyWords.Get(DcmKeyCodes.SeriesNumber), 1, false);        
            var v = __WrapperFactory.Instance.NewDcmSequence(DcmKeyWords.Get(DcmKeyCodes.ReferencedPerformedProcedureStepSequence));  
            DataSet.Set<IDcmSequence>(DcmKeyWords.Get(DcmKeyCodes.ReferencedPerformedProcedureStepSequence), v, false);
        }
        protected internal virtual void InitSRDocumentGeneralModuleAttrs()
        {
            DataSet.Set<int>(DcmKeyWords.Get(DcmKeyCodes.InstanceNumber), 1, false);         
            DataSet.Set<string>(DcmKeyWords.Get(DcmKeyCodes.CompletionFlag), "PARTIAL", false);
            DataSet.Set<string>(DcmKeyWords.Get(DcmKeyCodes.VerificationFlag), "UNVERIFIED", false);
            var v = __WrapperFactory.Instance.NewDcmSequence(DcmKeyWords.Get(DcmKeyCodes.ReferencedRequestSequence));
            DataSet.Set<IDcmSequence>(DcmKeyWords.Get(DcmKeyCodes.ReferencedRequestSequence), v, false);
            var ContentDate = System.DateTime.Now;         
            DataSet.Set<DateTime>(DcmKeyWords.Get(DcmKeyCodes.ContentDate), ContentDate, false);
            DataSet.Set<DateTime>(DcmKeyWords.Get(DcmKeyCodes.ContentTime), ContentDate, false);
        }
        #endregion
    }
}
