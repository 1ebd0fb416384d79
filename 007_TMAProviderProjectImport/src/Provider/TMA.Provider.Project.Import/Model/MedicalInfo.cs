namespace TMA.Provider.Project.Import.Model
{
    public class MedicalInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public MedicalInfo()
        {
        }

        public MedicalInfo(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
