namespace TMA.Provider.Project.Import.Model
{
    public enum Format
    {
        EXCEL_XLS,
        EXCEL_XLSX,
        LIBRE_CALCULATOR,
        CSV
    }
}
