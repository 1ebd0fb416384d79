namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    // The column headers of the lookup sheet that hold the fixed attributes of a sample;
    // every other column holds medical information about the donor.
    public static class SampleSchema
    {
        public static readonly CoreAttribute SampleId =
            new CoreAttribute("Unique TMA sample ID", AttributeType.Required);

        public static readonly CoreAttribute BlockId =
            new CoreAttribute("Block ID", AttributeType.Required);

        public static readonly CoreAttribute BlockName =
            new CoreAttribute("Block Name", AttributeType.Optional);

        public static readonly CoreAttribute DonorId =
            new CoreAttribute("Donor ID", AttributeType.RequiredHeader);

        public static readonly CoreAttribute DonorImageLink =
            new CoreAttribute("Donor Image Link", AttributeType.Optional);

        public static readonly CoreAttribute OverlaySlide =
            new CoreAttribute("Overlay Slide", AttributeType.Optional);

        public static readonly CoreAttribute SpotSlide =
            new CoreAttribute("Spot Slide", AttributeType.Optional);

        public static readonly CoreAttribute DonorCoreHeight =
            new CoreAttribute("Donor Core Height", AttributeType.Optional);

        public static readonly CoreAttribute AnnotationName =
            new CoreAttribute("Annotation Name", AttributeType.Optional);

        public static readonly CoreAttribute AnnotationColor =
            new CoreAttribute("Annotation Color", AttributeType.Optional);

        public static readonly CoreAttribute AnnotationComment =
            new CoreAttribute("Annotation Comment", AttributeType.Optional);

        public static readonly CoreAttribute SectorName =
            new CoreAttribute("Sector Name", AttributeType.Optional);
    }
}
