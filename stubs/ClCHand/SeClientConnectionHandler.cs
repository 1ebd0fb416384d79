// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The COM class interface of the client.
namespace ClCHand.wrapper
{
    public interface SeClientConnectionHandler : ISeClientConnectionHandler13
    {
    }
}
