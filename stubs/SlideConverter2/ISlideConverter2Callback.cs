// Stand-in for the native converter engine's COM type library (SlideConverter2, Windows only):
// the callback interface through which the engine reports the events of a conversion.
namespace SlideConverter2.wrapper
{
    public interface ISlideConverter2Callback
    {
        void ConverterEvent(out int iEventID, out object oRetVal);

        void GetEventHandle(out object oRetVal);

        /// <summary>
        /// Receives an event of the engine: the id is a <see cref="CALLBACK_EVENTID"/>, the parameter an object[2, n]
        /// of <see cref="PROC_DATA_TYPE"/>s (row 0) and their values (row 1).
        /// </summary>
        void SetConverterEvent(int iEventID, object oParamIn);
    }
}
