namespace _fenlaVik
{
    /// <summary>
    /// The DICOM toolkit wrapper the library works through. The caller of the library sets it once at start-up.
    /// </summary>
    public static class __WrapperFactory
    {
        public static DcmFactory Instance { get; set; }
    }
}
