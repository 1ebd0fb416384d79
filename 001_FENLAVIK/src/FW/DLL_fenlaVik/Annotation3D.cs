namespace _fenlaVik
{
    /// <summary>
    /// Extends <see cref="Annotation"/> to represent a three-dimensional annotation. A zero z coordinate corresponds to the focus level of the objective of the microscope used to acquire the whole-slide image (WSI), also known as focus 0.
    /// </summary>
    public class Annotation3D : Annotation
    {
        /// <summary>
        /// Initializes a three-dimensional annotation.
        /// </summary>
        /// <param name="GraphicType">Graphic type of the annotation.</param>
        /// <param name="FlatPixelCoords">The flat array of x_1, y_1, ... x_n, y_n coordinates that define the geometry of the annotation.</param>
        /// <param name="ZMicrometerCoords">The array of the focus levels (0-based) of every (x_i,y_i) pair defined in <paramref name="FlatPixelCoords"/>. The z positions are expressed in micrometers.</param>
        /// <param name="LineColor">Line color of the annotation.</param>
        internal Annotation3D(GraphicType GraphicType, double[] FlatPixelCoords, double[] ZMicrometerCoords, System.Drawing.Color LineColor,
            Measurement[] Measurements = null,
            string[] OnOpticalPaths = null) : base(GraphicType, FlatPixelCoords, LineColor, OnOpticalPaths, Measurements)
            => this.ZMicrometerCoords = ZMicrometerCoords;

        /// <summary>
        /// The array of the focus levels (0-based) of every (x_i,y_i) pair defined in <see cref="AnnotationBase.FlatXYCoords"/>. The z positions are expressed in micrometers.
        /// </summary>
        public double[] ZMicrometerCoords { get; set; }

    }
}
