namespace SlideConverterManagedInterface
{
	/// <summary>
	/// Compression modes of tiled TIFF output.
	/// </summary>
	public enum TiledTiffCompressionType
	{
		/// <summary>
		/// JPEG compression with a quality factor.
		/// </summary>
		TiledTiffCompressionJpeg = 0,
		/// <summary>
		/// Lossless compression, 8 bits per channel.
		/// </summary>
		TiledTiffCompressionCompressed8bit = 1,
		/// <summary>
		/// Lossless compression, native bit depth.
		/// </summary>
		TiledTiffCompressionCompressedNative = 2,
		/// <summary>
		/// Uncompressed, 8 bits per channel.
		/// </summary>
		TiledTiffCompressionUncompressed8bit = 3,
		/// <summary>
		/// Uncompressed, native bit depth.
		/// </summary>
		TiledTiffCompressionUncompressedNative = 4
	}
}
