namespace Converter
{
    public enum ServerScanningState
    {
        Scanning,
        Scanned,
        Failed,
        ConversionFailure
    }
}
