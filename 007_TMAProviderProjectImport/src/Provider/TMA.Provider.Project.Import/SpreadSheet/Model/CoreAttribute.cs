namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public class CoreAttribute
    {
        public string Key { get; private set; }
        public AttributeType Type { get; private set; }

        public CoreAttribute(string key, AttributeType type)
        {
            Key = key;
            Type = type;
        }
    }
}
