// Stand-in for the native slide access library's type library (SlideAC, COM, Windows only): the
// utilizations a CaseCenter connection is opened for, as the converter compares them with its
// connections' utilization (0 research, 1 pathology).
namespace SlideAC.wrapper
{
    public enum eUtilizationType
    {
        UT_RF_Source_Microscopy_Insights = 0,
        UT_Pathology = 1,
    }
}
