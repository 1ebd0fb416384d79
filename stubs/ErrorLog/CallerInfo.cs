// Stand-in for the ErrorLog library of the product (not part of this repository): the place in the
// code that writes a line to the error log, filled in by the compiler where the caller asks for it.
using System.Runtime.CompilerServices;

namespace ErrorLog
{
    /// <summary>
    /// The caller of the error log: member, source file and line.
    /// </summary>
    public class CallerInfo
    {
        private CallerInfo(string strMemberName, string strFilePath, int iLineNumber)
        {
            MemberName = strMemberName;
            FilePath = strFilePath;
            LineNumber = iLineNumber;
        }

        /// <summary>
        /// The calling member.
        /// </summary>
        public string MemberName { get; }

        /// <summary>
        /// The source file of the calling member.
        /// </summary>
        public string FilePath { get; }

        /// <summary>
        /// The line of the call in the source file.
        /// </summary>
        public int LineNumber { get; }

        /// <summary>
        /// Describes the place this method is called from.
        /// </summary>
        public static CallerInfo GetCurrent([CallerMemberName] string strMemberName = "",
            [CallerFilePath] string strFilePath = "", [CallerLineNumber] int iLineNumber = 0)
        {
            return new CallerInfo(strMemberName, strFilePath, iLineNumber);
        }

        public override string ToString()
        {
            return MemberName + " (" + Path.GetFileName(FilePath) + ":" + LineNumber + ")";
        }
    }
}
