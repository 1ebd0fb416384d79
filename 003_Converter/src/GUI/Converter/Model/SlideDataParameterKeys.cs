namespace Converter
{
    public enum SlideDataParameterKeys
    {
        SDPK_FOLDER_ID,
        SDPK_FOLDER_NAME,
        SDPK_FOLDER_PATH,
        SDPK_FOLDER_READ,
        SDPK_FOLDER_WRITE,
        SDPK_FOLDER_TYPE,
        SDPK_FOLDER_DESC,
        SDPK_SERVER_ADDRESS
    }
}
