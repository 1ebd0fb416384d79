// Stand-in for the native slide access library's type library (SlideAC, COM, Windows only): a
// bitmap image handed to the image encoder; here a plain holder of its size.
namespace SlideAC.wrapper
{
    public class TDHBitmapImage
    {
        /// <summary>
        /// Height of the image in pixels.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Length of one row of the image in bytes.
        /// </summary>
        public int Stride { get; set; }
    }
}
