namespace Converter.SharedResources
{
    /// <summary>
    /// Constants shared by the windows of the converter.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Stability of the current version ("RTM" for a released version).
        /// </summary>
        public const string CURRENT_VERSION = _calvoNor.VersionInformation._StabilityFlag;
    }
}
