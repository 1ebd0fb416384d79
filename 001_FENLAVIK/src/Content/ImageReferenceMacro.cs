/*
 * Holds a SOP class and SOP instance UID string pair, stored as given with no null or format
 * check.
 */
namespace _fenlaVik
{
    class ImageReferenceMacro
    {
        internal ImageReferenceMacro(string SOPClassUID, string SOPInstanceUID) {
            this.SOPClassUID = SOPClassUID;
            this.SOPInstanceUID = SOPInstanceUID;
        }
        internal string SOPClassUID { get; set; }
        internal string SOPInstanceUID { get; set; }
    }
}
