/*
 * Declares operations that turn a JSON string into an IDcmDataSet and that extract lists of
 * successful, failed or retrieve strings from JSON.
 */
using _fenlaVik.Interfaces;
using System.Collections.Generic;

namespace _fenlaVik.AbstarctionFW.Interfaces
{
    public interface IDcmUtilities
    {
        public IDcmDataSet ConvertJsonStringToDicom(string json, bool autoValidate = true);
        public List<string> GetSuccessfullyUploadedInstanceUIDListFromJson(string json);
        public List<string> GetFailUploadedInstanceUIDListFromJson(string json);
        public List<string> GetRetriveURLListFromJson(string json);
    }
}
