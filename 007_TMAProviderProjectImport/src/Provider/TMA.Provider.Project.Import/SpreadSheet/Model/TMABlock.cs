using System.Collections.Generic;

namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public class TMABlock
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<Core> Cores { get; set; }

        public BlockLayout CoreLayout { get; private set; }
        public BlockLayout DonorLayout { get; private set; }

        public TMABlock()
        {
            Cores = new List<Core>();
            CoreLayout = new BlockLayout(LayoutType.Core, this);
            DonorLayout = new BlockLayout(LayoutType.Donor, this);
        }
    }
}
