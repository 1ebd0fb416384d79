namespace SlideConverterManagedInterface
{
	/// <summary>
	/// How the files of tiled TIFF output are generated from the channels.
	/// </summary>
	public enum TiledTiffFileGeneration
	{
		/// <summary>
		/// One file per channel.
		/// </summary>
		ChannelWise = 0,
		/// <summary>
		/// Channels written as pseudo-colorized images (enhanced colors).
		/// </summary>
		PseudoColorized = 1
	}
}
