/*
 * Lists the standard DICOM value representations; members take implicit values from zero in
 * declaration order, so AE is 0.
 */
namespace _fenlaVik.VRs
{
    /// <summary>
    /// All DICOM VRs
    /// </summary>
    public enum VRs
    {
        #region Standard VRs
        AE, AS,
        AT,
        CS, DA, DS, DT,
        FL, FD,
        IS,
        LO, LT,
        OB, OD, OF, OL, OV, OW,
        PN, SH, SL, SQ, SS, ST,
        TM,
        UI, UL, UN, UR, US, UT, UV,
        #endregion
    }
}
