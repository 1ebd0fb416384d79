/*
 * Pulls one dataset item per call; out flags signal sizing and the end.
 */
using _fenlaVik.Interfaces;

namespace _fenlaVik.VRs
{
	public delegate IDcmDataSet ItemGetterCallbackType(bool IsFirstIteratedItem, out bool IsUnderSizeCalculation, out bool IsLast);
}
