// The DICOM WSI library keeps the state of its network targets and of the CT writer in static members: one writing
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
