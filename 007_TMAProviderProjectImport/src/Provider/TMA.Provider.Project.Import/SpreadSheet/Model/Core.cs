using System.Collections.Generic;

namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public class Core
    {
        public int Id { get; set; }

        public string DonorId { get; set; }
        public string DonorName { get; set; }

        public string BlockId { get; set; }
        public string BlockName { get; set; }
        public string SectorName { get; set; }

        public string DonorBlockImage { get; set; }
        public string OverlaySlide { get; set; }
        public string SpotSlide { get; set; }
        public string DonorCoreHeight { get; set; }

        public string AnnotationName { get; set; }
        public string AnnotationColor { get; set; }
        public string AnnotationComment { get; set; }

        public int Column { get; set; }
        public int Row { get; set; }

        public List<DynamicAttribute> DynamicAttributes { get; set; }

        public Core()
        {
            DynamicAttributes = new List<DynamicAttribute>();
        }
    }
}
