// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The first interface of the client: connection, folder content and slides.
namespace ClCHand.wrapper
{
    public interface ISeClientConnectionHandler
    {
        /// <summary>
        /// The connection: how it is connected (CONNTYPE_UNKNOWN when not), server, secure flag, session and user.
        /// </summary>
        void GetConnectionParams(ref ClCHandlerConnectionType peConnectionType, ref string pbstrServerName,
            ref bool pbSecureConnection, ref string pbstrSessionID, ref string pbstrUserName);

        /// <summary>
        /// The version of the server.
        /// </summary>
        double GetServerVersion();

        /// <summary>
        /// Ends the session of the connection.
        /// </summary>
        void DisconnectFromServer();

        /// <summary>
        /// The user signed in on the connection; fails when the session is gone.
        /// </summary>
        string GetCurrentUser();

        /// <summary>
        /// The slides of a folder: their ids, names and types (string[], string[], int[]), their content
        /// kind (object[2, 1, n], row 1: 21 for a slide) and the asked parameters of each slide
        /// (object[2, asked, n], row 0 the parameter ids, row 1 the values). The second and sixth
        /// answers are not filled.
        /// </summary>
        void GetFolderContent(string bstrFolderID, object vParamIDs, out object pvSlideIDs, out object pvReserved1,
            out object pvSlideNames, out object pvSlideTypes, out object pvContentParams, out object pvReserved2,
            out object pvSlideParams);

        /// <summary>
        /// The sub-folders of a folder: ids and names (string[]), rights (object[2, 4, n], row 1:
        /// read, write, save, under deletion) and folder types (int[]). The fourth to sixth answers are
        /// not filled.
        /// </summary>
        void GetSubFolderList(string bstrFolderID, bool bRecursive, out object pvFolderIDs, out object pvFolderNames,
            out object pvFolderRights, out object pvReserved1, out object pvReserved2, out object pvReserved3,
            out object pvFolderTypes);

        /// <summary>
        /// The parameter table of a slide (object[2, n]: row 0 the parameter ids 0..n-1, row 1 the values,
        /// columns as SLIDE_PARAMS, wide enough for every asked id) and its rights (object[2, 3]).
        /// </summary>
        void GetSlideParams(string bstrSlideID, object vParamIDs, out object pvParams, out object pvRights);

        /// <summary>
        /// Sets parameters of a slide (object[2, n]: row 0 the parameter ids, row 1 the values).
        /// </summary>
        void SetSlideParams(string bstrSlideID, object vParams);

        /// <summary>
        /// Sets the processing state of a slide (object[2, n]: row 0 SlideState ids, row 1 the values).
        /// </summary>
        void SetSlideState(string bstrSlideID, object vStateParams);

        /// <summary>
        /// Creates a slide in a folder (the root folder when no folder is given) and opens it for writing.
        /// </summary>
        object CreateSlide(string bstrFolderID, string bstrName, int lSlideType, string bstrHashCode,
            string bstrDescription, int lParam1, int lParam2, object vLayerParams, object vReserved,
            long llSlideSize, out string pbstrSlideID);

        /// <summary>
        /// Opens a slide; its id, name and type come back as object[2, 3].
        /// </summary>
        object OpenSlide(string bstrSlideID, int lOpenMode, out object pvSlideInfo);

        /// <summary>
        /// Renames a slide.
        /// </summary>
        void RenameSlide(string bstrSlideID, string bstrNewName);

        /// <summary>
        /// Deletes a slide.
        /// </summary>
        void DeleteSlide(string bstrSlideID);

        /// <summary>
        /// The values of the asked enum lists (object[2, 3, n], row 1: value id, enum type, name).
        /// </summary>
        void GetEnumList(object vEnumTypes, out object pvEnumTypes, out object pvEnumValues);
    }
}
