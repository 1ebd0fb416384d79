namespace Converter
{
    public enum ConvertStatus
    {
        Undefined,
        Queued,
        // other names of Queued
        NotStarted = Queued,
        Waiting = Queued,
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
