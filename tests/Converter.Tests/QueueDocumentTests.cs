using System.Xml.Linq;
using SlideConverterManagedInterface;

namespace Converter.Tests
{
    public class QueueDocumentTests
    {
        private static XElement Queue => QueueDocument.Instance.Document.Element("queue");

        // A job as the main window adds it: its input, output and the switches it sets from the settings.
        private static Command Job(int id, SlideFormat input, SlideFormat output, FileType outputType = FileType.FT_LOCAL)
        {
            return new Command
            {
                ID = id,
                InputFormat = input,
                InputType = FileType.FT_LOCAL,
                InputSlide = new SlideData { path = "/slides/slide" + id, name = "slide" + id, caller = CallerApp.Manual },
                OutputFormat = output,
                OutputType = outputType,
                OutputFolder = "/out",
                OutputFile = "/out/slide" + id,
                Status = ConvertStatus.Queued,
                swFinishedMoveFolder = string.Empty,
                swWarningMoveFolder = "/warnings",
                swFailedMoveFolder = string.Empty,
                swActionForInputSlideOfWarningConversions = 2,
                swBarcodeParseRegex = string.Empty,
            };
        }

        // A new start of the program on the saved queue: the jobs Load brings back.
        private static List<Command> Restart()
        {
            var jobs = new List<Command>();
            Assert.True(QueueDocument.Instance.Load(jobs.Add));
            return jobs;
        }

        private static void StartWith(params Command[] jobs)
        {
            File.Delete(QueueDocument.FileName);
            Queue.RemoveNodes();
            Queue.SetAttributeValue("version", QueueDocument.CurrentVersion);
            foreach (Command c in jobs)
            {
                Assert.True(c.BuildQueueNode());
                Queue.Add(c.QueueNode);
            }
            Assert.True(QueueDocument.Instance.Save());
        }

        private static string Describe(Command c) => string.Join("|", c.ID, c.Status, c.errormessage, c.InputFormat, c.InputType,
            c.InputSlide.path, c.InputSlide.name, c.InputSlide.caller, c.InputSlide.servername, c.InputSlide.username, c.InputSlide.sessionid,
            c.InputSlide.id, c.OutputFormat, c.OutputType, c.OutputFolder, c.OutputFile, c.OutputConnection?.server, c.OutputServerFolder?.id,
            c.OutputServerFolderType, c.OutputBarcodeSource, c.swActionForInputSlideOfWarningConversions, c.swWarningMoveFolder,
            c.swTransferOnly, c.swRotate, c.swTiledTiffCompressionRate, c.swXResolution, c.swAnonymizeSlide);

        [Fact]
        public void QueuedJobsComeBackAfterARestart()
        {
            Command local = Job(1, SlideFormat.SVS, SlideFormat.MRXS);
            local.swTransferOnly = true;
            local.swRotate = true;
            local.swAnonymizeSlide = true;

            Command fromServer = Job(2, SlideFormat.MRXS, SlideFormat.TIFF);
            fromServer.InputType = FileType.FT_CC_SERVER;
            fromServer.InputSlide.servername = "127.0.0.1";
            fromServer.InputSlide.username = "user";
            fromServer.InputSlide.sessionid = "session";
            fromServer.InputSlide.id = "{slide}";
            fromServer.swTiledTiffCompressionRate = 75;
            fromServer.Status = ConvertStatus.Error;
            fromServer.errormessage = "failed";

            Command toServer = Job(3, SlideFormat.JPG, SlideFormat.MRXS, FileType.FT_CC_SERVER);
            toServer.swXResolution = 0.25;
            toServer.OutputConnection = new ServerConnection { server = "127.0.0.1", username = "user" };
            toServer.OutputServerFolder = new FolderData { servername = "127.0.0.1", username = "user", id = "Cases" };
            toServer.OutputServerFolderType = ServerFolderType.SFT_CCBARCODEPARSE;
            toServer.OutputBarcodeSource = BarcodeSource.BCS_BARCODE;

            StartWith(local, fromServer, toServer);

            Assert.Equal(new[] { local, fromServer, toServer }.Select(Describe), Restart().Select(Describe));
        }

        [Fact]
        public void DeletedJobsStayOutOfTheQueue()
        {
            StartWith(Job(1, SlideFormat.SVS, SlideFormat.MRXS), Job(2, SlideFormat.SVS, SlideFormat.MRXS));

            Assert.True(Restart().Single(c => c.ID == 1).DeleteQueueNode());
            Assert.True(QueueDocument.Instance.Save());

            Assert.Equal(new[] { 2 }, Restart().Select(c => c.ID));
        }

        // A folder's slides are converted as jobs of their own that were never queued: their end removes no queued job.
        [Fact]
        public void AJobThatWasNeverQueuedRemovesNoQueuedJob()
        {
            StartWith(Job(0, SlideFormat.SVS, SlideFormat.MRXS), Job(1, SlideFormat.SVS, SlideFormat.MRXS));

            Assert.True(new Command().DeleteQueueNode());
            Assert.True(QueueDocument.Instance.Save());

            Assert.Equal(new[] { 0, 1 }, Restart().Select(c => c.ID));
        }

        // The job list shows a job back from the queue under its slide's name, and the code that looks for jobs not
        // started or waiting sees it as queued.
        [Fact]
        public void AJobBackFromTheQueueIsListedAsQueuedUnderItsSlidesName()
        {
            StartWith(Job(1, SlideFormat.SVS, SlideFormat.MRXS));

            Command loaded = Restart().Single();
            Assert.Equal("slide1", loaded.InputSlide.displayname);
            Assert.Equal((ConvertStatus.NotStarted, ConvertStatus.Waiting), (loaded.Status, loaded.Status));
        }

        // Each start of a conversion counts an attempt, its end takes it back and a retry starts the count anew: a job
        // whose conversions were left unfinished three times is not started once more (+ a start, - an end, 0 a retry).
        [Theory]
        [InlineData("+++", ConvertStatus.Error)]
        [InlineData("+++-", ConvertStatus.Queued)]
        [InlineData("+++0", ConvertStatus.Queued)]
        public void AJobLeftUnfinishedThreeTimesComesBackAsFailed(string attempts, ConvertStatus expected)
        {
            Command c = Job(1, SlideFormat.SVS, SlideFormat.MRXS);
            StartWith(c);
            foreach (char attempt in attempts)
            {
                Assert.True(c.UpdateQueueNodeConversionAttemptCount(attempt == '0' ? null : attempt == '+'));
            }
            QueueDocument.Instance.Save();

            Command loaded = Restart().Single();
            Assert.Equal(expected, loaded.Status);
            Assert.Equal(expected == ConvertStatus.Error ? "The limit of 3 failed conversion attempts is reached." : string.Empty, loaded.errormessage);
        }

        [Fact]
        public void LoadLeavesOutBrokenJobsAndSlidesTheMonitorGaveUp()
        {
            Command broken = Job(2, SlideFormat.SVS, SlideFormat.MRXS);
            Command stuck = Job(3, SlideFormat.SVS, SlideFormat.MRXS);
            StartWith(Job(1, SlideFormat.SVS, SlideFormat.MRXS), broken, stuck);
            broken.QueueNode.SetAttributeValue("input_format", "svs");
            stuck.QueueNode.SetAttributeValue("input_path", "/slides/" + ConverterService.DirectoryMonitor.StuckedSlidePrefix + "slide3");
            QueueDocument.Instance.Save();

            Assert.Equal(new[] { 1 }, Restart().Select(c => c.ID));

            // the file with the broken job is kept aside, and the queue saved next holds it no more
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(QueueDocument.FileName), "~Queue.xml")));
            QueueDocument.Instance.Save();
            Assert.DoesNotContain(XDocument.Load(QueueDocument.FileName).Root.Elements("item"), x => (string)x.Attribute("id") == "2");
        }

        [Fact]
        public void AQueueOfAnOlderVersionKeepsWhetherTheInputIsDeleted()
        {
            Command c = Job(1, SlideFormat.SVS, SlideFormat.MRXS);
            StartWith(c);
            Queue.SetAttributeValue("version", "1.0");
            c.QueueNode.Attributes().Where(x => x.Name.LocalName.StartsWith("prop_action_for_input")).Remove();
            c.QueueNode.SetAttributeValue("prop_delete", true);
            QueueDocument.Instance.Save();

            Command loaded = Restart().Single();
            Assert.Equal((1, 0, string.Empty), (loaded.swActionForInputSlideOfFinishedConversions, loaded.swActionForInputSlideOfWarningConversions, loaded.swWarningMoveFolder));
        }
    }
}
