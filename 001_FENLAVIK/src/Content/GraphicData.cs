/*
 * Pairs flat float coordinates with a graphic type.
 */
namespace _fenlaVik
{
    class GraphicData
    {
        internal GraphicData(float[] FlatCoords, GraphicTypes GraphicType) {
            // Stores the caller's array itself, so later edits to it show here.
            this.FlatCoords = FlatCoords;
            this.GraphicType = GraphicType;
        }
        internal float[] FlatCoords { get; set; }
        internal GraphicTypes GraphicType { get; set; }     
    }
}
