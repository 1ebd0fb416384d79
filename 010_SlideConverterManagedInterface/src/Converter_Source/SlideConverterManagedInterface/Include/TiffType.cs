namespace SlideConverterManagedInterface
{
	/// <summary>
	/// Kinds of TIFF file written.
	/// </summary>
	public enum TiffType
	{
		/// <summary>
		/// TIFF or BigTIFF, depending on the size of the file.
		/// </summary>
		TiffTypeAutomatic = -1,
		/// <summary>
		/// Standard TIFF.
		/// </summary>
		TiffTypeSimpleTiff = 0,
		/// <summary>
		/// BigTIFF.
		/// </summary>
		TiffTypeBigTiff = 1
	}
}
