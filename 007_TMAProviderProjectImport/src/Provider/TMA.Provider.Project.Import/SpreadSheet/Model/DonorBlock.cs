using System.Collections.Generic;

namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public class DonorBlock
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<Core> Cores { get; set; }

        public DonorBlock()
        {
            Cores = new List<Core>();
        }
    }
}
