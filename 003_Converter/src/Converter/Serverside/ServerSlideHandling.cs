/*
 * Queries a slide server through a client connection handler for slide, folder and enumeration
 * data, and fills SlideData and FolderData objects from the two-dimensional object arrays the
 * server returns. When a call fails, the HResult is passed to the connection pool singleton, which
 * drops expired or missing slots. Some paths then reconnect or reattach and retry the call once.
 * Folder paths are built by following parent GUIDs upward until the literal ROOTFOLDERGUID is
 * reached, prepending each folder name. Organ and staining enumerations are fetched together in
 * GetEnumList, split by type id, and searched by id or by name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ClCHand.wrapper;
using ConverterService;
using Converter.XliffEnums;
using System.Linq;

namespace Converter
{
    class ServerSlideHandling
    {
        /// <summary>
        /// These type ids tag organ and staining entries in the combined list that GetEnumList
        /// requests, and they select which list GetEnumId and GetEnumName search.
        /// </summary>
        public const int organ_id = 1001;
        public const int staining_id = 1000;

        /// <summary>
        /// Returns 0 on success or the HResult of the failing step. It fills s.username, s.ccdata,
        /// s.name, s.displayname and s.path. On an expired connection slot, it reattaches through
        /// the pool and retries the slide query once.
        /// </summary>
        public static int GetSlideAndFolderParams(SeClientConnectionHandler client, SlideData s)
        {
            try
            {
                // If metadata is nonexistent abort operation.
                if (s == null)
                    throw new ArgumentException("SlideData cannot be null.");

                ClCHandlerConnectionType connType = default;
                string port = null;
                bool secconn = false;
                string user = null, pw = null;
                // Only the user name from the connection parameters is used here; it is stored on
                // the slide so it can be used to reattach to the server.
                client.GetConnectionParams(ref connType, ref port, ref secconn, ref pw, ref user);

                s.username = user;

                int[] iSlideParams = new int[] { (int)SLIDE_PARAMS.SP_GUID, (int)SLIDE_PARAMS.SP_NAME,
                    (int)SLIDE_PARAMS.SP_TYPE, (int)SLIDE_PARAMS.SP_STAINING, (int)SLIDE_PARAMS.SP_ORGAN,
                    (int)SLIDE_PARAMS.SP_DESCRIPTION, (int)SLIDE_PARAMS.SP_BARCODE };
                object vOID = null;

                // If server connection is nonexistent get a new one from pool.
                try
                {
                    client.GetSlideParams(s.id, iSlideParams, out vOID, out _);
                }
                catch (Exception e)
                {
                    // Only slot-expired or slot-missing HResults lead to a reattach; any other
                    // failure returns its HResult immediately.
                    if (ConnectionPoolSingleton.Instance.IsHResultSlotExpiredOrDoesNotExist((uint)e.HResult))
                    {
                        ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, client);

                        // This reassigns the local parameter only, so the caller's client variable
                        // still refers to the old handler.
                        client = ConnectionPoolSingleton.Instance.AttachServer(s.servername, s.username, s.secureconnection, s.utilization, s.sessionid);

                        if (client == null)
                        {
                            client = null;
                            // The returned code is the first call's HResult, not a code for the
                            // failed reattach.
                            return e.HResult;
                        }

                        try
                        {
                            client.GetSlideParams(s.id, iSlideParams, out vOID, out _);
                        }
                        catch
                        {
                            // Return to caller.
                            client = null;
                            return e.HResult;
                        }
                    }
                    else
                    {
                        // Return to caller.
                        return e.HResult;
                    }

                }
                

                // The code reads row 1 of the result: column 1 is taken as the slide's folder
                // GUID, and columns 2 to 6 as name, staining, organ, description and barcode. If
                // vOID is not an object[,], the indexing throws and the outer catch returns its
                // HResult.
                object[,] oOID_param = vOID as object[,];

                s.ccdata = new CaseCenterSlideData();
                s.ccdata.name = oOID_param[1, 2].ToString();
                s.ccdata.stainingvalue = oOID_param[1, 3].ToString();
                s.ccdata.organvalue = oOID_param[1, 4].ToString();
                s.ccdata.description = oOID_param[1, 5].ToString();
                s.ccdata.barcode = oOID_param[1, 6].ToString();

                // Trailing whitespace is trimmed from the name used for display and paths, while
                // ccdata.name keeps the raw server value.
                s.name = s.ccdata.name.TrimEnd();
                s.displayname = s.name;

                // When an annotation name is set, "Slide1" becomes "Slide1 - Region A"; an empty
                // annotation name leaves the display name unchanged.
                if (s.annotationdata != null && s.annotationdata.annotationname != string.Empty)
                    s.displayname += " - " + s.annotationdata.annotationname;

                // Minimal parameters mode varaibles.
                FolderData f = new FolderData();
                // If the handler does not implement ISeClientConnectionHandler2, the cast throws
                // and the outer catch returns its HResult.
                ISeClientConnectionHandler2 client2 = (ISeClientConnectionHandler2)client;
                int[] folderparamsvars = new int[] { (int)FOLDER_PARAMS.FP_NAME, (int)FOLDER_PARAMS.FP_PARENTGUID, (int)FOLDER_PARAMS.FP_PRIVILEGES };
                object foldervid = null;
                object folderpvid = null;
                object rvid = null;
                bool success = false;
                try
                {
                    // A failure here does not abort the method: success stays false, and the else
                    // branch below builds a server-only path instead.
                    client2.GetFolderParams(oOID_param[1, 1].ToString(), folderparamsvars, out foldervid, out folderpvid, out rvid);
                    success = true;
                }
                catch (Exception e)
                {
                    ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, client);
                }

                // Get the Privileges.
                if (success)
                {
                    object[,] oO_OID_param = rvid as object[,];
                    if (oO_OID_param != null)
                    {
                        // Each privilege value must parse as an int; if it does not, int.Parse
                        // throws into the outer catch.
                        f.read = int.Parse(oO_OID_param[1, 0].ToString());
                        f.write = int.Parse(oO_OID_param[1, 1].ToString());
                        f.save = int.Parse(oO_OID_param[1, 2].ToString());
                    }

                    // General Folder data.
                    f.servername = s.servername;
                    f.username = s.username;
                    f.sessionid = s.sessionid;
                    f.secureconnection = s.secureconnection;
                    f.utilization = s.utilization;

                    object[,] o_OID_param = foldervid as object[,];


                    // The folder name comes from foldervid here, while the path walk below reads
                    // names from folderpvid.
                    f.name = o_OID_param[1, 1].ToString();
                    f.displayname = o_OID_param[1, 1].ToString();
                    f.id = oOID_param[1, 1].ToString();
                    f.type = FolderType.FT_FOLDER;
                    f.folderloaded = false;
                    f.slidesloaded = false;

                    // Bulid the path to the slide correctly.
                    string strslidepath = (s.secureconnection ? "https://" : "http://") + f.servername; ;

                    folderparamsvars = new int[] { (int)FOLDER_PARAMS.FP_NAME, (int)FOLDER_PARAMS.FP_PARENTGUID, (int)FOLDER_PARAMS.FP_PRIVILEGES };

                    string strfolderpath = string.Empty;

                    string tempfolderguid = oOID_param[1, 1].ToString();

                    // Get the folder's path.
                    try
                    {
                        // Walks upward from the slide's folder, prepending each name. Example: B
                        // under A under the root named Root gives "B", "/B", "A/B", "/A/B", then
                        // "Root/A/B" when the GUID equals ROOTFOLDERGUID. The loop ends only on
                        // that literal GUID or when a lookup throws.
                        while (true)
                        {
                            client2.GetFolderParams(tempfolderguid, folderparamsvars, out foldervid, out folderpvid, out _);
                            o_OID_param = folderpvid as object[,];
                            strfolderpath = strfolderpath.Insert(0, o_OID_param[1, 1].ToString());

                            // When we reach ancestor everything is concatenated.
                            if (tempfolderguid == "ROOTFOLDERGUID")
                                break;

                            strfolderpath = strfolderpath.Insert(0, "/");
                            tempfolderguid = o_OID_param[1, 2].ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        // An error during the walk drops the slot if it has expired and returns
                        // the HResult, leaving s.path unset.
                        ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, client);

                        // Return to caller.
                        return e.HResult;
                    }

                    // Concatenate path with slide directory.
                    strslidepath = strslidepath + "/" + strfolderpath;

                    f.path = strslidepath;

                    strslidepath = f.path + "/" + s.name;

                    s.path = strslidepath;
                }
                else
                {
                    string sSuffix;
                    if (s.secureconnection) sSuffix = "https://"; else sSuffix = "http://";
                    s.path = sSuffix + s.servername + " - " + s.displayname;

                    // The display name loses any annotation suffix on this path only; the success
                    // branch keeps it.
                    s.displayname = s.name;
                }
            }
            catch (Exception e)
            {
                // Return to caller.
                return e.HResult;
            }

            // On Success.
            return 0;
        }

        /// <summary>
        /// Returns the folder for folderguid, or null. iHResult stays 0 when the initial connect
        /// fails, and holds an HResult when a server call fails. A probe query checks the
        /// connection before GetFolderDataImpl builds the result.
        /// </summary>
        public static FolderData GetDefaultFolder(string servername, bool secureconnection,
            int utilization, string username, string password, string folderguid, string sessionid, out int iHResult)
        {
            iHResult = 0;

            ConnectionPool.ConnectionResult cRes;

            // A null client from ConnectServer returns null with iHResult still 0, so callers
            // cannot read a failure code in that case.
            SeClientConnectionHandler client = ConnectionPoolSingleton.Instance.ConnectServer(servername, username, password, secureconnection, utilization, out _, out _, out cRes);

            if (client == null)
                return null;

            // An empty GUID means the root folder; null is not converted and goes to the server as
            // is.
            if (folderguid == string.Empty)
                folderguid = "ROOTFOLDERGUID";

            try
            {
                ISeClientConnectionHandler2 client2 = (ISeClientConnectionHandler2)client;
                int[] folderparamsvars = new int[] { (int)FOLDER_PARAMS.FP_NAME, (int)FOLDER_PARAMS.FP_PARENTGUID, (int)FOLDER_PARAMS.FP_PRIVILEGES };
                object foldervid = null;
                object folderpvid = null;
                object rvid = null;

                try
                {
                    client2.GetFolderParams(folderguid, folderparamsvars, out foldervid, out folderpvid, out rvid);
                }
                catch (Exception e)
                {
                    // iHResult keeps this first failure's code even if the retry below succeeds
                    // and a folder is returned.
                    iHResult = e.HResult;
                    // The client or the app server went offline. Try to find another suitable app server.
                    if (ConnectionPoolSingleton.Instance.IsHResultSlotExpiredOrDoesNotExist((uint)e.HResult))
                    {
                        ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, client);

                        // With a session id, the method reattaches to that session; otherwise it
                        // removes the pool entry and connects again with the stored credentials.
                        if (sessionid != null)
                        {
                            // Attach to session.
                            client = ConnectionPoolSingleton.Instance.AttachSession(sessionid, servername, secureconnection, utilization);
                        }
                        else
                        {
                            // Remove the connection entry from the connection pool.
                            ConnectionPoolSingleton.Instance.RemoveConnection(servername, username, secureconnection, utilization);

                            // Reconnect to the app server.
                            client = ConnectionPoolSingleton.Instance.ConnectServer(servername, username, password, secureconnection, utilization, out _, out _, out _);
                        }

                        if (client == null)
                            return null;

                        client2 = (ISeClientConnectionHandler2)client;

                        try
                        {
                            // After this retry, GetFolderDataImpl is called directly, so its
                            // exceptions reach the outer catch, which records their HResult.
                            client2.GetFolderParams(folderguid, folderparamsvars, out foldervid, out folderpvid, out rvid);
                        }
                        catch
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                    
                }

                // Proceed to get folder's params.
                return GetFolderDataImpl(servername, username, password, secureconnection, utilization, client2, folderguid);
            }
            catch(Exception e)
            {
                iHResult = e.HResult;
                return null;
            }
        }

        /// <summary>
        /// Same probe-and-build flow as the other overload, but it works on a ServerConnection and
        /// returns null on any failure without reporting a code.
        /// </summary>
        public static FolderData GetDefaultFolder(ServerConnection sc, string folderguid)
        {
            if (sc == null)
                return null;

            if (folderguid == string.Empty)
                folderguid = "ROOTFOLDERGUID";

            try
            {
                ISeClientConnectionHandler2 client2 = (ISeClientConnectionHandler2)sc.client;
                int[] folderparamsvars = new int[] { (int)FOLDER_PARAMS.FP_NAME, (int)FOLDER_PARAMS.FP_PARENTGUID, (int)FOLDER_PARAMS.FP_PRIVILEGES };
                object foldervid = null;
                object folderpvid = null;
                object rvid = null;


                try
                {
                    client2.GetFolderParams(folderguid, folderparamsvars, out foldervid, out folderpvid, out rvid);
                }
                catch (Exception e)
                {
                    // remove connection slot from the slot map.
                    ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, sc.client);

                    // Remove connection from the connection map.
                    ConnectionPoolSingleton.Instance.RemoveConnection(sc.server, sc.username, sc.secure, sc.utilization);

                    // Reconnect to the app server.
                    SeClientConnectionHandler client = ConnectionPoolSingleton.Instance.ConnectServer(sc.server, sc.username, sc.password, sc.secure, sc.utilization, out _, out _, out _);

                    if (client == null)
                        return null;

                    client2 = (ISeClientConnectionHandler2) client;

                    // Try to retrieve the folder once again
                    try
                    {
                        // After a successful retry, sc.client is replaced so that later calls
                        // through sc use the new handler.
                        client2.GetFolderParams(folderguid, folderparamsvars, out foldervid, out folderpvid, out rvid);
                    }
                    catch
                    {
                        return null;
                    }

                    // Reset the connection pool's params properties.
                    sc.client = client;
                }

                // Proceed to get folder's params.
                return GetFolderData(sc.server, sc.username, sc.password, sc.secure, sc.utilization, client2, folderguid);
            }
            catch
            {
                return null;
            }

        }


        /// <summary>
        /// Wraps GetFolderDataImpl and turns any exception into null, so callers lose the HResult.
        /// </summary>
        public static FolderData GetFolderData(string server, string username, string password, bool secureconnection,
            int utilization, ISeClientConnectionHandler2 paramsclient, string folderguid)
        {
            try
            {
                return GetFolderDataImpl(server, username, password, secureconnection, utilization, paramsclient, folderguid);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a FolderData from the server and throws on any failed call or unexpected result
        /// shape. It sets credentials, privileges, names, a parent holding only its id, the server
        /// URL, the full path and the directory path.
        /// </summary>
        public static FolderData GetFolderDataImpl(string server, string username, string password, bool secureconnection,
    int utilization, ISeClientConnectionHandler2 paramsclient, string folderguid)
        {

            // Database values.
            int[] folderparamsvars = new int[] { (int)FOLDER_PARAMS.FP_NAME, (int)FOLDER_PARAMS.FP_PARENTGUID, (int)FOLDER_PARAMS.FP_PRIVILEGES };
            object foldervid = null;
            object folderpvid = null;
            object rvid = null;


            if (folderguid == string.Empty)
                folderguid = "ROOTFOLDERGUID";

            // Privileges come from rvid, while name and parent GUID come from folderpvid, row 1,
            // columns 1 and 2.
            paramsclient.GetFolderParams(folderguid, folderparamsvars, out foldervid, out folderpvid, out rvid);

            object[,] o_OID_param = folderpvid as object[,];
            object[,] oO_OID_param = rvid as object[,];
            // If directory gui is valid try to get the folder. If not return an error.
            FolderData f = new FolderData();


            // When no privileges are returned, read, write and save keep the defaults FolderData
            // gives them.
            if (oO_OID_param != null)
            {
                f.read = int.Parse(oO_OID_param[1, 0].ToString());
                f.write = int.Parse(oO_OID_param[1, 1].ToString());
                f.save = int.Parse(oO_OID_param[1, 2].ToString());
            }

            f.servername = server;
            f.username = username;
            f.password = password;
            f.secureconnection = secureconnection;
            f.utilization = utilization;
            f.name = o_OID_param[1, 1].ToString();
            f.displayname = o_OID_param[1, 1].ToString();
            f.id = folderguid;
            f.type = FolderType.FT_FOLDER;
            f.folderloaded = false;
            f.slidesloaded = false;

            string strfolderpath = (f.secureconnection ? "https://" : "http://") + f.servername;

            f.serverpath = strfolderpath;

            string strslidepath = string.Empty;

            // Concatenate parent path.
            FolderData parentfolder = new FolderData();
            // The parent is a stub that holds only its GUID; none of its other fields are loaded
            // here.
            parentfolder.id = o_OID_param[1, 2].ToString();
            f.parent = parentfolder;

            folderparamsvars = new int[] { (int)FOLDER_PARAMS.FP_NAME, (int)FOLDER_PARAMS.FP_PARENTGUID, (int)FOLDER_PARAMS.FP_PRIVILEGES };

            string strtmppath = string.Empty;
            string tempfolderguid = folderguid;

            // Get the folder's path.
            while (true)
            {
                paramsclient.GetFolderParams(tempfolderguid, folderparamsvars, out foldervid, out folderpvid, out rvid);
                o_OID_param = folderpvid as object[,];
                strtmppath = strtmppath.Insert(0, o_OID_param[1, 1].ToString());

                // When we reach ancestor everything is concatenated.
                if (tempfolderguid == "ROOTFOLDERGUID")
                    break;

                strtmppath = strtmppath.Insert(0, "/");
                tempfolderguid = o_OID_param[1, 2].ToString();
            }

            // Bulid the path to the slide correctly.
            strfolderpath = strfolderpath + "/" + strtmppath;


            // The name-based fallback is used only when the walk produced an empty string, i.e.
            // every name on the chain was empty.
            if (strtmppath != string.Empty)
                strslidepath += strtmppath;
            else
            {
                if (f.id != "ROOTFOLDERGUID")
                    strslidepath += "/" + f.name;
                else
                    strslidepath += f.name;
            }


            f.directorypath = strslidepath;

            f.path = strfolderpath;

            return f;

        }

        /// <summary>
        /// Creates a new organ or staining value and returns the server's id for it. On failure it
        /// marks the command with a localized warning instead of an error and returns 0.
        /// </summary>
        public static int CreateEnum(Command c, SeClientConnectionHandler client, int enumtype, string enumname)
        {
            int iNewID = 0;
            try
            {
                iNewID = ((ISeClientConnectionHandler8)client).CreateEnumValue(enumtype, enumname, string.Empty);
            }
            catch(Exception e)
            {
                c.isWarning = true;
                c.isWarningMessage = App.ResourceLocalizer.GetString(XliffEnums.RESOURCES.labelWarningEnumCreationFailed);

                ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, client);
                return 0;
            }
            return iNewID;
        }

        /// <summary>
        /// Finds the id of the entry named enumname in the organ or staining list. It returns null
        /// when no entry matches or when enumtype is neither id. A failure inside GetEnumList
        /// throws to the caller.
        /// </summary>
        public static string GetEnumId(SeClientConnectionHandler client, int enumtype, string enumname)
        {
            string enumid = null;

            object[] retobj = GetEnumList(client);

            if (retobj == null)
                return enumid;

            List<KeyValuePair<string,string>> keyValuePairs1 = retobj[0] as List<KeyValuePair<string, string>>;
            List<KeyValuePair<string, string>> keyValuePairs2 = retobj[1] as List<KeyValuePair<string, string>>;

            if (enumtype == organ_id)
            {
                // FirstOrDefault on a KeyValuePair returns default(KeyValuePair), whose Key is
                // null, so a missing name yields null instead of throwing. With duplicate names,
                // the first match wins.
                enumid = keyValuePairs1.Where(x => x.Value == enumname).FirstOrDefault().Key;
            }
            else if (enumtype == staining_id)
            {
                enumid = keyValuePairs2.Where(x => x.Value == enumname).FirstOrDefault().Key;
            }
            return enumid;
        }

        /// <summary>
        /// The reverse of GetEnumId: maps an id to its name, with the same null results for no
        /// match or an unknown enumtype.
        /// </summary>
        public static string GetEnumName(SeClientConnectionHandler client, int enumtype, string enumvalue)
        {
            string enumname = null;
            object[] retobj = GetEnumList(client);

            if (retobj == null)
                return enumname;

            List<KeyValuePair<string, string>> keyValuePairs1 = retobj[0] as List<KeyValuePair<string, string>>;
            List<KeyValuePair<string, string>> keyValuePairs2 = retobj[1] as List<KeyValuePair<string, string>>;

            if (enumtype == organ_id)
            {
                enumname = keyValuePairs1.Where(x => x.Key == enumvalue).FirstOrDefault().Value;
            }
            else if (enumtype == staining_id)
            {
                enumname = keyValuePairs2.Where(x => x.Key == enumvalue).FirstOrDefault().Value;
            }

            return enumname;
        }

        /*
         * Public interface to get the current slide's name.
         * 
         */
        public static int GetSlideName(SeClientConnectionHandler client, string strSlideID, out string strSlideName)
        {
            // Returns 0 and sets strSlideName, or returns an HResult and leaves strSlideName null.
            // It reads the same column 2 that GetSlideAndFolderParams uses for the name.
            strSlideName = null;

            try
            {
                int[] iSlideParams = new int[] { (int)SLIDE_PARAMS.SP_GUID, (int)SLIDE_PARAMS.SP_NAME, (int)SLIDE_PARAMS.SP_TYPE };
                object vOID = null;
                object vRights = null;

                try
                {
                    client.GetSlideParams(strSlideID, iSlideParams, out vOID, out vRights);
                }
                catch (Exception e)
                {
                    ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, client);

                    // Return to caller.
                    return e.HResult;
                }
                object[,] oOID_param = vOID as object[,];

                // Just get the slide's name.
                strSlideName = oOID_param[1, 2].ToString();
            }
            catch (Exception e)
            {
                // Return to caller.
                return e.HResult;
            }

            return 0;
        }

        /// <summary>
        /// Internal function for making enum list.
        /// </summary>
        /// <returns>Array of organ and staining lists respectively.</returns>
        private static object[] GetEnumList(SeClientConnectionHandler client)
        {
            // Get enum lists, indicate 1000 StainingType 1001 OrganType.
            object[] retobj = new object[2];
            int[] intvars = { staining_id, organ_id };
            object iSlideParams = null;
            object vSlidePath = null;

            try { client.GetEnumList(intvars, out iSlideParams, out vSlidePath); }
            catch (Exception e)
            {
                ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)e.HResult, client);

                // The original exception is replaced by a generic one, so callers of GetEnumId and
                // GetEnumName receive neither its message nor its HResult.
                throw new Exception("GetEnumList Failed");
            }

            object[,,] enums = vSlidePath as object[,,];


            // Skip first row.
            List<KeyValuePair<string, string>> OrganTypeList = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> StainingTypeList = new List<KeyValuePair<string, string>>();

            // The third dimension indexes entries. In row 1, index 0 is the id, index 1 the type
            // id and index 2 the name. An entry such as ("7", "1001", "Liver") goes to the organ
            // list as ("7", "Liver"). Entries with other type ids are ignored.
            for (int I = 0; I < enums.GetLength(2); I++)
            {
                if (enums[1, 1, I].ToString() == organ_id.ToString())
                {
                    OrganTypeList.Add(new KeyValuePair<string, string>(enums[1, 0, I].ToString(), enums[1, 2, I].ToString()));
                }
            }

            for (int I = 0; I < enums.GetLength(2); I++)
            {
                if (enums[1, 1, I].ToString() == staining_id.ToString())
                {
                    StainingTypeList.Add(new KeyValuePair<string, string>(enums[1, 0, I].ToString(), enums[1, 2, I].ToString()));
                }
            }

            // The order is fixed: index 0 is organs and index 1 is stainings, which is what
            // GetEnumId and GetEnumName rely on.
            retobj[0] = OrganTypeList;

            retobj[1] = StainingTypeList;

            return retobj;
        }
    }
}
