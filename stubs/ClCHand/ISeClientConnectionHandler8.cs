// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The eighth interface of the client: new folders and enum values.
namespace ClCHand.wrapper
{
    public interface ISeClientConnectionHandler8 : ISeClientConnectionHandler7
    {
        /// <summary>
        /// Creates a folder in a folder; answers the id of the new folder.
        /// </summary>
        string CreateFolder2(string bstrParentFolderID, string bstrName, string bstrParam1, string bstrParam2,
            string bstrParam3, int lFolderType, string bstrDescription);

        /// <summary>
        /// Adds a value to an enum list; answers its id.
        /// </summary>
        int CreateEnumValue(int lEnumType, string bstrName, string bstrDescription);
    }
}
