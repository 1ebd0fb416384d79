/*
 * Tracks a 1-based grid position: StepColumn moves right, and StepRow moves down and resets the
 * column to 1, so column 3 of row 1 becomes column 1 of row 2.
 */
namespace TMA.Provider.Project.Import.SpreadSheet
{
    public class Cursor
    {
        int column { get; set; }
        int row { get; set; }

        public int Column { get { return column; } }
        public int Row { get { return row; } }

        public void StepColumn()
        {
            column = column + 1;
        }

        public void StepRow()
        {
            row = row + 1;
            column = 1;
        }

        public Cursor()
        {

            column = 1;
            row = 1;
        }
    }
}
