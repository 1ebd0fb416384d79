namespace TMA.Provider.Project.Import.SpreadSheet.Model
{
    public class DynamicAttribute
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public DynamicAttribute(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
