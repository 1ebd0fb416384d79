using System.Collections.Generic;

namespace TMA.Provider.Project.Import.Model
{
    public class DonorBlock
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<MedicalInfo> MedicalInfos { get; set; }

        public DonorBlock()
        {
            MedicalInfos = new List<MedicalInfo>();
        }
    }
}
