namespace TMA.Provider.Project.Import.Model
{
    public class Sector
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public Sector()
        {
        }

        public Sector(string id, string name, int left, int top, int width, int height)
        {
            Id = id;
            Name = name;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }
}
