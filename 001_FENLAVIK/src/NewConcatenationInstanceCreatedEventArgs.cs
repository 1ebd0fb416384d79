/*
 * Event data for a newly created concatenation instance, carrying its new SOP instance UID, the
 * extended-focus flag, the uint totals and the ushort Columns and Rows.
 */
using System;

namespace _fenlaVik
{
    /// <summary>
    /// Event data raised when a new instance of a concatenation has been created.
    /// </summary>
    internal class NewConcatenationInstanceCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// Callers pass TotalColumns before TotalRows and Columns before Rows. Swapping the two
        /// totals still compiles, as both are uint, so keep this order.
        /// </summary>
        internal NewConcatenationInstanceCreatedEventArgs(string NewSOPInstanceUID, uint TotalColumns, uint TotalRows, ushort Columns, ushort Rows, bool IsExtendedFocus)
        {
            this.TotalColumns = TotalColumns;
            this.TotalRows = TotalRows;
            this.Columns = Columns;
            this.Rows = Rows;
            this.NewSOPInstanceUID = NewSOPInstanceUID;
            this.IsExtendedFocus = IsExtendedFocus;
        }

        internal uint TotalColumns { get; set; }

        internal uint TotalRows { get; set; }

        internal ushort Columns { get; set; }

        internal ushort Rows { get; set; }

        internal string NewSOPInstanceUID { get; set; }

        internal bool IsExtendedFocus { get; set; }
    }
}
