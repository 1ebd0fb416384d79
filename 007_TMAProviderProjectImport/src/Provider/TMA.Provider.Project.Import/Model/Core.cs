namespace TMA.Provider.Project.Import.Model
{
    public class Core
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public string Color { get; set; }
        public string DonorCoreHeight { get; set; }
        public string DonorBlockId { get; set; }
        public string SectorId { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }
    }
}
