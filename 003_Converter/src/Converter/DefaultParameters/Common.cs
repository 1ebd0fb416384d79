namespace Converter.DefaultParameters {
    
    
    /// <summary>
    /// Values shared by the conversion switches of all inputs.
    /// </summary>
    internal static class Common {
        
        /// <summary>
        /// Name of the parameter that passes an opened SlideIO slide to the slide reader.
        /// </summary>
        public const string Common_idSlideIOParameterName = "SlideIO";
    }
}
