namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public enum LayoutType
    {
        // Grid of the recipient (TMA) block: each cell holds the Unique TMA sample ID of the core placed there.
        Core,
        // Donor grid of the block: read from the block's own sheet, else from the master sheet all blocks share.
        Donor
    }
}
