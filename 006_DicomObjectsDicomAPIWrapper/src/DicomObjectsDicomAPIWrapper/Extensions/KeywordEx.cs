/*
 * Converts a _fenlaVik.Keyword into a DicomObjects Keyword through one extension method.
 */
using DicomObjects.Enums;

namespace DicomObjectsDicomAPIWrapper.Extensions
{
    public static class KeywordEx
    {
        public static Keyword ToDicomObjectsKeyword(this _fenlaVik.Keyword keyword)
        {
            // The cast keeps the underlying number, so members map by value, not name.
            return (Keyword)keyword;
        }
    }
}
