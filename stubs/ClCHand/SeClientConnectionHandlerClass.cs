// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The client: sign-in accepts any user and opens a session (kept at the root, so that another
// client can join it by its id); every other call needs the session to be open and fails with the
// slot expired when it is gone. Tables come back as the COM client gives them: row 0 the parameter
// ids, row 1 the values.
using System.Runtime.InteropServices;
using SlideIO.wrapper;

namespace ClCHand.wrapper
{
    public class SeClientConnectionHandlerClass : SeClientConnectionHandler
    {
        /// <summary>
        /// The version of this server.
        /// </summary>
        private const double ServerVersion = 3.1;

        private const int E_SLOT_EXPIRED_OR_DOES_NOT_EXIST = unchecked((int)0x81030101);
        private const int E_CANNOT_CONNECT = unchecked((int)0x80072EFD);

        /// <summary>
        /// Slide parameter 1: the folder the slide is in.
        /// </summary>
        private const int SlideParamFolder = 1;

        /// <summary>
        /// Slide parameter 14: whether the slide is online (121); every slide of this server is.
        /// </summary>
        private const int SlideParamAvailability = 14;
        private const string SlideOnline = "121";

        /// <summary>
        /// Folder parameters 6 and 7: the folder's type and description.
        /// </summary>
        private const int FolderParamType = 6;
        private const int FolderParamDescription = 7;

        /// <summary>
        /// Content kind of a slide in a folder's content list.
        /// </summary>
        private const string ContentKindSlide = "21";

        private readonly Dictionary<int, bool> m_Properties = new Dictionary<int, bool>();
        private ClCHandlerConnectionType m_eConnectionType = ClCHandlerConnectionType.CONNTYPE_UNKNOWN;
        private string m_strServerName;
        private bool m_bSecureConnection;
        private string m_strSessionId;

        public void ConnectToServer2(string bstrServerName, bool bSecureConnection, string bstrUserName, string bstrPassword,
            int lTimeoutSeconds, out object pvResult)
        {
            lock (LocalCaseCenter.Lock)
            {
                string strSessionId;
                try
                {
                    strSessionId = LocalCaseCenter.AddSession(bstrUserName);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    throw new COMException(e.Message, E_CANNOT_CONNECT);
                }
                Connected(ClCHandlerConnectionType.CONNTYPE_LOGIN, bstrServerName, bSecureConnection, strSessionId, out pvResult);
            }
        }

        public void ConnectToServerByToken2(string bstrServerName, bool bSecureConnection, string bstrToken,
            int lTimeoutSeconds, out object pvResult)
        {
            AttachToSessionBySessionID2(bstrServerName, bSecureConnection, bstrToken, lTimeoutSeconds, false, out _, out pvResult);
        }

        public void AttachToSessionBySessionID2(string bstrServerName, bool bSecureConnection, string bstrSessionID,
            int lTimeoutSeconds, bool bParam, out bool pbSlotExpired, out object pvResult)
        {
            lock (LocalCaseCenter.Lock)
            {
                pbSlotExpired = LocalCaseCenter.SessionUser(bstrSessionID) == null;
                if (pbSlotExpired)
                {
                    throw new COMException("Session " + bstrSessionID + " does not exist.", E_SLOT_EXPIRED_OR_DOES_NOT_EXIST);
                }
                Connected(ClCHandlerConnectionType.CONNTYPE_SESSION, bstrServerName, bSecureConnection, bstrSessionID, out pvResult);
            }
        }

        public void set_Properties(int lIndex, bool bValue)
        {
            m_Properties[lIndex] = bValue;
        }

        public void GetConnectionParams(ref ClCHandlerConnectionType peConnectionType, ref string pbstrServerName,
            ref bool pbSecureConnection, ref string pbstrSessionID, ref string pbstrUserName)
        {
            lock (LocalCaseCenter.Lock)
            {
                string strUser = LocalCaseCenter.SessionUser(m_strSessionId);
                bool bConnected = m_eConnectionType != ClCHandlerConnectionType.CONNTYPE_UNKNOWN && strUser != null;
                peConnectionType = bConnected ? m_eConnectionType : ClCHandlerConnectionType.CONNTYPE_UNKNOWN;
                pbstrServerName = bConnected ? m_strServerName : string.Empty;
                pbSecureConnection = bConnected && m_bSecureConnection;
                pbstrSessionID = bConnected ? m_strSessionId : string.Empty;
                pbstrUserName = bConnected ? strUser : string.Empty;
            }
        }

        public double GetServerVersion()
        {
            return ServerVersion;
        }

        public void DisconnectFromServer()
        {
            lock (LocalCaseCenter.Lock)
            {
                if (m_strSessionId != null)
                {
                    LocalCaseCenter.RemoveSession(m_strSessionId);
                }
                m_strSessionId = null;
                m_eConnectionType = ClCHandlerConnectionType.CONNTYPE_UNKNOWN;
            }
        }

        public string GetCurrentUser()
        {
            lock (LocalCaseCenter.Lock)
            {
                return SessionUser();
            }
        }

        public void GetSubFolderList(string bstrFolderID, bool bRecursive, out object pvFolderIDs, out object pvFolderNames,
            out object pvFolderRights, out object pvReserved1, out object pvReserved2, out object pvReserved3,
            out object pvFolderTypes)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string[] folders = LocalCaseCenter.SubFolderPaths(LocalCaseCenter.FolderPath(bstrFolderID), bRecursive);
                string[] ids = new string[folders.Length];
                string[] names = new string[folders.Length];
                object[,,] rights = new object[2, 4, folders.Length];
                int[] types = new int[folders.Length];
                for (int i = 0; i < folders.Length; i++)
                {
                    ids[i] = LocalCaseCenter.FolderId(folders[i]);
                    names[i] = Path.GetFileName(folders[i]);
                    rights[1, 0, i] = "1";
                    rights[1, 1, i] = "1";
                    rights[1, 2, i] = "1";
                    rights[1, 3, i] = "0";
                    int.TryParse(LocalCaseCenter.ReadSideFile(folders[i]).Get(FolderParamType), out types[i]);
                }
                pvFolderIDs = ids;
                pvFolderNames = names;
                pvFolderRights = rights;
                pvReserved1 = null;
                pvReserved2 = null;
                pvReserved3 = null;
                pvFolderTypes = types;
            }
        }

        public void GetFolderParams(string bstrFolderID, object vParamIDs, out object pvParams, out object pvParamTable,
            out object pvRights)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string strFolder = LocalCaseCenter.FolderPath(bstrFolderID);
                string strFolderId = LocalCaseCenter.FolderId(strFolder);
                SideFile side = LocalCaseCenter.ReadSideFile(strFolder);
                pvParams = Table(Width(vParamIDs, FolderParamDescription + 1), iParam =>
                {
                    switch (iParam)
                    {
                        case (int)ConstFolderParams.FOLDERPARAM_ID:
                            return strFolderId;
                        case (int)ConstFolderParams.FOLDERPARAM_NAME:
                            return Path.GetFileName(strFolder);
                        case (int)ConstFolderParams.FOLDERPARAM_PARENTFOLDERID:
                            return strFolderId == LocalCaseCenter.RootFolderId ? string.Empty : LocalCaseCenter.FolderId(Path.GetDirectoryName(strFolder));
                        case FolderParamType:
                            return side.Params.TryGetValue(FolderParamType, out string strType) ? strType : "0";
                        default:
                            return side.Get(iParam);
                    }
                });
                pvParamTable = pvParams;
                pvRights = new object[2, 4] { { 0, 1, 2, 3 }, { "1", "1", "1", "0" } };
            }
        }

        public string CreateFolder2(string bstrParentFolderID, string bstrName, string bstrParam1, string bstrParam2,
            string bstrParam3, int lFolderType, string bstrDescription)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string strFolder = LocalCaseCenter.FreePath(LocalCaseCenter.FolderPath(bstrParentFolderID), bstrName);
                Directory.CreateDirectory(strFolder);
                SideFile side = new SideFile();
                side.Params[FolderParamType] = LocalCaseCenter.ToText(lFolderType);
                side.Params[FolderParamDescription] = bstrDescription ?? string.Empty;
                LocalCaseCenter.WriteSideFile(strFolder, side);
                return LocalCaseCenter.FolderId(strFolder);
            }
        }

        public void GetFolderContent(string bstrFolderID, object vParamIDs, out object pvSlideIDs, out object pvReserved1,
            out object pvSlideNames, out object pvSlideTypes, out object pvContentParams, out object pvReserved2,
            out object pvSlideParams)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string[] slides = LocalCaseCenter.SlidePaths(LocalCaseCenter.FolderPath(bstrFolderID));
                int[] asked = ParamIds(vParamIDs);
                string[] ids = new string[slides.Length];
                string[] names = new string[slides.Length];
                int[] types = new int[slides.Length];
                object[,,] content = new object[2, 1, slides.Length];
                object[,,] values = new object[2, asked.Length, slides.Length];
                for (int i = 0; i < slides.Length; i++)
                {
                    SideFile side = LocalCaseCenter.ReadSideFile(slides[i]);
                    ids[i] = side.Get((int)SLIDE_PARAMS.SP_GUID);
                    names[i] = side.Get((int)SLIDE_PARAMS.SP_NAME);
                    int.TryParse(side.Get((int)SLIDE_PARAMS.SP_TYPE), out types[i]);
                    content[1, 0, i] = ContentKindSlide;
                    for (int k = 0; k < asked.Length; k++)
                    {
                        values[0, k, i] = asked[k];
                        values[1, k, i] = SlideValue(slides[i], side, asked[k]);
                    }
                }
                pvSlideIDs = ids;
                pvReserved1 = null;
                pvSlideNames = names;
                pvSlideTypes = types;
                pvContentParams = content;
                pvReserved2 = null;
                pvSlideParams = values;
            }
        }

        public object CreateSlide(string bstrFolderID, string bstrName, int lSlideType, string bstrHashCode,
            string bstrDescription, int lParam1, int lParam2, object vLayerParams, object vReserved,
            long llSlideSize, out string pbstrSlideID)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string strSlide = LocalCaseCenter.FreePath(LocalCaseCenter.FolderPath(bstrFolderID), bstrName);
                SideFile side = new SideFile();
                pbstrSlideID = Guid.NewGuid().ToString("B");
                side.Params[(int)SLIDE_PARAMS.SP_GUID] = pbstrSlideID;
                side.Params[(int)SLIDE_PARAMS.SP_NAME] = bstrName;
                side.Params[(int)SLIDE_PARAMS.SP_TYPE] = LocalCaseCenter.ToText(lSlideType);
                side.Params[(int)ConstLayerParams.LAYERPARAM_DESCRIPTION] = bstrDescription ?? string.Empty;
                SetParams(side.Params, vLayerParams);

                SeSlideInOutClass slide = new SeSlideInOutClass();
                slide.CreateSlide(strSlide, bstrHashCode, bstrName, bstrDescription, lParam1, lParam2);
                LocalCaseCenter.WriteSideFile(strSlide, side);
                return slide;
            }
        }

        public void CreateUnarchivedSlide(string bstrHashCode, int lParam1, int lParam2, long llSlideSize,
            ref string pbstrSlideID, ref object pvOutputSlide, ref object pvRemnantSlide)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                // This server keeps no archive: there is no archived slide to bring back.
                pbstrSlideID = string.Empty;
                pvOutputSlide = null;
                pvRemnantSlide = null;
            }
        }

        public object OpenSlide(string bstrSlideID, int lOpenMode, out object pvSlideInfo)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string strSlide = LocalCaseCenter.FindSlide(bstrSlideID);
                SideFile side = LocalCaseCenter.ReadSideFile(strSlide);
                SeSlideInOutClass slide = new SeSlideInOutClass();
                slide.OpenSlide(strSlide, (CSeSlideOpenMode)lOpenMode);
                object[,] info = new object[2, 3];
                int[] infoParams = { (int)SLIDE_PARAMS.SP_GUID, (int)SLIDE_PARAMS.SP_NAME, (int)SLIDE_PARAMS.SP_TYPE };
                for (int k = 0; k < infoParams.Length; k++)
                {
                    info[0, k] = infoParams[k];
                    info[1, k] = side.Get(infoParams[k]);
                }
                pvSlideInfo = info;
                return slide;
            }
        }

        public void RenameSlide(string bstrSlideID, string bstrNewName)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string strSlide = LocalCaseCenter.FindSlide(bstrSlideID);
                SideFile side = LocalCaseCenter.ReadSideFile(strSlide);
                side.Params[(int)SLIDE_PARAMS.SP_NAME] = bstrNewName;
                LocalCaseCenter.WriteSideFile(strSlide, side);
                if (Path.GetFileName(strSlide) != LocalCaseCenter.FileName(bstrNewName))
                {
                    LocalCaseCenter.MoveSlide(strSlide, LocalCaseCenter.FreePath(Path.GetDirectoryName(strSlide), bstrNewName));
                }
            }
        }

        public void DeleteSlide(string bstrSlideID)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                LocalCaseCenter.DeleteSlide(LocalCaseCenter.FindSlide(bstrSlideID));
            }
        }

        public void DeleteSlide2(string bstrSlideID, bool bParam1, bool bParam2)
        {
            DeleteSlide(bstrSlideID);
        }

        public void GetSlideParams(string bstrSlideID, object vParamIDs, out object pvParams, out object pvRights)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string strSlide = LocalCaseCenter.FindSlide(bstrSlideID);
                SideFile side = LocalCaseCenter.ReadSideFile(strSlide);
                pvParams = Table(Width(vParamIDs, (int)SLIDE_PARAMS.SP_TYPE + 1), iParam => SlideValue(strSlide, side, iParam));
                pvRights = new object[2, 3] { { 0, 1, 2 }, { "1", "1", "1" } };
            }
        }

        public void SetSlideParams(string bstrSlideID, object vParams)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string strSlide = LocalCaseCenter.FindSlide(bstrSlideID);
                SideFile side = LocalCaseCenter.ReadSideFile(strSlide);
                SetParams(side.Params, vParams);
                LocalCaseCenter.WriteSideFile(strSlide, side);
            }
        }

        public void SetSlideState(string bstrSlideID, object vStateParams)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                string strSlide = LocalCaseCenter.FindSlide(bstrSlideID);
                SideFile side = LocalCaseCenter.ReadSideFile(strSlide);
                SetParams(side.State, vStateParams);
                LocalCaseCenter.WriteSideFile(strSlide, side);
            }
        }

        public void GetEnumList(object vEnumTypes, out object pvEnumTypes, out object pvEnumValues)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                int[] types = ParamIds(vEnumTypes);
                EnumValue[] enums = LocalCaseCenter.ReadEnums().Where(x => types.Contains(x.Type)).ToArray();
                object[,,] values = new object[2, 3, enums.Length];
                for (int i = 0; i < enums.Length; i++)
                {
                    values[1, 0, i] = LocalCaseCenter.ToText(enums[i].Id);
                    values[1, 1, i] = LocalCaseCenter.ToText(enums[i].Type);
                    values[1, 2, i] = enums[i].Name;
                }
                pvEnumTypes = types;
                pvEnumValues = values;
            }
        }

        public int CreateEnumValue(int lEnumType, string bstrName, string bstrDescription)
        {
            lock (LocalCaseCenter.Lock)
            {
                SessionUser();
                List<EnumValue> enums = LocalCaseCenter.ReadEnums();
                EnumValue value = new EnumValue
                {
                    Id = enums.Count == 0 ? 1 : enums.Max(x => x.Id) + 1,
                    Type = lEnumType,
                    Name = bstrName,
                    Description = bstrDescription
                };
                enums.Add(value);
                LocalCaseCenter.WriteEnums(enums);
                return value.Id;
            }
        }

        private void Connected(ClCHandlerConnectionType eConnectionType, string strServerName, bool bSecureConnection,
            string strSessionId, out object pvResult)
        {
            m_eConnectionType = eConnectionType;
            m_strServerName = strServerName;
            m_bSecureConnection = bSecureConnection;
            m_strSessionId = strSessionId;
            // Row 1: the force-anonymization flag of the user; this server forces none.
            pvResult = new object[2, 1] { { "ForceAnonymization" }, { false } };
        }

        /// <summary>
        /// The user of the open session; fails with the slot expired when there is none.
        /// </summary>
        private string SessionUser()
        {
            string strUser = m_eConnectionType == ClCHandlerConnectionType.CONNTYPE_UNKNOWN ? null : LocalCaseCenter.SessionUser(m_strSessionId);
            if (strUser == null)
            {
                throw new COMException("Not connected.", E_SLOT_EXPIRED_OR_DOES_NOT_EXIST);
            }
            return strUser;
        }

        /// <summary>
        /// A parameter of a slide: its id, folder, name and type, its staining, organ, description and
        /// barcode (kept as the parameters given at its creation), or any other parameter set on it.
        /// </summary>
        private static string SlideValue(string strSlide, SideFile side, int iParam)
        {
            switch (iParam)
            {
                case SlideParamFolder:
                    return LocalCaseCenter.FolderId(Path.GetDirectoryName(strSlide));
                case (int)SLIDE_PARAMS.SP_STAINING:
                    return side.Get((int)ConstLayerParams.LAYERPARAM_SMSTAININGENUM);
                case (int)SLIDE_PARAMS.SP_ORGAN:
                    return side.Get((int)ConstLayerParams.LAYERPARAM_SMORGANENUM);
                case (int)SLIDE_PARAMS.SP_DESCRIPTION:
                    return side.Get((int)ConstLayerParams.LAYERPARAM_DESCRIPTION);
                case (int)SLIDE_PARAMS.SP_BARCODE:
                    return side.Get((int)ConstLayerParams.LAYERPARAM_SMBARCODE);
                case SlideParamAvailability:
                    return SlideOnline;
                default:
                    return side.Get(iParam);
            }
        }

        /// <summary>
        /// Sets the parameters of a table (row 0 the ids, row 1 the values); columns without an id are skipped.
        /// </summary>
        private static void SetParams(Dictionary<int, string> target, object vParams)
        {
            if (vParams is object[,] table)
            {
                for (int k = 0; k < table.GetLength(1); k++)
                {
                    if (table[0, k] != null)
                    {
                        target[Convert.ToInt32(table[0, k])] = LocalCaseCenter.ToText(table[1, k]);
                    }
                }
            }
        }

        private static int[] ParamIds(object vParamIDs)
        {
            return vParamIDs is Array ids ? ids.Cast<object>().Select(Convert.ToInt32).ToArray() : Array.Empty<int>();
        }

        private static int Width(object vParamIDs, int iKnownParams)
        {
            int[] ids = ParamIds(vParamIDs);
            return Math.Max(iKnownParams, ids.Length == 0 ? 0 : ids.Max() + 1);
        }

        private static object[,] Table(int iColumns, Func<int, object> value)
        {
            object[,] table = new object[2, iColumns];
            for (int i = 0; i < iColumns; i++)
            {
                table[0, i] = i;
                table[1, i] = value(i);
            }
            return table;
        }
    }
}
