using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using SlideConverterManaged.XliffEnums;
using SlideConverterManagedInterface;

namespace ConvertSlide
{
    /// <summary>
    /// Converts a JPEG image into a DICOM whole slide image in a folder, with the calls that the Converter's
    /// DoConvert and SetSettings make on <see cref="ISlideConverter"/>, and prints what the converter reports.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: ConvertSlide <input.jpg> <output folder>");
                return 2;
            }

            // Localization as the Converter's App sets it up: the XLIFF files beside the program, in "Localization".
            ServiceCollection services = new ServiceCollection();
            services.AddXliffStringLocalization(false, options => options.XliffResourcesRelPath = "Localization");
            IStringLocalizer<SHAREDRESOURCES> sharedLocalizer = services.BuildServiceProvider().GetRequiredService<IStringLocalizer<SHAREDRESOURCES>>();

            // InitConverter
            using SlideConverterManaged.SlideConverter converter = new SlideConverterManaged.SlideConverter(sharedLocalizer);
            converter.ProgressAction = progress => Console.WriteLine($"Progress: {progress:0}%");
            converter.MessageAction = (_, message) => Console.WriteLine($"Message: {message}");
            converter.LocalizedMessageAction = (_, message) => Console.WriteLine($"Message: {message}");
            converter.PreCachingStartedAction = () => Console.WriteLine("Pre-caching started");
            converter.UploadingStartedAction = () => Console.WriteLine("Uploading started");
            converter.WaitingForResponseAction = () => Console.WriteLine("Waiting for response");
            converter.ConversionStartedAction = () => Console.WriteLine("Conversion started");
            converter.ConversionStoppedAction = () => Console.WriteLine("Conversion stopped");
            converter.ConversionSuccessfulAction = () => Console.WriteLine("Conversion successful");
            converter.ConversionResultAction = (severity, hResult) => Console.WriteLine($"Result: severity {severity}, code 0x{(uint)hResult:X8}");
            converter.ConversionResultMessageAction = (message, hResult) => Console.WriteLine($"Result message: {message} (0x{(uint)hResult:X8})");

            // SetSettings: a local JPEG image to DICOM in a local folder.
            converter.GenerateMRXSFile = false;
            converter.InputSlidePath = Path.GetFullPath(args[0]);
            converter.RemnantInputSlide = null;
            converter.SourceTimeSeriesIndex = 0;
            converter.OutputSlidePath = Path.GetFullPath(args[1]);
            converter.InputSlideFormat = SlideFormat.JPG;
            converter.OutputSlideFormat = SlideFormat.DICOM;
            converter.ResolutionX = 250;
            converter.ResolutionY = 250;
            converter.MultiThreadedProcessing = true;
            converter.ThreadPriority = 0;
            converter.ThreadDistributionStrategyAmongGroups = 1;
            converter.MaxNumberOfThreads = Environment.ProcessorCount;
            converter.NumberOfWorkingThreads = Environment.ProcessorCount;
            converter.GeneratedPreviewImage = 0;
            converter.GeneratedPreviewImageFillClientArea = true;
            converter.DicomMaxFrameNumberPerConcatenationInstance = 0;
            converter.DicomUseBasicOffsetTable = true;
            converter.DicomIsUseExtendedOffsetTable = false;
            converter.DicomIsConvertAnnotations = false;
            converter.DicomPixelSizeAccuracyInDecimalDigits = 7;
            converter.DicomXYOffsetAccuracyInDecimalDigits = 5;
            converter.DicomZOffsetAccuracyInDecimalDigits = 3;
            converter.DicomPlanePositionIsShared = true;
            converter.DicomOpticalPathIdentificationIsShared = true;
            converter.DicomTilePoolSize = 2000000;
            converter.DicomSubformatCombined = 0;
            converter.DicomScpTcpIpPort = -1;

            // DoConvert
            bool success = converter.Start();

            // HandleConversionIssueMessages / HandleConversionError
            foreach (Tuple<int, string, object[]> issue in converter.ConversionIssueMessages)
            {
                if (Enum.TryParse(issue.Item2, out SHAREDRESOURCES key))
                {
                    Console.WriteLine($"Issue: {sharedLocalizer.GetString(key, issue.Item3)} (0x{issue.Item1:X8})");
                }
            }
            if (success)
            {
                Console.WriteLine($"DICOM slide (series) UID: {converter.DicomLastSlideUID}");
                Console.WriteLine($"DICOM study instance UID: {converter.DicomLastStudyInstanceUID}");
            }
            return success ? 0 : 1;
        }
    }
}
