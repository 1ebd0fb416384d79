// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The side file "<name>.params.json" of a slide or folder: its parameters and processing state.
namespace ClCHand.wrapper
{
    internal sealed class SideFile
    {
        /// <summary>
        /// Parameters by id. A slide keeps its id (0), name (2) and type (7) here too.
        /// </summary>
        public Dictionary<int, string> Params { get; set; } = new Dictionary<int, string>();

        /// <summary>
        /// Processing state of a slide, by SlideState id.
        /// </summary>
        public Dictionary<int, string> State { get; set; } = new Dictionary<int, string>();

        /// <summary>
        /// A parameter, empty when it was never set.
        /// </summary>
        public string Get(int iParam)
        {
            return Params.TryGetValue(iParam, out string strValue) ? strValue : string.Empty;
        }
    }
}
