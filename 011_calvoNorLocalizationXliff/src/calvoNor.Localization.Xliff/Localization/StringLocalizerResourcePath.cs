/*
 * Immutable pair naming where a localized type's strings come from: an XLIFF base name and the
 * resx name they stand for.
 */
namespace _calvoNor.Localization
{
    public class StringLocalizerResourcePath
    {
        public StringLocalizerResourcePath(string? xliffBaseName, string? originalResxName)
        {
            XliffBaseName = xliffBaseName;
            OriginalResxName = originalResxName;
        }

        public string? XliffBaseName { get; }
        public string? OriginalResxName { get; }

        public override string ToString()
        {
            // Null parts become empty text, so (null, "A.RESX") gives "/A.RESX".
            return XliffBaseName + "/" + OriginalResxName;
        }
    }
}
