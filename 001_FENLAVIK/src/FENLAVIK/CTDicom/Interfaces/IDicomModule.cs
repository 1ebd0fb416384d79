/*
 * Declares the members a DICOM module exposes: three parameterless setup calls, one taking an XML
 * parameters document, and one taking an IDcmDataSet.
 */
using _fenlaVik.CTDicom.DICOMModules;
using _fenlaVik.Interfaces;


namespace _fenlaVik.CTDicom.Interfaces
{
    public interface IDicomModule
    {
        void InitModule();
        void ConfigureModule(System.Xml.XmlDocument CTParametersDocument);
        void PrepareModule();

        void SetModule( IDcmDataSet dicomItems);
    }

}
