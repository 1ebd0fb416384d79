using System.Collections.Generic;

namespace TMA.Provider.Project.Import.Model
{
    public class RecipientBlock
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Columns { get; set; }
        public int Rows { get; set; }
        public List<Sector> Sectors { get; set; }
        public List<Core> Cores { get; set; }

        public RecipientBlock()
        {
            Sectors = new List<Sector>();
            Cores = new List<Core>();
        }
    }
}
