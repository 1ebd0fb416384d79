using System.Linq;
using System.Drawing;
using System.Xml.Linq;

namespace _fenlaVik
{
    /// <summary>
    /// Represents a collection of three-dimensional annotations in such a way that it keeps track the set operations applied to the elements of the collection.
    /// </summary>
    public class AnnotationGroup3D : AnnotationGroupBase
    {
        /// <summary>
        /// Initializes a collection of three-dimensional annotations.
        /// </summary>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="LineColor">Line color of all annotations that belong to the group.</param>
        /// <param name="Note">Note attribute value.</param>
        /// <param name="ID">
        /// If either a null value or the empty string, a random, globally unique identifier is assigned to this group. This can be useful in case of implementing set operations over annotations. For that, make sure each one has a common group ID.
        /// </param>
        public AnnotationGroup3D(string Label, Color LineColor, string Note = null, string ID = null, string[] OnOpticalPaths = null, GroupCodes GroupCodes = null) : base(Label, false, LineColor, Note, ID, OnOpticalPaths, GroupCodes) { }

        /// <summary>
        /// Initializes a collection of three-dimensional annotations where every member will have its own custom line color, specified at creation.
        /// </summary>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        /// <param name="ID">
        /// If either a null value or the empty string, a random, globally unique identifier is assigned to this group. This can be useful in case of implementing set operations over annotations. For that, make sure each one has a common group ID.
        /// </param>
        public AnnotationGroup3D(string Label, string Note = null, string ID = null, string[] OnOpticalPaths = null, GroupCodes GroupCodes = null) : base(Label, true, Color.Empty, Note, ID, OnOpticalPaths, GroupCodes) { }

        /// <summary>
        /// Adds an annotation graphic type that is POINT.
        /// </summary>
        /// <param name="X">X coordinate.</param>
        /// <param name="Y">Y coordinate.</param>
        /// <param name="Z">Given in micrometer units.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddPointofInterest(double X, double Y, double Z, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            // A point is one xy pair, so its z array holds exactly one value. Every shape in this
            // class keeps one z entry per xy pair, in the same order.
            var coords = new double[2] { X, Y };
            var zcoords = new double[1] { Z };
            AddAnnotationData(GraphicType.POINT, coords, zcoords, LineColor, Measurements, OnOpticalPaths);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is RECTANGLE. The rectangle must be a closed contour with no other crossing lines.
        /// </summary>
        /// <param name="TopLeftX">TopLeftX coordinate.</param>
        /// <param name="TopLeftY">TopLeftY coordinate.</param>
        /// <param name="TopLeftZ">Given in micrometer units.</param>
        /// <param name="TopRightX">TopRightX coordinate.</param>
        /// <param name="TopRightY">TopRightY coordinate.</param>
        /// <param name="TopRightZ">Given in micrometer units.</param>
        /// <param name="BottomRightX">BottomRightX coordinate.</param>
        /// <param name="BottomRightY">BottomRightY coordinate.</param>
        /// <param name="BottomRightZ">Given in micrometer units.</param>
        /// <param name="BottomLeftX">BottomLeftX coordinate.</param>
        /// <param name="BottomLeftY">BottomLeftY coordinate.</param>
        /// <param name="BottomLeftZ">Given in micrometer units.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddRectangle(double TopLeftX, double TopLeftY, double TopLeftZ, double TopRightX, double TopRightY, double TopRightZ, double BottomRightX, double BottomRightY, double BottomRightZ, double BottomLeftX, double BottomLeftY, double BottomLeftZ, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            // Corners go top-left, top-right, bottom-right, bottom-left. The z array below uses
            // the same order, so zcoords[i] belongs to the i-th xy pair.
            var coords = new double[8] { TopLeftX, TopLeftY, TopRightX, TopRightY, BottomRightX, BottomRightY, BottomLeftX, BottomLeftY };
            var zcoords = new double[4] { TopLeftZ, TopRightZ, BottomRightZ, BottomLeftZ };
            AddAnnotationData(GraphicType.RECTANGLE, coords, zcoords, LineColor, Measurements, OnOpticalPaths);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is POLYGON. The polygon must be a closed contour with no other crossing lines.
        /// </summary>
        /// <param name="FlatPixelCoords">The flat array of x_1, y_1 coordinate pairs. Must have an even number of values.</param>
        /// <param name="ZCoords">The array containg a zCoord for every xy pair in <see cref="AnnotationBase.FlatXYCoords"/>. Must contain as many values as <paramref name="FlatPixelCoords"/> divided by 2.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddClosedPolygon(double[] FlatPixelCoords, double[] ZCoords, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            // Only the xy array is counted here, and ZCoords is handed on as given. A null
            // FlatPixelCoords throws NullReferenceException at the Length read, before anything is
            // added to the group.
            WSIAnnotations.CheckParameterCountByDimension(FlatPixelCoords.Length, true);
            AddAnnotationData(GraphicType.POLYGON, FlatPixelCoords, ZCoords, LineColor, Measurements, OnOpticalPaths);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is POLYLINE. Internal operations are performed to ensure that the starting and ending coordinate become the same point. If you want to create an open polyline, use the <see cref="AddPointofInterest(double, double, double, Color, string, string, string[], Measurement[])"/> method. Lines crossing each other are not allowed.
        /// </summary>
        /// <param name="FlatPixelCoords">The flat array of x_1, y_1 coordinate pairs. Must have an even number of values.</param>
        /// <param name="ZCoords">The array containg a zCoord for every xy pair in <see cref="AnnotationBase.FlatXYCoords"/>. Must contain as many values as <paramref name="FlatPixelCoords"/> divided by 2.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddOpenPolygon(double[] FlatPixelCoords, double[] ZCoords, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            // This is the same count check as in AddClosedPolygon. In this code the only
            // difference between the two methods is the POLYLINE graphic type passed below.
            WSIAnnotations.CheckParameterCountByDimension(FlatPixelCoords.Length, true);
            AddAnnotationData(GraphicType.POLYLINE, FlatPixelCoords, ZCoords, LineColor, Measurements, OnOpticalPaths);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is POLYLINE and implements a line for measurement purposes. Unlike for the <see cref="AddOpenPolygon(double[], double[], Color, string, string, string[], Measurement[])"/> method, the start and end coordinate do not need to coincide.
        /// </summary>
        /// <param name="X1">X1 coordinate.</param>
        /// <param name="Y1">Y1 coordinate.</param>
        /// <param name="Z1">Given in micrometer units.</param>
        /// <param name="X2">X2 coordinate.</param>
        /// <param name="Y2">Y2 coordinate.</param>
        /// <param name="Z2">Given in micrometer units.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddLinearMeasurement(double X1, double Y1, double Z1, double X2, double Y2, double Z2, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null)
        {
            // Two endpoints give four flat values and two z values, with the z values in matching
            // order.
            var coords = new double[4] { X1, Y1, X2, Y2 };
            var zcoords = new double[2] { Z1, Z2 };
            // The single Measurement built here is always attached. This method takes no
            // Measurements parameter, so callers cannot supply their own list.
            AddAnnotationData(GraphicType.POLYLINE, coords, zcoords, LineColor, new Measurement[1] { new Measurement(null, null, null, true) }, OnOpticalPaths);
        }

        /// <summary>
        /// Adds an annotation of graphic type that is ELLIPSE.
        /// </summary>
        /// <param name="MajorX1">MajorX1 coordinate.</param>
        /// <param name="MajorY1">MajorY1 coordinate.</param>
        /// <param name="MajorZ1">Given in micrometer units.</param>
        /// <param name="MajorX2">MajorX2 coordinate.</param>
        /// <param name="MajorY2">MajorY2 coordinate.</param>
        /// <param name="MajorZ2">Given in micrometer units.</param>
        /// <param name="MinorX1">MinorX1 coordinate.</param>
        /// <param name="MinorY1">MinorY1 coordinate.</param>
        /// <param name="MinorZ1">Given in micrometer units.</param>
        /// <param name="MinorX2">MinorX2 coordinate.</param>
        /// <param name="MinorY2">MinorY2 coordinate.</param>
        /// <param name="MinorZ2">Given in micrometer units.</param>
        /// <param name="LineColor">Line color specific only for this annotation. If this group has been created by disabling the use of a uniform group color, this parameter will be taken into account instead of the value defined by the <see cref="AnnotationGroupBase.GroupLineColor"/> property.</param>
        /// <param name="Label">Label attribute value.</param>
        /// <param name="Note">Note attribute value.</param>
        public void AddEllipse(double MajorX1, double MajorY1, double MajorZ1, double MajorX2, double MajorY2, double MajorZ2, double MinorX1, double MinorY1, double MinorZ1, double MinorX2, double MinorY2, double MinorZ2, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null)
        {
            // Major-axis endpoints come first, then minor-axis endpoints. The z array follows that
            // order, so with MajorZ1=2 and MinorZ1=5, zcoords[0] is 2 and zcoords[2] is 5.
            var coords = new double[8] { MajorX1, MajorY1, MajorX2, MajorY2, MinorX1, MinorY1, MinorX2, MinorY2 };
            var zcoords = new double[4] { MajorZ1, MajorZ2, MinorZ1, MinorZ2 };
            AddAnnotationData(GraphicType.ELLIPSE, coords, zcoords, LineColor, Measurements, OnOpticalPaths);
        }

        /// <summary>
        /// Returns a new array on each call. Elements added through this class are always
        /// Annotation3D. Cast throws InvalidCastException if the group holds an element of any
        /// other type.
        /// </summary>
        public Annotation3D[] GetAnnotations()
        {
            return GetAnnotationExpressionElements().Cast<Annotation3D>().ToArray();
        }

        /// <summary>
        /// Annotation3D assigns the z array directly and does not copy it. Later changes to a
        /// caller's ZCoords array therefore show up in the stored annotation.
        /// </summary>
        private void AddAnnotationData(GraphicType GraphicType, double[] FlatCoords, double[] ZMicrometerCoords, Color LineColor, Measurement[] Measurements = null, string[] OnOpticalPaths = null) =>
            AddAnnotationData(new Annotation3D(GraphicType, FlatCoords, ZMicrometerCoords, LineColor, Measurements, OnOpticalPaths));
    }

}
