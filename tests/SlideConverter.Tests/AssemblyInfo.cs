// The DICOM WSI library keeps the state of its network targets in static members: one conversion at a time, as in
// the Converter.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
