// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The columns of a slide's parameter table (GetSlideParams). Column 1 holds the id of the folder
// the slide is in.
namespace ClCHand.wrapper
{
    public enum SLIDE_PARAMS
    {
        SP_GUID = 0,
        SP_NAME = 2,
        SP_STAINING = 3,
        SP_ORGAN = 4,
        SP_DESCRIPTION = 5,
        SP_BARCODE = 6,
        SP_TYPE = 7,
    }
}
