namespace Converter
{
    public enum CallerApp
    {
        Manual,
        FolderMonitoring,
        TMA,
        CaseViewer,
        ServerLink,
        Scanner,
        ExternalCommand,
        WpfGui
    }
}
