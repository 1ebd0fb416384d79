/*
 * Records which target tiles of a tiled pixel matrix are covered by source tiles, as one byte per
 * target tile in row-major order, with 0xFF for covered and 0 for not. The map is sized either by
 * the three-argument constructor or by CreateEmptyScanmap, and one of these must run before
 * FillTargetCells or FillAllCells, since both write into the byte array. CreateResized derives a
 * coarser map for a zoom level difference by merging blocks of cells, and GetAsByteStream hands
 * out the byte array itself.
 */
using System;
using _fenlaVik;

namespace _fenlaVik
{
    internal class TDHScanmap
    {
        /// <summary>
        /// Tile sizes are kept as long so that cell index times tile size is computed without
        /// 16-bit or 32-bit overflow.
        /// </summary>
        long m_TargetTileWidth;
        long m_TargetTileHeight;
        long m_SourceTileWidth;
        long m_SourceTileHeight;

        byte[] m_ScanMap = null;

        internal TDHScanmap(Size<ushort> TargetTileSize, Size<ushort> SourceTileSize)
        {
            Init(TargetTileSize, SourceTileSize);
        }

        internal TDHScanmap(Size<ushort> TargetTileSize, Size<ushort> SourceTileSize, Size<uint> TotalSizeInPixel)
        {
            Init(TargetTileSize, SourceTileSize);
            CreateEmptyScanmap(TotalSizeInPixel);
        }

        internal void CreateEmptyScanmap(Size<uint> TotalSizeInPixel)
        {
            TotalPixelMatrixWidth = TotalSizeInPixel.Width;
            TotalPixelMatrixHeight = TotalSizeInPixel.Height;

            // Ceiling division, so a partial tile at the edge still gets a cell: 1000 pixels with
            // 256-wide target tiles gives 3 + 1 = 4 columns.
            Width = (long)TotalSizeInPixel.Width / m_TargetTileWidth + ((long)TotalSizeInPixel.Width % m_TargetTileWidth > 0 ? 1 : 0);
            Height = (long)TotalSizeInPixel.Height / m_TargetTileHeight + ((long)TotalSizeInPixel.Height % m_TargetTileHeight > 0 ? 1 : 0);

            // A fresh array is zero-filled, so no tile starts out marked.
            m_ScanMap = new byte[Width * Height];
        }

        /// <summary>
        /// Returns the map's own array, so the caller's changes affect this map; it is null until
        /// the map has been sized.
        /// </summary>
        internal byte[] GetAsByteStream()
        {
            return m_ScanMap;
        }

        /// <summary>
        /// All the task is to collect the target tiles which are affected with the source tile
        /// !!!!!The one and only constraing is the row & column ordering of the source tiles
        /// !!!!!The map of the target tile indexes will be equal or smaller compared to the source tile index
        /// </summary>
        internal void FillTargetCells(long SourceCellY, long SourceCellX)
        {
            // Marks every target tile that the source tile overlaps. With 512-pixel source tiles
            // and 256-pixel target tiles, source cell (1,1) starts at pixel (512,512), i.e. target
            // cell (2,2), and ends before pixel 1024, so target rows and columns 2 and 3 are
            // marked.
            long XoriginPixel = SourceCellX * m_SourceTileWidth;
            long YoriginPixel = SourceCellY * m_SourceTileHeight;

            long XtargetCell = XoriginPixel / m_TargetTileWidth;
            long YtargetCell = YoriginPixel / m_TargetTileHeight;

            // The source tile's far edge is clipped to the matrix size, so a partial source tile
            // on the last row or column does not mark cells beyond the map.
            uint RightBorderPixel = (uint)Math.Min(XoriginPixel + m_SourceTileWidth, TotalPixelMatrixWidth);
            uint BottomBorderPixel = (uint)Math.Min(YoriginPixel + m_SourceTileHeight, TotalPixelMatrixHeight);

            long YtargetPixelPos = YtargetCell * m_TargetTileHeight;
            while (YtargetPixelPos < BottomBorderPixel)
            {
                long XtargetPixelPos = XtargetCell * m_TargetTileWidth;
                while (XtargetPixelPos < RightBorderPixel)
                {
                    m_ScanMap[YtargetCell * Width + XtargetCell] = 0xFF; 
                    XtargetPixelPos += m_TargetTileWidth;
                    XtargetCell++;
                }
                // Each new target row starts again at the first target column that the source tile
                // touches.
                XtargetCell = XoriginPixel / m_TargetTileWidth;
                YtargetPixelPos += m_TargetTileHeight;
                YtargetCell++;
            }
        }

        /// <summary>
        /// Marks every cell as covered, whatever source tiles were reported.
        /// </summary>
        internal void FillAllCells()
        {
            for (long i = 0; i < Height; i++)
            {
                for (long j = 0; j < Width; j++)
                {
                    m_ScanMap[i * Width + j] = 0xFF;
                }
            }
        }

        internal TDHScanmap CreateResized(int zoomLevelDiff)
        {
            // A difference of n merges blocks of 2^n by 2^n cells into one. For example, n = 2
            // gives ratio 4, and a 10 by 7 map becomes 3 by 2 through ceiling division.
            if (zoomLevelDiff <= 0)
                throw new ArgumentException("Scale factor must be greater than zero.", "zoomLevelDiff");

            // Ratio between original and new dimensions
            int ratio = Power(2, zoomLevelDiff);

            // New dimensions
            long newWidth = (Width / ratio) + ((Width % ratio > 0) ? 1 : 0);
            long newHeight = (Height / ratio) + ((Height % ratio > 0) ? 1 : 0);
            byte[] newData = new byte[newWidth * newHeight];

            // Performe scaling of the source map matrix.
            for (long y0 = 0; y0 < Height; y0 += ratio)
            {
                for (long x0 = 0; x0 < Width; x0 += ratio)
                {
                    // A merged cell is marked if any cell in its block is marked. The Math.Min
                    // bounds shorten blocks at the right and bottom edges, and the breaks stop
                    // scanning at the first hit.
                    bool areMapDataAvailables = false;
                    // Iterate over columns and rows
                    for (long y1 = y0; y1 < Math.Min(y0 + ratio, Height); y1++)
                    {
                        for (long x1 = x0; x1 < Math.Min(x0 + ratio, Width); x1++)
                        {
                            if (m_ScanMap[y1 * Width + x1] == 0xFF)
                            {
                                areMapDataAvailables = true;
                                break;
                            }
                        }
                        if (areMapDataAvailables)
                            break;
                    }

                    // Add results to scanmap
                    if (areMapDataAvailables)
                    {
                        // Because y0 and x0 advance by ratio, dividing them by ratio gives
                        // consecutive cells in the smaller map.
                        long yFinal = y0 / ratio;
                        long xFinal = x0 / ratio;
                        newData[yFinal * newWidth + xFinal] = 0xFF;
                    }
                }
            }
            // The two-argument constructor leaves the new map unsized. The object initializer then
            // sets the dimensions and data directly, scales the target tile size by ratio and
            // keeps the source tile size. The total pixel size uses integer division, e.g. 1000 /
            // 4 = 250.
            return new TDHScanmap(new Size<ushort>((ushort)(m_TargetTileWidth * ratio), (ushort)(m_TargetTileHeight * ratio)), new Size<ushort>((ushort)m_SourceTileWidth, (ushort)m_SourceTileHeight))
            {
                Width = newWidth,
                Height = newHeight,

                TotalPixelMatrixWidth = TotalPixelMatrixWidth / ratio,
                TotalPixelMatrixHeight = TotalPixelMatrixHeight / ratio,

                m_ScanMap = newData

            };
        }

        #region properties
        /// <summary>
        /// False before sizing, and also when the total pixel size gives zero columns or rows.
        /// </summary>
        internal bool IsCreated
        {
            get
            {
                return this.Width != 0 && this.Height != 0;
            }
        }

        internal long Width { get; private set; }

        internal long Height { get; private set; }

        internal long TotalPixelMatrixWidth { get; private set; }

        internal long TotalPixelMatrixHeight { get; private set; }

        internal Size<ushort> TargetTileSize
        {
            get
            {
                return new Size<ushort>((ushort)m_TargetTileWidth, (ushort)m_TargetTileHeight);
            }
        }

        internal Size<ushort> SourceTileSize
        {
            get
            {
                return new Size<ushort>((ushort)m_SourceTileWidth, (ushort)m_SourceTileHeight);
            }
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Integer power by repeated multiplication. An exponent of 0 or less returns 1.
        /// </summary>
        private static int Power(int BaseNum, int Exponent)
        {
            int result = 1;
            for (int i = 0; i < Exponent; i++)
            {
                result *= BaseNum;
            }
            return result;
        }

        void Init(Size<ushort> TargetTileSize, Size<ushort> SourceTileSize)
        {
            m_TargetTileWidth = TargetTileSize.Width;
            m_TargetTileHeight = TargetTileSize.Height;
            m_SourceTileWidth = SourceTileSize.Width;
            m_SourceTileHeight = SourceTileSize.Height;
        }
        #endregion
    }
}
