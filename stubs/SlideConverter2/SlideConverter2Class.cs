// Stand-in for the native converter engine (SlideConverter2, a COM server on Windows): the engine object.
// It keeps the parameters of a conversion, runs it on the calling thread and reports through the registered
// ISlideConverter2Callback as the engine does. It converts a JPEG image into a DICOM whole slide image; any
// other pair of formats ends in an error result saying that this engine can't convert it.
using _fenlaVik;
using _fenlaVik.Interfaces;
using FellowOakDicomAPIWrapper;
using System.Net.Sockets;
using System.Reflection;

namespace SlideConverter2.wrapper
{
    public class SlideConverter2Class : ISlideConverter2
    {
        #region Constants

        /// <summary>
        /// Values of the slide formats that the client sets as InputSlideFormat and OutputSlideFormat.
        /// </summary>
        private const int c_iSlideFormatJpg = 0x0133;
        private const int c_iSlideFormatDicom = 0x0190;

        /// <summary>
        /// Severities of the result event.
        /// </summary>
        private const int c_iSeveritySuccess = 0;
        private const int c_iSeverityError = 2;

        /// <summary>
        /// Result code of a pair of formats that this engine doesn't convert (E_NOTIMPL).
        /// </summary>
        private const int c_iResultNotImplemented = unchecked((int)0x80004001);

        /// <summary>
        /// Status of a C-ECHO that the node answered with a failure (DIMSE processing failure).
        /// </summary>
        private const long c_lEchoStatusFailure = 0x0110;

        /// <summary>
        /// Nanometres per millimetre: the resolution is set in nanometres per pixel.
        /// </summary>
        private const double c_dNanometresPerMillimetre = 1e6;

        #endregion

        #region Private fields

        private readonly Dictionary<TDH_CONVERT_PARAMETERS, object?> m_Parameters = new Dictionary<TDH_CONVERT_PARAMETERS, object?>();
        private readonly List<Tuple<int, string, object[]>> m_IssueMessages = new List<Tuple<int, string, object[]>>();
        private readonly object m_SyncObj = new object();
        private ISlideConverter2Callback? m_Callback;
        private DicomWSIExport? m_Export;
        private volatile bool m_bStopRequested;
        private static int ms_iHttpWriteID;

        #endregion

        /// <summary>
        /// The engine is the caller of the DICOM WSI library: it chooses the DICOM toolkit the library works with.
        /// </summary>
        static SlideConverter2Class()
        {
            __WrapperFactory.Instance = new FellowOakDcmFactory();
        }

        /// <inheritdoc/>
        public bool SetParameter(TDH_CONVERT_PARAMETERS eParam, object? oValue)
        {
            lock (m_SyncObj)
            {
                m_Parameters[eParam] = oValue;
            }
            return true;
        }

        /// <inheritdoc/>
        public bool GetParameter(TDH_CONVERT_PARAMETERS eParam, out object oValue)
        {
            lock (m_SyncObj)
            {
                if (eParam == TDH_CONVERT_PARAMETERS.ConversionIssueMessages)
                {
                    // Row 0: issue code, row 1: localization key, row 2: arguments of the message.
                    object[,] aIssues = new object[3, m_IssueMessages.Count];
                    for (int i = 0; i < m_IssueMessages.Count; i++)
                    {
                        aIssues[0, i] = m_IssueMessages[i].Item1;
                        aIssues[1, i] = m_IssueMessages[i].Item2;
                        aIssues[2, i] = m_IssueMessages[i].Item3;
                    }
                    oValue = aIssues;
                    return true;
                }

                if (m_Parameters.TryGetValue(eParam, out object? oStored) && oStored != null)
                {
                    oValue = oStored;
                    return true;
                }
            }

            oValue = null!;
            return false;
        }

        /// <inheritdoc/>
        public void SetCallback(ISlideConverter2Callback pCallback)
        {
            m_Callback = pCallback;
        }

        /// <inheritdoc/>
        public bool SetAnnotation(int iAnnotationType, string strAnnotationName, string strAnnotationGUID, long[] aAnnotationCoords)
        {
            // The image formats this engine converts carry no annotations.
            return false;
        }

        /// <inheritdoc/>
        public bool Start()
        {
            m_bStopRequested = false;
            lock (m_SyncObj)
            {
                m_IssueMessages.Clear();
                m_Parameters.Remove(TDH_CONVERT_PARAMETERS.DicomLastSlideUID);
                m_Parameters.Remove(TDH_CONVERT_PARAMETERS.DicomLastStudyInstanceUID);
            }

            RaiseEvent(CALLBACK_EVENTID.CALLBACK_ID_PROC_STARTED, new object[,] { { PROC_DATA_TYPE.DATA_OPERATIONPROGRESS }, { 0.0 } });
            ReportProgress(0);

            int iInputFormat = GetInt(TDH_CONVERT_PARAMETERS.InputSlideFormat, 0);
            int iOutputFormat = GetInt(TDH_CONVERT_PARAMETERS.OutputSlideFormat, 0);
            if (iInputFormat != c_iSlideFormatJpg || iOutputFormat != c_iSlideFormatDicom)
            {
                ReportMessage(0, $"This converter engine converts JPEG images to DICOM only; it can't convert format 0x{iInputFormat:X4} to format 0x{iOutputFormat:X4}.");
                return Fail(c_iResultNotImplemented, "E_CNV_ERROR_INVALID_SLIDE_FORMAT");
            }

            string strInputPath = GetString(TDH_CONVERT_PARAMETERS.InputSlidePath);
            ReportLocalizedMessage(0, "E_CNV_INFO_OPENING_SLIDE");
            JpegImage Image;
            try
            {
                Image = new JpegImage(strInputPath);
            }
            catch (Exception e)
            {
                ReportMessage(0, e.Message);
                return Fail(e.HResult, "E_CNV_ERROR_CANNOT_OPEN_SLIDE");
            }

            ReportLocalizedMessage(0, "E_CNV_INFO_IMAGE_TRANSFER");
            ReportProgress(10);
            bool bToFolder = GetInt(TDH_CONVERT_PARAMETERS.DicomScpTcpIpPort, -1) < 0;
            DicomWSIExport Export;
            try
            {
                Export = new DicomWSIExport(CreateTarget());
                lock (m_SyncObj)
                {
                    m_Export = Export;
                }
                Export.Write(Image,
                             GetDouble(TDH_CONVERT_PARAMETERS.ResolutionX) / c_dNanometresPerMillimetre,
                             GetDouble(TDH_CONVERT_PARAMETERS.ResolutionY) / c_dNanometresPerMillimetre,
                             GetInt(TDH_CONVERT_PARAMETERS.DicomPixelSizeAccuracyInDecimalDigits, DicomWSIWriter.c_PixelSizeDefaultFractionalDigitNumber),
                             GetInt(TDH_CONVERT_PARAMETERS.DicomXYOffsetAccuracyInDecimalDigits, FunctionalGroupsData.c_DefaultXYFractionalDigitsNumber),
                             GetInt(TDH_CONVERT_PARAMETERS.DicomZOffsetAccuracyInDecimalDigits, FunctionalGroupsData.c_DefaultZFractionalDigitsNumber));
            }
            catch (Exception e) when (!m_bStopRequested)
            {
                ReportMessage(10, e.Message);
                return Fail(e.HResult, GetResultKey(e, bToFolder), GetResultKeyArguments(e));
            }
            catch (Exception) when (m_bStopRequested)
            {
                return ReportStopped();
            }
            finally
            {
                lock (m_SyncObj)
                {
                    m_Export = null;
                }
            }

            if (m_bStopRequested)
            {
                return ReportStopped();
            }

            SetParameter(TDH_CONVERT_PARAMETERS.DicomLastSlideUID, Export.SeriesInstanceUID);
            SetParameter(TDH_CONVERT_PARAMETERS.DicomLastStudyInstanceUID, Export.StudyInstanceUID);
            ReportLocalizedMessage(100, "E_CNV_INFO_DICOM_SLIDE_SERIES_UID", Export.SeriesInstanceUID);
            ReportLocalizedMessage(100, "E_CNV_INFO_DICOM_STUDY_INSTANCE_UID", Export.StudyInstanceUID);
            ReportProgress(100);
            ReportResult(c_iSeveritySuccess, 0, null);
            RaiseEvent(CALLBACK_EVENTID.CALLBACK_ID_PROC_SUCCESS, new object[,] { { PROC_DATA_TYPE.DATA_OPERATIONPROGRESS }, { 100.0 } });
            return true;
        }

        /// <inheritdoc/>
        public bool Stop()
        {
            m_bStopRequested = true;
            lock (m_SyncObj)
            {
                m_Export?.Stop();
            }
            return true;
        }

        /// <inheritdoc/>
        public bool Reset()
        {
            lock (m_SyncObj)
            {
                m_Parameters.Clear();
                m_IssueMessages.Clear();
            }
            return true;
        }

        /// <inheritdoc/>
        public bool DicomCEcho(string strServer, string strAet, string strAec, int iPort, int iSendingThreadLimit, out long lStatus, out string strError)
        {
            try
            {
                DicomNodeTarget Target = new DicomNodeTarget(strServer, iPort, strAet, strAec, iSendingThreadLimit, false, false, false, null);
                bool bAcknowledged = Target.C_Echo();
                lStatus = bAcknowledged ? 0 : c_lEchoStatusFailure;
                strError = bAcknowledged ? string.Empty : $"The DICOM node {strAec} at {strServer}:{iPort} answered the C-ECHO with a failure.";
                return true;
            }
            catch (Exception e)
            {
                lStatus = e.HResult;
                strError = e.Message;
                return false;
            }
        }

        #region Private functions

        private int GetInt(TDH_CONVERT_PARAMETERS eParam, int iDefault)
        {
            return GetParameter(eParam, out object oValue) ? Convert.ToInt32(oValue) : iDefault;
        }

        private double GetDouble(TDH_CONVERT_PARAMETERS eParam)
        {
            return GetParameter(eParam, out object oValue) ? Convert.ToDouble(oValue) : 0;
        }

        private bool GetBool(TDH_CONVERT_PARAMETERS eParam, bool bDefault)
        {
            return GetParameter(eParam, out object oValue) ? Convert.ToBoolean(oValue) : bDefault;
        }

        private string GetString(TDH_CONVERT_PARAMETERS eParam)
        {
            return GetParameter(eParam, out object oValue) ? (string)oValue : string.Empty;
        }

        /// <summary>
        /// The output of the DICOM export as the parameters set it: with a negative TCP/IP port a folder, with port 0 a
        /// STOW-RS service (AET and AEC are the user name and the password), otherwise a DICOM node.
        /// </summary>
        private ITarget CreateTarget()
        {
            string strOutputPath = GetString(TDH_CONVERT_PARAMETERS.OutputSlidePath);
            int iPort = GetInt(TDH_CONVERT_PARAMETERS.DicomScpTcpIpPort, -1);
            bool bOmitBOT = !GetBool(TDH_CONVERT_PARAMETERS.DicomUseBasicOffsetTable, true);
            bool bUseExtendedOffsetTable = GetBool(TDH_CONVERT_PARAMETERS.DicomIsUseExtendedOffsetTable, false);
            int iSendingThreadLimit = GetInt(TDH_CONVERT_PARAMETERS.DicomSendingThreadLimit, 3);
            bool bPerformHardStop = GetBool(TDH_CONVERT_PARAMETERS.DicomPerformHardStop, false);

            if (iPort < 0)
            {
                Directory.CreateDirectory(strOutputPath);
                return new FileTarget(bOmitBOT, bUseExtendedOffsetTable, strOutputPath)
                {
                    UseImageFlavorName = true,
                    UseInstanceNumber = true
                };
            }

            if (iPort == 0)
            {
                int iTimeoutInSeconds = GetInt(TDH_CONVERT_PARAMETERS.DicomConnectionTimeoutInSeconds, 0);
                if (iTimeoutInSeconds > 0)
                {
                    DicomHttpTarget.TimeOutInSeconds = iTimeoutInSeconds;
                }
                return new DicomHttpTarget(Interlocked.Increment(ref ms_iHttpWriteID), strOutputPath,
                                           GetString(TDH_CONVERT_PARAMETERS.DicomScpAet), GetString(TDH_CONVERT_PARAMETERS.DicomScpAec),
                                           iSendingThreadLimit, bPerformHardStop, bOmitBOT, bUseExtendedOffsetTable);
            }

            return new DicomNodeTarget(strOutputPath, iPort, GetString(TDH_CONVERT_PARAMETERS.DicomScpAet), GetString(TDH_CONVERT_PARAMETERS.DicomScpAec),
                                       iSendingThreadLimit, bPerformHardStop, bOmitBOT, bUseExtendedOffsetTable, null);
        }

        /// <summary>
        /// The localization key of the message of a failed export: the name of the result code of the DICOM WSI
        /// library, of a refused or failed connection, else a general one of the output.
        /// </summary>
        private static string GetResultKey(Exception e, bool bToFolder)
        {
            for (Exception? Inner = e; Inner != null; Inner = Inner.InnerException)
            {
                if (Inner is DicomWrapperException || Inner is StowRSException)
                {
                    FieldInfo? ResultCode = typeof(DicomWrapperException).GetFields(BindingFlags.Public | BindingFlags.Static)
                        .Concat(typeof(StowRSException).GetFields(BindingFlags.Public | BindingFlags.Static))
                        .FirstOrDefault(x => x.IsLiteral && x.GetRawConstantValue() is int iValue && iValue == Inner.HResult);
                    if (ResultCode != null)
                    {
                        return ResultCode.Name;
                    }
                }
                if (Inner is SocketException SocketError)
                {
                    switch (SocketError.SocketErrorCode)
                    {
                        case System.Net.Sockets.SocketError.ConnectionRefused:
                            return "E_CNV_ERROR_CONNECTION_REFUSED";
                        case System.Net.Sockets.SocketError.TimedOut:
                            return "E_CNV_ERROR_CONNECTION_ATTEMPT_TIMED_OUT";
                        case System.Net.Sockets.SocketError.HostNotFound:
                            return "E_CNV_ERROR_DCM_NO_SUCH_HOST_IS_KNOWN";
                    }
                }
                if (Inner is FilePathCollisionException)
                {
                    return "E_CNV_ERROR_DCM_FILE_PATH_COLLISION";
                }
            }

            return bToFolder ? "E_CNV_ERROR_WRITE_ERROR" : "E_CNV_ERROR_DCM_SERVER_COMMUNICATION";
        }

        /// <summary>
        /// The arguments of the message of a failed export: the HTTP status of a refused upload.
        /// </summary>
        private static object[] GetResultKeyArguments(Exception e)
        {
            return e.HResult == StowRSException.E_CNV_ERROR_DCM_STOW_HTTP_RESPONSE_CODE ? new object[] { e.Message } : Array.Empty<object>();
        }

        /// <summary>
        /// Ends a conversion that failed: records the issue, reports the error result and the stop.
        /// </summary>
        private bool Fail(int iResult, string strKey, params object[] aArguments)
        {
            lock (m_SyncObj)
            {
                m_IssueMessages.Add(Tuple.Create(iResult, strKey, aArguments));
            }
            ReportResult(c_iSeverityError, iResult, strKey);
            return ReportStopped();
        }

        /// <summary>
        /// Ends a conversion that failed or was stopped.
        /// </summary>
        private bool ReportStopped()
        {
            RaiseEvent(CALLBACK_EVENTID.CALLBACK_ID_PROC_STOPPED, new object[,] { { PROC_DATA_TYPE.DATA_OPERATIONPROGRESS }, { 0.0 } });
            return false;
        }

        private void RaiseEvent(CALLBACK_EVENTID eEventID, object[,] aParams)
        {
            m_Callback?.SetConverterEvent((int)eEventID, aParams);
        }

        private void ReportProgress(double dPercent)
        {
            RaiseEvent(CALLBACK_EVENTID.CALLBACK_ID_PROC_PROGRESS, new object[,] { { PROC_DATA_TYPE.DATA_OPERATIONPROGRESS }, { dPercent } });
        }

        private void ReportMessage(double dProgress, string strMessage)
        {
            RaiseEvent(CALLBACK_EVENTID.CALLBACK_ID_PROC_MESSAGE, new object[,]
            {
                { PROC_DATA_TYPE.DATA_SUBOPERATIONPROGRESS, PROC_DATA_TYPE.DATA_SUBOPERATIONMSG },
                { dProgress, strMessage }
            });
        }

        private void ReportLocalizedMessage(double dProgress, string strKey, params object[] aArguments)
        {
            object[,] aKeyParameters = new object[2, aArguments.Length];
            for (int i = 0; i < aArguments.Length; i++)
            {
                aKeyParameters[0, i] = PROC_DATA_TYPE.DATA_SUBOPERATIONMSG_LOCALIZED_KEY_PARAMETERS;
                aKeyParameters[1, i] = aArguments[i];
            }

            RaiseEvent(CALLBACK_EVENTID.CALLBACK_ID_PROC_MESSAGE_LOCALIZED, new object[,]
            {
                { PROC_DATA_TYPE.DATA_SUBOPERATIONPROGRESS, PROC_DATA_TYPE.DATA_SUBOPERATIONMSG, PROC_DATA_TYPE.DATA_SUBOPERATIONMSG_LOCALIZED_KEY_PARAMETERS },
                { dProgress, strKey, aKeyParameters }
            });
        }

        /// <summary>
        /// Reports the result: [1, 0] severity, [1, 1] result code, [1, 2] localization key of the message.
        /// </summary>
        private void ReportResult(int iSeverity, int iResult, string? strKey)
        {
            if (strKey == null)
            {
                RaiseEvent(CALLBACK_EVENTID.CALLBACK_ID_PROC_RESULT, new object[,]
                {
                    { PROC_DATA_TYPE.DATA_OPERATIONPROGRESS, PROC_DATA_TYPE.DATA_OPERATIONPROGRESS },
                    { iSeverity, iResult }
                });
                return;
            }

            RaiseEvent(CALLBACK_EVENTID.CALLBACK_ID_PROC_RESULT, new object[,]
            {
                { PROC_DATA_TYPE.DATA_OPERATIONPROGRESS, PROC_DATA_TYPE.DATA_OPERATIONPROGRESS, PROC_DATA_TYPE.DATA_SUBOPERATIONMSG },
                { iSeverity, iResult, strKey }
            });
        }

        #endregion
    }
}
