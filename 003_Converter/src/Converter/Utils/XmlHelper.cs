using System.Text;
using System.Xml;

namespace Converter
{
    /// <summary>
    /// Helpers for texts written into XML documents.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Removes the characters that XML 1.0 does not allow (e.g. control characters of native error messages).
        /// </summary>
        public static string RemoveInvalidXmlChars(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            StringBuilder result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (XmlConvert.IsXmlChar(text[i]))
                {
                    result.Append(text[i]);
                }
                else if (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i]))
                {
                    result.Append(text[i]).Append(text[i + 1]);
                    i++;
                }
            }
            return result.ToString();
        }
    }
}
