// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The seventh interface of the client: connection properties.
namespace ClCHand.wrapper
{
    public interface ISeClientConnectionHandler7 : ISeClientConnectionHandler2
    {
        /// <summary>
        /// Sets a property of the connection.
        /// </summary>
        void set_Properties(int lIndex, bool bValue);
    }
}
