namespace Converter
{
    public enum FileType
    {
        FT_LOCAL,
        FT_CC_SERVER,
        FT_DICOM_SERVER,
        FT_DICOM_SERVER_STOWRS
    }
}
