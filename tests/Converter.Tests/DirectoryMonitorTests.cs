using System.Collections.Concurrent;
using ConverterService;
using Converter.DefaultParameters;
using SlideConverterManagedInterface;

namespace Converter.Tests
{
    public sealed class DirectoryMonitorTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("DirectoryMonitor").FullName;

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        private string Slide(string name)
        {
            string path = Path.Combine(m_Folder, name);
            File.WriteAllBytes(path, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            return path;
        }

        [Fact]
        public void SlidesInTheMonitoredFolderBecomeJobsWithTheMonitoringParameters()
        {
            string present = Slide("present.jpg");
            Slide(DirectoryMonitor.StuckedSlidePrefix + "present.jpg");
            File.WriteAllText(Path.Combine(m_Folder, "notes.txt"), "not a slide");
            DirMonImageInput.Default.DirMonImageInput_outputfolder = "/converted";
            DirMonImageInput.Default.DirMonImageInput_outputformat = (int)SlideFormat.DICOM;

            var found = new BlockingCollection<(string Path, SlideFormat Format)>();
            using var monitor = new DirectoryMonitor
            {
                SlideAddedAction = (path, format, index, files, keep) => found.Add((path, format)),
                ReadInitialFolderContentOnEnable = true
            };
            monitor.MonitoredFolder = m_Folder;
            monitor.MonitoredFormat = SlideFormat.JPG;
            monitor.Enabled = true;

            Assert.True(found.TryTake(out var first, TimeSpan.FromSeconds(10)));
            string added = Slide("added.jpg");
            Assert.True(found.TryTake(out var second, TimeSpan.FromSeconds(10)));
            monitor.Enabled = false;
            Assert.Equal(new[] { (present, SlideFormat.JPG), (added, SlideFormat.JPG) }, new[] { first, second });
            Assert.Empty(found);

            // the job the main window makes of a found slide
            var c = new Command { InputFormat = second.Format, InputSlide = new SlideData { path = second.Path, caller = CallerApp.FolderMonitoring } };
            App.LoadParametersDirMonitor(c);
            Assert.Equal((FileType.FT_LOCAL, "/converted", SlideFormat.DICOM), (c.OutputType, c.OutputFolder, c.OutputFormat));
        }

        [Fact]
        public void AThrowingSlideHandlerDoesNotStopTheMonitoring()
        {
            string present = Slide("present.jpg");
            var found = new BlockingCollection<string>();
            using var monitor = new DirectoryMonitor
            {
                SlideAddedAction = (path, format, index, files, keep) => { found.Add(path); if (path == present) throw new IOException("queue full"); },
                ReadInitialFolderContentOnEnable = true
            };
            monitor.MonitoredFolder = m_Folder;
            monitor.MonitoredFormat = SlideFormat.JPG;
            monitor.Enabled = true;

            Assert.True(found.TryTake(out _, TimeSpan.FromSeconds(10)));
            string added = Slide("added.jpg");
            Assert.True(found.TryTake(out var got, TimeSpan.FromSeconds(10)));
            monitor.Enabled = false;
            Assert.Equal(added, got);
        }
    }
}
