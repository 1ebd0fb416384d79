namespace TMA.Provider.Project.Import.Model
{
    public class SourceFormat
    {
        public Format Format { get; set; }
        public string Extension { get; set; }
        public string Description { get; set; }

        public SourceFormat()
        {
        }

        public SourceFormat(Format format, string extension, string description)
        {
            Format = format;
            Extension = extension;
            Description = description;
        }
    }
}
