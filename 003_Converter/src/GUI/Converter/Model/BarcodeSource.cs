namespace Converter
{
    public enum BarcodeSource
    {
        BCS_SLIDENAME,
        BCS_BARCODE
    }
}
