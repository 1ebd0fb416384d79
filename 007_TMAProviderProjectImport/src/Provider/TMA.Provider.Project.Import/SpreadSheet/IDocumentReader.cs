namespace TMA.Provider.Project.Import.SpreadSheet
{
    public interface IDocumentReader<T>
    {
        void BeginReadElement();

        string ReadAttribute(Model.CoreAttribute attribute);

        bool EndReadElement();

        bool AtEnd { get; }
    }
}
