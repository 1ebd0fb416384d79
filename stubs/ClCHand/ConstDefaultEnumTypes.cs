// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The server's enum lists: stainings (1000) and organs (1001).
namespace ClCHand.wrapper
{
    public enum ConstDefaultEnumTypes
    {
        DET_STAINING = 1000,
        DET_ORGAN = 1001,
    }
}
