/*
 * Receives conversion events from a native converter over COM and passes each one to an optional
 * handler delegate set by the host. SetConverterEvent dispatches on the event ID. Its parameter is
 * a two-row object[,] in which row 0 holds PROC_DATA_TYPE tags and row 1 holds the matching
 * values, so each event scans the columns for the tags it needs. Handler checks and invocations
 * are done under one shared lock, so no two handlers run at the same time. Localized keys and
 * error codes become display text through the string localizer or through system error messages.
 */
using _calvoNor;
using Microsoft.Extensions.Localization;
using SlideConverter2.wrapper;
using SlideConverterManaged.XliffEnums;
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace SlideConverterManaged
{
    /// <summary>
    /// Callback implementation to handle conversion events and progress reporting.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ISlideConverter2Callback))]
    public class SlideConverter2CallbackWrapper : SlideConverter2Callback, ISlideConverter2Callback
    {
        /// <summary>
        /// Turns SHAREDRESOURCES keys from the converter into text. If it is null, the
        /// localized-message path never reports, and the result-message path reports only for the
        /// operating-system-specific key.
        /// </summary>
        private readonly IStringLocalizer<SHAREDRESOURCES> _stringLocalizer;

        /// <summary>
        /// Gets or sets the action to report progress updates.
        /// </summary>
        public Action<double>? ProgressAction { get; set; }

        /// <summary>
        /// Gets or sets the action to report progress messages.
        /// </summary>
        public Action<double, string>? MessageAction { get; set; }

        /// <summary>
        /// Gets or sets the action to report progress messages localized by their resource key and parameters.
        /// </summary>
        public Action<double, string>? LocalizedMessageAction { get; set; }

        /// <summary>
        /// Gets or sets the action to handle pre-caching started.
        /// </summary>
        public Action? PreCachingStartedAction { get; set; }

        /// <summary>
        /// Gets or sets the action to handle uploading started.
        /// </summary>
        public Action? UploadingStartedAction { get; set; }

        /// <summary>
        /// Gets or sets the action to handle waiting for response.
        /// </summary>
        public Action? WaitingForResponseAction { get; set; }

        /// <summary>
        /// Gets or sets the action to handle conversion started.
        /// </summary>
        public Action? ConversionStartedAction { get; set; }

        /// <summary>
        /// Gets or sets the action to handle conversion stopped.
        /// </summary>
        public Action? ConversionStoppedAction { get; set; }

        /// <summary>
        /// Gets or sets the action to handle conversion successful.
        /// </summary>
        public Action? ConversionSuccessfulAction { get; set; }

        /// <summary>
        /// Gets or sets the action to handle conversion results.
        /// </summary>
        public Action<long, long>? ConversionResultAction { get; set; }

        /// <summary>
        /// Gets or sets the action to handle conversion error with result message, error code.
        /// </summary>
        public Action<string, long>? ConversionResultMessageAction { get; set; }

        /// <summary>
        /// The object used to synchronize access to the callback methods.
        /// </summary>
        private Object m_CallbackWrapperSyncObj = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="SlideConverter2CallbackWrapper"/> class.
        /// </summary>
        public SlideConverter2CallbackWrapper(IStringLocalizer<SHAREDRESOURCES> stringLocalizer)
        {
            _stringLocalizer = stringLocalizer;
        }

        /// <inheritdoc/>
        public void ConverterEvent(out int iEventID, out object oRetVal)
        {
            // Both out values are always zero; this wrapper reports events only through
            // SetConverterEvent and is never polled for them.
            iEventID = 0;
            oRetVal = 0;
        }

        /// <inheritdoc/>
        public void GetEventHandle(out object oRetVal)
        {
            // Always returns zero instead of a real handle.
            oRetVal = 0;
        }

        /// <inheritdoc/>
        public void SetConverterEvent(int iEventID, object oParamIn)
        {
            // A null parameter drops every event, including started, stopped and success, which do
            // not read it. The converter must therefore pass some non-null value even for events
            // that carry no data.
            if (iEventID < 0 || oParamIn == null)
            {
                return;
            }

            // An unknown event ID falls through the switch and is ignored. Each return inside a
            // case ends the method, so it acts like a break that skips the report.
            switch (iEventID)
            {
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_PROGRESS:
                    // The handler is checked under the lock before any parsing, so the array is
                    // not unpacked when nobody listens. The invocation later takes the lock again.
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (ProgressAction == null)
                        {
                            return;
                        }
                    }

                    // Throws InvalidCastException if the converter sends anything other than a
                    // two-dimensional object array.
                    object[,] pArrAttsIn = (object[,])oParamIn;
                    double dbPercent = 0;
                    // Total elements divided by the two rows gives the column count. For example,
                    // a 2x3 array has Length 6, which gives 3 columns.
                    int AttsLen = (pArrAttsIn.Length / 2);

                    for (int i = 0; i < AttsLen; i++)
                    {
                        if (pArrAttsIn[0, i] != null && pArrAttsIn[1, i] != null)
                        {
                            // If several columns carry DATA_OPERATIONPROGRESS, the last one wins.
                            // If none does, the value stays 0 and a 0% update is still reported.
                            if ((PROC_DATA_TYPE)pArrAttsIn[0, i] == PROC_DATA_TYPE.DATA_OPERATIONPROGRESS)
                            {
                                // The unboxing cast needs a boxed double. A boxed int or float
                                // here would throw.
                                dbPercent = (double)pArrAttsIn[1, i];
                            }
                        }
                    }

                    // Only 0 to 100 inclusive is forwarded. For example, 100.0 is reported, while
                    // -1 or 150 is dropped silently.
                    if (dbPercent < 0 || dbPercent > 100)
                    {
                        return;
                    }

                    lock (m_CallbackWrapperSyncObj)
                    {
                        ProgressAction(dbPercent);
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_MESSAGE:
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (MessageAction == null)
                        {
                            return;
                        }
                    }

                    object[,] pArrAttsMessage = (object[,])oParamIn;
                    // The -1 sentinel means a message without a DATA_SUBOPERATIONPROGRESS column
                    // is never reported.
                    double dbMessageProgress = -1;
                    string? strMessage = null;
                    int AttsLenMessage = (pArrAttsMessage.Length / 2);

                    for (int i = 0; i < AttsLenMessage; i++)
                    {
                        if (pArrAttsMessage[0, i] != null && pArrAttsMessage[1, i] != null)
                        {
                            PROC_DATA_TYPE eDataType = (PROC_DATA_TYPE)pArrAttsMessage[0, i];
                            // Tags this case does not use, including DATA_OPERATIONPROGRESS, are
                            // skipped.
                            switch (eDataType)
                            {
                                case PROC_DATA_TYPE.DATA_SUBOPERATIONPROGRESS:
                                    dbMessageProgress = (double)pArrAttsMessage[1, i];
                                    break;
                                case PROC_DATA_TYPE.DATA_SUBOPERATIONMSG:
                                    strMessage = (string)pArrAttsMessage[1, i];
                                    break;
                            }
                        }
                    }

                    // Both the sub-operation progress and the text must have been found. Unlike
                    // the overall progress, there is no upper bound check here.
                    if (dbMessageProgress < 0 || strMessage == null)
                    {
                        return;
                    }

                    lock (m_CallbackWrapperSyncObj)
                    {
                        MessageAction(dbMessageProgress, strMessage);
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_MESSAGE_LOCALIZED:
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (LocalizedMessageAction == null)
                        {
                            return;
                        }
                    }

                    object[,] pArrAttsLocalized = (object[,])oParamIn;
                    // Same sentinel rule as the plain message: no progress column means no report.
                    double dbLocalizedMessageProgress = -1;
                    string? strLocalizedKey = null;
                    object[]? aLocalizedKeyParameters = null;
                    int AttsLenLocalized = (pArrAttsLocalized.Length / 2);


                    for (int i = 0; i < AttsLenLocalized; i++)
                    {
                        if (pArrAttsLocalized[0, i] != null && pArrAttsLocalized[1, i] != null)
                        {
                            PROC_DATA_TYPE eDataType = (PROC_DATA_TYPE)pArrAttsLocalized[0, i];
                            switch (eDataType)
                            {
                                case PROC_DATA_TYPE.DATA_SUBOPERATIONPROGRESS:
                                    dbLocalizedMessageProgress = (double)pArrAttsLocalized[1, i];
                                    break;
                                case PROC_DATA_TYPE.DATA_SUBOPERATIONMSG:
                                    // In this event, the DATA_SUBOPERATIONMSG value is a resource
                                    // key name, not display text.
                                    strLocalizedKey = (string)pArrAttsLocalized[1, i];
                                    break;
                                case PROC_DATA_TYPE.DATA_SUBOPERATIONMSG_LOCALIZED_KEY_PARAMETERS:
                                    if (pArrAttsLocalized[1, i] != null)
                                    {
                                        // The parameters come as a nested two-row array. Only row
                                        // 1 values are copied, in column order, so they line up
                                        // with the format placeholders of the resource string. Row
                                        // 0 is ignored.
                                        object[,] pStringParams = (object[,])pArrAttsLocalized[1, i];
                                        // For example, a 2x2 nested array yields two format
                                        // arguments, taken from [1,0] and [1,1].
                                        int paramLength = (pStringParams.Length / 2);
                                        aLocalizedKeyParameters = new object[paramLength];
                                        for (int j = 0; j < paramLength; j++)
                                        {
                                            aLocalizedKeyParameters[j] = pStringParams[1, j];
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    if (dbLocalizedMessageProgress < 0 || strLocalizedKey == null)
                    {
                        return;
                    }

                    string? strLocalizedMessage = null;
                    // The key must match a SHAREDRESOURCES member name exactly. An unknown key, or
                    // a missing localizer, leaves the message null, and the event is dropped
                    // below.
                    if (Enum.TryParse<SHAREDRESOURCES>(strLocalizedKey, out SHAREDRESOURCES localizationKey) && _stringLocalizer != null)
                    {
                        strLocalizedMessage = _stringLocalizer.GetString(localizationKey, aLocalizedKeyParameters);
                    }
                    if (strLocalizedMessage == null)
                    {
                        return;
                    }

                    lock (m_CallbackWrapperSyncObj)
                    {
                        LocalizedMessageAction(dbLocalizedMessageProgress, strLocalizedMessage);
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_STARTED:
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (ConversionStartedAction == null)
                        {
                            return;
                        }
                        // Parameterless events call their handler while still holding the lock
                        // taken for the null check.
                        ConversionStartedAction();
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_STOPPED:
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (ConversionStoppedAction == null)
                        {
                            return;
                        }
                        ConversionStoppedAction();
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_SUCCESS:
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (ConversionSuccessfulAction == null)
                        {
                            return;
                        }
                        ConversionSuccessfulAction();
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_RESULT:
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (ConversionResultAction == null)
                        {
                            return;
                        }
                    }

                    // Structure of callback parameters: [0, -]: Parameter type (PROC_DATA_TYPE), [1, -]: Parameter value.
                    // - [1, 0]: output ID (int)
                    // - [1, 1]: result code (int)
                    // - [1, 2]: localization key of the result message (string, optional)
                    object[,] pArrAtts = (object[,])oParamIn;
                    // Needs at least two columns, one for the output ID and one for the result
                    // code. These are read by position, not by their row 0 tags.
                    if (pArrAtts.Rank == 2 && pArrAtts.Length >= 4)
                    {
                        // Both values must be boxed ints, which are then widened to long. A boxed
                        // long here would throw on unboxing.
                        long lOutputID = (int)pArrAtts[1, 0];
                        long lResult = (int)pArrAtts[1, 1];
                        lock (m_CallbackWrapperSyncObj)
                        {
                            // The numeric result is always reported before any message, and it is
                            // reported even when no message follows.
                            ConversionResultAction(lOutputID, lResult);
                        }

                        // A message is looked up only when a third column is present (2x3, Length
                        // 6) and a message handler is set. Any other size reports only the numeric
                        // result.
                        if (pArrAtts.Length == 6 && ConversionResultMessageAction != null)
                        {
                            var strResultKey = (string)pArrAtts[1, 2];
                            string? strResult = null;
                            if (Enum.TryParse<SHAREDRESOURCES>(strResultKey, out SHAREDRESOURCES resultKey) && _stringLocalizer != null)
                            {
                                // The resource text is looked up without format arguments.
                                strResult = _stringLocalizer.GetString(resultKey);
                            }

                            // For operating system specific errors use the system message of the error code,
                            // in the language of the current culture if available.
                            if (resultKey == SHAREDRESOURCES.E_CNV_ERROR_OPERATING_SYSTEM_SPECIFIC && !GetCurrentCultureLocalizedHResultMessage(lResult, ref strResult))
                            {
                                // Reached only for the operating-system-specific key when the
                                // culture-specific system lookup failed. If that lookup succeeded,
                                // its text has already replaced the resource string. Otherwise the
                                // .NET exception message for the HRESULT takes its place.
                                System.Exception exc = Marshal.GetExceptionForHR((int)lResult);
                                if (exc != null)
                                {
                                    strResult = exc.Message;
                                }
                            }

                            // Without a resource string or a system message there is nothing to
                            // show, so the numeric result already sent is the only report.
                            if (strResult == null)
                            {
                                return;
                            }
                            lock (m_CallbackWrapperSyncObj)
                            {
                                ConversionResultMessageAction(strResult, lResult);
                            }
                        }
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_NEEDCACHING:
                    // The remaining events map NEEDCACHING to pre-caching started, NEEDWAIT to
                    // uploading started, and NEEDWAITPAUSE to waiting for a response.
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (PreCachingStartedAction == null)
                        {
                            return;
                        }
                        PreCachingStartedAction();
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_NEEDWAIT:
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (UploadingStartedAction == null)
                        {
                            return;
                        }
                        UploadingStartedAction();
                    }
                    break;
                case (int)CALLBACK_EVENTID.CALLBACK_ID_PROC_NEEDWAITPAUSE:
                    lock (m_CallbackWrapperSyncObj)
                    {
                        if (WaitingForResponseAction == null)
                        {
                            return;
                        }
                        WaitingForResponseAction();
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the system message text of an error code in the language of the current culture.
        /// Cultures without a dedicated language use the default language lookup of the system.
        /// </summary>
        /// <param name="lResult">The error code.</param>
        /// <param name="rstrResult">The message text, if found.</param>
        /// <returns>True if a message text was found; otherwise false.</returns>
        static bool GetCurrentCultureLocalizedHResultMessage(long lResult, ref string rstrResult) 
        {
            // Stays 0 for any culture not listed below. With 0, FormatMessage picks the language
            // itself.
            uint dwLangID = 0;

            string strCulture = Thread.CurrentThread.CurrentCulture.Name;
            // Only exact culture names match. For example, "de-AT" or "zh-TW" fall to the default
            // branch.
            switch (strCulture)
            {
                case "zh-CN":
                    {
                        dwLangID = 0x0804; // Chinese - Simplified 
                        break;
                    }
                case "ru-RU":
                    {
                        dwLangID = 0x0419; // Russian 
                        break;
                    }
                case "de-DE":
                    {
                        dwLangID = 0x0407; // German 
                        break;
                    }
                case "hu-HU":
                    {
                        dwLangID = 0x040E; // Hungarian 
                        break;
                    }
                default:
                    {
                        dwLangID = 0; //Default user language
                        break;
                    }
            }

            // Declare and initialize variables
            IntPtr lpMsgBuf = IntPtr.Zero;

            // ALLOCATE_BUFFER makes the system allocate the text buffer and write its address into
            // lpMsgBuf. IGNORE_INSERTS leaves %n placeholders unexpanded, because no arguments are
            // supplied. The code is cast to UInt32, so a negative HRESULT keeps its bit pattern.
            UInt32 dwChars = NativeMethods.FormatMessage(
                NativeMethods.FORMAT_MESSAGE_ALLOCATE_BUFFER
                | NativeMethods.FORMAT_MESSAGE_FROM_SYSTEM
                | NativeMethods.FORMAT_MESSAGE_IGNORE_INSERTS,
                System.IntPtr.Zero,
                (UInt32)lResult,
                dwLangID,
                ref lpMsgBuf,
                0,
                System.IntPtr.Zero);

            // A return of zero characters means no message exists for this code and language. The
            // caller then falls back to the .NET exception message.
            if (dwChars == 0)
            {
                return false;
            }

            // System messages end with a line break, which TrimEnd strips before the text is
            // shown.
            rstrResult = Marshal.PtrToStringAnsi(lpMsgBuf);
            rstrResult = rstrResult.TrimEnd();
            // A buffer allocated through ALLOCATE_BUFFER must be released with LocalFree once the
            // managed string has been copied out of it.
            lpMsgBuf = NativeMethods.LocalFree(lpMsgBuf);

            return true;
        }
    }
}
