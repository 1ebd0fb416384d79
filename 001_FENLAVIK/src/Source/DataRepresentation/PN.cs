using System.Linq;

namespace _fenlaVik
{
    /// <summary>
    /// DICOM person name (VR PN): up to three component groups (alphabetic, ideographic, phonetic) separated by '=',
    /// each of up to five components (family name, given name, middle name, prefix, suffix) separated by '^'.
    /// </summary>
    public class PN
    {
        private const char c_ComponentSeparator = '^';
        private const char c_GroupSeparator = '=';

        /// <summary>
        /// The component groups, each holding its components.
        /// </summary>
        private readonly string[][] m_Groups;

        /// <summary>
        /// Initializes the person name from its DICOM string representation; null or empty gives an empty name.
        /// </summary>
        /// <param name="Value">DICOM PN value, e.g. "Doe^John" or "Yamada^Tarou=山田^太郎=やまだ^たろう"</param>
        public PN(string Value)
        {
            m_Groups = (Value ?? string.Empty).TrimEnd(' ', '\0')
                .Split(c_GroupSeparator)
                .Select(g => g.Split(c_ComponentSeparator).Select(c => c.Trim(' ')).ToArray())
                .ToArray();
        }

        /// <summary>
        /// The DICOM string representation of the name; trailing empty components and groups are left out.
        /// </summary>
        public string GetDicomRepresentation()
        {
            var groups = m_Groups.Select(g => string.Join(c_ComponentSeparator, g).TrimEnd(c_ComponentSeparator));
            return string.Join(c_GroupSeparator, groups).TrimEnd(c_GroupSeparator);
        }
    }
}
