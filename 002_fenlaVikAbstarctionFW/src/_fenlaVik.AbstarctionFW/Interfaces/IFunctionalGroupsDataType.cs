/*
 * Exposes per-frame placement: optical path number, X, Y and Z slide offsets as strings, and
 * column and row position.
 */
namespace _fenlaVik.Interfaces
{
    public interface IFunctionalGroupsDataType
    {
        int OpticalPathIdentifier { get; }
        string XOffsetinSlideCoordinateSystemAsString { get; }
        string YOffsetinSlideCoordinateSystemAsString { get; }
        string ZOffsetinSlideCoordinateSystemAsString { get; }
        int ColumnPositionInTotalImagePixelMatrix { get; }
        int RowPositionInTotalImagePixelMatrix { get; }
    }
}
