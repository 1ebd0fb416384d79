/*
 * Maps tile coordinates of a plane to sequential tile numbers. It keeps rectangles of occupied
 * cells, and each rectangle holds the number of its first tile; the cells inside a rectangle are
 * numbered row by row from that start. A list is filled in one of three ways: from a serialized
 * and optionally Deflate-compressed byte block, tile by tile through AddTile in Y-then-X order, or
 * by shrinking another list to a coarser zoom level. GetRelativeTilePos finds a cell through a
 * cached last hit and then a binary search, and both depend on the list being ordered by Y and
 * then X. Serialize writes the same 20-byte records that the stream constructor reads back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace _fenlaVik.MapHandlers
{
    internal class RectangleRegionList
    {
        /// <summary>
        /// Rectangles are kept in ascending Y-then-X order. The binary search in GetRelativeTilePos
        /// and the scan in FindPlaceFwd both rely on that order.
        /// </summary>
        List<TileRegion> m_RegionList = new List<TileRegion>();
        /// <summary>
        /// Used for faster search of frames
        /// </summary>
        TileRegion m_PrevHitRegion;
        /// <summary>
        /// Used for faster search of frames
        /// </summary>
        int m_PrevHitRegionIndex;

        /// <summary>
        /// Four-byte scratch buffer shared by every TileRegion read in the stream constructor,
        /// filled one field at a time.
        /// </summary>
        byte[] m_DeserializerBuffer = new byte[sizeof(Int32)];

        /// <summary>
        /// Guards the cached last-hit region and its index, which concurrent GetRelativeTilePos
        /// calls read and replace; the binary search itself runs outside the lock.
        /// </summary>
        readonly object m_SearchStateSyncObj = new object();

        /// <summary>
        /// Reads RectCount records from the block, inflating the block first when the flag is set.
        /// When ScanMap is given, every covered cell is marked in it.
        /// </summary>
        internal RectangleRegionList(byte[] MapRegionStream, uint RectCount, bool AreMapsGZipCompressed, TDHScanmap ScanMap)
        {
            MemoryStream strm;
            if (AreMapsGZipCompressed)
                strm = DecompressGZip(MapRegionStream);
            else
                strm = new MemoryStream(MapRegionStream);
            for (uint i = 0; i < RectCount; i++)
            {
                // Each record is five 4-byte values (X, Y, Width, Height, first tile number), read
                // in sequence from the stream's current position.
                var newRegion = new TileRegion(strm, m_DeserializerBuffer);
                m_RegionList.Add(newRegion);
                if (ScanMap != null)
                {
                    // Cells are passed as (row, column). A 3x2 region at X=4, Y=7 marks (7,4),
                    // (7,5), (7,6), (8,4), (8,5) and (8,6).
                    for (int y = newRegion.Y; y < newRegion.Y + newRegion.Height; y++)
                        for (int x = newRegion.X; x < newRegion.X + newRegion.Width; x++)
                            ScanMap.FillTargetCells(y, x);
                }
            }
            // Seeding the cache needs at least one region; with a RectCount of zero the index
            // lookup throws ArgumentOutOfRangeException.
            m_PrevHitRegionIndex = 0;
            m_PrevHitRegion = m_RegionList[m_PrevHitRegionIndex];
        }

        /// <summary>
        /// Marks every cell of every region in the given scanmap and returns that same object.
        /// Nothing in it is cleared first.
        /// </summary>
        internal TDHScanmap GetScanmap(TDHScanmap ScanMap)
        {
            foreach (var region in m_RegionList)
            {
                for (int y = region.Y; y < region.Y + region.Height; y++)
                    for (int x = region.X; x < region.X + region.Width; x++)
                        ScanMap.FillTargetCells(y, x);
            }
            return ScanMap;
        }

        /// <summary>
        /// Starts empty. The cached hit stays at its default zero-size value, which the Area check
        /// in GetRelativeTilePos treats as a reason to search from the start of the list.
        /// </summary>
        internal RectangleRegionList() // empty constructor
        {
        }

        /// <summary>
        /// Builds the region list of a coarser zoom level. Each rectangle of LargerMap is shrunk by
        /// 2^ZoomlevelDifference and folded into the list in turn; the cases below trim, widen,
        /// split into one-row strips or drop rectangles where the shrunk one meets earlier entries.
        /// Tile numbers are reassigned at the end. LargerMap must hold at least one region, because
        /// its first entry is read unconditionally.
        /// </summary>
        internal RectangleRegionList(RectangleRegionList LargerMap, int ZoomlevelDifference)
        {
            TileRegion newinsertion;
            // The first shrunk rectangle goes in unchanged; each later one is compared against the
            // tail of the list.
            var origRegion = LargerMap.m_RegionList[0];
            newinsertion = origRegion.ShrinkByPow2(ZoomlevelDifference);
            m_RegionList.Add(newinsertion);
            for (int j = 1; j < LargerMap.Count; j++)
            {
                origRegion = LargerMap.m_RegionList[j];
                newinsertion = origRegion.ShrinkByPow2(ZoomlevelDifference);
                // Walks backward from the last entry while that entry still reaches the new
                // rectangle, overlapping it in one direction and at least touching it in the
                // other.
                int i = m_RegionList.Count - 1;
                while (i >= 0 && m_RegionList.Count > 0 &&
                    (m_RegionList[i].Y + m_RegionList[i].Height > newinsertion.Y && m_RegionList[i].X + m_RegionList[i].Width >= newinsertion.X ||
                     m_RegionList[i].X + m_RegionList[i].Width > newinsertion.X && m_RegionList[i].Y + m_RegionList[i].Height >= newinsertion.Y))
                {
                    origRegion = m_RegionList[i];

                    // An earlier entry already covers the whole new rectangle. Stepping i back
                    // before breaking makes the i++ after the loop land on that entry, and the
                    // containment test there then skips insertion.
                    if (origRegion.IsWithin(newinsertion))
                    {
                        i--;
                        break;
                    }
                    // The new rectangle covers this entry, so an entry is removed. When the new
                    // rectangle also reaches lower, it is first re-based to start at an entry's
                    // top row and may be split.
                    if (newinsertion.IsWithin(m_RegionList[i]))
                    {
                        if (newinsertion.Y + newinsertion.Height > m_RegionList[i].Y + m_RegionList[i].Height)
                        {
                            bool bottomNotExists = true;
                            // Steps i past following entries that start at or below the new
                            // rectangle's second-last row. If an entry starts above that row, the
                            // new rectangle minus its top row is inserted at its sorted place and
                            // the new rectangle keeps a single row.
                            for (int k = i + 1; k < m_RegionList.Count; k++)
                            {
                                origRegion = m_RegionList[k];
                                if (origRegion.Y < newinsertion.Y + newinsertion.Height - 1)
                                {
                                    bottomNotExists = false;
                                    break;
                                } else
                                    i++;
                            }
                            newinsertion = new TileRegion(0, newinsertion.X, m_RegionList[i].Y, newinsertion.Width, newinsertion.Y + newinsertion.Height - m_RegionList[i].Y);
                            if (!bottomNotExists && newinsertion.Height > 1)
                            {
                                m_RegionList.Insert(FindPlaceFwd(i + 1, newinsertion.TruncTop(1)), newinsertion.TruncTop(1));
                                newinsertion = new TileRegion(0, newinsertion.X, newinsertion.Y, newinsertion.Width, 1);
                            }
                        }
                        m_RegionList.RemoveAt(i--);
                        continue;
                    }

                    // From here the entry extends below the new rectangle's top row, so the two
                    // share at least that row.
                    if (m_RegionList[i].Y + m_RegionList[i].Height > newinsertion.Y)
                    {
                        // The entry lies horizontally within the new rectangle's span. Its bottom
                        // row is cut off and the walk continues with the next earlier entry.
                        if (m_RegionList[i].X >= newinsertion.X && m_RegionList[i].X + m_RegionList[i].Width <= newinsertion.X + newinsertion.Width)
                        {
                            m_RegionList[i] = m_RegionList[i].TruncBottom(1);
                            i--;
                            continue;
                        }
                        // The entry spans the new rectangle horizontally, so the new rectangle
                        // loses its top row, which the entry already covers.
                        if (m_RegionList[i].X <= newinsertion.X && m_RegionList[i].X + m_RegionList[i].Width >= newinsertion.X + newinsertion.Width)
                        {
                            newinsertion = newinsertion.TruncTop(1);
                            i--;
                            continue;
                        }
                        // The two overlap or touch on one side horizontally. The variables left
                        // and right give the combined span: a new rectangle at X=3, Width=3 and an
                        // entry at X=5, Width=4 give left 3 and right 9, a combined width of 6.
                        if (m_RegionList[i].X <= newinsertion.X + newinsertion.Width && m_RegionList[i].X + m_RegionList[i].Width > newinsertion.X + newinsertion.Width
                                || m_RegionList[i].X + m_RegionList[i].Width >= newinsertion.X && m_RegionList[i].X < newinsertion.X
                                || newinsertion.X + newinsertion.Width > m_RegionList[i].X + m_RegionList[i].Width && newinsertion.X <= m_RegionList[i].X + m_RegionList[i].Width
                                || newinsertion.X + newinsertion.Width >= m_RegionList[i].X && newinsertion.X < m_RegionList[i].X)
                        {
                            int left = Math.Min(newinsertion.X, m_RegionList[i].X);
                            int right = Math.Max(newinsertion.X + newinsertion.Width, m_RegionList[i].X + m_RegionList[i].Width);
                            // The entry starts higher. If the two end on different rows, a one-row
                            // strip of the combined span is inserted after the entry at the new
                            // rectangle's top row, and the new rectangle moves down one row;
                            // otherwise the new rectangle takes the combined span. In both cases
                            // the entry loses its bottom row.
                            if (m_RegionList[i].Y < newinsertion.Y)
                            {
                                int insertY = newinsertion.Y,
                                    insertHeight = newinsertion.Height;
                                if (m_RegionList[i].Y + m_RegionList[i].Height != newinsertion.Y + newinsertion.Height)
                                {
                                    m_RegionList.Insert(i + 1, new TileRegion(0, left, insertY, right - left, 1));
                                    insertY++;
                                    insertHeight--;
                                    newinsertion = new TileRegion(0, newinsertion.X, insertY, newinsertion.Width, insertHeight);
                                }
                                else
                                    newinsertion = new TileRegion(0, left, insertY, right - left, insertHeight);

                                m_RegionList[i] = m_RegionList[i].TruncBottom(1);
                                i--;
                                continue;
                            }
                            // The two share a top row, so the entry is removed and the new
                            // rectangle takes the combined span. If the new rectangle is taller,
                            // it takes the entry's height, and a copy of it without its top row is
                            // inserted at its sorted place.
                            if (m_RegionList[i].Y == newinsertion.Y)
                            {
                                if (newinsertion.Height > m_RegionList[i].Height)
                                {
                                    m_RegionList.Insert(FindPlaceFwd(i + 1, newinsertion.TruncTop(1)), newinsertion.TruncTop(1));
                                    newinsertion = new TileRegion(0, left, m_RegionList[i].Y, right - left, m_RegionList[i].Height);
                                }
                                else
                                    newinsertion = new TileRegion(0, left, newinsertion.Y, right - left, newinsertion.Height);
                                m_RegionList.RemoveAt(i--);
                                continue;
                            }
                            // The spans overlap but the entry starts lower, so nothing is changed
                            // here.
                            i--;
                            continue;
                        }
                        if (m_RegionList[i].X + m_RegionList[i].Width >= newinsertion.X && m_RegionList[i].X < newinsertion.X
                            && m_RegionList[i].Y < newinsertion.Y && m_RegionList[i].Y + m_RegionList[i].Height == newinsertion.Y + newinsertion.Height)
                        {
                            m_RegionList[i] = m_RegionList[i].TruncBottom(1);
                            newinsertion = newinsertion.StrechToLeft(newinsertion.X - m_RegionList[i].X);
                            i--;
                            continue;
                        }
                        if (m_RegionList[i].X + m_RegionList[i].Width >= newinsertion.X && m_RegionList[i].X < newinsertion.X
                            && m_RegionList[i].Y < newinsertion.Y)
                        {
                            newinsertion = newinsertion.TruncTop(1);
                            i--;
                            continue;
                        }
                        if (m_RegionList[i].X + m_RegionList[i].Width >= newinsertion.X && m_RegionList[i].X < newinsertion.X
                            && m_RegionList[i].Y == newinsertion.Y)
                        {
                            newinsertion = newinsertion.StrechToLeft(newinsertion.X - m_RegionList[i].X);
                            m_RegionList.RemoveAt(i--);
                            continue;
                        }
                    }
                    // An entry matching none of the cases is left alone, and the walk moves one
                    // step back.
                    i--;
                }

                // i now points just past the last entry examined, or onto the containing entry
                // after the break above.
                i++;
                // Insertion is skipped when the entry at i already contains the new rectangle.
                if (!(m_RegionList.Count != i && m_RegionList[i].IsWithin(newinsertion)))
                {
                    // The new rectangle is inserted directly at i when it precedes the entry there
                    // in Y-then-X order, or appended when i is at the end.
                    if (m_RegionList.Count == 0
                        || i < m_RegionList.Count && (newinsertion.Y < m_RegionList[i].Y || newinsertion.Y == m_RegionList[i].Y && newinsertion.X < m_RegionList[i].X))
                    {
                        m_RegionList.Insert(i, newinsertion);
                    }
                    else if (i == m_RegionList.Count)
                    {
                        m_RegionList.Insert(i, newinsertion);
                    }
                    else
                    {
                        // Otherwise the position is searched for, first backward and then forward,
                        // until the new rectangle falls strictly between entries i-1 and i in
                        // Y-then-X order.
                        while (i >= 2 && !(newinsertion.Y >= m_RegionList[i].Y || newinsertion.Y == m_RegionList[i].Y && newinsertion.X >= m_RegionList[i].X))
                            i--;
                        i = Math.Max(i, 1);
                        while (i < m_RegionList.Count && !((newinsertion.Y > m_RegionList[i - 1].Y || newinsertion.Y == m_RegionList[i - 1].Y && newinsertion.X > m_RegionList[i - 1].X)
                            && (newinsertion.Y < m_RegionList[i].Y || newinsertion.Y == m_RegionList[i].Y && newinsertion.X < m_RegionList[i].X)))
                        {
                            i++;
                        }
                        // When the preceding entry and the new rectangle are both two rows tall
                        // and one row apart, the new one goes in as two one-row strips.
                        if (i > 0 && m_RegionList[i - 1].Y == newinsertion.Y - 1 && m_RegionList[i - 1].Height == 2 && newinsertion.Height == 2)
                        {
                            m_RegionList.Insert(i, new TileRegion(0, newinsertion.X, newinsertion.Y, newinsertion.Width, 1));
                            m_RegionList.Insert(i + 1, newinsertion.TruncTop(1));
                        }
                        else
                        {
                            m_RegionList.Insert(i, newinsertion);
                        }
                    }
                }

                // Looks back over entries whose bottom passes the new rectangle's top row. The
                // first one that starts higher and lies right of the new X loses its bottom row,
                // which is re-added as a one-row strip at position i+1.
                for (int k = i - 1; k >= 0; k--)
                {
                    if (m_RegionList[k].Y + m_RegionList[k].Height <= newinsertion.Y)
                        break;
                    if (m_RegionList[k].Y + m_RegionList[k].Height > newinsertion.Y && m_RegionList[k].Y < newinsertion.Y &&
                        m_RegionList[k].X > newinsertion.X)
                    {
                        m_RegionList[k] = m_RegionList[k].TruncBottom(1);
                        m_RegionList.Insert(i + 1, new TileRegion(0, m_RegionList[k].X, m_RegionList[k].Y + m_RegionList[k].Height, m_RegionList[k].Width, 1));
                        break;
                    }
                }

                // Joins the last two entries when they share X and Width and the second starts no
                // lower than the first's bottom edge. The first is stretched down to the second's
                // bottom: rows 4..5 and 6..7 become one entry covering rows 4..7.
                if (m_RegionList.Count > 1 && m_RegionList[m_RegionList.Count - 2].X == m_RegionList[m_RegionList.Count - 1].X
                        && m_RegionList[m_RegionList.Count - 2].Width == m_RegionList[m_RegionList.Count - 1].Width
                        && m_RegionList[m_RegionList.Count - 2].Y < m_RegionList[m_RegionList.Count - 1].Y
                        && m_RegionList[m_RegionList.Count - 2].Y + m_RegionList[m_RegionList.Count - 2].Height >= m_RegionList[m_RegionList.Count - 1].Y)
                {
                    m_RegionList[m_RegionList.Count - 2] = m_RegionList[m_RegionList.Count - 2].StrechToDown(
                        m_RegionList[m_RegionList.Count - 1].Y + m_RegionList[m_RegionList.Count - 1].Height - m_RegionList[m_RegionList.Count - 2].Y - m_RegionList[m_RegionList.Count - 2].Height);
                    m_RegionList.RemoveAt(m_RegionList.Count - 1);
                }
            }
            // Tile numbers restart at 0 and run on cumulatively, each entry starting where the
            // previous one's area ends. Areas 6, 4 and 9 get the numbers 0, 6 and 10.
            m_RegionList[0] = new TileRegion(0, m_RegionList[0].X, m_RegionList[0].Y, m_RegionList[0].Width, m_RegionList[0].Height);
            for (int i = 1; i < m_RegionList.Count; i++)
            {
                m_RegionList[i] = new TileRegion(m_RegionList[i - 1].NextTileOrdinalnumberInPlane, m_RegionList[i].X, m_RegionList[i].Y, m_RegionList[i].Width, m_RegionList[i].Height);
            }
            // Seeding the cache needs at least one region in the list.
            m_PrevHitRegionIndex = 0;
            m_PrevHitRegion = m_RegionList[m_PrevHitRegionIndex];
        }

        /// <summary>
        /// Appends a rectangle numbered from 0, with no ordering check or merging. The cached hit
        /// is not updated by this call.
        /// </summary>
        internal void AddTiledFullRegion(int X, int Y, int Width, int Height)
        {
            m_RegionList.Add(new TileRegion(0, X, Y, Width, Height));
        }

        /// <remarks>Must be called by Y, X increasing</remarks>
        internal void AddTile(Point Coords, uint TileOrdinalnumberInPlane)
        {
            // The first tile starts a 1x1 region carrying its own tile number.
            if (m_RegionList.Count == 0)
            {
                m_RegionList.Add(CreateNewRegion(Coords, TileOrdinalnumberInPlane));
                return;
            }
            var lastRect = m_RegionList.Last();
            // A tile directly right of the last region, on that region's top row, widens the
            // region by one and the passed number is not stored. A region at X=2, Y=5, Width=3
            // absorbs the tile at X=5, Y=5.
            if (lastRect.Y == Coords.Y && lastRect.X + lastRect.Width == Coords.X)
                m_RegionList[m_RegionList.Count - 1] = lastRect.StrechToRight(1);
            else
            {
                // Any other tile opens a new 1x1 region with the given number.
                var newtile = CreateNewRegion(Coords, TileOrdinalnumberInPlane);
                m_RegionList.Add(newtile);
            }
            // After each addition, the last region is folded into the one before it when they
            // share X and Width and touch vertically. The returned flag is not used.
            TryToMergeToUpperNeighbouringRect();
        }
        /// <summary>
        /// Serializes the region definitions and Deflate compress the stream containing the serialized data
        /// </summary>
        /// <remarks>Doesn't Flush, or close the Stream!</remarks>
        internal MemoryStream Serialize()
        {
            // The record bytes are built uncompressed first, then rewound and deflated into a
            // separate stream. The DeflateStream leaves that stream open, so it can be returned.
            using (MemoryStream newStream = new MemoryStream())
            {
                foreach (var region in m_RegionList)
                    region.Write(newStream);
                MemoryStream retStream = new MemoryStream();
                newStream.Position = 0;
                using (var g = new DeflateStream(retStream, CompressionLevel.Optimal, true))
                {
                    newStream.CopyTo(g);
                }
                // Disposing the DeflateStream writes out the final compressed data. The returned
                // stream's position is at its end, so a reader must rewind it first.
                return retStream;
            }
        }

        /// <summary>
        /// Returns the containing region's start number plus the cell's row-major offset inside
        /// that region. When no region contains the cell, WasNotFound is set and 0 is returned; 0
        /// is also a valid number, so callers must check the flag.
        /// </summary>
        internal uint GetRelativeTilePos(int ScanmapX, int ScanmapY, out bool WasNotFound)
        {
            WasNotFound = false;
            uint pos = 0;
            int min = 0,
                max = 0,
                mid = 0;
            lock (m_SearchStateSyncObj)
            {
                // The cached region is tried first, and a hit there returns without searching or
                // changing the cache.
                if (m_PrevHitRegion.TryGetInnerRelativePos(ScanmapX, ScanmapY, out pos))
                    return pos;
                // Otherwise the search is limited to the side of the cached index where the cell
                // lies. A zero-area cache, the default after the empty constructor, sends the
                // search to the start of the list. For a cell before the cache, min stays 0 and
                // max becomes the cached index minus one.
                if (m_PrevHitRegion.ComparePos(ScanmapX, ScanmapY) < 0)
                {
                    min = m_PrevHitRegion.Area == 0 ? 0 : m_PrevHitRegionIndex + 1;
                    max = m_RegionList.Count - 1;
                }
                else
                    max = m_PrevHitRegionIndex - 1;
            }
            do
            {
                // Binary search on ComparePos: negative means the cell comes after the probed
                // region, positive before it, zero inside it. With cached index 0 and a cell
                // before it, max is -1 and mid is 0, and the loop ends after one probe with min >
                // max.
                mid = (max + min) / 2;
                if (m_RegionList[mid].ComparePos(ScanmapX, ScanmapY) < 0)
                    min = mid + 1;
                if (m_RegionList[mid].ComparePos(ScanmapX, ScanmapY) > 0)
                    max = mid - 1;
                else if (m_RegionList[mid].ComparePos(ScanmapX, ScanmapY) == 0)
                {
                    min = max = mid;
                    break;
                }
            } while (m_RegionList[mid].ComparePos(ScanmapX, ScanmapY) != 0 && min <= max);
            // min <= max holds only after a match, because every zero comparison breaks with min
            // equal to max. The cache is then replaced under the lock.
            if (min <= max)
            {
                lock (m_SearchStateSyncObj)
                {
                    m_PrevHitRegion = m_RegionList[mid];
                    m_PrevHitRegionIndex = mid;
                    pos = m_PrevHitRegion.GetInnerRelativePos(ScanmapX, ScanmapY);
                }
            }
            else
            {
                WasNotFound = true;
                return 0;
            }
            return pos;
        }

        internal int Count
        {
            get
            {
                return m_RegionList.Count;
            }
        }

        /// <summary>
        /// Works on the region OffsetFromEnd+1 places from the end and the one before it. When both
        /// share X and Width and the upper one's bottom edge reaches the lower one's top, the upper
        /// one is stretched to the lower one's bottom and the lower one is removed. Returns whether
        /// this merge happened.
        /// </summary>
        private bool TryToMergeToUpperNeighbouringRect(int OffsetFromEnd = 0)
        {
            int newRegTopNeighbourIndex = m_RegionList.Count - 2 - OffsetFromEnd;
            int newRegIndex = newRegTopNeighbourIndex + 1;
            if (m_RegionList.Count - OffsetFromEnd >= 2 && m_RegionList[newRegTopNeighbourIndex].Y + m_RegionList[newRegTopNeighbourIndex].Height >= m_RegionList[newRegIndex].Y
                && m_RegionList[newRegTopNeighbourIndex].X == m_RegionList[newRegIndex].X && m_RegionList[newRegTopNeighbourIndex].Width == m_RegionList[newRegIndex].Width)
            {
                var topNeighbourRect = m_RegionList[m_RegionList.Count - 2 - OffsetFromEnd];
                m_RegionList[newRegTopNeighbourIndex] = topNeighbourRect.StrechToDown((m_RegionList[newRegIndex].Y + m_RegionList[newRegIndex].Height - m_RegionList[newRegTopNeighbourIndex].Y) - m_RegionList[newRegTopNeighbourIndex].Height);
                m_RegionList.RemoveAt(newRegIndex);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first index from StartIdx whose entry comes after InsertionRect in Y-then-X
        /// order, or Count when none does.
        /// </summary>
        private int FindPlaceFwd(int StartIdx, TileRegion InsertionRect)
        {
            for (int i = StartIdx; i < m_RegionList.Count; i++)
            {
                if (m_RegionList[i].Y > InsertionRect.Y ||
                    m_RegionList[i].Y == InsertionRect.Y && m_RegionList[i].X > InsertionRect.X)
                    return i;
            }
            return m_RegionList.Count;
        }

        private TileRegion CreateNewRegion(Point Coords, uint TileOrdinalnumberInPlane)
        {
            return new TileRegion(TileOrdinalnumberInPlane, Coords, new Size(1, 1));
        }

        /// <summary>
        /// Inflates a raw Deflate block, the form Serialize produces, into a new stream rewound to
        /// position 0.
        /// </summary>
        internal static MemoryStream DecompressGZip(byte[] compressedMortonQuadTree)
        {
            MemoryStream retVal = new MemoryStream();
            using (MemoryStream inputStream = new MemoryStream(compressedMortonQuadTree))
            {
                using (var gzip = new DeflateStream(inputStream, CompressionMode.Decompress))
                {
                    gzip.CopyTo(retVal);
                }
            }
            retVal.Position = 0;
            return retVal;
        }

        /// <summary>
        /// A rectangle of tiles plus the number of its first tile. The resizing methods return new
        /// values and leave this one unchanged.
        /// </summary>
        struct TileRegion
        {
            private Rectangle m_Region;

            internal TileRegion(uint TileOrdinalnumberInPlane, Point Location, Size Size)
            {
                m_Region = new Rectangle(Location, Size);
                this.TileOrdinalnumberInPlane = TileOrdinalnumberInPlane;
            }

            internal TileRegion(uint TileOrdinalnumberInPlane, int X, int Y, int Width, int Height)
            {
                Init(TileOrdinalnumberInPlane, X, Y, Width, Height);
            }

            /// <summary>
            /// Reads one record in the field order Write uses, with BitConverter's platform byte
            /// order. The shared buffer is overwritten by each field.
            /// </summary>
            internal TileRegion(MemoryStream RegionsStream, byte[] DeserializerBuffer)
            {
                RegionsStream.Read(DeserializerBuffer, 0, sizeof(int));
                int X = BitConverter.ToInt32(DeserializerBuffer, 0);
                RegionsStream.Read(DeserializerBuffer, 0, sizeof(int));
                int Y = BitConverter.ToInt32(DeserializerBuffer, 0);
                RegionsStream.Read(DeserializerBuffer, 0, sizeof(int));
                int Width = BitConverter.ToInt32(DeserializerBuffer, 0);
                RegionsStream.Read(DeserializerBuffer, 0, sizeof(int));
                int Height = BitConverter.ToInt32(DeserializerBuffer, 0);
                RegionsStream.Read(DeserializerBuffer, 0, 1 * sizeof(uint));
                uint TileOrdinalnumberInPlane = BitConverter.ToUInt32(DeserializerBuffer, 0);
                Init(TileOrdinalnumberInPlane, X, Y, Width, Height);
            }

            private void Init(uint TileOrdinalnumberInPlane, int X, int Y, int Width, int Height)
            {
                m_Region = new Rectangle(X, Y, Width, Height);
                this.TileOrdinalnumberInPlane = TileOrdinalnumberInPlane;
            }

            /// <summary>
            /// True when testedRegion lies entirely inside this instance, shared edges included.
            /// </summary>
            internal bool IsWithin(TileRegion testedRegion)
            {
                return testedRegion.X >= this.X && testedRegion.X + testedRegion.Width <= this.X + this.Width &&
                    testedRegion.Y >= this.Y && testedRegion.Y + testedRegion.Height <= this.Y + this.Height;
            }

            /// <summary>
            /// The stretch and trunc methods all keep TileOrdinalnumberInPlane unchanged.
            /// </summary>
            internal TileRegion StrechToLeft(int PlusWidth)
            {
                return new TileRegion(this.TileOrdinalnumberInPlane, this.X - PlusWidth, this.Y, this.Width + PlusWidth, this.Height);
            }
            internal TileRegion StrechToRight(int PlusWidth)
            {
                return new TileRegion(this.TileOrdinalnumberInPlane, this.X, this.Y, this.Width + PlusWidth, this.Height);
            }
            internal TileRegion StrechToDown(int PlusHeight)
            {
                return new TileRegion(this.TileOrdinalnumberInPlane, this.X, this.Y, this.Width, this.Height + PlusHeight);
            }

            internal TileRegion TruncLeft(int TruncedUnits)
            {
                return new TileRegion(this.TileOrdinalnumberInPlane, this.X + TruncedUnits, this.Y, this.Width - TruncedUnits, this.Height);
            }
            internal TileRegion TruncRight(int TruncedUnits)
            {
                return new TileRegion(this.TileOrdinalnumberInPlane, this.X, this.Y, this.Width - TruncedUnits, this.Height);
            }
            /// <summary>
            /// Drops the top row, moving Y down by one.
            /// </summary>
            internal TileRegion TruncTop(int TruncedUnits)
            {
                return new TileRegion(this.TileOrdinalnumberInPlane, this.X, this.Y + 1, this.Width, this.Height - 1);
            }
            internal TileRegion TruncBottom(int TruncedUnits)
            {
                return new TileRegion(this.TileOrdinalnumberInPlane, this.X, this.Y, this.Width, this.Height - TruncedUnits);
            }

            /// <summary>
            /// The first and last columns and rows are each shifted right, so every cell the
            /// original touched stays covered. X=5, Width=6 (columns 5..10) at a difference of 1
            /// becomes X=2, Width=4 (columns 2..5).
            /// </summary>
            internal TileRegion ShrinkByPow2(int ZoomlevelDifference)
            {
                int newX, newY, newW, newH, w, h;
                newX = X >> ZoomlevelDifference;
                newY = Y >> ZoomlevelDifference;
                w = X + Width - 1;
                h = Y + Height - 1;
                int ws = w >> ZoomlevelDifference;
                int hs = h >> ZoomlevelDifference;
                newW = ws - newX + 1;
                newH = hs - newY + 1;
                return new TileRegion(TileOrdinalnumberInPlane, newX, newY, newW, newH);
            }

            /// <summary>
            /// Writes X, Y, Width, Height and the tile number as 4 bytes each, 20 bytes per region,
            /// in BitConverter's platform byte order.
            /// </summary>
            internal void Write(Stream listStream)
            {
                listStream.Write(BitConverter.GetBytes(X), 0 * sizeof(int), sizeof(int));
                listStream.Write(BitConverter.GetBytes(Y), 0 * sizeof(int), sizeof(int));
                listStream.Write(BitConverter.GetBytes(Width), 0 * sizeof(int), sizeof(int));
                listStream.Write(BitConverter.GetBytes(Height), 0 * sizeof(int), sizeof(int));
                listStream.Write(BitConverter.GetBytes(TileOrdinalnumberInPlane), 0, sizeof(uint));
            }
            /// <summary>
            /// Row-major offset from the start number. In a region at X=2, Y=5, Width=4 starting at
            /// 100, the cell at X=3, Y=6 gives 100 + 1*4 + 1 = 105.
            /// </summary>
            internal bool TryGetInnerRelativePos(int X, int Y, out uint RelativePos)
            {
                if (X >= this.X && Y >= this.Y && X < this.X + this.Width && Y < this.Y + this.Height)
                {
                    RelativePos = TileOrdinalnumberInPlane + (uint)((Y - this.Y) * Width + (X - this.X));
                    return true;
                }
                RelativePos = 0;
                return false;
            }

            /// <summary>
            /// The same formula without the bounds check; GetRelativeTilePos calls it only after
            /// ComparePos has reported the cell inside.
            /// </summary>
            internal uint GetInnerRelativePos(int X, int Y)
            {
                return TileOrdinalnumberInPlane + (uint)((Y - this.Y) * Width + (X - this.X));
            }

            /// <summary>
            /// Orders a cell against the region by rows first. It returns -1 when the region ends
            /// above the cell's row, or shares the row and ends left of the cell. It returns 1 when
            /// the region starts below or right of the cell, and 0 when the cell is inside.
            /// </summary>
            internal int ComparePos(int X, int Y)
            {
                if (this.Y + this.Height <= Y)   return -1;
                if (this.Y > Y)                  return 1;
                if (this.X + this.Width <= X)    return -1;
                if (this.X > X)                  return 1;
                return 0;
            }

            internal int X
            {
                get
                {
                    return m_Region.X;
                }
                set
                {
                    m_Region.X = value;
                }
            }

            internal int Y
            {
                get
                {
                    return m_Region.Y;
                }
            }

            internal int Width
            {
                get
                {
                    return m_Region.Width;
                }
            }

            internal int Height
            {
                get
                {
                    return m_Region.Height;
                }
            }

            internal Point Location
            {
                get
                {
                    return m_Region.Location;
                }
            }

            internal uint TileOrdinalnumberInPlane { get; set; }

            /// <summary>
            /// The number of cells. A default-constructed region has 0, which GetRelativeTilePos
            /// uses to recognize a cache that was never set.
            /// </summary>
            internal uint Area
            {
                get
                {
                    return (uint)(this.Width * this.Height);
                }
            }

            /// <summary>
            /// The number the following region starts with in the zoom constructor's renumbering
            /// pass.
            /// </summary>
            internal uint NextTileOrdinalnumberInPlane
            {
                get
                {
                    return TileOrdinalnumberInPlane + Area;
                }
            }
        }
    }
}
