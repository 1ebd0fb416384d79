namespace SlideConverter.Tests
{
    /// <summary>
    /// Encodes a uniformly grey baseline JPEG image: one quantization table, one-code Huffman tables, and for every
    /// block of every component a zero DC difference and an end of block.
    /// </summary>
    internal static class TestJpeg
    {
        public static byte[] Encode(int width, int height, int components)
        {
            var jpeg = new List<byte> { 0xFF, 0xD8 };
            AddSegment(jpeg, 0xDB, new byte[] { 0x00 }.Concat(Enumerable.Repeat((byte)1, 64)));
            var frame = new List<byte> { 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, (byte)components };
            var scan = new List<byte> { (byte)components };
            for (int c = 1; c <= components; c++)
            {
                frame.AddRange(new byte[] { (byte)c, 0x11, 0 });
                scan.AddRange(new byte[] { (byte)c, 0x00 });
            }
            scan.AddRange(new byte[] { 0, 63, 0 });
            AddSegment(jpeg, 0xC0, frame);
            AddSegment(jpeg, 0xC4, new byte[] { 0x00, 1 }.Concat(new byte[15]).Append((byte)0));
            AddSegment(jpeg, 0xC4, new byte[] { 0x10, 1 }.Concat(new byte[15]).Append((byte)0));
            AddSegment(jpeg, 0xDA, scan);

            // Two zero bits (DC category 0, end of block) a block, padded with one bits.
            int bits = 2 * ((width + 7) / 8) * ((height + 7) / 8) * components;
            for (int i = 0; i < bits; i += 8)
            {
                int count = Math.Min(8, bits - i);
                jpeg.Add((byte)((1 << (8 - count)) - 1));
            }
            jpeg.AddRange(new byte[] { 0xFF, 0xD9 });
            return jpeg.ToArray();
        }

        private static void AddSegment(List<byte> jpeg, byte marker, IEnumerable<byte> body)
        {
            byte[] data = body.ToArray();
            jpeg.AddRange(new byte[] { 0xFF, marker, (byte)((data.Length + 2) >> 8), (byte)(data.Length + 2) });
            jpeg.AddRange(data);
        }
    }
}
