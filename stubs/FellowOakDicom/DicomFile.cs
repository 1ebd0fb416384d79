// Stands in for fo-dicom (not served): DicomFile, a Part-10 file: its meta information and data set, saved with this
// implementation's meta information, opened whole, up to a stop predicate, or without its pixel data.
using FellowOakDicom.IO.Reader;
using FellowOakDicom.IO.Writer;
using Microsoft.Win32.SafeHandles;
using System.Text;

namespace FellowOakDicom
{
    /// <summary>
    /// A DICOM Part-10 file.
    /// </summary>
    public class DicomFile
    {
        public DicomFile(DicomDataset dataset)
        {
            Dataset = dataset;
            FileMetaInfo = new DicomFileMetaInformation(dataset);
        }

        private DicomFile(DicomFileMetaInformation meta, DicomDataset dataset, string fileName)
        {
            FileMetaInfo = meta;
            Dataset = dataset;
            File = new FileReference(fileName);
        }

        public DicomFileMetaInformation FileMetaInfo { get; private set; }

        public DicomDataset Dataset { get; }

        /// <summary>The file it was read from or last saved to.</summary>
        public IFileReference File { get; private set; }

        /// <summary>
        /// Writes the file: meta information made from the data set (SOP class and instance, its transfer syntax, this
        /// implementation's class UID and version name), then the data set in its transfer syntax.
        /// </summary>
        public void Save(string fileName, DicomWriteOptions options = null)
        {
            FileMetaInfo = new DicomFileMetaInformation(Dataset);
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 1 << 16))
            {
                new DicomWriter(stream, options).WriteFile(FileMetaInfo, Dataset);
            }
            File = new FileReference(fileName);
        }

        /// <summary>
        /// Reads a file. With a handle, values longer than <paramref name="largeObjectSize"/> stay in the file and are read
        /// through the handle when asked for (the handle must stay open); without one, the file is read whole and closed.
        /// </summary>
        public static DicomFile Open(string fileName, bool readPixelData, int largeObjectSize, SafeFileHandle fileHandle)
        {
            return Open(fileName, readPixelData, null, largeObjectSize, fileHandle);
        }

        /// <summary>
        /// Reads a file up to the first tag for which <paramref name="stop"/> answers true. Strings are read as UTF-8, of
        /// which the default repertoire (and <paramref name="fallbackEncoding"/> as the callers pass it) is a part.
        /// </summary>
        public static DicomFile Open(string fileName, Encoding fallbackEncoding, Func<ParseState, bool> stop, FileReadOption readOption, int largeObjectSize, SafeFileHandle fileHandle)
        {
            return Open(fileName, true, stop, largeObjectSize, fileHandle);
        }

        private static DicomFile Open(string fileName, bool readPixelData, Func<ParseState, bool> stop, int largeObjectSize, SafeFileHandle fileHandle)
        {
            Stream stream = fileHandle != null ? new FileStream(fileHandle, FileAccess.Read) : System.IO.File.OpenRead(fileName);
            try
            {
                stream.Position = 0;
                var reader = new DicomReader(stream, readPixelData, stop, fileHandle != null ? largeObjectSize : long.MaxValue);
                var (meta, dataset) = reader.ReadFile();
                return new DicomFile(meta, dataset, fileName);
            }
            finally
            {
                if (fileHandle == null)
                {
                    stream.Dispose();
                }
            }
        }
    }
}
