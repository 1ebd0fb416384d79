// Stand-in for the native slide I/O library (SlideIO, COM, Windows only): a slide opened from or
// created at a path. It reads none of the slide's internals: it checks that the slide exists,
// creates an empty slide file, and answers the slide's other parameters as empty.
namespace SlideIO.wrapper
{
    /// <summary>
    /// A slide opened for reading or created for writing.
    /// </summary>
    public class SeSlideInOut
    {
        /// <summary>
        /// The path of the slide; null while no slide is open.
        /// </summary>
        public string SlidePath { get; private set; }

        /// <summary>
        /// Opens the slide (a file or a folder) at the path.
        /// </summary>
        public void OpenSlide(string strSlidePath, CSeSlideOpenMode eOpenMode)
        {
            if (!File.Exists(strSlidePath) && !Directory.Exists(strSlidePath))
            {
                throw new FileNotFoundException("Slide not found.", strSlidePath);
            }
            SlidePath = strSlidePath;
        }

        /// <summary>
        /// Creates a slide at the path (an empty slide file if nothing is there yet) and keeps it open.
        /// </summary>
        /// <param name="strSlidePath">Path of the new slide.</param>
        /// <param name="strSlideGuid">Identifier of the new slide.</param>
        /// <param name="strName">Name of the slide.</param>
        /// <param name="strDescription">Description of the slide.</param>
        /// <param name="iParam1">Not used by the stand-in.</param>
        /// <param name="iParam2">Not used by the stand-in.</param>
        public void CreateSlide(string strSlidePath, string strSlideGuid, string strName, string strDescription, int iParam1, int iParam2)
        {
            if (!File.Exists(strSlidePath) && !Directory.Exists(strSlidePath))
            {
                string strFolder = Path.GetDirectoryName(Path.GetFullPath(strSlidePath));
                Directory.CreateDirectory(strFolder);
                File.WriteAllBytes(strSlidePath, Array.Empty<byte>());
            }
            SlidePath = strSlidePath;
        }

        /// <summary>
        /// Closes the slide.
        /// </summary>
        public void CloseSlide()
        {
            SlidePath = null;
        }

        /// <summary>
        /// A parameter of a layer of the slide: empty, the stand-in reads no layers.
        /// </summary>
        public object get_LayerOtherParamValue(string strLayerName, string strParamName)
        {
            return string.Empty;
        }

        /// <summary>
        /// A parameter of a level of a layer of the slide: empty, the stand-in reads no levels.
        /// </summary>
        public object get_LevelOtherParamValue(string strLayerName, string strLevelName, string strParamName)
        {
            return string.Empty;
        }
    }
}
