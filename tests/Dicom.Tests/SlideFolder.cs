using Dicom.TestShared;

namespace Dicom.Tests
{
    /// <summary>
    /// A slide written once into a temporary folder for the tests of a class.
    /// </summary>
    public sealed class SlideFolder : IDisposable
    {
        public SlideFolder()
        {
            Slide = WsiTestSlide.Write(WsiTestSlide.Folder(Path));
        }

        public string Path { get; } = Directory.CreateTempSubdirectory("SlideFolder").FullName;

        public WsiTestSlide Slide { get; }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
