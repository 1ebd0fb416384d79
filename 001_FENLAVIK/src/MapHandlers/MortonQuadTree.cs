using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace _fenlaVik.MapHandlers
{
    /// <summary>
    /// The map of a zoom level whose tiles are stored in Morton (Z-order) order: it tells the ordinal number in one XY plane
    /// of the frame holding the tile with a given Morton code (see <see cref="OptimizedMap.CalcMortonCode"/>).
    /// <para>Serialized form (Deflate compressed, like the rectangle region maps): the quad tree of the tiles walked depth first
    /// from the root, the four quadrants of a node in Morton order. A node above the last level is one byte whose bit i is set
    /// if its quadrant i holds any tile; a node on the last level is one tile: the UInt32 (little endian) ordinal number of its
    /// frame in the plane. With n levels the root covers 2^(n-1) x 2^(n-1) tiles.</para>
    /// </summary>
    internal class MortonQuadTree
    {
        /// <summary>
        /// Morton code of the tile - ordinal number of its frame in the plane
        /// </summary>
        SortedDictionary<uint, uint> m_Tiles = new SortedDictionary<uint, uint>();

        internal MortonQuadTree() // empty constructor
        {
        }

        internal MortonQuadTree(byte[] MapRegionStream, uint LevelCount, bool AreMapsGZipCompressed, TDHScanmap ScanMap)
        {
            this.LevelCount = LevelCount;
            MemoryStream strm;
            if (AreMapsGZipCompressed)
                strm = RectangleRegionList.DecompressGZip(MapRegionStream);
            else
                strm = new MemoryStream(MapRegionStream);
            if (LevelCount > 0)
            {
                using (var reader = new BinaryReader(strm))
                    ReadNode(reader, 0, 0, ScanMap);
            }
        }

        /// <summary>
        /// The map of a smaller zoom level: a tile there covers 2^ZoomlevelDifference x 2^ZoomlevelDifference tiles of the larger one,
        /// and its frames follow each other in Morton order.
        /// </summary>
        internal MortonQuadTree(MortonQuadTree LargerMap, int ZoomlevelDifference, TDHScanmap ScanMap)
        {
            int shift = 2 * ZoomlevelDifference;
            uint tileOrdinalnumberInPlane = 0;
            bool isFirst = true;
            uint prevCode = 0;
            foreach (uint largerCode in LargerMap.m_Tiles.Keys)
            {
                uint code = (uint)((ulong)largerCode >> shift);
                if (!isFirst && code == prevCode)
                    continue;
                AddTile(code, tileOrdinalnumberInPlane++, ScanMap);
                prevCode = code;
                isFirst = false;
            }
            if (LargerMap.LevelCount > ZoomlevelDifference)
                LevelCount = LargerMap.LevelCount - (uint)ZoomlevelDifference;
            else
                LevelCount = m_Tiles.Count > 0 ? 1u : 0u;
        }

        /// <summary>
        /// The number of levels of the quad tree, the root and the level of the tiles included.
        /// </summary>
        internal uint LevelCount { get; private set; }

        internal void AddMortonNode(uint MortonCode, uint TileOrdinalnumberInPlane)
        {
            m_Tiles[MortonCode] = TileOrdinalnumberInPlane;
            if (LevelCount == 0)
                LevelCount = 1;
            while (((ulong)MortonCode >> (2 * (int)(LevelCount - 1))) != 0)
                LevelCount++;
        }

        internal uint GetRelativeTilePos(uint MortonCode, out bool WasNotFound)
        {
            WasNotFound = !m_Tiles.TryGetValue(MortonCode, out uint pos);
            return pos;
        }

        /// <summary>
        /// Serializes the quad tree and Deflate compress the stream containing the serialized data
        /// </summary>
        /// <remarks>Doesn't Flush, or close the Stream!</remarks>
        internal MemoryStream Serialize()
        {
            using (MemoryStream newStream = new MemoryStream())
            {
                if (LevelCount > 0 && m_Tiles.Count > 0)
                {
                    uint[] codes = m_Tiles.Keys.ToArray();
                    uint[] ordinals = m_Tiles.Values.ToArray();
                    using (var writer = new BinaryWriter(newStream, System.Text.Encoding.UTF8, true))
                        WriteNode(writer, codes, ordinals, 0, codes.Length, 0);
                }
                MemoryStream retStream = new MemoryStream();
                newStream.Position = 0;
                using (var g = new DeflateStream(retStream, CompressionLevel.Optimal, true))
                {
                    newStream.CopyTo(g);
                }
                return retStream;
            }
        }

        /// <summary>
        /// Writes the node holding the tiles Codes[Start..End), which share the quadrants of the levels above Level.
        /// </summary>
        private void WriteNode(BinaryWriter Writer, uint[] Codes, uint[] Ordinals, int Start, int End, int Level)
        {
            if (Level == LevelCount - 1)
            {
                Writer.Write(Ordinals[Start]);
                return;
            }
            int shift = 2 * ((int)LevelCount - 2 - Level);
            byte mask = 0;
            for (int i = Start; i < End; i++)
                mask |= (byte)(1 << (int)((Codes[i] >> shift) & 3));
            Writer.Write(mask);
            int childStart = Start;
            while (childStart < End)
            {
                uint quadrant = (Codes[childStart] >> shift) & 3;
                int childEnd = childStart + 1;
                while (childEnd < End && ((Codes[childEnd] >> shift) & 3) == quadrant)
                    childEnd++;
                WriteNode(Writer, Codes, Ordinals, childStart, childEnd, Level + 1);
                childStart = childEnd;
            }
        }

        private void ReadNode(BinaryReader Reader, uint CodePrefix, int Level, TDHScanmap ScanMap)
        {
            if (Level == LevelCount - 1)
            {
                AddTile(CodePrefix, Reader.ReadUInt32(), ScanMap);
                return;
            }
            byte mask = Reader.ReadByte();
            for (uint quadrant = 0; quadrant < 4; quadrant++)
            {
                if ((mask & (1 << (int)quadrant)) != 0)
                    ReadNode(Reader, (CodePrefix << 2) | quadrant, Level + 1, ScanMap);
            }
        }

        private void AddTile(uint MortonCode, uint TileOrdinalnumberInPlane, TDHScanmap ScanMap)
        {
            m_Tiles.Add(MortonCode, TileOrdinalnumberInPlane);
            if (ScanMap != null)
                ScanMap.FillTargetCells(DeinterleaveBits(MortonCode >> 1), DeinterleaveBits(MortonCode));
        }

        /// <summary>
        /// Inverse of the bit interleaving of <see cref="OptimizedMap.CalcMortonCode"/>: gathers the even bits.
        /// </summary>
        private static uint DeinterleaveBits(uint Code)
        {
            Code &= 0x55555555;
            Code = (Code | (Code >> 1)) & 0x33333333;
            Code = (Code | (Code >> 2)) & 0x0F0F0F0F;
            Code = (Code | (Code >> 4)) & 0x00FF00FF;
            Code = (Code | (Code >> 8)) & 0x0000FFFF;
            return Code;
        }
    }
}
