namespace Converter
{
    public enum FolderType
    {
        FT_NULL,
        FT_FOLDER
    }
}
