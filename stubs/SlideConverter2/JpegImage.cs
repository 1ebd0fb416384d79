// Stand-in for the native converter engine (SlideConverter2, a COM server on Windows): the JPEG input of a
// conversion. The engine hands the compressed image on as it is, so only the frame header (SOF) is read.
namespace SlideConverter2.wrapper
{
    /// <summary>
    /// A baseline or extended JPEG image: its bytes and the values of its frame header.
    /// </summary>
    public class JpegImage
    {
        /// <summary>
        /// Reads a JPEG file and its frame header.
        /// </summary>
        /// <param name="strPath">Path of the JPEG file.</param>
        /// <exception cref="InvalidDataException">The file is not a JPEG image with a frame header.</exception>
        public JpegImage(string strPath)
        {
            Data = File.ReadAllBytes(strPath);
            if (Data.Length < 4 || Data[0] != 0xFF || Data[1] != 0xD8)
            {
                throw new InvalidDataException($"'{strPath}' is not a JPEG image.");
            }

            int iPos = 2;
            while (iPos + 4 <= Data.Length)
            {
                if (Data[iPos] != 0xFF)
                {
                    throw new InvalidDataException($"'{strPath}' has a broken JPEG marker structure.");
                }

                byte bMarker = Data[iPos + 1];
                if (bMarker == 0xFF)
                {
                    // Fill byte.
                    iPos++;
                    continue;
                }

                int iLength = (Data[iPos + 2] << 8) | Data[iPos + 3];

                // SOF0..SOF15 except DHT (C4), JPG (C8) and DAC (CC).
                if (bMarker >= 0xC0 && bMarker <= 0xCF && bMarker != 0xC4 && bMarker != 0xC8 && bMarker != 0xCC)
                {
                    if (iPos + 10 > Data.Length)
                    {
                        break;
                    }

                    BitsPerSample = Data[iPos + 4];
                    Height = (Data[iPos + 5] << 8) | Data[iPos + 6];
                    Width = (Data[iPos + 7] << 8) | Data[iPos + 8];
                    Components = Data[iPos + 9];
                    IsBaseline = bMarker == 0xC0;
                    if (Width == 0 || Height == 0 || Components == 0 || iPos + 10 + 3 * Components > Data.Length)
                    {
                        throw new InvalidDataException($"'{strPath}' has an empty JPEG frame.");
                    }

                    // Sampling factors of the components (3 bytes each: identifier, factors, table).
                    for (int i = 1; i < Components; i++)
                    {
                        IsChromaSubsampled |= Data[iPos + 11 + 3 * i] != Data[iPos + 11];
                    }
                    return;
                }

                if (bMarker == 0xDA || bMarker == 0xD9)
                {
                    // Start of scan or end of image before any frame header.
                    break;
                }

                iPos += 2 + iLength;
            }

            throw new InvalidDataException($"'{strPath}' has no JPEG frame header.");
        }

        /// <summary>
        /// The bytes of the JPEG file.
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// Image width in pixels.
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// Image height in pixels.
        /// </summary>
        public int Height { get; }

        /// <summary>
        /// Number of colour components (1: grey, 3: colour).
        /// </summary>
        public int Components { get; }

        /// <summary>
        /// Sample precision in bits.
        /// </summary>
        public int BitsPerSample { get; }

        /// <summary>
        /// True for a baseline (SOF0) image.
        /// </summary>
        public bool IsBaseline { get; }

        /// <summary>
        /// True if the components are sampled differently (the chrominance of a colour image at a lower resolution).
        /// </summary>
        public bool IsChromaSubsampled { get; }
    }
}
