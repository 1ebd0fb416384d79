/*
 * Sets when temporary files are deleted; Never is zero, the default.
 */
namespace _fenlaVik.Interfaces
{
    public enum TempFileDelete
    {
        Never = 0,
        Always = 1,
        OnlyIfNoErrorWarning = 2,
        FilesOnly = 3
    }
}
