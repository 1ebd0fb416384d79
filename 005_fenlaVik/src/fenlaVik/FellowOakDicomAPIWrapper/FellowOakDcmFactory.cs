/*
 * Supplies the fo-dicom backed implementations for the abstract DcmFactory: each override
 * constructs the matching wrapper type and passes its arguments straight through. The static
 * constructor creates one DcmUtilities instance, and Utilities returns it to every factory
 * instance. The reported API software version is fo-dicom's own implementation version.
 */
using _fenlaVik;
using _fenlaVik.AbstarctionFW.Interfaces;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using FellowOakDicom;
using System;

namespace FellowOakDicomAPIWrapper
{
    public class FellowOakDcmFactory : DcmFactory
    {
        private static IDcmUtilities utilities;

        /// <summary>
        /// The static constructor runs once before the class is first used, so Utilities never
        /// returns null. DcmUtilities has no fields, so the shared instance carries no state
        /// between callers.
        /// </summary>
        static FellowOakDcmFactory()
        {
            utilities = new DcmUtilities();

        }

        /// <inheritdoc cref="DcmFactory.NewDcmDataSet()"/>
        public override IDcmDataSet NewDcmDataSet()
        {
            return new DcmDataSet();
        }

        /// <inheritdoc cref="DcmFactory.NewDcmDataSet(string)"/>
        public override IDcmDataSet NewDcmDataSet(string FileName, bool readPixelData = true)
        {
            // Pixel data is read unless the caller passes false.
            return new DcmDataSet(FileName, readPixelData);
        }

        /// <inheritdoc cref="DcmFactory.NewDcmDataSet(string, Keyword)()"/>
        public override IDcmDataSet NewDcmDataSet(string FileName, Keyword TagToStopAt)
        {
            return new DcmDataSet(FileName, TagToStopAt);
        }

        /// <inheritdoc cref="DcmFactory.NewDcmDataSet(WSITransferSyntaxes)"/>
        public override IDcmDataSet NewDcmDataSet(WSITransferSyntaxes TransferSyntax)
        {
            return new DcmDataSet(TransferSyntax);
        }

        /// <inheritdoc cref="DcmFactory.NewDcmSequence"/>
        public override IDcmSequence NewDcmSequence(Keyword tag)
        {
            return new DcmSequence(tag);
        }

        /// <inheritdoc cref="DcmFactory.NewDcmHugeSequence(ItemGetterCallbackType, Keyword)"/>
        public override IDcmHugeSequence NewDcmHugeSequence(ItemGetterCallbackType MetaFrameGetter, Keyword tag)
        {
            return new DcmHugeSequence(MetaFrameGetter, tag);
        }

        /// <summary>
        /// Mirrors the other overload but takes a DataGetterCallbackType callback; the compiler
        /// picks between the two by the delegate type of the argument.
        /// </summary>
        public override IDcmHugeSequence NewDcmHugeSequence(DataGetterCallbackType MetaDataGetter, Keyword tag)
        {
            return new DcmHugeSequence(MetaDataGetter, tag);
        }

        /// <inheritdoc cref="DcmFactory.NewDcmAssociation"/>
        public override IDcmAssociation NewDcmAssociation()
        {
            return new DcmAssociation();
        }

        /// <inheritdoc cref="DcmFactory.NewDcmPrivateBlock(string, int, byte)"/>
        public override IDcmPrivateBlock NewDcmPrivateBlock(string PrivateIdentificationCode, int Group, byte ForcedBlockCode)
        {
            return new DcmPrivateBlock(PrivateIdentificationCode, Group, ForcedBlockCode);
        }

        /// <inheritdoc cref="DcmFactory.NewDcmPrivateBlock(string, int, IDcmDataSet, bool)"/>
        public override IDcmPrivateBlock NewDcmPrivateBlock(string Creator, int Group, IDcmDataSet ContainingDataset, bool IsMandatory = true)
        {
            DcmPrivateBlock Block = new DcmPrivateBlock(Creator, Group, ContainingDataset, IsMandatory);
            // Unlike the other factory methods, this one can return null. When the block reports
            // that its creator was not found in the containing dataset, the caller gets null and
            // must check for it.
            if (!Block.IsCreatorFound)
                return null;
            return Block;
        }

        /// <inheritdoc cref="DcmFactory.NewDcmPrivateBlock(string, int)"/>
        public override IDcmPrivateBlock NewDcmPrivateBlock(string RegionMap, int RegionMapGroup)
        {
            return new DcmPrivateBlock(RegionMap, RegionMapGroup);
        }

        public override string GetDICOMAPISoftwareVersion()
        {
            // Reports the version of the fo-dicom library, not of this wrapper.
            return DicomImplementation.Version;
        }

        public override IDcmUtilities Utilities
        {
            get { return utilities; }
        }
    }
}
