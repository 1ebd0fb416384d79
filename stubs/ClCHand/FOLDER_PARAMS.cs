// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// Columns of a folder's parameter table (GetFolderParams).
namespace ClCHand.wrapper
{
    public enum FOLDER_PARAMS
    {
        FP_NAME = 1,
        FP_PARENTGUID = 2,
        FP_PRIVILEGES = 3,
    }
}
