/*
 * Creates the wrapper's datasets, sequences, huge sequences, associations and private blocks for
 * the abstract factory, and reports the DicomObjects library's name and version. Its static
 * constructor sets process-wide library options once, before the factory is first used.
 */
using _fenlaVik;
using _fenlaVik.Interfaces;
using _fenlaVik.VRs;
using DicomObjects;
using System;
using System.Text;

namespace DicomObjectsDicomAPIWrapper
{
    public class DicomObjectsDcmFactory : _fenlaVik.DcmFactory
    {
        static DicomObjectsDcmFactory()
        {
            // Sets a DicomGlobal registry option, which applies to all DicomObjects use in the
            // process.
            DicomGlobal.SetRegWord("SkipJ2KDefinedBoxes", 1);

            //Attention - the following parameter shall be kept at 1 or performance might
            //be disastrous for WSI data -> MEM-2185
            DicomGlobal.ThreadCount = 1;
        }

        public override IDcmDataSet NewDcmDataSet()
        {
            return new DcmDataSet();
        }

        public override IDcmDataSet NewDcmDataSet(string FileName, bool readPixelData = true)
        {
            return new DcmDataSet(FileName);
        }
        public override IDcmDataSet NewDcmDataSet(WSITransferSyntaxes TransferSyntax)
        {
            return new DcmDataSet(TransferSyntax);
        }

        public override IDcmSequence NewDcmSequence(Keyword Tag)
        {
            return new DcmSequence();
        }

        public override IDcmHugeSequence NewDcmHugeSequence(ItemGetterCallbackType MetaFrameGetter, _fenlaVik.Keyword tag)
        {
            return new DcmHugeSequence(MetaFrameGetter,tag);
        }

        public override IDcmAssociation NewDcmAssociation()
        {
            return new DcmAssociation();
        }

        public override IDcmPrivateBlock NewDcmPrivateBlock(string PrivateIdentificationCode, int Group, byte ForcedBlockCode)
        {
            return new DcmPrivateBlock(PrivateIdentificationCode, Group, ForcedBlockCode);
        }

        public override IDcmPrivateBlock NewDcmPrivateBlock(string Creator, int Group, IDcmDataSet ContainingDataset, bool IsMandatory = true)
        {
            var Result = new DcmPrivateBlock(Creator, Group, ContainingDataset, IsMandatory);
            // An absent creator that is not mandatory yields null instead of a block with no found
            // block code.
            if (!Result.IsCreatorFound)
                return null;
            return Result;
        }

        public override IDcmPrivateBlock NewDcmPrivateBlock(string RegionMap, int RegionMapGroup)
        {
            return new DcmPrivateBlock(RegionMap, RegionMapGroup);
        }

        public override string GetDICOMAPISoftwareVersion()
        {
            var impUID = DicomGlobal.ImplementationUID;
            StringBuilder builder = new StringBuilder();
            // Keeps up to the last four dot-led segments of the implementation UID: '1.2.3.4.5.6'
            // gives '.3.4.5.6', so the result reads 'Name v.3.4.5.6'. With fewer dots, only the
            // dotted tail is kept and the leading segment is dropped.
            for (int i = 0; i < 4; ++i)
            {
                int dotPosin = impUID.LastIndexOf(".");
                if (dotPosin >= 0)
                {
                    builder.Insert(0, impUID.Substring(dotPosin));
                    impUID = impUID.Remove(dotPosin);
                }
            }
            return DicomGlobal.ImplementationName + " v" + builder.ToString();
        }

    }
}
