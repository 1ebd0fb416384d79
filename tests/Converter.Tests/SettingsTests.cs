using Converter.DefaultParameters;

namespace Converter.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsOfAllClassesAreKeptForTheNextStart()
        {
            if (File.Exists(CustomSettingsProvider.FileName))
                File.Delete(CustomSettingsProvider.FileName);
            var settings = new Properties.Settings();
            settings.MonitoredFolder = "/incoming";
            settings.DirectoryMonitoring = true;
            settings.Save();
            var dirMon = new DirMonImageInput();
            dirMon.DirMonImageInput_outputfolder = "/converted";
            dirMon.DirMonImageInput_resolution = 0.25;
            dirMon.Save();

            var next = new Properties.Settings();
            var nextDirMon = new DirMonImageInput();
            Assert.Equal(("/incoming", true, "/converted", 0.25), (next.MonitoredFolder, next.DirectoryMonitoring,
                nextDirMon.DirMonImageInput_outputfolder, nextDirMon.DirMonImageInput_resolution));
            Assert.True(next.Logging); // never saved: its default
        }

        [Fact]
        public void AnUnreadableSettingsFileGivesTheDefaultsAndIsReplacedOnSave()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CustomSettingsProvider.FileName));
            File.WriteAllText(CustomSettingsProvider.FileName, "<settings><group");

            var settings = new Properties.Settings();
            Assert.Equal(string.Empty, settings.MonitoredFolder);
            settings.MonitoredFolder = "/incoming";
            settings.Save();

            Assert.Equal("/incoming", new Properties.Settings().MonitoredFolder);
        }
    }
}
