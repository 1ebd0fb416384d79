using System.Text;

namespace SlideConverter.Tests
{
    /// <summary>
    /// Writes the structure of a little-endian TIFF file (no pixels): image file directories with the given tags.
    /// </summary>
    internal static class TestTiff
    {
        public const ushort ImageDescription = 270;
        public const ushort TileWidth = 322;
        public const ushort Xmp = 700;
        public const ushort NdpiFormatFlag = 65420;

        /// <summary>Writes a TIFF file of one directory per element; a tag's value is a string (ASCII) or a number (LONG).</summary>
        public static void Write(string path, params Dictionary<ushort, object>[] directories)
        {
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write("II"u8);
            writer.Write((ushort)42);
            writer.Write(8u);
            for (int d = 0; d < directories.Length; d++)
            {
                var tags = directories[d].OrderBy(x => x.Key).ToList();
                long start = stream.Position;
                long values = start + 2 + 12 * tags.Count + 4;
                var data = new List<byte>();
                writer.Write((ushort)tags.Count);
                foreach (var (tag, value) in tags)
                {
                    writer.Write(tag);
                    if (value is string text)
                    {
                        byte[] bytes = Encoding.ASCII.GetBytes(text + "\0");
                        writer.Write((ushort)2);
                        writer.Write((uint)bytes.Length);
                        writer.Write((uint)(values + data.Count));
                        data.AddRange(bytes);
                    }
                    else
                    {
                        writer.Write((ushort)4);
                        writer.Write(1u);
                        writer.Write(Convert.ToUInt32(value));
                    }
                }
                long next = d + 1 < directories.Length ? values + data.Count : 0;
                writer.Write((uint)next);
                writer.Write(data.ToArray());
            }
            File.WriteAllBytes(path, stream.ToArray());
        }
    }
}
