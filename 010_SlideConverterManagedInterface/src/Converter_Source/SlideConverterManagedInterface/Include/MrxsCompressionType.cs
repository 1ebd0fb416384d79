namespace SlideConverterManagedInterface
{
	/// <summary>
	/// Compression types of MRXS output (values of the output compression type).
	/// </summary>
	public enum MrxsCompressionType
	{
		/// <summary>
		/// Lossless PNG compression.
		/// </summary>
		MrxsCompressionPngLossless = 2,
		/// <summary>
		/// JPEG compression with a quality factor.
		/// </summary>
		MrxsCompressionJpeg = 3,
		/// <summary>
		/// JPEG 2000 compression with a quality factor.
		/// </summary>
		MrxsCompressionJpeg2000 = 5
	}
}
