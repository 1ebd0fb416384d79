// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The thirteenth interface of the client: sign-in and sessions.
namespace ClCHand.wrapper
{
    public interface ISeClientConnectionHandler13 : ISeClientConnectionHandler11
    {
        /// <summary>
        /// Signs in and opens a session; answers object[2, 1] (row 1: the force-anonymization flag).
        /// </summary>
        void ConnectToServer2(string bstrServerName, bool bSecureConnection, string bstrUserName, string bstrPassword,
            int lTimeoutSeconds, out object pvResult);

        /// <summary>
        /// Joins the session the token names; answers as ConnectToServer2.
        /// </summary>
        void ConnectToServerByToken2(string bstrServerName, bool bSecureConnection, string bstrToken,
            int lTimeoutSeconds, out object pvResult);

        /// <summary>
        /// Joins an open session; fails, with the slot expired, when the session is gone.
        /// </summary>
        void AttachToSessionBySessionID2(string bstrServerName, bool bSecureConnection, string bstrSessionID,
            int lTimeoutSeconds, bool bParam, out bool pbSlotExpired, out object pvResult);
    }
}
