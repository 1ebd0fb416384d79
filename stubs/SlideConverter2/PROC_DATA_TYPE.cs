// Stand-in for the native converter engine's COM type library (SlideConverter2, Windows only):
// the kinds of values an event of the engine carries.
namespace SlideConverter2.wrapper
{
    public enum PROC_DATA_TYPE
    {
        DATA_OPERATIONPROGRESS,
        DATA_SUBOPERATIONPROGRESS,
        DATA_SUBOPERATIONMSG,
        DATA_SUBOPERATIONMSG_LOCALIZED_KEY_PARAMETERS
    }
}
