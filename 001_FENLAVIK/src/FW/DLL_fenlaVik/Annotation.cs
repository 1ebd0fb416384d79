namespace _fenlaVik
{
    /// <summary>
    /// Extends <see cref="AnnotationBase"/> to represent two-dimensional annotation. A zero pixel corresponds to the center of a pixel of the upper-left corner of an image, when dislayed.
    /// </summary>
    public class Annotation : AnnotationBase
    {
        /// <summary>
        /// Initializes a two-dimensional annotation.
        /// </summary>
        /// <param name="GraphicType">Graphic type of the annotation.</param>
        /// <param name="FlatCoords">The flat array of x_1, y_1, ... x_n, y_n coordinates that define the geometry of the annotation.</param>
        /// <param name="LineColor">Line color of the annotation.</param>
        internal Annotation(GraphicType GraphicType, double[] FlatCoords, System.Drawing.Color LineColor, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            this.GraphicType = GraphicType;
            FlatXYCoords = FlatCoords;
            this.LineColor = LineColor;
            this.OnOpticalPaths = OnOpticalPaths;
            this.Measurements = Measurements;
        }
    }
}
