namespace _fenlaVik.Colors
{
    /// <summary>
    /// Represents a CIE 1931 XYZ color, scaled such that the D65 white reference has Y = 1.0.
    /// </summary>
    public struct CIEXYZ
    {
        /// <summary>
        /// The D65 white reference (2° observer) in XYZ, with Y normalized to 1.0.
        /// This field is read-only.
        /// </summary>
        public static readonly CIEXYZ D65 = new CIEXYZ(0.9505, 1.0, 1.0890);

        /// <summary>
        /// The X tristimulus value.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// The Y tristimulus value (luminance).
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The Z tristimulus value.
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// Initializes a new CIE-XYZ color with the given tristimulus values.
        /// </summary>
        /// <param name="x">X value</param>
        /// <param name="y">Y value</param>
        /// <param name="z">Z value</param>
        public CIEXYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
