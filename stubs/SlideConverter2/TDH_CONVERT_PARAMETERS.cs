// Stand-in for the native converter engine's COM type library (SlideConverter2, Windows only):
// the parameters of a conversion that ISlideConverter.GetParameter/SetParameter name.
namespace SlideConverter2.wrapper
{
    public enum TDH_CONVERT_PARAMETERS
    {
    }
}
