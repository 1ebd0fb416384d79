// Stand-in for the native converter engine's COM type library (SlideConverter2, Windows only):
// the interface of the converter engine object.
namespace SlideConverter2.wrapper
{
    public interface ISlideConverter2
    {
        /// <summary>
        /// Sets a parameter of the next conversion.
        /// </summary>
        bool SetParameter(TDH_CONVERT_PARAMETERS eParam, object? oValue);

        /// <summary>
        /// Gets a parameter, or a result of the last conversion; false if it has no value.
        /// </summary>
        bool GetParameter(TDH_CONVERT_PARAMETERS eParam, out object oValue);

        /// <summary>
        /// Registers the callback that receives the events of the conversions.
        /// </summary>
        void SetCallback(ISlideConverter2Callback pCallback);

        /// <summary>
        /// Adds an annotation (type 0: polygon, 1: circle) to the output of the next conversion.
        /// </summary>
        bool SetAnnotation(int iAnnotationType, string strAnnotationName, string strAnnotationGUID, long[] aAnnotationCoords);

        /// <summary>
        /// Runs the conversion on the calling thread and reports through the callback.
        /// </summary>
        bool Start();

        /// <summary>
        /// Stops a running conversion.
        /// </summary>
        bool Stop();

        /// <summary>
        /// Forgets the parameters, annotations and results.
        /// </summary>
        bool Reset();

        /// <summary>
        /// Verifies a DICOM node with C-ECHO. True if the node answered; the status is the one it answered.
        /// </summary>
        bool DicomCEcho(string strServer, string strAet, string strAec, int iPort, int iSendingThreadLimit, out long lStatus, out string strError);
    }
}
