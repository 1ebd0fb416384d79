/*
 * Declares kernel32 calls for turning a Windows system error code into message text; with
 * FORMAT_MESSAGE_ALLOCATE_BUFFER, FormatMessage allocates the text buffer, which the caller must
 * release with LocalFree.
 */
using System.Runtime.InteropServices;

namespace SlideConverterManaged;

internal static class NativeMethods
{
    internal const uint FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
    internal const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
    internal const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

    /// <summary>
    /// lpBuffer is passed by ref because, with the allocate flag, FormatMessage writes the new
    /// buffer's address into it.
    /// </summary>
    [DllImport("kernel32.dll")]
    internal static extern uint FormatMessage(
        uint dwFlags,
        nint lpSource,
        uint dwMessageId,
        uint dwLanguageId,
        ref nint lpBuffer,
        uint nSize,
        nint pArguments);

    [DllImport("kernel32.dll")]
    internal static extern nint LocalFree(nint hMem);
}
