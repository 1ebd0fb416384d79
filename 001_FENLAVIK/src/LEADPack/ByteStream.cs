/*
 * Exposes a fixed-size byte array as a seekable Stream in which each thread keeps its own
 * read/write position, stored under its managed thread id. A cheat offset shifts every array
 * access forward, so callers see a window that starts at that offset. Length is shrunk by the same
 * amount. Read, Write and Seek take external positions through Position and turn them into array
 * indexes through GetPosition. The stream never grows past the array it was built with.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace _fenlaVik
{
    public class ByteStream : Stream
    {
        long m_Length;
        /// <summary>
        /// Added to every external position before the array is indexed and subtracted from Length.
        /// </summary>
        long m_CheatOffset = 0;
        byte[] m_Content;
        /// <summary>
        /// Maps a managed thread id to that thread's position without the cheat offset, so each
        /// thread can read or write independently.
        /// </summary>
        private ConcurrentDictionary<int, long> m_Positions = new ConcurrentDictionary<int, long>();
        public ByteStream(byte[] Content)
        {
            m_Content = Content;
            m_Length = Content.Length;
        }
        public ByteStream(long Length)
        {
            m_Content = new byte[Length];
            m_Length = Length;
        }

        /// <summary>
        /// With m_Length 10 and a cheat offset of 2, callers see a length of 8.
        /// </summary>
        public override long Length { get { return m_Length - m_CheatOffset; } }
        public override long Position
        {
            get {
                return GetPosition(IsExternalCaller: true);
            }
            set {
                m_Positions[Thread.CurrentThread.ManagedThreadId] = value;
            }
        }
            

        public override bool CanWrite { get { return true; } }
        public override bool CanSeek { get { return true; } }
        public override bool CanRead { get { return true; } }

        public override void SetLength(long value)
        {
            // Only sets the logical end; the array is never reallocated, so any value up to its
            // size is accepted.
            if(value > m_Content.Length)
                throw new InvalidOperationException("Stretching is not supported yet!");

            m_Length = value;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count < 0 || offset < 0)
                throw new ArgumentOutOfRangeException("The parameters cannot be negative!");

            if (offset + count > buffer.Length)
                throw new ArgumentException("The input buffer does not contain enough bytes to be written from!");

            // Compares the array index, not the external position, against m_Length, so a write
            // may not run past the logical end.
            if (GetPosition() + count > m_Length)
                throw new InvalidOperationException("Stretching is not supported yet!");

            Array.Copy(buffer, offset, m_Content, GetPosition(), count);
            // Advances the external position; adding count to the internal index here would add
            // the cheat offset twice.
            Position = GetPosition(IsExternalCaller: true) + count;

        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int ReturnValue = count;
            if (count < 0 || offset < 0)
                throw new ArgumentOutOfRangeException("The parameters cannot be negative!");

            if (offset + count > buffer.Length)
                throw new ArgumentException("The buffer to be read to is not large enough!");

            // Short reads are clamped. With m_Length 10, cheat offset 2, position 5 and count 5,
            // the index is 7, so 3 bytes are copied from index 7 and the position becomes 8.
            if (GetPosition() + count > m_Length)
                ReturnValue = (int)(m_Length - GetPosition());
     
            Array.Copy(m_Content, GetPosition(), buffer, offset, ReturnValue);
            Position = GetPosition(IsExternalCaller: true) + ReturnValue;

            return ReturnValue;
        }

        public override long Seek(long offset, SeekOrigin loc)
        {
            if (offset > int.MaxValue)
                throw new ArgumentOutOfRangeException("The offset given is too large!");

            long returnValue = GetPosition();

            switch (loc)
            {
                case SeekOrigin.Begin:
                    if (offset < 0)
                        throw new IOException("Seeking before the beginning of the stream!");

                    if (offset >= m_Length)
                        throw new InvalidOperationException("Seeking after the end of the stream!");

                    else this.Position = offset;
                    break;


                case SeekOrigin.Current:
                    if (Position + offset < 0)
                        throw new IOException("Seeking before the beginning of the stream!");

                    if (Position + offset >= m_Length)
                        throw new InvalidOperationException("Seeking after the end of the stream!");

                    else this.Position = GetPosition(IsExternalCaller: true) + offset;
                    break;


                case SeekOrigin.End:
                    // Length already excludes the cheat offset, so End seeks are relative to the
                    // visible window.
                    if (Length + offset < 0)
                        throw new IOException("Seeking before the beginning of the stream!");

                    else if (offset > 0)
                        throw new InvalidOperationException("Seeking after the end of the stream!");

                    else this.Position = Length + offset;
                    break;

                default:
                    throw new ArgumentException("Invalid SeekOrigin constant!");
            }
            return Position;
        }

        public override void Flush()
        {
        }

        #region Internal members
        /// <summary>
        /// Indexes the whole array directly, ignoring the cheat offset, the logical length and
        /// every thread's position.
        /// </summary>
        internal byte this[long Index]
        {
            get{
                if(Index < 0 || Index >= m_Content.Length)
                    throw new ArgumentOutOfRangeException("The index does not fall within the stream");

                return m_Content[Index];
            }
            set{
                if(Index < 0 || Index >= m_Content.Length)
                    throw new ArgumentOutOfRangeException("The index does not fall within the stream");

                m_Content[Index] = value;
            }

        }

        /// <summary>
        /// Takes effect on the next Read, Write, Seek or Length call on every thread, because
        /// positions are stored without the offset.
        /// </summary>
        internal void SetCheatOffset(long CheatOffset)
        {
            m_CheatOffset = CheatOffset;
        }

        /// <summary>
        /// Returns the backing array itself, so changes made through it show up in the stream.
        /// </summary>
        internal virtual byte[] GetBuffer()
        {
            return m_Content;
        }
        #endregion

        #region Private members
        /// <summary>
        /// External callers get the stored position, and internal callers get the array index it
        /// maps to.
        /// </summary>
        private long GetPosition(bool IsExternalCaller=false)
        {
            if (m_Positions.TryGetValue(Thread.CurrentThread.ManagedThreadId, out long pos))
                return IsExternalCaller ? pos : pos + m_CheatOffset;
            
            // A thread that has never set a position starts at 0, and that entry is recorded for
            // later calls.
            m_Positions[Thread.CurrentThread.ManagedThreadId] = 0;
            return IsExternalCaller ? 0 : m_CheatOffset;
        }
        #endregion
    }
}
