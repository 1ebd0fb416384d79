using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using SlideConverterManaged.XliffEnums;
using SlideConverterManagedInterface;

namespace SlideConverter.Tests
{
    /// <summary>
    /// Creates a converter as the Converter does: its localizer, InitConverter and SetSettings.
    /// </summary>
    internal static class ConverterSetup
    {
        // Set up as the Converter's App sets it up: the XLIFF files beside the program, in "Localization".
        public static IStringLocalizer<SHAREDRESOURCES> CreateLocalizer()
        {
            var services = new ServiceCollection();
            services.AddXliffStringLocalization(false, o => o.XliffResourcesRelPath = "Localization");
            return services.BuildServiceProvider().GetRequiredService<IStringLocalizer<SHAREDRESOURCES>>();
        }

        // The calls of the Converter's InitConverter and SetSettings for a local input slide.
        public static SlideConverterManaged.SlideConverter Create(ConverterEvents events, string input, SlideFormat inputFormat,
            string output, SlideFormat outputFormat, int port = -1, string aet = "", string aec = "")
        {
            var converter = new SlideConverterManaged.SlideConverter(CreateLocalizer());
            events.Attach(converter);

            converter.GenerateMRXSFile = false;
            converter.InputSlidePath = input;
            converter.RemnantInputSlide = null;
            converter.SourceTimeSeriesIndex = 0;
            converter.OutputSlidePath = output;
            converter.InputSlideFormat = inputFormat;
            converter.OutputSlideFormat = outputFormat;
            converter.ResolutionX = 250;
            converter.ResolutionY = 250;
            converter.MultiThreadedProcessing = true;
            converter.ThreadPriority = 0;
            converter.ThreadDistributionStrategyAmongGroups = 1;
            converter.MaxNumberOfThreads = Environment.ProcessorCount;
            converter.NumberOfWorkingThreads = Environment.ProcessorCount;
            converter.GeneratedPreviewImage = 0;
            converter.GeneratedPreviewImageFillClientArea = true;
            if (outputFormat == SlideFormat.DICOM)
            {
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
                converter.DicomScpTcpIpPort = port;
                converter.DicomScpAet = aet;
                converter.DicomScpAec = aec;
                converter.DicomSendingThreadLimit = 4;
                converter.DicomPerformHardStop = false;
            }
            return converter;
        }
    }
}
