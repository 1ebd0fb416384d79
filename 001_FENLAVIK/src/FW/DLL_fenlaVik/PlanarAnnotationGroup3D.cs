/*
 * Collects two-dimensional annotations that carry z-plane settings per annotation, where
 * AnnotationGroup3D gives one z value per vertex. Each public Add method packs its vertex
 * arguments into a flat x,y array and passes it, with that annotation's z-plane arguments, to the
 * private AddAnnotationData, which wraps them in a PlanarAnnotation3D for the base group. The
 * group-level z settings are stored separately by Init, and GetAnnotations reads the stored
 * elements back as PlanarAnnotation3D.
 */
using System.Linq;
using System.Drawing;
using System.Xml.Linq;

namespace _fenlaVik
{
    public class PlanarAnnotationGroup3D : AnnotationGroupBase
    {
        /// <summary>
        /// Uniform-color group: the base receives false for the per-member-color flag together with
        /// LineColor, and Init records the group z settings only after the base constructor has
        /// run.
        /// </summary>
        public PlanarAnnotationGroup3D(string Label, Color LineColor, string Note = null, string ID = null, string[] OnOpticalPaths = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0, GroupCodes GroupCodes = null) : base(Label, false, LineColor, Note, ID, OnOpticalPaths, GroupCodes)
        {
            Init(IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
        }

        /// <summary>
        /// Per-member-color group: the base gets true and Color.Empty, so the LineColor given to
        /// each Add call colours that annotation.
        /// </summary>
        public PlanarAnnotationGroup3D(string Label, string Note = null, string ID = null, string[] OnOpticalPaths = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0, GroupCodes GroupCodes = null) : base(Label, true, Color.Empty, Note, ID, OnOpticalPaths, GroupCodes)
        {
            Init(IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
        }

        /// <summary>
        /// Shared by both constructors. The Add methods never read the three group properties it
        /// sets, so changing them does not alter the settings any annotation carries.
        /// </summary>
        private void Init(bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0)
        {
            GroupIsAppliedtoAllZPlanes = IsAppliedtoAllZPlanes;
            GroupFromCommonZ = FromCommonZ;
            GroupToCommonZ = ToCommonZ;
        }

        /// <summary>
        /// The last three arguments become this annotation's own z-plane settings. With the
        /// defaults (true, 0, 0), true is passed for all planes regardless of the group properties.
        /// </summary>
        public void AddPointofInterest(double X, double Y, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0)
        {
            var coords = new double[2] { X, Y };
            AddAnnotationData(GraphicType.POINT, coords, LineColor, OnOpticalPaths, Measurements, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
        }

        public void AddRectangle(double TopLeftX, double TopLeftY, double TopRightX, double TopRightY, double BottomRightX, double BottomRightY, double BottomLeftX, double BottomLeftY, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0)
        {
            var coords = new double[8] { TopLeftX, TopLeftY, TopRightX, TopRightY, BottomRightX, BottomRightY, BottomLeftX, BottomLeftY };
            AddAnnotationData(GraphicType.RECTANGLE, coords, LineColor, OnOpticalPaths, Measurements, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
        }

        public void AddClosedPolygon(double[] FlatPixelCoords, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0)
        {
            WSIAnnotations.CheckParameterCountByDimension(FlatPixelCoords.Length, true);
            AddAnnotationData(GraphicType.POLYGON, FlatPixelCoords, LineColor, OnOpticalPaths, Measurements, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
        }

        public void AddOpenPolygon(double[] FlatPixelCoords, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0)
        {
            WSIAnnotations.CheckParameterCountByDimension(FlatPixelCoords.Length, true);
            AddAnnotationData(GraphicType.POLYLINE, FlatPixelCoords, LineColor, OnOpticalPaths, Measurements, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
        }

        public void AddLinearMeasurement(double X1, double Y1, double X2, double Y2, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0)
        {
            var coords = new double[4] { X1, Y1, X2, Y2 };
            // Attaches exactly one Measurement with null concept, unit and values and
            // IsOwnLinearMeasurement set to true. Measurement.SetLinearMeasurement is the member
            // that can later fill these in with a single length value.
            AddAnnotationData(GraphicType.POLYLINE, coords, LineColor, OnOpticalPaths, new Measurement[1] { new Measurement(null, null, null, true) }, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
        }

        public void AddEllipse(double MajorX1, double MajorY1, double MajorX2, double MajorY2, double MinorX1, double MinorY1, double MinorX2, double MinorY2, Color LineColor, string Label = null, string Note = null, string[] OnOpticalPaths = null, Measurement[] Measurements = null,
            bool IsAppliedtoAllZPlanes = true, double FromCommonZ = 0, double ToCommonZ = 0)
        {
            var coords = new double[8] { MajorX1, MajorY1, MajorX2, MajorY2, MinorX1, MinorY1, MinorX2, MinorY2 };
            AddAnnotationData(GraphicType.ELLIPSE, coords, LineColor, OnOpticalPaths, Measurements, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ);
        }

        /// <summary>
        /// Builds two concentric circles as ELLIPSE annotations centred on (X, Y), each with a
        /// horizontal and a vertical axis of length 2×radius. For X=100, Y=50 and ROuter=20, the
        /// outer axes run from (80,50) to (120,50) and from (100,30) to (100,70).
        /// </summary>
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
            // The outer circle is added before the inner one. Both use the AddEllipse defaults for
            // optical paths, measurements and z-plane settings.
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

        public PlanarAnnotation3D[] GetAnnotations()
        {
            // Cast throws InvalidCastException if any stored element is not a PlanarAnnotation3D.
            return GetAnnotationExpressionElements().Cast<PlanarAnnotation3D>().ToArray();
        }

        public bool GroupIsAppliedtoAllZPlanes { get; set; }

        public double GroupFromCommonZ { get; set; }

        public double GroupToCommonZ { get; set; }

        /// <summary>
        /// Every public Add method ends here, where the PlanarAnnotation3D is built and passed to
        /// the base AddAnnotationData.
        /// </summary>
        private void AddAnnotationData(GraphicType GraphicType, double[] FlatCoords, Color LineColor, string[] OnOpticalPaths, Measurement[] Measurements,
            bool IsAppliedtoAllZPlanes, double FromCommonZ, double ToCommonZ) =>
            AddAnnotationData(new PlanarAnnotation3D(GraphicType, FlatCoords, LineColor, OnOpticalPaths, Measurements, IsAppliedtoAllZPlanes, FromCommonZ, ToCommonZ));

    }

}
