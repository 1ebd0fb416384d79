// Stand-in for the native slide reader library (SlideReaderTDH, COM, Windows only): a read session on
// a slide that answers the slide's settings. It reads none of the slide's internals, so every
// setting it answers is empty.
using SlideConverter2.wrapper;

namespace SlideReaderTDH.wrapper
{
    /// <summary>
    /// Reads the settings of a slide.
    /// </summary>
    public class SeSlideReader
    {
        /// <summary>
        /// The slide of the open read session; null while none is open.
        /// </summary>
        public string SlidePath { get; private set; }

        /// <summary>
        /// The identifying parameters of the session: row 0 the parameter names, row 1 their values.
        /// </summary>
        public object IDParameters { get; private set; }

        /// <summary>
        /// Opens a read session on the slide.
        /// </summary>
        public void OpenReadSession(string strSlidePath, object IDParameters)
        {
            SlidePath = strSlidePath;
            this.IDParameters = IDParameters;
        }

        /// <summary>
        /// A setting of the slide: row 0 the setting, row 1 its value (empty here).
        /// </summary>
        public void GetSettings(TDH_CONVERT_PARAMETERS eParameter, out object oValue)
        {
            object[,] values = new object[2, 1];
            values[0, 0] = (int)eParameter;
            values[1, 0] = null;
            oValue = values;
        }
    }
}
