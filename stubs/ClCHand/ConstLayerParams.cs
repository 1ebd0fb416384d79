// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The parameters given to a new slide (CreateSlide). Staining, organ, description and barcode are
// the parameters 2001, 2002, 2004 and 2007 that a folder's content list is asked for.
namespace ClCHand.wrapper
{
    public enum ConstLayerParams
    {
        LAYERPARAM_LAYERTYPE = 8,
        LAYERPARAM_LAYERNAME = 9,
        LAYERPARAM_SLIDESIZE = 10,
        LAYERPARAM_CONTENTID = 11,
        LAYERPARAM_MODIFIEDBY = 12,
        LAYERPARAM_SCANNERHARDWAREID = 13,
        LAYERPARAM_SMSTAININGENUM = 2001,
        LAYERPARAM_SMORGANENUM = 2002,
        LAYERPARAM_DESCRIPTION = 2004,
        LAYERPARAM_SMBARCODE = 2007,
    }
}
