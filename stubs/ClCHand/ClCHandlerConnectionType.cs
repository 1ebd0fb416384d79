// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// How a client is connected.
namespace ClCHand.wrapper
{
    public enum ClCHandlerConnectionType
    {
        CONNTYPE_UNKNOWN = 0,
        CONNTYPE_LOGIN = 1,
        CONNTYPE_SESSION = 2,
    }
}
