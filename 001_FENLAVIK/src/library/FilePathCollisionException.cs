using System;

namespace _fenlaVik
{
    /// <summary>
    /// This is an exception specific to the <see cref="FileTarget"/> type.
    /// Files are writtn by default not to be overwritten.
    /// </summary>
    public class FilePathCollisionException : Exception
    {
        internal FilePathCollisionException(string message) : base(message)
        { 
        }
    }
}
