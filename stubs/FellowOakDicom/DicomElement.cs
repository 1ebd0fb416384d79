// Stands in for fo-dicom (not served): DicomElement, an attribute with a value: its VR and its little endian encoded bytes.
using FellowOakDicom.IO.Buffer;

namespace FellowOakDicom
{
    /// <summary>
    /// An attribute holding its value as encoded bytes; values are converted when set and when read.
    /// </summary>
    public class DicomElement : DicomItem
    {
        private readonly DicomVR m_VR;

        public DicomElement(DicomTag tag, DicomVR vr, IByteBuffer buffer) : base(tag)
        {
            m_VR = vr;
            Buffer = buffer;
        }

        public override DicomVR ValueRepresentation => m_VR;

        public IByteBuffer Buffer { get; protected set; }

        /// <summary>The number of values.</summary>
        public int Count => DicomValueConverter.Count(m_VR, Buffer.Data);

        internal override DicomItem Clone() => new DicomElement(Tag, m_VR, Buffer);
    }
}
