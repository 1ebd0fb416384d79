namespace SlideConverterManagedInterface
{
	/// <summary>
	/// Subtypes of DICOM VL Whole Slide Microscopy Image output (dimension organization of the tiles).
	/// </summary>
	public enum DicomSubtype
	{
		/// <summary>
		/// TILED_FULL: all tiles present, in full order.
		/// </summary>
		DICOM_TILED_FULL = 0,
		/// <summary>
		/// TILED_SPARSE: tiles with explicit positions, row by row.
		/// </summary>
		DICOM_TILED_SPARSE_NORMAL = 1,
		/// <summary>
		/// TILED_SPARSE: tiles with explicit positions, in Morton (Z) order.
		/// </summary>
		DICOM_TILED_SPARSE_MORTON = 2
	}
}
