using System;
using System.Collections.Generic;
using System.Linq;

namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public class BlockLayout
    {
        public LayoutType Type { get; private set; }
        public TMABlock Block { get; private set; }

        // Size of the grid: the last column and row (counted from 1) that hold an entry.
        public int Width { get; private set; }
        public int Height { get; private set; }

        // Sectors by name: the smallest rectangle holding the cores of the sector, in grid positions.
        public Dictionary<string, TMA.Provider.Project.Import.Model.Sector> sectors;

        public BlockLayout(LayoutType type, TMABlock block)
        {
            Type = type;
            Block = block;
            sectors = new Dictionary<string, TMA.Provider.Project.Import.Model.Sector>();
        }

        // Sheet holding the layout of this block, e.g. "Core 12" or "Donor 12".
        public string GetSheetName()
        {
            return string.Format("{0} {1}", Type, Block.Id);
        }

        // Sheet holding the layout shared by all blocks, e.g. "Donor".
        public string GetSheetNameMaster()
        {
            return Type.ToString();
        }

        public void AddEntry(LayoutEntry entry)
        {
            Width = Math.Max(Width, entry.Column);
            Height = Math.Max(Height, entry.Row);

            if (Type != LayoutType.Core)
            {
                return;
            }

            int sampleId;
            if (!int.TryParse(entry.Value.Trim(), out sampleId))
            {
                return;
            }

            var core = Block.Cores.FirstOrDefault(sample => sample.Id == sampleId);
            if (core == null)
            {
                return;
            }

            core.Column = entry.Column;
            core.Row = entry.Row;

            if (!string.IsNullOrEmpty(core.SectorName))
            {
                AddToSector(core.SectorName, entry.Column, entry.Row);
            }
        }

        void AddToSector(string sectorName, int column, int row)
        {
            TMA.Provider.Project.Import.Model.Sector sector;
            if (!sectors.TryGetValue(sectorName, out sector))
            {
                sectors.Add(sectorName, new TMA.Provider.Project.Import.Model.Sector(
                    sectorName, sectorName, column, row, 1, 1));
                return;
            }

            var right = Math.Max(sector.Left + sector.Width, column + 1);
            var bottom = Math.Max(sector.Top + sector.Height, row + 1);
            sector.Left = Math.Min(sector.Left, column);
            sector.Top = Math.Min(sector.Top, row);
            sector.Width = right - sector.Left;
            sector.Height = bottom - sector.Top;
        }
    }
}
