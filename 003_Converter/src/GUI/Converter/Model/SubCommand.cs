using SlideConverterManagedInterface;

namespace Converter
{
    /// <summary>
    /// A slide of a folder conversion that did not finish cleanly.
    /// </summary>
    public class SubCommand
    {
        public SlideFormat format { get; set; }
        public string path { get; set; }
        public string errormessage { get; set; }
        public ConvertStatus status { get; set; }
    }
}
