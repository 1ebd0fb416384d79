namespace Converter
{
    public enum ServerFolderType
    {
        SFT_CCFOLDER,
        SFT_CCBARCODEPARSE,
        SFT_INDIVIDUAL
    }
}
