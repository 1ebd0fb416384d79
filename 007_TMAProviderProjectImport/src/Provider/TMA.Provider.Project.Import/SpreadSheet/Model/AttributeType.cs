namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public enum AttributeType
    {
        // The column and a value in every sample row must be present.
        Required,
        // The column must be present; its values may be empty.
        RequiredHeader,
        // Neither the column nor its values need be present.
        Optional
    }
}
