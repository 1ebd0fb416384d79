using SlideConverterManagedInterface;

namespace SlideConverter.Tests
{
    /// <summary>
    /// Records what a converter reports through the actions the Converter sets on it.
    /// </summary>
    internal sealed class ConverterEvents
    {
        public List<double> Progress { get; } = new();
        public List<string> Messages { get; } = new();
        public List<string> LocalizedMessages { get; } = new();
        public List<(long Severity, long HResult)> Results { get; } = new();
        public List<(string Message, long HResult)> ResultMessages { get; } = new();
        public List<string> Flow { get; } = new();

        public void Attach(ISlideConverter converter)
        {
            converter.ProgressAction = Progress.Add;
            converter.MessageAction = (_, message) => Messages.Add(message);
            converter.LocalizedMessageAction = (_, message) => LocalizedMessages.Add(message);
            converter.PreCachingStartedAction = () => Flow.Add("precaching");
            converter.UploadingStartedAction = () => Flow.Add("uploading");
            converter.WaitingForResponseAction = () => Flow.Add("waiting");
            converter.ConversionStartedAction = () => Flow.Add("started");
            converter.ConversionStoppedAction = () => Flow.Add("stopped");
            converter.ConversionSuccessfulAction = () => Flow.Add("successful");
            converter.ConversionResultAction = (severity, hResult) => Results.Add((severity, hResult));
            converter.ConversionResultMessageAction = (message, hResult) => ResultMessages.Add((message, hResult));
        }
    }
}
