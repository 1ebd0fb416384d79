// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The parameters of a slide's processing state (SetSlideState).
namespace ClCHand.wrapper
{
    public enum SlideState
    {
        ISA_PARAM_STATE = 0,
        ISA_PARAM_PROGRESS = 1,
        ISA_PARAM_STATE_STRING = 2,
        ISA_PARAM_STATEREQ = 3,
        ISA_PARAM_ERROR = 4,
        ISA_PARAM_MESSAGE = 5,
    }
}
