// Stand-in for the native converter engine's COM type library (SlideConverter2, Windows only):
// the events the engine reports through ISlideConverter2Callback.SetConverterEvent.
namespace SlideConverter2.wrapper
{
    public enum CALLBACK_EVENTID
    {
        CALLBACK_ID_PROC_PROGRESS,
        CALLBACK_ID_PROC_MESSAGE,
        CALLBACK_ID_PROC_MESSAGE_LOCALIZED,
        CALLBACK_ID_PROC_STARTED,
        CALLBACK_ID_PROC_STOPPED,
        CALLBACK_ID_PROC_SUCCESS,
        CALLBACK_ID_PROC_RESULT,
        CALLBACK_ID_PROC_NEEDCACHING,
        CALLBACK_ID_PROC_NEEDWAIT,
        CALLBACK_ID_PROC_NEEDWAITPAUSE
    }
}
