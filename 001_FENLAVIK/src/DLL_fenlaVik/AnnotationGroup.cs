using System.Linq;
using System.Drawing;
using System.Xml.Linq;

namespace _fenlaVik
{
    /// <summary>
    /// Represents a collection of two-dimensional annotations in such a way that it keeps track the set operations applied to the elements of the collection.
    /// </summary>
    public class AnnotationGroup : AnnotationGroupBase
    {
        /// <summary>
        /// Initializes a collection of two-dimensional annotations.
        /// </summary>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="LineColor">Line color of all annotations that belong to the group.</param>
        /// <param name="Note">Note attribute value.</param>
        /// <param name="ID">
        /// If either a null value or the empty string, a random, globally unique identifier is assigned to this group. This can be useful in case of implementing set operations over annotations. For that, make sure each one has a common group ID.
        /// </param>
        public AnnotationGroup(string Label, Color LineColor, string Note = null, string ID = null, string[] OnOpticalPaths = null, GroupCodes GroupCodes = null) : base(Label, false, LineColor, Note, ID, OnOpticalPaths, GroupCodes) { }

        /// <summary>
        /// Initializes a collection of two-dimensional annotations where every member will have its own custom line color, specified at creation.
        /// </summary>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        /// <param name="ID">
        /// If either a null value or the empty string, a random, globally unique identifier is assigned to this group. This can be useful in case of implementing set operations over annotations. For that, make sure each one has a common group ID.
        /// </param>
        public AnnotationGroup(string Label, string Note = null, string ID = null, string[] OnOpticalPaths = null, GroupCodes GroupCodes = null) : base(Label, true, Color.Empty, Note, ID, OnOpticalPaths, GroupCodes) { }

        /// <summary>
        /// Adds an annotation graphic type that is POINT.
        /// </summary>
        /// <param name="X">X coordinate.</param>
        /// <param name="Y">Y coordinate.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddPointofInterest(double X, double Y, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            var coords = new double[2] { X, Y };
            AddAnnotationData(GraphicType.POINT, coords, LineColor, OnOpticalPaths, Measurements);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is RECTANGLE. The rectangle must be a closed contour with no other crossing lines.
        /// </summary>
        /// <param name="TopLeftX">TopLeftX coordinate.</param>
        /// <param name="TopLeftY">TopLeftY coordinate.</param>
        /// <param name="TopRightX">TopRightX coordinate.</param>
        /// <param name="TopRightY">TopRightY coordinate.</param>
        /// <param name="BottomRightX">BottomRightX coordinate.</param>
        /// <param name="BottomRightY">BottomRightY coordinate.</param>
        /// <param name="BottomLeftX">BottomLeftX coordinate.</param>
        /// <param name="BottomLeftY">BottomLeftY coordinate.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddRectangle(double TopLeftX, double TopLeftY, double TopRightX, double TopRightY, double BottomRightX, double BottomRightY, double BottomLeftX, double BottomLeftY, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            var coords = new double[8] { TopLeftX, TopLeftY, TopRightX, TopRightY, BottomRightX, BottomRightY, BottomLeftX, BottomLeftY };
            AddAnnotationData(GraphicType.RECTANGLE, coords, LineColor, OnOpticalPaths, Measurements);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is POLYGON. The polygon must be a closed contour with no other crossing lines.
        /// </summary>
        /// <param name="FlatPixelCoords">The flat array of x_1, y_1 coordinate pairs. Must have an even number of values.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddClosedPolygon(double[] FlatPixelCoords, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            WSIAnnotations.CheckParameterCountByDimension(FlatPixelCoords.Length, false);
            AddAnnotationData(GraphicType.POLYGON, FlatPixelCoords, LineColor, OnOpticalPaths, Measurements);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is POLYLINE. Internal operations are performed to ensure that the starting and ending coordinate become the same point. If you want to create an open polyline, use the <see cref="AddPointofInterest(double, double, Color, string, string, string[], Measurement[])"/> method. Lines crossing each other are not allowed.
        /// </summary>
        /// <param name="FlatPixelCoords">The flat array of x_1, y_1 coordinate pairs. Must have an even number of values.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddOpenPolygon(double[] FlatPixelCoords, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            WSIAnnotations.CheckParameterCountByDimension(FlatPixelCoords.Length, false);
            AddAnnotationData(GraphicType.POLYLINE, FlatPixelCoords, LineColor, OnOpticalPaths, Measurements);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is POLYLINE and implements a line for measurement purposes. Unlike for the <see cref="AddOpenPolygon(double[], Color, string, string, string[], Measurement[])"/> method, the start and end coordinate do not need to coincide.
        /// </summary>
        /// <param name="X1">X1 coordinate.</param>
        /// <param name="Y1">Y1 coordinate.</param>
        /// <param name="X2">X2 coordinate.</param>
        /// <param name="Y2">Y2 coordinate.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddLinearMeasurement(double X1, double Y1, double X2, double Y2, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null)
        {
            var coords = new double[4] { X1, Y1, X2, Y2 };
            AddAnnotationData(GraphicType.POLYLINE, coords, LineColor, OnOpticalPaths, new Measurement[1] { new Measurement(null, null, null, true) });
        }

        /// <summary>
        /// Adds an annotation of graphic type that is ELLIPSE.
        /// </summary>
        /// <param name="MajorX1">MajorX1 coordinate.</param>
        /// <param name="MajorY1">MajorY1 coordinate.</param>
        /// <param name="MajorX2">MajorX2 coordinate.</param>
        /// <param name="MajorY2">MajorY2 coordinate.</param>
        /// <param name="MinorX1">MinorX1 coordinate.</param>
        /// <param name="MinorY1">MinorY1 coordinate.</param>
        /// <param name="MinorX2">MinorX2 coordinate.</param>
        /// <param name="MinorY2">MinorY2 coordinate.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddEllipse(double MajorX1, double MajorY1, double MajorX2, double MajorY2, double MinorX1, double MinorY1, double MinorX2, double MinorY2, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            var coords = new double[8] { MajorX1, MajorY1, MajorX2, MajorY2, MinorX1, MinorY1, MinorX2, MinorY2 };
            AddAnnotationData(GraphicType.ELLIPSE, coords, LineColor, OnOpticalPaths, Measurements);
        }

        public void AddTMAMarker(double X, double Y, double ROuter, double R, Color LineColor, string Label = null, string Note = null)
        {
            // Coordinates for ROuter
            double ROX1 = X - ROuter;
            double ROY1 = Y;
            double ROX2 = X + ROuter;
            double ROY2 = Y;
            double ROMajorX1 = X;
            double ROMajorY1 = Y - ROuter;
            double ROMajorX2 = X;
            double ROMajorY2 = Y + ROuter;
            AddEllipse(ROX1, ROY1, ROX2, ROY2, ROMajorX1, ROMajorY1, ROMajorX2, ROMajorY2, LineColor, Label, Note);

            // Coordinates for R
            double RX1 = X - R;
            double RY1 = Y;
            double RX2 = X + R;
            double RY2 = Y;
            double RMajorX1 = X;
            double RMajorY1 = Y - R;
            double RMajorX2 = X;
            double RMajorY2 = Y + R;
            AddEllipse(RX1, RY1, RX2, RY2, RMajorX1, RMajorY1, RMajorX2, RMajorY2, LineColor, Label, Note);
        }

        public Annotation[] GetAnnotations()
        {
            return GetAnnotationExpressionElements().Cast<Annotation>().ToArray();
        }

        private void AddAnnotationData(GraphicType GraphicType, double[] FlatCoords, Color LineColor, string[] OnOpticalPaths = null, Measurement[] Measurements = null) =>
            AddAnnotationData(new Annotation(GraphicType, FlatCoords, LineColor, OnOpticalPaths, Measurements));
    }
}
