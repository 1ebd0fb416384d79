/*
 * Exposes the native ConverterHelper.dll to managed code through P/Invoke. The calls cover license
 * and activation checks, per-conversion feature locks, processor counts, slide and folder file
 * operations, DICOM identifiers and image encoding. The static constructor loads the DLL from the
 * assembly's own folder before any import runs, so every later import resolves to that loaded
 * copy. Each import uses PreserveSig = false, so a failing native HRESULT surfaces as a managed
 * exception and not as a return value. Public wrappers turn native int flags into bools (any
 * nonzero value is true), OLE dates into DateTime, and native buffers into byte arrays.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using SlideAC.wrapper;

namespace Converter.Common
{
    /// <summary>
    /// Stateless static holder; all state lives in the native DLL and in the COM objects it hands
    /// back.
    /// </summary>
    internal class ConverterHelperWrapper
    {
        /// <summary>
        /// Used only by the static constructor; the returned module handle is only tested for zero
        /// and not kept.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Runs once, before the first member of this class is used. A throw here reaches callers
        /// as a TypeInitializationException, and the type then stays unusable for the rest of the
        /// AppDomain.
        /// </summary>
        static ConverterHelperWrapper()
        {
            // Resolves the DLL beside this assembly rather than through the default search path,
            // so the copy shipped with the converter is the one that gets bound.
            string l_DllPath = Path.Combine(Path.GetDirectoryName(typeof(ConverterHelperWrapper).Assembly.Location), dll);
            if (LoadLibrary(l_DllPath) == IntPtr.Zero)
            {
                throw new DllNotFoundException("Dll not found (" + l_DllPath + ")");
            }
        }

        /// <summary>
        /// Shared by the preload path and every DllImport below; the preload only helps while both
        /// use this same file name.
        /// </summary>
        private const string dll = "ConverterHelper.dll";

        // Take the HWND of a WPF window and serve it to our DLL.
        public static object CheckActivationAndReactivate(IntPtr p_HWnd, bool p_ReactivationEnabled)
        {
            object l_LicHandler;
            // The native side takes an I4 flag, so the bool is sent as 1 or 0.
            CheckActivationAndReactivate(p_HWnd, p_ReactivationEnabled ? 1 : 0, out l_LicHandler);
            return l_LicHandler;
        }

        /// <summary>
        /// Returns a license handler as a COM object; the other license calls in this class take
        /// that object back as their first argument.
        /// </summary>
        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void CreateLicenseHandler([MarshalAs(UnmanagedType.IUnknown)] out Object p_LicHandler);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void CheckActivationAndReactivate(IntPtr p_HWnd, [MarshalAs(UnmanagedType.I4)] int p_ReactivationEnabled, [MarshalAs(UnmanagedType.IUnknown)] out Object p_LicHandler);

        /// <summary>
        /// Each LockLicense... import takes a license handler and returns a separate feature-lock
        /// COM object for one conversion path. A refusal by the native side arrives as an
        /// exception, because PreserveSig is false.
        /// </summary>
        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseDicomToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseISyntaxToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseSVSToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseNDPToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseOmeTiffToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseRocheTiffToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicensePlainTiffToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicensePlainImageToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseMicroCTToMRXS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseMicroCTToDicom([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseMRXSToDicom([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseMRXSToSVS([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseMRXSToRocheTiff([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseMRXSToTiledTiff([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseMRXSToOmeTiff([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseConvertFromCaseManager([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseConvertToCaseManager([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void LockLicenseConvertToLocalMrxs([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.IUnknown)] out Object p_FeatureLock);

        /// <summary>
        /// Raw form with int flags and an OLE Automation date as a double; callers use the bool
        /// overload below.
        /// </summary>
        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void IsActivated([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.I4)] out int p_Activated, [MarshalAs(UnmanagedType.I4)] out int p_NextLicenseCheckDateExists, [MarshalAs(UnmanagedType.R8)] out double p_NextLicenseCheckDate, [MarshalAs(UnmanagedType.I4)] out int p_NextLicenseCheckDateExpired, [MarshalAs(UnmanagedType.I4)] out int p_NextLicenseCheckDateComingSoon);

        /// <summary>
        /// Returns whether the handler reports activation. The four out values describe the next
        /// license check and carry meaning only when the native call says such a date exists.
        /// </summary>
        public static bool IsActivated(
            Object p_LicHandler,
            out bool p_NextLicenseCheckDateExists,
            out DateTime p_NextLicenseCheckDate,
            out bool p_NextLicenseCheckDateExpired,
            out bool p_NextLicenseCheckDateComingSoon
            )
        {
            int l_Activated;
            int l_NextLicenseCheckDateExists;
            double l_NextLicenseCheckDate;
            int l_NextLicenseCheckDateExpired;
            int l_NextLicenseCheckDateComingSoon;
            // All five values are filled by one native call. If that call fails, an exception is
            // thrown before any out parameter is assigned.
            IsActivated(p_LicHandler, out l_Activated, out l_NextLicenseCheckDateExists, out l_NextLicenseCheckDate, out l_NextLicenseCheckDateExpired, out l_NextLicenseCheckDateComingSoon);
            if (l_NextLicenseCheckDateExists != 0)
            {
                // The double is an OLE Automation date: the whole part counts days and the
                // fraction is the time of day, so a fraction of .5 means noon.
                p_NextLicenseCheckDate = DateTime.FromOADate(l_NextLicenseCheckDate);
                p_NextLicenseCheckDateExists = true;
                p_NextLicenseCheckDateExpired = l_NextLicenseCheckDateExpired != 0;
                p_NextLicenseCheckDateComingSoon = l_NextLicenseCheckDateComingSoon != 0;
            }
            else
            {
                // With no check date, the largest year DateTime supports stands in as the value,
                // so any "before this date" comparison a caller makes stays false, and the expired
                // and coming-soon flags are forced to false.
                p_NextLicenseCheckDate = new DateTime(9999, 12, 31, new GregorianCalendar());
                p_NextLicenseCheckDateExists = false;
                p_NextLicenseCheckDateExpired = false;
                p_NextLicenseCheckDateComingSoon = false;
            }
            return l_Activated != 0;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void GetRequirements([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.I4)] out int p_ActivationRequired, [MarshalAs(UnmanagedType.I4)] out int p_LicenseRequired);
        /// <summary>
        /// Converts the two native int flags to bools; any nonzero value counts as required.
        /// </summary>
        public static void GetRequirements(Object p_LicHandler, out bool p_ActivationRequired, out bool p_LicenseRequired)
        {
            int l_ActivationRequired;
            int l_LicenseRequired;
            GetRequirements(p_LicHandler, out l_ActivationRequired, out l_LicenseRequired);
            p_ActivationRequired = l_ActivationRequired != 0;
            p_LicenseRequired = l_LicenseRequired != 0;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void HasLicense([MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler, [MarshalAs(UnmanagedType.I4)] out int p_HasLicense);
        /// <summary>
        /// Nonzero from the native side means a license is present.
        /// </summary>
        public static bool HasLicense(Object p_LicHandler)
        {
            int l_HasLicense;
            HasLicense(p_LicHandler, out l_HasLicense);
            return l_HasLicense != 0;
        }

        /// <summary>
        /// Takes the same handler object as the other license calls; a native failure arrives as an
        /// exception.
        /// </summary>
        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void ReactivateNow( [MarshalAs(UnmanagedType.IUnknown)] Object p_LicHandler );

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void GetLogicalProcessorCount([MarshalAs(UnmanagedType.I4)] out int p_Cnt);

        /// <summary>
        /// Returns the count exactly as the native side reports it, with no fallback when it is
        /// zero.
        /// </summary>
        public static int GetLogicalProcessorCount()
        {
            int l_Cnt;
            GetLogicalProcessorCount(out l_Cnt);
            return l_Cnt;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void GetLogicalProcessorInformation(
            [MarshalAs(UnmanagedType.I4)] out Int32 p_ProcessorPackageCount,
            [MarshalAs(UnmanagedType.I4)] out Int32 p_ProcessorCoreCount,
            [MarshalAs(UnmanagedType.I4)] out Int32 p_LogicalProcessorCount,
            [MarshalAs(UnmanagedType.I4)] out Int32 p_NumaNodeCount,
            [MarshalAs(UnmanagedType.I4)] out Int32 p_Succeeded);

        /// <summary>
        /// The four counts are passed straight through, even when the native side reports failure,
        /// so callers should read them only when this returns true.
        /// </summary>
        public static bool GetLogicalProcessorInformation(
            out int p_ProcessorPackageCount,
            out int p_ProcessorCoreCount,
            out int p_LogicalProcessorCount,
            out int p_NumaNodeCount)
        {
            int l_Succeeded;
            GetLogicalProcessorInformation(out p_ProcessorPackageCount, out p_ProcessorCoreCount, out p_LogicalProcessorCount, out p_NumaNodeCount, out l_Succeeded);
            return l_Succeeded != 0;
        }

        /// <summary>
        /// The slide format is passed as a plain I4, so callers must use the numbering the native
        /// side expects.
        /// </summary>
        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void DeleteSlide([MarshalAs(UnmanagedType.LPWStr)] string p_SlideName, [MarshalAs(UnmanagedType.I4)] int p_SlideFormat);

        /// <summary>
        /// Both paths are sent as UTF-16 strings; a failed move surfaces as an exception.
        /// </summary>
        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void MoveFolder([MarshalAs(UnmanagedType.LPWStr)] string p_FolderToBeMoved, [MarshalAs(UnmanagedType.LPWStr)] string p_FolderDest);

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void FormatErrorMessage([MarshalAs(UnmanagedType.I4)] int p_HResult, [MarshalAs(UnmanagedType.BStr)] out string p_Message);

        /// <summary>
        /// The returned text is built by the native side from the given HRESULT. It comes back as a
        /// BSTR, which the marshaler copies into a managed string and frees.
        /// </summary>
        public static string FormatErrorMessage(int p_HResult)
        {
            string l_Message;
            FormatErrorMessage(p_HResult, out l_Message);
            return l_Message;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void IsSlideCreationFinishedFlagSet([MarshalAs(UnmanagedType.LPWStr)] string p_SlideDatIniFullPath, [MarshalAs(UnmanagedType.I4)] out int p_SlideCreationFinished);

        /// <summary>
        /// The argument is the full path of the slide's ini file, not the slide folder; nonzero
        /// means the finished flag is set.
        /// </summary>
        public static bool IsSlideCreationFinishedFlagSet(string p_SlideDatIniFullPath)
        {
            int l_SlideCreationFinished;
            IsSlideCreationFinishedFlagSet(p_SlideDatIniFullPath, out l_SlideCreationFinished);
            return l_SlideCreationFinished != 0;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void TryExclusiveLockDirectoryContent([MarshalAs(UnmanagedType.LPWStr)] string p_DirectoryPathAndName, [MarshalAs(UnmanagedType.I4)] out int p_Succeeded);

        /// <summary>
        /// Returns false, rather than throwing, when the lock is not obtained; errors in the call
        /// itself still throw.
        /// </summary>
        public static bool TryExclusiveLockDirectoryContent(string p_DirectoryPathAndName)
        {
            int l_Succeeded;
            TryExclusiveLockDirectoryContent(p_DirectoryPathAndName, out l_Succeeded);
            return l_Succeeded != 0;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void GetDicomSlideBarcodeValue([MarshalAs(UnmanagedType.LPWStr)] string p_DcmSlidePath, [MarshalAs(UnmanagedType.BStr)] out string p_BarcodeValue);

        /// <summary>
        /// The barcode arrives as a BSTR, which the marshaler copies into a managed string and
        /// frees.
        /// </summary>
        public static string GetDicomSlideBarcodeValue(string p_DcmSlidePath)
        {
            string l_BarcodeValue;
            GetDicomSlideBarcodeValue(p_DcmSlidePath, out l_BarcodeValue);
            return l_BarcodeValue;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void GetDicomSlideID([MarshalAs(UnmanagedType.LPWStr)] string p_DcmSlidePath, [MarshalAs(UnmanagedType.BStr)] out string p_SeriesUID, [MarshalAs(UnmanagedType.BStr)] out string p_StudyInstanceUID);

        /// <summary>
        /// One native call yields both identifiers: the series UID is returned and the study
        /// instance UID goes out through the parameter.
        /// </summary>
        public static string GetDicomSlideID(string p_DcmSlidePath, out string p_StudyInstanceUID)
        {
            string l_SeriesUID;
            GetDicomSlideID(p_DcmSlidePath, out l_SeriesUID, out p_StudyInstanceUID);
            return l_SeriesUID;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void GetSlideSize([MarshalAs(UnmanagedType.LPWStr)] string p_SlidePath, [MarshalAs(UnmanagedType.I8)] out long p_Size);

        /// <summary>
        /// Size is marshaled as a 64-bit value, so slides larger than 2 GB are reported without
        /// truncation.
        /// </summary>
        public static long GetSlideSize(string p_SlidePath)
        {
            long l_Size;
            GetSlideSize(p_SlidePath, out l_Size);
            return l_Size;
        }

        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void EncodeImage([MarshalAs(UnmanagedType.Interface)] TDHBitmapImage p_Src,
            int p_CompressionType,
            int p_CompressionFactor,
            out IntPtr p_DestData,
            out int p_DestSize);

        /// <summary>
        /// Lets the native side allocate the output. The caller gets a fresh array and needs to
        /// guess no buffer size.
        /// </summary>
        public static byte[] EncodeImage(TDHBitmapImage p_Src,
            ECnvImageCodecType p_CompressionType,
            int p_CompressionFactor )
        {
            IntPtr l_DestPtr;
            int EncodedSize;
            // On return, l_DestPtr points to native memory holding EncodedSize bytes, and this
            // method takes ownership of it.
            EncodeImage(p_Src, (int)p_CompressionType, p_CompressionFactor, out l_DestPtr, out EncodedSize);
            // Rounds the array length up to even: an encoded size of 1001 gives a 1002-byte array
            // whose last byte stays zero, while 1000 gives exactly 1000.
            byte[] l_DestData = new byte[(EncodedSize & 0x01) == 0 ? EncodedSize : EncodedSize + 1];
            // Copies only the encoded bytes, so the padding byte, if any, keeps its default zero.
            Marshal.Copy(l_DestPtr, l_DestData, 0, EncodedSize);
            // Frees the native output with the COM task allocator; that allocator must match the
            // one the native side used.
            Marshal.FreeCoTaskMem(l_DestPtr);
            return l_DestData;
        }

        /// <summary>
        /// Writes into a buffer the caller supplies. p_EncodedSize reports the size needed, which
        /// may exceed p_DestSize when the buffer is too small.
        /// </summary>
        [DllImport(dll, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void EncodeImage2([MarshalAs(UnmanagedType.Interface)] TDHBitmapImage p_Src,
            int p_CompressionType,
            int p_CompressionFactor,
            IntPtr p_DestData,
            int p_DestSize,
            out int p_EncodedSize);

        /// <summary>
        /// Cast to int before crossing into native code, so these values must match the native
        /// codec numbering.
        /// </summary>
        public enum ECnvImageCodecType
        {
            Unknown = 0,
            JPG = 1,
            BMP = 2,
            PNG = 3,
            J2K = 4,
            Other444JPG = 5,
            JPGRGB = 6,
            JPEGXR = 7,
            JPEG2000 = 8,
            RGBJPEG2000 = 9,
            RawBitmap8Bit = 10,
            RawBitmapNative = 11,
            ZIP8Bit = 12,
            ZIPNative = 13,
        }

        /// <summary>
        /// Reuses the caller's buffer across calls, growing it only when needed, and returns false
        /// if five attempts still do not fit. Because p_Dest is passed by ref, any larger array
        /// replaces the caller's, and only the first iEncodedSize bytes are valid.
        /// </summary>
        public static bool EncodeImage(TDHBitmapImage p_Src,
            ECnvImageCodecType p_CompressionType,
            int p_CompressionFactor,
            ref byte[] p_Dest,
            out int iEncodedSize)
        {
            iEncodedSize = 0;
            // Starts from the uncompressed size as the first guess: Height 512 with Stride 1536
            // gives 786432 bytes.
            int l_ImageSize = p_Src.Height * p_Src.Stride;
            if (p_Dest == null || p_Dest.Length < l_ImageSize)
            {
                p_Dest = new byte[l_ImageSize];
            }

            // Pinning keeps the array at a fixed address while native code writes into it through
            // the raw pointer.
            GCHandle l_Gch = GCHandle.Alloc(p_Dest, GCHandleType.Pinned);
            int l_RepCount;
            for (l_RepCount = 0; l_RepCount < 5; l_RepCount++)
            {
                EncodeImage2(p_Src,
                    (int)p_CompressionType,
                    p_CompressionFactor,
                    l_Gch.AddrOfPinnedObject(),
                    p_Dest.Length,
                    out iEncodedSize);

                // The native side reports the size it needed, so a value no larger than the buffer
                // means the output was fully written.
                if (iEncodedSize <= p_Dest.Length)
                {
                    break;
                };

                // The old pin must be released before a new array is pinned; otherwise the old
                // array stays pinned.
                l_Gch.Free();
                // Doubling 786432 gives 1572864, then 3145728, and so on. A fifth failure still
                // doubles and re-pins once more before the loop ends.
                p_Dest = new byte[p_Dest.Length * 2];
                l_Gch = GCHandle.Alloc(p_Dest, GCHandleType.Pinned);
            }
            // Releases the pin of whichever array is current, whether the loop broke early or ran
            // out.
            l_Gch.Free();

            // l_RepCount is below 5 only after a break, so true means the last encode fit. On
            // false, iEncodedSize holds the last size the native side asked for.
            return l_RepCount < 5;
        }
    }
}
