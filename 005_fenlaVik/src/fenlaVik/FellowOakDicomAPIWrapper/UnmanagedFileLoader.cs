using Microsoft.Win32.SafeHandles;
using System;
using System.IO;

namespace FellowOakDicomAPIWrapper
{
    /// <summary>
    /// Holds a DICOM file open for reading (others may read it too) while its data set reads large values from it on demand.
    /// </summary>
    internal class UnmanagedFileLoader : IDisposable
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="FileName">The file to be held open</param>
        public UnmanagedFileLoader(string FileName)
        {
            Handle = File.OpenHandle(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// The handle of the open file
        /// </summary>
        public SafeFileHandle Handle { get; private set; }

        public void Dispose()
        {
            Handle?.Dispose();
            Handle = null;
        }
    }
}
