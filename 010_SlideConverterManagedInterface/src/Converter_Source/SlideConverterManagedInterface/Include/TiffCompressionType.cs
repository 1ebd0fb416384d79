namespace SlideConverterManagedInterface
{
	/// <summary>
	/// Compression types of TIFF output (values of the output compression type).
	/// </summary>
	public enum TiffCompressionType
	{
		/// <summary>
		/// Uncompressed (bitmap) tiles.
		/// </summary>
		TiffCompressionBmp = 1,
		/// <summary>
		/// Lossless LZW compression.
		/// </summary>
		TiffCompressionLzw = 2,
		/// <summary>
		/// JPEG compression with a quality factor.
		/// </summary>
		TiffCompressionJpeg = 3
	}
}
