using System.Drawing;

namespace _fenlaVik
{
    /// <summary>
    /// Represents a two-dimensional annotation. A zero pixel corresponds to the center of a pixel of the upper-left corner of an image, when dislayed.
    /// </summary>
    public class AnnotationBase
    {
        /// <summary>
        /// Graphic type of the annotation.
        /// </summary>
        public GraphicType GraphicType { get; set; }

        /// <summary>
        /// The flat array of x_1, y_1, ... x_n, y_n coordinates that define the geometry of the annotation.
        /// </summary>
        public double[] FlatXYCoords { get; set; }

        /// <summary>
        /// Represents a measurement associated with the annotation. The standard does not allow to assign more than one measurements to an annotation.
        /// </summary>
        public Measurement[] Measurements { get; set; }

        /// <summary>
        /// Line color of the annotation.
        /// </summary>
        internal Color LineColor { get; set; }

        internal string[] OnOpticalPaths { get; set; }
    }
}
