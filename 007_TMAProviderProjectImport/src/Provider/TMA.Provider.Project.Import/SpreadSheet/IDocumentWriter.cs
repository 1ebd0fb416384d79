namespace TMA.Provider.Project.Import.SpreadSheet
{
    public interface IDocumentWriter<T>
    {
        void BeginElement();

        void EndElement();

        void WriteAttribute(string value, Model.CoreAttribute attribute);
    }
}
