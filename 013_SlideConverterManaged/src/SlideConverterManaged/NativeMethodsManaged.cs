using System.Runtime.InteropServices;

namespace SlideConverterManaged;

internal static class NativeMethods
{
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
