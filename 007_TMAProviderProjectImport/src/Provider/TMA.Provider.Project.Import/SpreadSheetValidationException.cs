/*
 * Exception that carries a message; it is thrown when the Lookup sheet, a header, a value or a
 * sample ID fails validation.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TMA.Provider.Project.Import
{
    [System.Serializable]
    public class SpreadSheetValidationException : Exception
    {
        public SpreadSheetValidationException(string message) : base(message)
        {
        }
    }
}
