/*
 * Extends Annotation with z information. It adds a flag for applying the annotation to all z
 * planes, which defaults to true, and a from and to common z value, both defaulting to zero. It
 * also has an array of z micrometer coordinates that is set separately from the constructor.
 */
namespace _fenlaVik
{
    public class PlanarAnnotation3D : Annotation
    {
        internal bool IsAppliedtoAllZPlanes = true;
        internal double FromCommonZ = 0;
        internal double ToCommonZ = 0;
        /// <summary>
        /// Internal use.
        /// </summary>
        internal PlanarAnnotation3D(GraphicType GraphicType, double[] FlatPixelCoords, System.Drawing.Color LineColor,
            string[] OnOpticalPaths = null,
            Measurement[] Measurements = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0)
            : base(GraphicType, FlatPixelCoords, LineColor, OnOpticalPaths, Measurements)
        {
            this.IsAppliedtoAllZPlanes = IsAppliedtoAllZPlanes;
            this.FromCommonZ = FromCommonZ;
            this.ToCommonZ = ToCommonZ;
        }

        /// <summary>
        /// Internal use.
        /// </summary>
        internal double[] ZMicrometerCoords { get; set; }

    }
}
