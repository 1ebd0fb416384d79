using System.Xml;

namespace _fenlaVik.CTDicom
{
    /// <summary>
    /// Reads the CT configuration: an XML document with 'CTParameters' as parent xml-node, whose items are elements named
    /// after the configured value (e.g. &lt;SliceThickness&gt;), some of them with child elements (e.g. &lt;Size&gt;&lt;X&gt;).
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// True if the images have double pixel spacing (2x2 binning), set by the <see cref="DicomCTWriter"/>.
        /// </summary>
        public static bool isBin2 { get; set; }

        /// <summary>
        /// The compression of the CT frames: key of <see cref="TypeHelper.CTUsableImageCompressionDICOM"/>.
        /// </summary>
        public const string JpegCompressionMethod = TypeHelper.c_InputJPEG2000CompressionType;

        /// <summary>
        /// Tells if the configuration has a non-empty item of the given name.
        /// </summary>
        public static bool IsConfigItemByTagName(XmlDocument CTParametersDocument, string TagName)
        {
            XmlNodeList items = CTParametersDocument.GetElementsByTagName(TagName);
            return items.Count > 0 && !string.IsNullOrWhiteSpace(items[0].InnerText);
        }

        /// <summary>
        /// The value of the one item of the given name.
        /// </summary>
        /// <exception cref="CTXmlContentException">The item is missing or given more than once.</exception>
        public static string GetSingleConfigItemByTagName(XmlDocument CTParametersDocument, string TagName)
        {
            return GetSingleElement(CTParametersDocument.GetElementsByTagName(TagName), TagName).InnerText.Trim();
        }

        /// <summary>
        /// The value of the child item of the one item of the given name, e.g. X of &lt;PixelSpacing&gt;&lt;X&gt;.
        /// </summary>
        /// <exception cref="CTXmlContentException">The item or its child is missing or given more than once.</exception>
        public static string GetSingleConfigChildItemByTagName(XmlDocument CTParametersDocument, string TagName, string ChildTagName)
        {
            XmlElement parent = GetSingleElement(CTParametersDocument.GetElementsByTagName(TagName), TagName);
            return GetSingleElement(parent.GetElementsByTagName(ChildTagName), TagName + "/" + ChildTagName).InnerText.Trim();
        }

        private static XmlElement GetSingleElement(XmlNodeList Items, string ItemName)
        {
            if (Items.Count == 0)
                throw new CTXmlContentException("The CT configuration item '" + ItemName + "' is missing!");
            if (Items.Count > 1)
                throw new CTXmlContentException("The CT configuration item '" + ItemName + "' is given more than once!");
            return (XmlElement)Items[0];
        }
    }
}
