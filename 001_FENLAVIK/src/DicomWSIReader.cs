/*
 * Declares a public class whose only member is a parameterless constructor that does nothing.
 */
using _fenlaVik.VRs;

namespace _fenlaVik {
    public class DicomWSIReader {
        public DicomWSIReader() {
        }
    }
}
