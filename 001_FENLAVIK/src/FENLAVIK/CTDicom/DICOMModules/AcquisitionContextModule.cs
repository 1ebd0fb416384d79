using _fenlaVik.CTDicom.Interfaces;
using _fenlaVik.Interfaces;
using System;
using System.Xml;

namespace _fenlaVik.CTDicom.DICOMModules
{
    /// <summary>
    /// DICOM Module for Acquisition Context Module.
    /// </summary>
    /// <remarks>
    /// Attribute Name    Tag        Type  Attribute Description
    /// >Include ‘Acquisition Context’ Macro Table
    /// </remarks>
    public class AcquisitionContextModule : IDicomModule
    {
        /// <summary>
        /// The DICOM Module for Acquisition Context Module.
        /// </summary>
        /// <remarks>
        /// Don`t call this constructor directly!!
        /// <para/>
        /// Instead construct the module by calling ModuleFactory.NewModule[ModuleName]
        /// </remarks>
        public AcquisitionContextModule()
        { }

        #region Interface IDicomModule

        public void InitModule()
        {
        }

        public void ConfigureModule(XmlDocument CTParametersDocument)
        {
        }

        public void PrepareModule()
        { }

        public void SetModule(IDcmDataSet dicomItems)
        {
            IDcmSequence Unused = __WrapperFactory.Instance.NewDcmSequence(Keyword.AcquisitionContextSequence);
            dicomItems.Set(Keyword.AcquisitionContextSequence, Unused, false);
        }

        #endregion Interface IDicomModule
    }
}
