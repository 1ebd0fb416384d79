namespace Converter
{
    public enum SlideUtilization
    {
        Edit
    }
}
