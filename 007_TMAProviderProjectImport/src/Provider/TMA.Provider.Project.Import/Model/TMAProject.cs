using System.Collections.Generic;

namespace TMA.Provider.Project.Import.Model
{
    public class TMAProject
    {
        public string Version { get; set; }
        public List<DonorBlock> DonorBlocks { get; set; }
        public List<RecipientBlock> RecipientBlocks { get; set; }

        public TMAProject()
        {
            DonorBlocks = new List<DonorBlock>();
            RecipientBlocks = new List<RecipientBlock>();
        }

        public TMAProject(string version) : this()
        {
            Version = version;
        }
    }
}
