// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The modules a slide is handled in, as the utilization of a connection (1: Slidecenter).
namespace ClCHand.wrapper
{
    public enum SlideMasterModuls
    {
        Slidecenter = 1,
    }
}
