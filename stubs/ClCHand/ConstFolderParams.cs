// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// Columns of a folder's parameter table (GetFolderParams): its id, name and parent folder.
namespace ClCHand.wrapper
{
    public enum ConstFolderParams
    {
        FOLDERPARAM_ID = 0,
        FOLDERPARAM_NAME = 1,
        FOLDERPARAM_PARENTFOLDERID = 2,
    }
}
