namespace Converter
{
    public enum ActionForInputSlideOfConversion
    {
        KeepOnSuccess,
        DeleteOnSuccess
    }
}
