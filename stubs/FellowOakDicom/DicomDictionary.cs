// Stands in for fo-dicom (not served): the tag to VR look-up of the DICOM data dictionary, read from the embedded
// table DicomDictionary.txt (one "ggggeeee VR" line per standard tag; "xx" marks repeating groups and element ranges).
using System.Reflection;

namespace FellowOakDicom
{
    internal static class DicomDictionary
    {
        private static readonly Dictionary<uint, DicomVR> s_Tags = new Dictionary<uint, DicomVR>();

        private static readonly List<(uint Mask, uint Value, DicomVR VR)> s_Ranges = new List<(uint, uint, DicomVR)>();

        static DicomDictionary()
        {
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("FellowOakDicom.DicomDictionary.txt");
            using var reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length < 11 || line[0] == '#')
                {
                    continue;
                }
                string tag = line.Substring(0, 8);
                DicomVR vr = DicomVR.Parse(line.Substring(9, 2));
                if (tag.Contains('x'))
                {
                    uint mask = Convert.ToUInt32(string.Concat(tag.Select(c => c == 'x' ? '0' : 'F')), 16);
                    s_Ranges.Add((mask, Convert.ToUInt32(tag.Replace('x', '0'), 16), vr));
                }
                else
                {
                    s_Tags[Convert.ToUInt32(tag, 16)] = vr;
                }
            }
        }

        /// <summary>
        /// The VR of a tag: group lengths are UL, private creators LO, other private and unknown tags UN.
        /// </summary>
        public static DicomVR GetVR(DicomTag tag)
        {
            if (tag.Element == 0x0000)
            {
                return DicomVR.UL;
            }
            if (tag.IsPrivate)
            {
                return tag.Element >= 0x0010 && tag.Element <= 0x00FF ? DicomVR.LO : DicomVR.UN;
            }
            uint value = (uint)tag;
            if (s_Tags.TryGetValue(value, out DicomVR vr))
            {
                return vr;
            }
            foreach (var range in s_Ranges)
            {
                if ((value & range.Mask) == range.Value)
                {
                    return range.VR;
                }
            }
            return DicomVR.UN;
        }
    }
}
