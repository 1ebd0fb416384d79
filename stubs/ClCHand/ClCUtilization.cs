// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The utilization a connection is opened for (the converter keeps it as 0 research, 1 medical).
namespace ClCHand.wrapper
{
    public enum ClCUtilization
    {
        SE_CLIENT_UTIL_USECASE_MED = 1,
    }
}
