namespace Converter
{
    // Handler of the event raised when the DICOM basic offset table of a conversion overflows.
    public delegate void DBOTOverflowEventHadler(object sender, CBOTOverflowEventArg e);
}
