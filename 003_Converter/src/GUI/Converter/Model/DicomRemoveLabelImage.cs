namespace Converter
{
    public enum DicomRemoveLabelImage
    {
        No
    }
}
