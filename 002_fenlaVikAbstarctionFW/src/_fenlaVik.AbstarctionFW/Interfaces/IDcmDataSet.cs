using _fenlaVik.VRs;
using System.Drawing;
using System.IO;
using System;
using System.IO.Compression;

namespace _fenlaVik.Interfaces
{
    public interface IDcmDataSet
    {
        T Get<T>(int Group, int Tag);
        T Get<T>(Keyword Tag);
        T[] GetValues<T>(Keyword tag);
        void Set<T>(int Group, int Element, T Value, bool DeepCopy = false, string VR = null);
        void Set(Keyword Tag, double Value, bool DeepCopy = false);
        void Set(Keyword Tag, double[] Value, bool DeepCopy = false);
        void Set(Keyword Tag, float Value, bool DeepCopy = false);
        void Set(Keyword Tag, float[] Value, bool DeepCopy = false);
        void Set<T>(Keyword Tag, T Value, bool DeepCopy = false);
        IDcmDataSet DataSetWithSpecificCharacterSet { set; }
        IDcmSequence GetWrappedSequence(Keyword Tag);
        Array GetRawData(Keyword Tag);
        string OriginalTS { get; }
        string InstanceUID { get; set; }
        void TurnOffValidation();
        object Clone(bool Deep, string TransferSyntax = null);
        void Remove(ExtendedKeyword Group, ExtendedKeyword Element);
        void Remove(Keyword Tag);
        bool ContainsTag(int Group, int Element);
        bool ContainsTag(Keyword Tag);
        string GetDicomVR(int Group, int Element);
        string GetDicomVR(Keyword Tag);
        void OnDeletedFrom(IDcmSequence FormerParent);
        ulong AccumulatedSizeChanges { get; }
        void Write(string FileName, string TransferSyntax, bool OmitBOT, bool bUseExtendedOffsetTable, bool ExplicitLengthSequences);
        void Import(Stream CompressedTile, int lWidth, int lHeight, long lBitDepth, long lChannelsPerImage, string photometricInterpretation,WSITransferSyntaxes eTransferSyntax, float OriginalCompression, string InputCompressionType);
        void Dispose();

        /// <summary>
        /// Gets the raw pixels of the single frame pixel data [0] element
        /// This will throw an exception if items more than 1 present
        /// </summary>
        Array RawPixels { get; }
        void SetPixelData(string TransferSyntax, Func<int, Stream> GetData);
        Stream GetPixelStream(int Frame);
        string FilePath { get; }

        /// <summary>
        /// Gets the actual size of the underlying buffer.
        /// </summary>
        Size Size { get; } 

        /// <summary>
        /// Used to clear the caches which hold compressed streams for a <see cref="DcmHugeSequence"/>
        /// This method is only effective if any underlying <see cref="DcmHugeSequence"/> exists which is not empty
        /// and which has <see cref="DcmHugeSequence.KeepInMemoryRatio"/> > 0.0, which causes the compressed streams
        /// of the items to be cached without queriying the underlying disk after at least one request of that item.
        /// </summary>
        void ClearCaches(); 
    }

    public interface IDcmDataSetWithTransferSyntax
    {
        long SummSize { get; }
        string TransferSyntax { get; set; }
        IDcmDataSet DataSet { get; set; }
    }

    public interface IDcmFileNameWithAbstractSyntax
    {
        string FileName { get; set; }
        string AbstractSyntax { get; set; }
    }
}
