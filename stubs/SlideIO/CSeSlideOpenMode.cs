// Stand-in for the native slide I/O library's type library (SlideIO, COM, Windows only): the modes
// a slide is opened in.
namespace SlideIO.wrapper
{
    public enum CSeSlideOpenMode
    {
        SOMRead = 0,
    }
}
