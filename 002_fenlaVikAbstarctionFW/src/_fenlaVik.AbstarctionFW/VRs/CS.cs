/*
 * Trims a CS value and hands it to SCSStringBase with a 16-character maximum; converts implicitly
 * back to string.
 */
using System;

namespace _fenlaVik.VRs
{
    public class CS : SCSStringBase
    {
        public const ulong MaxElemLength = 16UL;
        public CS(string value)
            : base(value.Trim(), MaxElemLength, "CS")
        {
        }

        public static implicit operator string(CS codeString) => codeString.ToString();
    }
}
