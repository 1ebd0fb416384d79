/*
 * Stores a string once each backslash-separated segment is confirmed to be no longer than a
 * per-type maximum, and throws ArgumentException otherwise.
 */
using System;

namespace _fenlaVik.VRs
{
    public class SCSStringBase
    {
        private string m_Value;

        protected SCSStringBase(string value, ulong maxElemLength, string typeName)
        {
            long idx = 0;
            long len;
            while ((len = value.IndexOf('\\', (int)idx)) != -1)
            {
                if ((ulong)(len - idx) > maxElemLength)
                    throw new System.ArgumentException("Value is too long for" + typeName + "Value Representation");
                else
                    idx = len + 1;
            }
            // This checks the segment after the last backslash. With a maximum of 2, "AB\CDE"
            // passes the loop because "AB" has length 2, then fails here because 6 - 3 = 3.
            if ((ulong)(value.Length - idx) > maxElemLength)
                throw new System.ArgumentException("Value is too long for" + typeName + "Value Representation");
            m_Value = value;
        }

        public override string ToString() => m_Value;
    }
}
