// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// A value of one of the server's enum lists, kept in the side file ".enums.json" at the root.
namespace ClCHand.wrapper
{
    internal sealed class EnumValue
    {
        public int Id { get; set; }

        public int Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
