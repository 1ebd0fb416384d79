using System.IO;

namespace _fenlaVik.Properties
{
    /// <summary>
    /// The resources embedded in the library.
    /// </summary>
    internal static class Resources
    {
        private static byte[] s_DefaultIScannerICCProfile;

        /// <summary>
        /// The ICC profile of the optical paths given without one: sRGB (IEC 61966-2.1), an ICC v2 display profile.
        /// </summary>
        internal static byte[] DefaultIScannerICCProfile
        {
            get
            {
                if (s_DefaultIScannerICCProfile == null)
                {
                    s_DefaultIScannerICCProfile = ReadResource("DefaultIScannerICCProfile.icc");
                }
                return s_DefaultIScannerICCProfile;
            }
        }

        private static byte[] ReadResource(string FileName)
        {
            using (Stream resource = typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + FileName))
            using (MemoryStream content = new MemoryStream())
            {
                resource.CopyTo(content);
                return content.ToArray();
            }
        }
    }
}
