// Stand-in for the CaseCenter server client (ClCHand, COM, Windows only). Its "server" is a local
// folder: folders are folders, slides are files, and their parameters are kept beside them.
// The folder: its root is named by the environment variable CASECENTER_ROOT, else it is
// <LocalApplicationData>/CaseCenter. The root folder's id is ROOTFOLDERGUID, the id of any other
// folder is its path below the root ('/' between names); a slide's id is a GUID kept in its side
// file. The open sessions and the enum lists are kept in side files at the root.
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace ClCHand.wrapper
{
    internal static class LocalCaseCenter
    {
        public const string RootFolderId = "ROOTFOLDERGUID";

        /// <summary>
        /// Type of the slide files put into the folders by hand (as the converter creates them).
        /// </summary>
        public const string DefaultSlideType = "41";

        private const string SideFileSuffix = ".params.json";
        private const string SessionsFile = ".sessions.json";
        private const string EnumsFile = ".enums.json";

        private const int E_NOT_FOUND = unchecked((int)0x80070002);

        /// <summary>
        /// Guards every access to the folder.
        /// </summary>
        public static readonly object Lock = new object();

        /// <summary>
        /// The root folder (made when missing).
        /// </summary>
        public static string RootFolder
        {
            get
            {
                string strRoot = Environment.GetEnvironmentVariable("CASECENTER_ROOT");
                if (string.IsNullOrEmpty(strRoot))
                {
                    strRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CaseCenter");
                }
                strRoot = Path.GetFullPath(strRoot);
                Directory.CreateDirectory(strRoot);
                return strRoot;
            }
        }

        public static COMException NotFound(string strWhat)
        {
            return new COMException(strWhat + " not found.", E_NOT_FOUND);
        }

        public static string ToText(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is Enum)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static string FolderPath(string strFolderId)
        {
            if (string.IsNullOrEmpty(strFolderId) || strFolderId == RootFolderId)
            {
                return RootFolder;
            }
            string strPath = Path.Combine(RootFolder, strFolderId.Replace('/', Path.DirectorySeparatorChar));
            if (!Directory.Exists(strPath))
            {
                throw NotFound("Folder " + strFolderId);
            }
            return strPath;
        }

        public static string FolderId(string strFolderPath)
        {
            string strRelative = Path.GetRelativePath(RootFolder, strFolderPath);
            return strRelative == "." ? RootFolderId : strRelative.Replace(Path.DirectorySeparatorChar, '/');
        }

        public static string[] SubFolderPaths(string strFolderPath, bool bRecursive)
        {
            return Directory.GetDirectories(strFolderPath, "*", bRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Where(x => !Path.GetFileName(x).StartsWith('.'))
                .OrderBy(x => x, StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        /// <summary>
        /// The slide files of a folder; a slide file without a side file gets one (a new id, its file
        /// name as name, the default type).
        /// </summary>
        public static string[] SlidePaths(string strFolderPath)
        {
            string[] slides = Directory.GetFiles(strFolderPath)
                .Where(x => !Path.GetFileName(x).StartsWith('.') && !x.EndsWith(SideFileSuffix, StringComparison.Ordinal))
                .OrderBy(x => x, StringComparer.OrdinalIgnoreCase)
                .ToArray();
            foreach (string strSlide in slides)
            {
                if (!File.Exists(strSlide + SideFileSuffix))
                {
                    SideFile side = new SideFile();
                    side.Params[(int)SLIDE_PARAMS.SP_GUID] = Guid.NewGuid().ToString("B");
                    side.Params[(int)SLIDE_PARAMS.SP_NAME] = Path.GetFileName(strSlide);
                    side.Params[(int)SLIDE_PARAMS.SP_TYPE] = DefaultSlideType;
                    WriteSideFile(strSlide, side);
                }
            }
            return slides;
        }

        /// <summary>
        /// The slide file with the id.
        /// </summary>
        public static string FindSlide(string strSlideId)
        {
            foreach (string strSideFile in Directory.GetFiles(RootFolder, "*" + SideFileSuffix, SearchOption.AllDirectories))
            {
                string strSlide = strSideFile.Substring(0, strSideFile.Length - SideFileSuffix.Length);
                if (File.Exists(strSlide) && ReadSideFile(strSlide).Get((int)SLIDE_PARAMS.SP_GUID) == strSlideId)
                {
                    return strSlide;
                }
            }
            throw NotFound("Slide " + strSlideId);
        }

        public static SideFile ReadSideFile(string strPath)
        {
            string strSideFile = strPath + SideFileSuffix;
            return File.Exists(strSideFile) ? JsonSerializer.Deserialize<SideFile>(File.ReadAllText(strSideFile)) : new SideFile();
        }

        public static void WriteSideFile(string strPath, SideFile side)
        {
            File.WriteAllText(strPath + SideFileSuffix, JsonSerializer.Serialize(side));
        }

        /// <summary>
        /// A free path for a new slide or folder with the name in the folder ("name (2)", ... when taken).
        /// </summary>
        public static string FreePath(string strFolderPath, string strName)
        {
            string strBase = FileName(strName);
            string strPath = Path.Combine(strFolderPath, strBase);
            for (int i = 2; File.Exists(strPath) || Directory.Exists(strPath) || File.Exists(strPath + SideFileSuffix); i++)
            {
                strPath = Path.Combine(strFolderPath, strBase + " (" + i + ")");
            }
            return strPath;
        }

        /// <summary>
        /// The file name a slide or folder with the name gets (characters a file name can't hold become '_').
        /// </summary>
        public static string FileName(string strName)
        {
            string strFileName = string.Concat(strName.Select(x => Path.GetInvalidFileNameChars().Contains(x) ? '_' : x)).Trim();
            return strFileName.Length == 0 || strFileName.StartsWith('.') ? "_" + strFileName : strFileName;
        }

        public static void MoveSlide(string strFrom, string strTo)
        {
            File.Move(strFrom, strTo);
            File.Move(strFrom + SideFileSuffix, strTo + SideFileSuffix);
        }

        public static void DeleteSlide(string strSlide)
        {
            File.Delete(strSlide);
            File.Delete(strSlide + SideFileSuffix);
        }

        /// <summary>
        /// Opens a session for the user; answers its id.
        /// </summary>
        public static string AddSession(string strUserName)
        {
            Dictionary<string, string> sessions = ReadRootFile<Dictionary<string, string>>(SessionsFile);
            string strSessionId = Guid.NewGuid().ToString("N");
            sessions[strSessionId] = strUserName;
            WriteRootFile(SessionsFile, sessions);
            return strSessionId;
        }

        /// <summary>
        /// The user of an open session; null when the session is gone.
        /// </summary>
        public static string SessionUser(string strSessionId)
        {
            if (strSessionId == null)
            {
                return null;
            }
            return ReadRootFile<Dictionary<string, string>>(SessionsFile).TryGetValue(strSessionId, out string strUser) ? strUser : null;
        }

        public static void RemoveSession(string strSessionId)
        {
            Dictionary<string, string> sessions = ReadRootFile<Dictionary<string, string>>(SessionsFile);
            if (sessions.Remove(strSessionId))
            {
                WriteRootFile(SessionsFile, sessions);
            }
        }

        public static List<EnumValue> ReadEnums()
        {
            return ReadRootFile<List<EnumValue>>(EnumsFile);
        }

        public static void WriteEnums(List<EnumValue> enums)
        {
            WriteRootFile(EnumsFile, enums);
        }

        private static T ReadRootFile<T>(string strName) where T : new()
        {
            string strPath = Path.Combine(RootFolder, strName);
            return File.Exists(strPath) ? JsonSerializer.Deserialize<T>(File.ReadAllText(strPath)) : new T();
        }

        private static void WriteRootFile<T>(string strName, T content)
        {
            File.WriteAllText(Path.Combine(RootFolder, strName), JsonSerializer.Serialize(content));
        }
    }
}
