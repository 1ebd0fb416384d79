using CommandLine;

namespace Converter
{
    /// <summary>
    /// Command line options of the converter.
    /// </summary>
    public class AppOptions
    {
        /// <summary>
        /// Work through the queue without showing the main window, and close when the queue is done.
        /// </summary>
        [Option('s', "silent", Required = false, HelpText = "Convert the queue without showing the main window and close when done.")]
        public bool Silent { get; set; }
    }
}
