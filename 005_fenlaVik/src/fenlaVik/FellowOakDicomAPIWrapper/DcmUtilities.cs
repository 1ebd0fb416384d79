/*
 * Turns DICOM JSON text into datasets and pulls string lists out of the sequences in a JSON
 * response. ConvertJsonStringToDicom wraps the fo-dicom parse result in a DcmDataSet and lets
 * parse errors propagate, while the three list methods parse without validation and report any
 * failure as null. The two UID-list methods share GetSequenceFromJson, which reads
 * ReferencedSOPInstanceUID from each item of the requested sequence; GetRetriveURLListFromJson
 * walks ReferencedSOPSequence the same way but reads RetrieveURL instead.
 */
#region Import directives

using _fenlaVik;
using _fenlaVik.AbstarctionFW.Interfaces;
using _fenlaVik.Interfaces;
using FellowOakDicom.Serialization;
using FellowOakDicom;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion Import directives

namespace FellowOakDicomAPIWrapper
{
    public class DcmUtilities : IDcmUtilities
    {
        public IDcmDataSet ConvertJsonStringToDicom(string json, bool autoValidate = true)
        {


            return new DcmDataSet(DicomJson.ConvertJsonToDicom(json, autoValidate));

        }

        public List<string> GetSuccessfullyUploadedInstanceUIDListFromJson(string json)
        {
            return GetSequenceFromJson(json, DicomTag.ReferencedSOPSequence);
        }

        public List<string> GetRetriveURLListFromJson(string json)
        {
            DicomDataset result;
            try
            {
                result = DicomJson.ConvertJsonToDicom(json, false);
            }
            catch
            {
                // Any exception from parsing is swallowed, so null stands for unparseable JSON, a
                // missing sequence or an empty sequence alike.
                return null;
            }

            if (result.Contains(DicomTag.ReferencedSOPSequence))
            {
                var ds = result.GetSequence(DicomTag.ReferencedSOPSequence);
                // An empty sequence gives null, yet a non-empty one whose items all lack
                // RetrieveURL gives an empty list.
                if (ds.Items.Count == 0)
                    return null;

                List<string> listResult1 = new List<string>();
                foreach (var item in ds.Items)
                {
                    string referencedSopInstanceUID;
                    // Items without a single RetrieveURL string are skipped; despite its name, the
                    // variable holds the URL.
                    if (item.TryGetSingleValue<string>(DicomTag.RetrieveURL, out referencedSopInstanceUID))
                    {
                        listResult1.Add(referencedSopInstanceUID);
                    }
                }

                return listResult1;
            }


            return null;
        }

        public List<string> GetFailUploadedInstanceUIDListFromJson(string json)
        {

            return GetSequenceFromJson(json, DicomTag.FailedSOPSequence);
        }


        private static List<string> GetSequenceFromJson(string json, DicomTag tag)
        {
            DicomDataset result;
            try
            {
                result = DicomJson.ConvertJsonToDicom(json, false);
            }
            catch
            {
                return null;
            }

            if (result.Contains(tag))
            {
                var ds = result.GetSequence(tag);
                if (ds.Items.Count == 0)
                    return null;

                List<string> listResult1 = new List<string>();

                foreach (var item in ds.Items)
                {
                    string referencedSopInstanceUID;
                    // Items lacking the UID are skipped, so the returned list can be shorter than
                    // the sequence.
                    if (item.TryGetSingleValue<string>(DicomTag.ReferencedSOPInstanceUID, out referencedSopInstanceUID))
                    {
                        listResult1.Add(referencedSopInstanceUID);
                    }
                }

                return listResult1;
            }


            return null;
        }

    }
}
