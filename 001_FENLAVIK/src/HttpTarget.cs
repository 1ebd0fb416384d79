/*
 * Uploads DICOM instances to a DICOMweb server with STOW-RS. Each Write call writes the dataset to
 * a temp file, POSTs it as a multipart/related request to Uri plus "/studies" with basic
 * authentication, and blocks until the reply arrives. The JSON or XML reply is parsed to record
 * accepted UIDs, retrieve URLs and failed UIDs in static bags. Errors are stored in the static
 * LastException rather than thrown at once, so each later Write fails immediately until a
 * constructor with a new WriteID resets the batch. A background task polls the upload stream's
 * position to report byte progress through an optional static callback.
 */
using _fenlaVik.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using _fenlaVik.VRs;

namespace _fenlaVik {
    /// <summary>
    /// HttpTarget using STOW-RS for writing the ouput the the qido or pathology server.
    /// </summary>

    public class DicomHttpTarget : ITarget {
        
        static int MaxThreadNumber = 3;
        /// <summary>
        /// Most recent write or upload error, checked at the start and end of each Write. Only a
        /// constructor that sees a new WriteID clears it.
        /// </summary>
        public static System.Exception LastException = null;
        /// <summary>
        /// Temp files created by Write. UploadFile deletes its own file after each upload, and
        /// CleanUp deletes any that are still listed.
        /// </summary>
        private static ConcurrentBag<string> m_TempFilePaths = new ConcurrentBag<string>();

        /// <summary>
        /// successfullyUploadedSIUIDs Is used by server to cleanup the files which are not been removed by client.
        /// </summary>
        public static ConcurrentBag<string> SuccessfullySentSOPInstanceUIDs { get; set; } = new ConcurrentBag<string>();
        /// <summary>
        /// Filled from the retrieve URLs in replies that confirmed the uploaded instance.
        /// </summary>
        public static ConcurrentBag<string> SuccessfullySentSOPInstanceURLs { get; set; } = new ConcurrentBag<string>();
        /// <summary>
        /// UIDs the server did not confirm or listed as failed. Within one reply, each Write's UID
        /// is added at most once.
        /// </summary>
        public static ConcurrentBag<string> FailedtoSendSOPInstanceUIDs { get; set; } = new ConcurrentBag<string>();
        /// <summary>
        /// If the Conversion Ended
        /// </summary>
        public static bool ConversionEnded { get; internal set; } = false;
        /// <summary>
        /// Applied to HttpClient.Timeout on every upload. A timeout surfaces as a cancellation and
        /// is stored in LastException.
        /// </summary>
        public static int TimeOutInSeconds { get; set; } = 100;
        /// <summary>
        /// Bytes of temp files written and bytes read from upload streams. Both feed the progress
        /// callback and are zeroed by CleanStaticMembers.
        /// </summary>
        private static long _summSize = 0;
        private static long _summSent = 0;
        public delegate void NetworkSendingProgressCallbackType(double dPartial, double dTotal, bool bConversionEnded);

        private static NetworkSendingProgressCallbackType ms_SendingProgressCallback = null;
        /// <summary>
        /// Identifies the current upload batch. WriteID starts at 0, so a first target created with
        /// WriteID 0 resets nothing.
        /// </summary>
        public static int WriteID { get; private set; } 
        public string Uri { get; set; }
        public string Username { get; }
        public string Password { get; }
        public bool PerformHardStop { get; set; }
        public bool OmitBOT { get; set; }
        public bool UseExtendedOffsetTable { get; set; }
        public int SendingThreadLimit { get => MaxThreadNumber; set => MaxThreadNumber = value; }
        /// <summary>
        /// Creates a target instance from parameters
        /// </summary>
        /// <param name="WriteID">Serie UID</param>
        /// <param name="Uri"></param>
        /// <param name="Username"></param>
        /// <param name="Password"></param>
        public DicomHttpTarget(int WriteID,string Uri, string Username, string Password, int SendingThreadLimit = 3, bool bPerformHardStop = false, bool OmitBOT = false, bool bUseExtendedOffsetTable = false,
            NetworkSendingProgressCallbackType delegateSendingProgressCallback = null) : this(bUseExtendedOffsetTable) {
            // If drive when Uri is like this file:///X:/. Last character on file path is "/" will messup the FilePath joing logic
            // In http mode its mainly file paths which may resolve with leading "/"
            this.Uri = Uri;
            // Trailing separators are trimmed so that appending "/studies" gives "base/studies"
            // rather than "base//studies".
            if(this.Uri.EndsWith("/"))
                this.Uri = this.Uri.TrimEnd('/');
            if (this.Uri.EndsWith("\\"))
                this.Uri = this.Uri.TrimEnd('\\');
            this.Username = Username;
            this.Password = Password;
            this.OmitBOT = OmitBOT;
            this.PerformHardStop = bPerformHardStop;
            // The thread limit is static and shared by all instances.
            MaxThreadNumber = SendingThreadLimit;
            if (delegateSendingProgressCallback != null)
                ms_SendingProgressCallback = delegateSendingProgressCallback;

            // Only the first target of a batch resets shared state. Further targets with the same
            // WriteID keep the recorded results, counters and error.
            if (DicomHttpTarget.WriteID != WriteID) {
                DicomHttpTarget.WriteID = WriteID;
                // The following static member values should be reset at the beginning of upload
               
                LastException = null;
                CleanStaticMembers();
                string instanceUID;
                while (SuccessfullySentSOPInstanceUIDs.TryTake(out instanceUID)) { }
                while (SuccessfullySentSOPInstanceURLs.TryTake(out instanceUID)) { }
                while (FailedtoSendSOPInstanceUIDs.TryTake(out instanceUID)) { }


            }
        }

        /// <summary>
        /// Belongs to one instance: Stop with PerformHardStop cancels it, aborting that instance's
        /// upload in progress, and the cancellation is then stored in LastException.
        /// </summary>
        CancellationTokenSource m_StopTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Leaves Uri unset and the credentials null; Username and Password are getter-only, so
        /// only the full constructor can set them.
        /// </summary>
        public DicomHttpTarget(bool UseExtendedOffsetTable) {
            this.UseExtendedOffsetTable = UseExtendedOffsetTable;
        }

        public string[] GetSuccessfullySentSOPInstanceUIDs() {
            return SuccessfullySentSOPInstanceUIDs.ToArray();
        }

        /// <summary>
        /// Without PerformHardStop a running upload continues. Either way, temp files and progress
        /// state are cleared at once.
        /// </summary>
        public void Stop() {
            if(this.PerformHardStop) {
                m_StopTokenSource.Cancel();
            }
            CleanUp();
            CleanStaticMembers();
        }
        /// <summary>
        /// (obsolete) Used for automatically populating a queue from multiple calls of System Distribution Add In (C#)
        /// </summary>
        /// <param name="Source"></param>
        public void InitFrom(DicomHttpTarget Source) {
            // Copies only the URI and the thread limit; credentials, OmitBOT and the other flags
            // keep this instance's values.
            this.Uri = Source.Uri;
            MaxThreadNumber = Source.SendingThreadLimit;
        }
        /// <summary>
        /// Build single dataset
        /// </summary>
        /// <param name="Data">Attribute items. Do not include SOP CommonTypeSource and ImageType</param>
        /// <param name="imageIndex">Used to report approximate progress of dcm files writing. Set to 0 if not needed</param>
        /// <param name="TransferSyntax">TransferSyntax</param>
        /// <param name="ImageFlavorName">ImageType.FlavorName. Set to empty of notm needed</param>
        /// <param name="InstanceOrderNumber">Instance Order Number inside the Dimension Index. Set to 0 if not needed</param>
        /// <param name="InstanceUID">You can create it by API.Utilities.GenerateUID()</param>
        /// <param name="InConcatenationNumber">InConcatenationNumber inside the Dimension Index. Set to 0 if not needed</param>
        /// <param name="ConcatenationUID">ConcatenationUID inside the Dimension Index. Set to the same value as seriesUID, if not needed</param>
        /// <param name="CanOverwrite"></param>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="Exception"></exception>
        public string Write(IDcmDataSet Data, int imageIndex, string TransferSyntax, string ImageFlavorName = "", int InstanceOrderNumber = 0, string InstanceUID = "", int InConcatenationNumber = -1, string ConcatenationUID = "", bool CanOverwrite = false) {
            // Read before the try so the partial-upload error below can name the study.
            var studyInstanceUID = Data.Get<string>(Keyword.StudyInstanceUID);
            try {
                if (LastException != null) {
                    // no need to continue, just throw the exception
                    throw LastException;
                }
                // Each call writes one temp file, with instance UIDs in its name, and uploads it
                // synchronously; this class has no queue or worker pool.
                string tempFilePath = "";
                string tempDir = Path.Combine(Path.GetTempPath(), "QUADEDORConverterDicomSend");
                Directory.CreateDirectory(tempDir);
                FileTarget fileTarget = new FileTarget(false, this.UseExtendedOffsetTable, tempDir) { ExplicitLengthSequences = false };
                var tempFilename = Path.GetRandomFileName() + ".tmp";
                fileTarget.BaseFileName = Path.GetFileNameWithoutExtension(tempFilename);
                fileTarget.FileExtension = Path.GetExtension(tempFilename);
                fileTarget.UseInstanceNumber = fileTarget.UseInConcatenationNumber = InConcatenationNumber == -1 ? false : true;
                fileTarget.UseInstanceUID = true;
                tempFilePath = fileTarget.Write(Data, imageIndex, TransferSyntax,
                   ImageFlavorName,
                   InstanceOrderNumber, InstanceUID, InConcatenationNumber, ConcatenationUID, false);
                m_TempFilePaths.Add(tempFilePath);
                // The file size is added to the progress total before upload, so the callback's
                // total grows as files are written.
                Interlocked.Add(ref _summSize, new FileInfo(tempFilePath).Length);
                // -2 marks the final write, but that file is still uploaded like any other.
                if (imageIndex == -2) {
                    ConversionEnded = true;
                }
                // If RegionLocalizer reports an error, the file is not uploaded, state is cleared
                // and Write returns without raising anything.
                if (RegionLocalizer.ErrorDuringCreate) {
                    CleanUp();
                    CleanStaticMembers();
                    return null;
                }
                // Wait blocks until the upload finishes. UploadFile stores its errors in
                // LastException instead of throwing, so the check below sees them.
                UploadFile(Uri + @"/studies", tempFilePath, Data.InstanceUID, this.Username, this.Password).Wait();
               
            } catch (Exception ex) {
                // Write errors are stored rather than rethrown here, so the single check below
                // decides what to raise.
                LastException = ex;
                CleanUp();
                CleanStaticMembers();
            }

            // Once any instance of the batch was accepted, any later error is reported as a partly
            // uploaded study. Example: five files are confirmed and the sixth fails, so that Write
            // and each later one raise the partial-upload error with the study UID. Otherwise the
            // stored error itself is rethrown.
            if (LastException != null) {
                if (!SuccessfullySentSOPInstanceUIDs.IsEmpty)
                    throw new StowRSException(studyInstanceUID, null, StowRSException.E_CNV_ERROR_DCM_STOW_PARTLY_UPLOADED_STUDY);
                else {
                    throw LastException;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the file as the single application/dicom part of a multipart/related POST, with
        /// basic auth and Accept headers for DICOM JSON and XML replies. On a success status, the
        /// instance counts as sent only if its UID appears among the referenced SOP UIDs in the
        /// reply. It is recorded as failed if missing there or listed in the failed sequence. Every
        /// outcome ends with the progress task stopped and the temp file deleted.
        /// </summary>
        private async Task UploadFile(string url, string filePath, string InstanceUID, string User, string Password) {
            // Backslashes become slashes so a base URI written with "\" separators still forms a
            // valid URL.
            url = url.Replace(@"\", @"/");
            var boundary = Guid.NewGuid().ToString();
            FileStream fileToUpload = null;
            long previousPosition = 0;
            var keepTracking = new CancellationTokenSource();
            HttpResponseMessage response = null;
            try {


                using (var multiPartContent = new MultipartContent("related", "--" + boundary)) {
                    using (var request = new HttpRequestMessage(HttpMethod.Post, url)) {
                        request.Content = multiPartContent;

                        // Add Authorization
                        var bytes = Encoding.ASCII.GetBytes($"{User}:{Password}");
                        var encoded = Convert.ToBase64String(bytes);
                        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", encoded);

                        string mimeType = "application/dicom";
                        // Adds a quoted type parameter, giving a content type of multipart/related
                        // with type="application/dicom".
                        multiPartContent.Headers.ContentType.Parameters.Add(new NameValueHeaderValue("type", "\"" + mimeType + "\""));
                        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/dicom+json"));
                        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/dicom+xml"));
                        fileToUpload = File.OpenRead(filePath);
                        previousPosition = 0;
                        using (var contentStream = new StreamContent(fileToUpload)) {

                            contentStream.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                            multiPartContent.Add(contentStream);
                            using (var client = new HttpClient()) {
                                client.Timeout = TimeSpan.FromSeconds(TimeOutInSeconds);
                                // The tracker runs as a separate task and reads the file stream's
                                // position every 100 ms until keepTracking is cancelled in
                                // finally. previousPosition is shared with it by reference through
                                // the lambda.
                                var keepProgressTracker = new Task(() => this.progressTracker(fileToUpload, ref previousPosition, keepTracking.Token));
                                keepProgressTracker.Start();

                                // Either the HttpClient timeout or this instance's stop token can
                                // cancel the send.
                                response = await client.SendAsync(request, this.m_StopTokenSource.Token).ConfigureAwait(false);

                                if (response.IsSuccessStatusCode) {
                                    var responseBody = await response.Content.ReadAsStringAsync();
                                    List<string> IdOfSuccessfullyUploadedInstance = new List<string>();
                                    // The reply's content type picks the parser. Any other type
                                    // leaves the list empty, which the check below treats as the
                                    // instance not being confirmed.
                                    if (response.Content.Headers.ContentType?.MediaType == "application/dicom+json") {
                                        IdOfSuccessfullyUploadedInstance = __WrapperFactory.Instance.Utilities.GetSuccessfullyUploadedInstanceUIDListFromJson(responseBody);
                                    } else if (response.Content.Headers.ContentType?.MediaType == "application/dicom+xml") {
                                        IdOfSuccessfullyUploadedInstance = GetValuesFromXmlResponse(responseBody, "ReferencedSOPSequence", "ReferencedSOPInstanceUID");
                                    }

                                    // All UIDs in the reply are recorded, but only when this
                                    // file's own UID is among them.
                                    if (IdOfSuccessfullyUploadedInstance != null && IdOfSuccessfullyUploadedInstance.Count > 0 && IdOfSuccessfullyUploadedInstance.Contains(InstanceUID))
                                    {
                                        foreach (var item in IdOfSuccessfullyUploadedInstance) {
                                            SuccessfullySentSOPInstanceUIDs.Add(item);
                                        }

                                        List<string> RetriveURLOfSuccessfullyUploadedInstance = new List<string>();
                                        if (response.Content.Headers.ContentType?.MediaType == "application/dicom+json") {
                                            RetriveURLOfSuccessfullyUploadedInstance = __WrapperFactory.Instance.Utilities.GetRetriveURLListFromJson(responseBody);
                                        }
                                        else if (response.Content.Headers.ContentType?.MediaType == "application/dicom+xml") {
                                            RetriveURLOfSuccessfullyUploadedInstance = GetValuesFromXmlResponse(responseBody, "ReferencedSOPSequence", "RetrieveURL");
                                        }
                                        foreach (var item in RetriveURLOfSuccessfullyUploadedInstance) {
                                            SuccessfullySentSOPInstanceURLs.Add(item);
                                        }
                                    }
                                    else {
                                        // A success status without this UID confirmed still sets
                                        // the batch error.
                                        LastException = new StowRSException(string.Empty, null, StowRSException.E_CNV_ERROR_DCM_STOW_NOT_ALL_INSTANCES_HAVE_BEEN_UPLOADED);
                                        FailedtoSendSOPInstanceUIDs.Add(InstanceUID);
                                    }

                                    List<string> IdOfFailedUploadInstance = new List<string>();
                                    if (response.Content.Headers.ContentType?.MediaType == "application/dicom+json") {
                                        IdOfFailedUploadInstance = __WrapperFactory.Instance.Utilities.GetFailUploadedInstanceUIDListFromJson(responseBody);
                                    }
                                    else if (response.Content.Headers.ContentType?.MediaType == "application/dicom+xml") {
                                        IdOfFailedUploadInstance = GetValuesFromXmlResponse(responseBody, "FailedSOPSequence", "ReferencedSOPInstanceUID");
                                    }

                                    // The failed-sequence check runs whatever the previous result
                                    // was, so an instance can be both confirmed and marked failed.
                                    if (IdOfFailedUploadInstance != null && IdOfFailedUploadInstance.Count > 0 && IdOfFailedUploadInstance.Contains(InstanceUID)) {

                                        LastException = new StowRSException(string.Empty, null, StowRSException.E_CNV_ERROR_DCM_STOW_NOT_ALL_INSTANCES_HAVE_BEEN_UPLOADED);

                                        if (!FailedtoSendSOPInstanceUIDs.Contains(InstanceUID))  // to avoid duplicate entries
                                            FailedtoSendSOPInstanceUIDs.Add(InstanceUID);
                                    }
                                }
                                else {
                                    // A non-success status records the numeric code and the reason
                                    // phrase, e.g. "409 Conflict".
                                    LastException = new StowRSException($"{(int)response.StatusCode} {response.ReasonPhrase}", null, StowRSException.E_CNV_ERROR_DCM_STOW_HTTP_RESPONSE_CODE);
                                }
                            }
                        }
                    }
                }
            } catch (OperationCanceledException cancelledException) {
                // A stop or timeout is stored as is; other errors get the URL attached in their
                // Data before being stored.
                LastException = cancelledException;
            }
            catch (Exception ex) {
                ex.Data.Add("URL", url);
                LastException = ex;
            } finally {
                // Stops the progress loop, releases the response and deletes the temp file,
                // whichever path was taken.
                keepTracking.Cancel();
                response?.Dispose();

                try { File.Delete(filePath); } catch { }
            }

        }

        /// <summary>
        /// Finds the first DicomAttribute whose keyword equals seq, then returns the Value texts of
        /// every nested attribute whose keyword matches, across all its Items. Names use the root's
        /// default namespace, or none when it has none. Example: a FailedSOPSequence with two items
        /// returns two UIDs. Malformed XML or a missing sequence gives an empty list instead of an
        /// error.
        /// </summary>
        public static List<string> GetValuesFromXmlResponse(string xmlContent, string seq,  string keyword) {
            try {
                var doc = XDocument.Parse(xmlContent);
                var ns = doc.Root?.GetDefaultNamespace() ?? XNamespace.None;

                XName Elem(string name) =>
                    string.IsNullOrEmpty(ns.NamespaceName) ? name : ns + name;
               var dicomAtt = doc.Descendants(Elem("DicomAttribute")).FirstOrDefault(attr => (string)attr.Attribute("keyword") == seq);
                if (dicomAtt == null)
                    return new List<string>();
                return dicomAtt
                    .Descendants(Elem("Item"))
                    .Descendants(Elem("DicomAttribute"))
                    .Where(attr => (string)attr.Attribute("keyword") == keyword)
                    .SelectMany(attr => attr.Elements(Elem("Value")))
                    .Select(v => v?.Value ?? "")
                   .ToList();
            } catch(Exception) {
                return new List<string>();
            }
        }
        /// <summary>
        /// Started in a separate thread. Checks the progress until the file uploading
        /// is finished
        /// </summary>
        /// <param name="streamToTrack"></param>
        /// <param name="previousPosition"></param>
        /// <param name="keepTracking"></param>
        private void progressTracker(FileStream streamToTrack, ref long previousPosition, CancellationToken keepTracking) {

            while (!keepTracking.IsCancellationRequested) {
                long currPos = streamToTrack.Position;
                var diff = currPos - previousPosition;
                previousPosition = currPos;
                Interlocked.Add(ref _summSent, diff);
                if (ms_SendingProgressCallback != null)
                    ms_SendingProgressCallback(_summSent, _summSize, ConversionEnded);
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Drains the bag and deletes each file, ignoring errors such as a file UploadFile has
        /// already removed.
        /// </summary>
        private static void CleanUp() {
            while (!m_TempFilePaths.IsEmpty) {
                if (m_TempFilePaths.TryTake(out string tempFilePath)) {
                    try {
                        File.Delete(tempFilePath);
                    } catch (Exception) {

                    }
                }
            }
        }

        /// <summary>
        /// Resets the progress counters, the end flag and the callback. LastException and the sent
        /// and failed bags are kept; only a new WriteID clears them.
        /// </summary>
        static void CleanStaticMembers() {
            ConversionEnded = false;
            ms_SendingProgressCallback = null;
            _summSize = 0;
            _summSent = 0;
        }
    }
}
