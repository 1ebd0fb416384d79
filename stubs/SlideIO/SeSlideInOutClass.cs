// Stand-in for the native slide I/O library (SlideIO, COM, Windows only): the COM class of
// SeSlideInOut, under the name the type library gives it.
namespace SlideIO.wrapper
{
    public class SeSlideInOutClass : SeSlideInOut
    {
    }
}
