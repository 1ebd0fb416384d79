namespace Converter
{
    public enum ConvertStatus
    {
        Undefined,
        NotStarted,
        Queued,
        Waiting,
        Searching,
        InProgress,
        Stopping,
        Stopped,
        Finished,
        Warning,
        Error,
        InitError,
        ConnectionError,
        UploadError,
        DownloadError,
        MissingInput,
        NotConnected
    }
}
