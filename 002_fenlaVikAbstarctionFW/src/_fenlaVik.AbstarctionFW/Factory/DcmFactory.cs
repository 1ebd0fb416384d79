using _fenlaVik.AbstarctionFW.Interfaces;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;

namespace _fenlaVik
{
    /// <summary>
    /// Creates the objects of a DICOM toolkit wrapper behind the abstraction interfaces.
    /// </summary>
    public abstract class DcmFactory
    {
        /// <summary>
        /// New empty dataset.
        /// </summary>
        public abstract IDcmDataSet NewDcmDataSet();

        /// <summary>
        /// Dataset read from a DICOM file.
        /// </summary>
        public abstract IDcmDataSet NewDcmDataSet(string FileName, bool readPixelData = true);

        /// <summary>
        /// Dataset read from a DICOM file up to the given top level tag.
        /// </summary>
        public abstract IDcmDataSet NewDcmDataSet(string FileName, Keyword TagToStopAt);

        /// <summary>
        /// New empty dataset with the given transfer syntax.
        /// </summary>
        public abstract IDcmDataSet NewDcmDataSet(WSITransferSyntaxes TransferSyntax);

        public abstract IDcmSequence NewDcmSequence(Keyword tag);

        public abstract IDcmHugeSequence NewDcmHugeSequence(ItemGetterCallbackType MetaFrameGetter, Keyword tag);

        public abstract IDcmHugeSequence NewDcmHugeSequence(DataGetterCallbackType MetaDataGetter, Keyword tag);

        public abstract IDcmAssociation NewDcmAssociation();

        public abstract IDcmPrivateBlock NewDcmPrivateBlock(string PrivateIdentificationCode, int Group, byte ForcedBlockCode);

        /// <summary>
        /// The private block of the given creator in the containing dataset, or null if it is not there.
        /// </summary>
        public abstract IDcmPrivateBlock NewDcmPrivateBlock(string Creator, int Group, IDcmDataSet ContainingDataset, bool IsMandatory = true);

        public abstract IDcmPrivateBlock NewDcmPrivateBlock(string RegionMap, int RegionMapGroup);

        public abstract string GetDICOMAPISoftwareVersion();

        public abstract IDcmUtilities Utilities { get; }
    }
}
