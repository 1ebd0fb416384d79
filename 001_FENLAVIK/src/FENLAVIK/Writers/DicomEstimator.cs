namespace _fenlaVik
{
  /// <summary>
  /// Estimates how the frames of a compressed CT volume are split into concatenation instances so that
  /// the pixel data of one instance stays within the standard limit of 3.5G bytes.
  /// </summary>
  public static class DicomEstimator
  {
    /// <summary>
    /// The size limit of the pixel data of one instance.
    /// </summary>
    public const ulong c_MaxBytesPerInstance = 3500000000UL;

    /// <summary>
    /// Estimates the frame count of one instance and the number of instances.
    /// </summary>
    /// <param name="columns">The width of a frame.</param>
    /// <param name="rows">The height of a frame.</param>
    /// <param name="bytesPerSample">The bytes of one pixel sample.</param>
    /// <param name="frames">The frame count of the volume.</param>
    /// <param name="compressionFactor">The ratio of the raw and the compressed size; 0 or 1 means the raw size.</param>
    /// <returns>The frame count of one instance (at least 1) and the number of instances needed.</returns>
    public static (long MaxFramesPerInstance, long Concatenations) Estimate(int columns, int rows, int bytesPerSample, int frames, int compressionFactor)
    {
      ulong rawBytesPerFrame = (ulong)columns * (ulong)rows * (ulong)bytesPerSample;
      ulong bytesPerFrame = rawBytesPerFrame / (ulong)System.Math.Max(compressionFactor, 1);
      if (bytesPerFrame == 0)
        bytesPerFrame = 1;

      long maxFramesPerInstance = (long)System.Math.Min(c_MaxBytesPerInstance / bytesPerFrame, (ulong)System.Math.Max(frames, 1));
      if (maxFramesPerInstance < 1)
        maxFramesPerInstance = 1;

      long concatenations = (frames + maxFramesPerInstance - 1) / maxFramesPerInstance;
      return (maxFramesPerInstance, System.Math.Max(concatenations, 1));
    }
  }
}
