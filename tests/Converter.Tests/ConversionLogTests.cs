using System.Xml.Linq;
using SlideConverterManagedInterface;

namespace Converter.Tests
{
    public class ConversionLogTests
    {
        private static string LogFolder(string name)
        {
            string folder = Path.Combine(TestEnvironment.Folder, name);
            Directory.CreateDirectory(folder);
            Properties.Settings.Default.Logfolder = folder;
            return folder;
        }

        private static string LogFile(DateTime day) => "slidemaster_log_" + day.ToString("yyyyMMdd") + ".xml";

        [Fact]
        public void FinishedConversionsAreLoggedAcrossRestarts()
        {
            string folder = LogFolder("log");
            var start = new DateTime(2026, 1, 2, 10, 0, 0);
            Command Finished(int id, ConvertStatus status, string error) => new Command
            {
                ID = id,
                Status = status,
                errormessage = error,
                InputFormat = SlideFormat.SVS,
                InputSlide = new SlideData { path = "/slides/slide" + id + ".svs" },
                OutputFormat = SlideFormat.DICOM,
                OutputFile = "/out/slide" + id,
                conversionStartGross = start,
                conversionEndGross = start.AddSeconds(90),
                convertlog = { "opened" },
            };

            // a conversion of this run, then a new start of the program that goes on with the day's log
            ConversionLog.Instance.AddConversionLog(Finished(1, ConvertStatus.Finished, string.Empty));
            ConversionLog.Instance.Save();
            Assert.True(ConversionLog.Instance.Load());
            ConversionLog.Instance.AddConversionLog(Finished(2, ConvertStatus.Error, "failed"));
            ConversionLog.Instance.Save();

            XElement[] logs = XDocument.Load(Path.Combine(folder, LogFile(DateTime.Now))).Root.Elements("Log").ToArray();
            Assert.Equal(new[] { "Finished|/slides/slide1.svs|/out/slide1|", "Error|/slides/slide2.svs|/out/slide2|failed" },
                logs.Select(x => string.Join("|", (string)x.Attribute("Status"), (string)x.Attribute("Input"), (string)x.Attribute("Output"), (string)x.Attribute("ErrorMessage"))));
            XElement log = logs[0];
            Assert.Equal(("SVS", "DICOM", "Tiled full", "90 sec", "opened"), ((string)log.Element("InputFormat"), (string)log.Element("OutputFormat"),
                (string)log.Element("Properties").Element("Dicom").Element("subtype"), (string)log.Element("ProcessDuration"),
                (string)log.Element("LogMessages").Element("Message")));
        }

        // At start the log files of the former name get the present one, and the ones older than the maximum age go.
        [Fact]
        public void AtStartOldLogFilesAreRenamedAndTheOutdatedOnesDeleted()
        {
            string folder = LogFolder("housekeeping");
            string today = LogFile(DateTime.Now);
            foreach (string file in new[] { "converter_log_20000101.xml", "slidemaster_log_20000102.xml", today, "slidemaster_log_20001340.xml", "notes.xml" })
            {
                File.WriteAllText(Path.Combine(folder, file), "<SlideMaster/>");
            }

            Assert.True(ConversionLog.Instance.ReNameLogFiles(folder));
            Assert.True(ConversionLog.Instance.UpdateLogFolder(folder, 30));

            Assert.Equal(new[] { "notes.xml", "slidemaster_log_20001340.xml", today }.Order(),
                Directory.GetFiles(folder).Select(Path.GetFileName).Order());
        }
    }
}
