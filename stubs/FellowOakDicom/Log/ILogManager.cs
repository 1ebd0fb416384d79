// Stands in for fo-dicom (not served): ILogManager, which hands out named loggers.
namespace FellowOakDicom.Log
{
    public interface ILogManager
    {
        ILogger GetLogger(string name);
    }
}
