/*
 * The values 1 to 3 let a cast give a byte count.
 */
namespace _fenlaVik.VRs
{
    public enum BytesPerPixel
    {
        SingleByte = 1,
        SingleByte16Bit = 2,
        Triplet = 3
    }
}
