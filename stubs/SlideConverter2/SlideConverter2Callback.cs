// Stand-in for the native converter engine's COM type library (SlideConverter2, Windows only):
// the callback coclass interface that a client implements.
namespace SlideConverter2.wrapper
{
    public interface SlideConverter2Callback : ISlideConverter2Callback
    {
    }
}
