/*
 * Pulls one functional-group item per call; out flags signal sizing and the end.
 */
using _fenlaVik.Interfaces;

namespace _fenlaVik.VRs
{
    public delegate IFunctionalGroupsDataType DataGetterCallbackType(bool IsFirstIteratedItem, out bool IsUnderSizeCalculation, out bool IsLast);
}
