// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The second interface of the client: folder parameters.
namespace ClCHand.wrapper
{
    public interface ISeClientConnectionHandler2 : ISeClientConnectionHandler
    {
        /// <summary>
        /// The parameter table of a folder (object[2, n]: row 0 the parameter ids 0..n-1, row 1 the
        /// values: 0 id, 1 name, 2 parent id, 6 type, 7 description; wide enough for every asked id),
        /// in the first two answers, and its rights (object[2, 4], row 1: read, write, save, under deletion).
        /// </summary>
        void GetFolderParams(string bstrFolderID, object vParamIDs, out object pvParams, out object pvParamTable,
            out object pvRights);
    }
}
