// Stands in for fo-dicom (not served): DicomPixelData, the frames of a data set's Pixel Data: adds already encoded
// frames (held, or pulled from a callback while writing) and gets a frame back (one fragment per frame, all fragments
// of a single frame, or the fragments the basic offset table assigns; native frames cut from the value).
using FellowOakDicom.IO.Buffer;

namespace FellowOakDicom.Imaging
{
    /// <summary>
    /// The pixel data of a data set, frame by frame. There is no codec: frames are stored and returned as they are encoded.
    /// </summary>
    public class DicomPixelData
    {
        private readonly DicomDataset m_Dataset;

        private readonly DicomItem m_PixelData;

        private DicomPixelData(DicomDataset dataset, DicomItem pixelData)
        {
            m_Dataset = dataset;
            m_PixelData = pixelData;
        }

        /// <summary>
        /// Gets the pixel data of a data set; with <paramref name="newPixelData"/> an empty one replaces what is there.
        /// </summary>
        public static DicomPixelData Create(DicomDataset dataset, bool newPixelData = false)
        {
            if (newPixelData)
            {
                var fragments = new DicomFragmentSequence(DicomTag.PixelData);
                dataset.AddOrUpdate(fragments);
                return new DicomPixelData(dataset, fragments);
            }
            return new DicomPixelData(dataset, dataset.GetItem(DicomTag.PixelData) ?? throw new DicomImagingException("The data set holds no pixel data"));
        }

        public int Width => m_Dataset.TryGetSingleValue(DicomTag.Columns, out int columns) ? columns : 0;

        public int Height => m_Dataset.TryGetSingleValue(DicomTag.Rows, out int rows) ? rows : 0;

        public int NumberOfFrames
        {
            get => m_Dataset.TryGetSingleValue(DicomTag.NumberOfFrames, out int frames) ? frames : 1;
            set => m_Dataset.AddOrUpdate(DicomTag.NumberOfFrames, value);
        }

        /// <summary>Adds an encoded frame as one fragment.</summary>
        public void AddFrame(IByteBuffer data)
        {
            Fragments.Fragments.Add(data);
            NumberOfFrames = Fragments.Fragments.Count;
        }

        /// <summary>
        /// Has <paramref name="count"/> frames pulled from <paramref name="getFrame"/> (numbered from 1) while the data set is written;
        /// a null stream ends the pixel data.
        /// </summary>
        public void AddFrames(Func<int, Stream> getFrame, int count)
        {
            Fragments.FrameSource = getFrame;
            Fragments.FrameSourceCount = count;
        }

        /// <summary>Gets a frame (counted from 0) as it is encoded.</summary>
        public IByteBuffer GetFrame(int frame)
        {
            int frames = NumberOfFrames;
            if (frame < 0 || frame >= frames)
            {
                throw new DicomImagingException($"Frame {frame} is out of the {frames} frames");
            }
            if (m_PixelData is DicomElement native)
            {
                int size = (int)(native.Buffer.Size / frames);
                return new MemoryByteBuffer(native.Buffer.Data.AsSpan(frame * size, size).ToArray());
            }
            IList<IByteBuffer> fragments = Fragments.Fragments;
            IList<uint> offsets = Fragments.OffsetTable;
            if (frames == 1 && fragments.Count > 1)
            {
                return Join(fragments);
            }
            if (offsets.Count == frames && fragments.Count > frames)
            {
                // the basic offset table gives each frame's first fragment as an offset over fragment items (8-byte header each)
                var parts = new List<IByteBuffer>();
                long position = 0;
                foreach (IByteBuffer fragment in fragments)
                {
                    if (position >= offsets[frame] && (frame + 1 == frames || position < offsets[frame + 1]))
                    {
                        parts.Add(fragment);
                    }
                    position += 8 + fragment.Size;
                }
                return Join(parts);
            }
            if (frame >= fragments.Count)
            {
                throw new DicomImagingException($"Frame {frame} has not been added");
            }
            return fragments[frame];
        }

        private DicomFragmentSequence Fragments => m_PixelData as DicomFragmentSequence ?? throw new DicomImagingException("The pixel data is not encapsulated");

        private static IByteBuffer Join(IEnumerable<IByteBuffer> parts)
        {
            using var joined = new MemoryStream();
            foreach (IByteBuffer part in parts)
            {
                part.CopyToStream(joined);
            }
            return new MemoryByteBuffer(joined.ToArray());
        }
    }
}
