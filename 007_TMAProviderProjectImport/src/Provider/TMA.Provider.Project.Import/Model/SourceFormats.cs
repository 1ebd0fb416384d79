using System.Collections.Generic;

namespace TMA.Provider.Project.Import.Model
{
    public class SourceFormats
    {
        public List<SourceFormat> Formats { get; set; }

        public SourceFormats()
        {
            Formats = new List<SourceFormat>();
        }
    }
}
