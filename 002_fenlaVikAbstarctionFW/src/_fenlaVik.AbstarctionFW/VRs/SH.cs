/*
 * Trims an SH value and hands it to SCSStringBase with a 16-character maximum; converts implicitly
 * back to string.
 */
using System;

namespace _fenlaVik.VRs
{
    public class SH : SCSStringBase
    {
        public const ulong MaxElemLength = 16UL;

        public SH(string value)
            : base(value.Trim(), MaxElemLength, "SH")
        {
        }

        public static implicit operator string(SH shortString) => shortString.ToString();
    }
}
