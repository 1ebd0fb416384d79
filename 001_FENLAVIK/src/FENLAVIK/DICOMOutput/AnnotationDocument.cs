#nullable enable

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using _fenlaVik.VRs;
using Color = System.Drawing.Color;

namespace _fenlaVik
{
    /// <summary>
    /// Class for representing annotations as a structured report according to RDSR Annotation Supplement
    /// </summary>
    public class AnnotationDocument : ExtensibleSR
    {
        private CompositeInstance m_ReferencedImageInstance;
        private IDictionary<Keyword, object> m_Document;
        private IList<IDictionary<Keyword, object>> m_Content;
        private IList<IDictionary<Keyword, object>> m_Colours;
        private IList<IDictionary<Keyword, object>> m_Annotations;
        private double m_XResolutionInMicrometer, m_YResolutionInMicrometer;
        private readonly uint[] c_ColorBranchContentItemID = new uint[] { 1, 3, 0 }; //Document--> Colourbranch


        public AnnotationDocument(CompositeInstance ReferencedImageInstance)
            : base(ReferencedImageInstance)
        {
            m_ReferencedImageInstance = ReferencedImageInstance;
        }

        /// <summary>
        /// Reads the annotations from the UAD aligned with the native zoom level and add them according to the annotation supplement.
        /// </summary>
        /// <param name="UniversalAnnotationDescription"></param>
        /// <returns>Output successful</returns>
        public bool CreateAnnotations(byte[] UniversalAnnotationDescription)
        {
            CreateDocument(m_ReferencedImageInstance);

            XmlReader Document = XmlReader.Create(new System.IO.MemoryStream(UniversalAnnotationDescription));
            Document.ReadToDescendant("source");

            Document.MoveToAttribute("zoom_level");
            if ((int.Parse(Document.Value)) != 0)
            {
                throw new InvalidOperationException("The native zoom level coordinates are needed!");
            }

            Document.MoveToElement();
            Document.ReadToNextSibling("destination");

         
            Document.MoveToAttribute("micrometer_per_pixel_x");
            m_XResolutionInMicrometer = double.Parse(Document.Value, System.Globalization.CultureInfo.InvariantCulture);
            Document.MoveToAttribute("micrometer_per_pixel_y");
            m_YResolutionInMicrometer = double.Parse(Document.Value, System.Globalization.CultureInfo.InvariantCulture);

            Document.MoveToElement();
            Document.ReadToDescendant("annotations");

            if (Document.IsEmptyElement) { return false; }

            Document.ReadToDescendant("annotation");
            do
            {
                Document.MoveToFirstAttribute();
                //Default values
                string Name = null, Type = null, Identifier = null, Comments = null;
                uint Color = 0, Direction = 0, TextColor = 0, OuterDiameter = 0, InnerDiameter = 0;
                int TMACenterX = 0, TMACenterY = 0;
                do
                {
                    switch (Document.Name)
                    {
                        case "name": Name = Document.Value; break;
                        case "color_bgr": Color = uint.Parse(Document.Value, System.Globalization.NumberStyles.AllowHexSpecifier); break;
                        case "type": Type = Document.Value; break;
                        case "guid": Identifier = Document.Value; break;
                        case "description": Comments = Document.Value; break;
                        case "text_color_bgr": TextColor = uint.Parse(Document.Value, System.Globalization.NumberStyles.AllowHexSpecifier); break;
                        case "direction": Direction = uint.Parse(Document.Value); break;
                        case "x": TMACenterX = int.Parse(Document.Value); break;
                        case "y": TMACenterY = int.Parse(Document.Value); break;
                        case "r": InnerDiameter = uint.Parse(Document.Value); break;
                        case "r_outer": OuterDiameter = uint.Parse(Document.Value); break;
                    }
                } while (Document.MoveToNextAttribute());

                Document.MoveToElement();
                Document.ReadToDescendant("p");
                Point Vertex = new Point();

                LinkedList<Point> Vertices = new LinkedList<Point>();
                do
                {
                    Document.MoveToFirstAttribute();
                    do
                    {
                        switch (Document.Name)
                        {
                            case "x": Vertex.X = int.Parse(Document.Value) + 1; break;
                            case "y": Vertex.Y = int.Parse(Document.Value) + 1; break;
                        }
                    } while (Document.MoveToNextAttribute());

                    Vertices.AddLast(Vertex);

                } while (Document.ReadToNextSibling("p"));

                if (Type == "flag")
                {
                    uint FlagStyle = 315;
                    if (Direction != 0) { FlagStyle = 45 + ((Direction - 1) * 90); } //Annotation Supplement page 17
                    AddPointofInterest(true, Identifier, Vertex.X, Vertex.Y, System.Drawing.ColorTranslator.FromWin32((int)Color), Name, System.Drawing.ColorTranslator.FromWin32((int)TextColor), FlagStyle, Comments);
                }
                else if (Type == "polygon" && Vertices.Count >= 3)
                {
                    if (Vertices.First!.Value == Vertices.Last!.Value)
                    {
                        AddClosedPolygon(true, Identifier, ToFlatCoords(Vertices, true), System.Drawing.ColorTranslator.FromWin32((int)Color), Name, System.Drawing.ColorTranslator.FromWin32((int)TextColor), Comments);
                    }
                    else
                    {
                        AddOpenPolygon(true, Identifier, ToFlatCoords(Vertices), System.Drawing.ColorTranslator.FromWin32((int)Color), Name, System.Drawing.ColorTranslator.FromWin32((int)TextColor), Comments);
                    }
                }
                else if (Type == "measurement")
                {
                    AddLinearMeasurement(true, Identifier, ToFlatCoords(Vertices), System.Drawing.ColorTranslator.FromWin32((int)Color), Name, System.Drawing.ColorTranslator.FromWin32((int)TextColor), Comments);
                }
                else if (Type == "circle")
                {
                    AddTMAMarker(true, Identifier, TMACenterX, TMACenterY, OuterDiameter << 1, InnerDiameter << 1, System.Drawing.ColorTranslator.FromWin32((int)Color), Name, System.Drawing.ColorTranslator.FromWin32((int)TextColor), Comments);
                }
            } while (Document.ReadToNextSibling("annotation"));

            return true;
        }


        /// <summary>
        /// Transforms an IList of Points to an unnested float array of the coordinates.
        /// </summary>
        /// <param name="Vertices">IList of vertices</param>
        /// <param name="IsImplicitlyClosed">Determines whether the vertices have to be connected to form a closed feature</param>
        /// <returns>Unnested array containing the single coords.</returns>
        private float[] ToFlatCoords(LinkedList<Point> Vertices, bool IsImplicitlyClosed = false)
        {

            int ArrayLength = IsImplicitlyClosed ? (Vertices.Count - 1) * 2 : Vertices.Count * 2;
            if (ArrayLength == 0) { ArrayLength = 1; } //Example Marker has No vertices!

            float[] FlatCoords = new float[ArrayLength];

            int index = -1;
            foreach (Point Vertex in Vertices)
            {
                FlatCoords[++index] = Vertex.X;   //x1
                FlatCoords[++index] = Vertex.Y;    //y1
                if (index == ArrayLength - 1) { break; }
            }
            return FlatCoords;
        }

        /// <summary>
        /// Merges the content of the subordinated content sequence and the ContentSequence Attribue from ExtensibleSR.
        /// </summary>
        /// <param name="Target">Target that should be written to</param>
        /// <returns>Output successful</returns>
        public bool Write(ITarget Target)
        {
            Init();

            DicomAttributes.MergeAttrsTo(DataSet, DataSet, m_Document);

            Target.Write(DataSet, -4, TypeHelper.WSIUsableTransferSyntaxesTable[WSITransferSyntaxes.ExplicitVRLittleEndian]);

            return true;
        }

        /// <summary>
        /// Adds a Point of Interest with Flag and three comments to the SR Document.
        /// </summary>
        /// <param name="IsVisible">Should this annotation be visible?</param>
        /// <param name="Guid">Unique identifier</param>
        /// <param name="X">X coordinate</param>
        /// <param name="Y">Y coordinate</param>
        /// <param name="LineColor">The color the flag should be drawn</param>
        /// <param name="Description">The top comment of the flag.</param>
        /// <param name="TextColor">The color the text should be drawn</param>
        /// <param name="Direction">Compass direction in which the flag should face. North: 315; East: 45; South: 135; West: 225</param>
        /// <param name="Note">The bottom comment of the flag.</param>
        public void AddPointofInterest(bool IsVisible, string Guid, int X, int Y, Color LineColor, string Description, Color TextColor, uint Direction, string? Note = null)
        { 
            CodeSequence ImageRegion = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.ReferencePoint];
            CodeSequence Center = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.Center];

            IList<IDictionary<Keyword, object>> AnnotationContent = new List<IDictionary<Keyword, object>>();

            IDictionary<Keyword, object> Annotation = ContentItemMacro<CodeSequence>.CreateDataset(new ContentCodeSequence(ImageRegion, ValueTypes.CODE), Center, RelationshipTypes.CONTAINS, AnnotationContent);
            m_Annotations.Add(Annotation);

            float[] FlatCoords = new float[] { X, Y };

            var Point = AddGraph(AnnotationContent, IsVisible, Guid, FlatCoords, GraphicTypes.POINT, LineColor, Description, TextColor, Note);

            var GivenDirection = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.Markerplacement], ValueTypes.NUM), Direction, MeasurementUnits.deg, RelationshipTypes.HASPROPERTIES, ContinuitiesofContent.Undefined, null);
            Point.Add(GivenDirection);
        }

        /// <summary>
        /// Adds a PolyLine or Polygon to the SR document.
        /// </summary>
        /// <param name="IsVisible">Should this annotation be visible?</param>
        /// /// <param name="Guid">Unique identifier</param>
        /// <param name="FlatCoords">Unnested coordinates of the vertices</param>
        /// <param name="LineColor">The color the polygon should be drawn</param>
        /// <param name="Description">The comment of the polygon.</param>
        /// <param name="TextColor">The color the text should be drawn</param>
        /// <param name="Note">Additional comment that is not displayed.</param>
        public void AddClosedPolygon(bool IsVisible, string Guid, float[] FlatCoords, Color LineColor, string Description, Color TextColor, string? Note = null)
        {
            CodeSequence Area = ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Area];

            IList<IDictionary<Keyword, object>> AnnotationContent = new List<IDictionary<Keyword, object>>();

            IDictionary<Keyword, object> AreaContent = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(Area, ValueTypes.NUM), CalcPolygonArea(FlatCoords), MeasurementUnits.um2, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, AnnotationContent);
            m_Annotations.Add(AreaContent);

            IDictionary<Keyword, object> Perimeter = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Perimeter], ValueTypes.NUM), CalcPolygonPerimeter(FlatCoords, true), MeasurementUnits.um, RelationshipTypes.HASPROPERTIES, ContinuitiesofContent.Undefined, null);

            AddGraph(AnnotationContent, IsVisible, Guid, FlatCoords, GraphicTypes.POLYLINE, LineColor, Description, TextColor, Note, Perimeter);
        }

        /// <summary>
        /// Adds a ellipse to the SR document
        /// </summary>
        /// <param name="IsVisible">Should this annotation be visible?</param>
        /// <param name="Guid">Unique identifier</param>
        /// <param name="FlatCoords">Unnested coordinates of the vertices</param>
        /// <param name="LineColor">The color the polygon should be drawn</param>
        /// <param name="Description">The comment of the polygon.</param>
        /// <param name="TextColor">The color the text should be drawn</param>
        /// <param name="Note">Additional comment that is not displayed.</param>
        public void AddEllipse(bool IsVisible, string Guid, float[] FlatCoords, Color LineColor, string Description, Color TextColor, string? Note = null)
        {

            //Number of unnested coords has to be 8!
            if (FlatCoords.Length != 8) { throw new InvalidOperationException("An ellipse has to be defined by the endpoints of its major and minor axes!"); }

            CodeSequence Area = ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Area];

            IList<IDictionary<Keyword, object>> AnnotationContent = new List<IDictionary<Keyword, object>>();

            IDictionary<Keyword, object> AreaContent = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(Area, ValueTypes.NUM), 9892.8, MeasurementUnits.um2, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, AnnotationContent);
            m_Annotations.Add(AreaContent);

            IDictionary<Keyword, object> Perimeter = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Perimeter], ValueTypes.NUM), 397, MeasurementUnits.um, RelationshipTypes.HASPROPERTIES, ContinuitiesofContent.Undefined, null);

            AddGraph(AnnotationContent, IsVisible, Guid, FlatCoords, GraphicTypes.ELLIPSE, LineColor, Description, TextColor, Note, Perimeter);
        }

        /// <summary>
        /// Adds a Circle to the SR document.
        /// </summary>
        /// <param name="IsVisible">Should this annotation be visible?</param>
        /// <param name="Guid">Unique identifier</param>
        /// <param name="CenterX">Center X</param>
        /// <param name="CenterY">Center Y</param>
        /// <param name="Diameter">Diameter of the circle.</param>
        /// <param name="LineColor">The color the circle should be drawn</param>
        /// <param name="Description">The comment of the circle.</param>
        /// <param name="TextColor">The color the text should be drawn</param>
        /// <param name="Note">Additional comment that is not displayed.</param>
        public void AddCircle(bool IsVisible, string Guid, int CenterX, int CenterY, uint Diameter, Color LineColor, string Description, Color TextColor, string? Note = null)
        {
            CodeSequence Area = ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Area];

            IList<IDictionary<Keyword, object>> AnnotationContent = new List<IDictionary<Keyword, object>>();

            IDictionary<Keyword, object> AreaContent = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(Area, ValueTypes.NUM), 3275.6, MeasurementUnits.um2, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, AnnotationContent);
            m_Annotations.Add(AreaContent);

            IDictionary<Keyword, object> Perimeter = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Perimeter], ValueTypes.NUM), 203.3, MeasurementUnits.um, RelationshipTypes.HASPROPERTIES, ContinuitiesofContent.Undefined, null);

            float[] FlatCoords = new float[] { CenterX, CenterY, CenterX + (Diameter >> 1), CenterY };

            AddGraph(AnnotationContent, IsVisible, Guid, FlatCoords, GraphicTypes.CIRCLE, LineColor, Description, TextColor, Note, Perimeter);
        }

        /// <summary>
        /// Adds a linear measurment to the SR document.
        /// </summary>
        /// <param name="IsVisible">Should this annotation be visible?</param>
        /// <param name="Guid">Unique identifier</param>
        /// <param name="FlatCoords">Unnested coordinates of the vertices</param>
        /// <param name="LineColor">The color the circle should be drawn</param>
        /// <param name="Description">The comment of the circle.</param>
        /// <param name="TextColor">The color the text should be drawn</param>
        /// <param name="Note">Additional comment that is not displayed.</param>
        public void AddLinearMeasurement(bool IsVisible, string Guid, float[] FlatCoords, Color LineColor, string Description, Color TextColor, string? Note = null)
        {
            //Number of unnested coords has to be 4!
            if (FlatCoords.Length != 4) { throw new InvalidOperationException("A Linear Measurement has to be defined by the endpoints of it!"); }

            CodeSequence Length = ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Length];

            IList<IDictionary<Keyword, object>> AnnotationContent = new List<IDictionary<Keyword, object>>();

            IDictionary<Keyword, object> LengthContent = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(Length, ValueTypes.NUM), CalcPolygonPerimeter(FlatCoords), MeasurementUnits.um, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, AnnotationContent);
            m_Annotations.Add(LengthContent);

            AddGraph(AnnotationContent, IsVisible, Guid, FlatCoords, GraphicTypes.MULTIPOINT, LineColor, Description, TextColor, Note);
        }

        /// <summary>
        /// Adds an open polygon to the SR document.
        /// </summary>
        /// <param name="IsVisible">Should this annotation be visible?</param>
        /// <param name="Guid">Unique identifier</param>
        /// <param name="FlatCoords">Unnested coordinates of the vertices</param>
        /// <param name="LineColor">The color the circle should be drawn</param>
        /// <param name="Description">The comment of the circle.</param>
        /// <param name="TextColor">The color the text should be drawn</param>
        /// <param name="Note">Additional comment that is not displayed.</param>
        public void AddOpenPolygon(bool IsVisible, string Guid, float[] FlatCoords, Color LineColor, string Description, Color TextColor, string? Note = null)
        {
            CodeSequence PathLength = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.Pathlength];

            IList<IDictionary<Keyword, object>> AnnotationContent = new List<IDictionary<Keyword, object>>();

            IDictionary<Keyword, object> PathLengthContent = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(PathLength, ValueTypes.NUM), CalcPolygonPerimeter(FlatCoords), MeasurementUnits.um, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, AnnotationContent);
            m_Annotations.Add(PathLengthContent);

            AddGraph(AnnotationContent, IsVisible, Guid, FlatCoords, GraphicTypes.MULTIPOINT, LineColor, Description, TextColor, Note);
        }

        /// <summary>
        /// Adds a Circle to represent a TMA spot to the SR document.
        /// </summary>
        /// <param name="IsVisible">Should this annotation be visible?</param>
        /// <param name="Guid">Unique identifier</param>
        /// <param name="CenterX">Center X</param>
        /// <param name="CenterY">Center Y</param>
        /// <param name="OuterDiameter">Diameter of the circle.</param>
        /// <param name="InnerDiameter">Diameter of the circle.</param>
        /// <param name="LineColor">The color the circle should be drawn</param>
        /// <param name="Description">The comment of the circle.</param>
        /// <param name="TextColor">The color the text should be drawn</param>
        /// <param name="Note">Additional comment that is not displayed.</param>
        public void AddTMAMarker(bool IsVisible, string Guid, int CenterX, int CenterY, uint OuterDiameter, uint InnerDiameter, Color LineColor, string Description, Color TextColor, string? Note = null)
        {
            CodeSequence Diameter = ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Diameter];

            IList<IDictionary<Keyword, object>> OuterAnnotationContent = new List<IDictionary<Keyword, object>>();

            double OuterDiameterRounded = Math.Round(OuterDiameter * m_XResolutionInMicrometer, 0);

            IDictionary<Keyword, object> OuterDiameterContent = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(Diameter, ValueTypes.NUM), OuterDiameterRounded, MeasurementUnits.um, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, OuterAnnotationContent);
            m_Annotations.Add(OuterDiameterContent);

            float[] OuterCoords = new float[] { CenterX, CenterY, CenterX + (OuterDiameter >> 1), CenterY };

            var OuterCircle = AddGraph(OuterAnnotationContent, IsVisible, Guid, OuterCoords, GraphicTypes.CIRCLE, LineColor, Description, TextColor, Note);

            IList<IDictionary<Keyword, object>> InnerAnnotationContent = new List<IDictionary<Keyword, object>>();

            double InnerDiameterRounded = Math.Round(InnerDiameter * m_XResolutionInMicrometer, 0);
            IDictionary<Keyword, object> InnerDiameterContent = ContentItemMacro<double>.CreateDataset(new ContentCodeSequence(Diameter, ValueTypes.NUM), InnerDiameterRounded, MeasurementUnits.um, RelationshipTypes.HASPROPERTIES, ContinuitiesofContent.Undefined, InnerAnnotationContent);
            OuterCircle.Add(InnerDiameterContent);

            var InnerMarkList = new GraphicData(new float[] { CenterX, CenterY, CenterX + (InnerDiameter >> 1), CenterY }, GraphicTypes.CIRCLE);
            var InnerMarkContent= ContentItemMacro<GraphicData>.CreateDataset(new ContentCodeSequence(null, ValueTypes.SCOORD), InnerMarkList, RelationshipTypes.INFERREDFROM, null);
            InnerAnnotationContent.Add(InnerMarkContent);
        }


        private IList<IDictionary<Keyword, object>> AddGraph(IList<IDictionary<Keyword, object>> AnnotationContent, bool IsVisible, string Guid, float[] FlatCoords, GraphicTypes Type, Color LineColor, string Description, Color TextColor, string? Note = null, IDictionary<Keyword, object>? Perimeter = null)
        {
            var TitleCodeSequence = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.ImpressionDescription];

            var DescriptionContent = new List<IDictionary<Keyword, object>>();
            var Title = ContentItemMacro<string>.CreateDataset(new ContentCodeSequence(TitleCodeSequence, ValueTypes.TEXT), Description, RelationshipTypes.HASCONCEPTMOD, DescriptionContent);
            AnnotationContent.Add(Title);

            var ColorIndex = new uint[c_ColorBranchContentItemID.Length];
            Array.Copy(c_ColorBranchContentItemID, ColorIndex, c_ColorBranchContentItemID.Length);
            ColorIndex[ColorIndex.Length - 1] = AddColourIfMissing(TextColor);
            var TextColorContent = ContentItemMacro<uint[]>.CreateDataset(new ContentCodeSequence(null, ValueTypes.ByRef), ColorIndex, RelationshipTypes.HASPROPERTIES, null);
            DescriptionContent.Add(TextColorContent);

            if (!string.IsNullOrEmpty(Note))
            {
                var NoteCodeSequence = ContentMapping.TypesofLogNotesTable[TypesofLogNotes.PhysicianNote];
                var NoteContent = ContentItemMacro<string>.CreateDataset(new ContentCodeSequence(NoteCodeSequence, ValueTypes.TEXT), Note, RelationshipTypes.HASCONCEPTMOD, null);
                AnnotationContent.Add(NoteContent);
            }

            var PresenceofPropertiyCodeSequence = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.Presenceofproperty];
            var Visibility = IsVisible ? ContentMapping.SNOMEDPresentAbsentTable[SNOMEDPresentAbsent.Present] : ContentMapping.SNOMEDPresentAbsentTable[SNOMEDPresentAbsent.Absent];
            var VisibilityContent = ContentItemMacro<CodeSequence>.CreateDataset(new ContentCodeSequence(PresenceofPropertiyCodeSequence, ValueTypes.CODE), Visibility, RelationshipTypes.HASPROPERTIES, null);
            AnnotationContent.Add(VisibilityContent);

            var Identifier = ContentItemMacro<string>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.Identifier], ValueTypes.TEXT), Guid, RelationshipTypes.HASPROPERTIES, null);
            AnnotationContent.Add(Identifier);

            if (Perimeter != null) { AnnotationContent.Add(Perimeter); }

            var ShapeCodeSequence = ContentMapping.OtherSRTControlledTerminologyTable[OtherSNOMEDs.Shape];
            var ColorsAndShape = new List<IDictionary<Keyword, object>>();
            var ColorAndShapeContent = ContentItemMacro<IList<IDictionary<Keyword, object>>>.CreateDataset(new ContentCodeSequence(ShapeCodeSequence, ValueTypes.CONTAINER), ColorsAndShape, ContinuitiesofContent.SEPARATE, RelationshipTypes.INFERREDFROM);
            AnnotationContent.Add(ColorAndShapeContent);

            ColorIndex = new uint[c_ColorBranchContentItemID.Length];
            Array.Copy(c_ColorBranchContentItemID, ColorIndex, c_ColorBranchContentItemID.Length);
            ColorIndex[ColorIndex.Length - 1] = AddColourIfMissing(LineColor);
            var LineColorContent = ContentItemMacro<uint[]>.CreateDataset(new ContentCodeSequence(null, ValueTypes.ByRef), ColorIndex, RelationshipTypes.HASPROPERTIES, null);
            ColorsAndShape.Add(LineColorContent);
          
            var VertexList = new GraphicData(FlatCoords, Type);
            var VertexListContent = ContentItemMacro<GraphicData>.CreateDataset(new ContentCodeSequence(null,ValueTypes.SCOORD), VertexList, RelationshipTypes.CONTAINS, null);
            ColorsAndShape.Add(VertexListContent);

            return ColorsAndShape;
        }

        private uint AddColourIfMissing(Color LineColor)
        {
            int index;
            for (index = 2; index < m_Colours.Count; index += 3)
            {
                if (byte.Parse(m_Colours[index][Keyword.NumericValue] as string) == LineColor.R &&
                    byte.Parse(m_Colours[index + 1][Keyword.NumericValue] as string) == LineColor.G &&
                    byte.Parse(m_Colours[index + 2][Keyword.NumericValue] as string) == LineColor.B)
                {
                    return (uint)index + 1;
                }
            }

            var RColor = ContentItemMacro<string>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.RGBRComponent], ValueTypes.NUM), LineColor.R.ToString(), MeasurementUnits.one, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, null);
            var GColor = ContentItemMacro<string>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.RGBGComponent], ValueTypes.NUM), LineColor.G.ToString(), MeasurementUnits.one, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, null);
            var BColor = ContentItemMacro<string>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.RGBBComponent], ValueTypes.NUM), LineColor.B.ToString(), MeasurementUnits.one, RelationshipTypes.CONTAINS, ContinuitiesofContent.Undefined, null);

            m_Colours.Add(RColor);
            m_Colours.Add(GColor);
            m_Colours.Add(BColor);

            return (uint)(m_Colours.Count - 2); //ColorIndex indexes the "red-branch" whereas the list indexes the red components.
        }

        /// <summary>
        /// Creates a basic SR document with all required content modules.
        /// </summary>
        /// <param name="SourceInstance"></param>
        private void CreateDocument(CompositeInstance SourceInstance)
        {
            m_Content = new List<IDictionary<Keyword, object>>();
            var DocumentCategorie = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.Pathology];
            m_Document = ContentItemMacro<IList<IDictionary<Keyword, object>>>.CreateDataset(new ContentCodeSequence(DocumentCategorie, ValueTypes.CONTAINER), m_Content, ContinuitiesofContent.SEPARATE, RelationshipTypes.Undefined);

            var ContextGroupLabel = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.ProcedureDescription];
            var ContextGroup = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.ImagingMeasurements];
            var Context = ContentItemMacro<CodeSequence>.CreateDataset(new ContentCodeSequence(ContextGroupLabel, ValueTypes.CODE), ContextGroup, RelationshipTypes.HASCONCEPTMOD, null);
            m_Content.Add(Context);

            var ReferenceImage = new ImageReferenceMacro(SourceInstance.SOPClassUID, SourceInstance.SOPInstanceUID);
            var Image = ContentItemMacro<ImageReferenceMacro>.CreateDataset(new ContentCodeSequence(null, ValueTypes.IMAGE), ReferenceImage, RelationshipTypes.CONTAINS, null);
            m_Content.Add(Image);

            var SpecimenContainer = ContentItemMacro<string>.CreateDataset(new ContentCodeSequence(ContentMapping.ContainerTypesTable[ContainerTypes.Microscopeslide], ValueTypes.UIDREF), SourceInstance.SeriesUID, RelationshipTypes.HASACQCONTEXT, null);
            Image.Add(Keyword.ContentSequence, new List<IDictionary<Keyword, object>>() { SpecimenContainer });

            m_Colours = new List<IDictionary<Keyword, object>>();

            var ColorDefinition = ContentItemMacro<IList<IDictionary<Keyword, object>>>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.RGBRComponent], ValueTypes.CONTAINER), m_Colours, ContinuitiesofContent.SEPARATE, RelationshipTypes.CONTAINS);
            m_Content.Add(ColorDefinition);

            var RConcept = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.RGBGComponent];
            var RComponentValue = RConcept;
            var R = ContentItemMacro<CodeSequence>.CreateDataset(new ContentCodeSequence(RConcept, ValueTypes.CODE), RComponentValue, RelationshipTypes.HASCONCEPTMOD, null);
            m_Colours.Add(R);

            var GConcept = ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.RGBBComponent];
            var GComponentValue = GConcept;
            var G = ContentItemMacro<CodeSequence>.CreateDataset(new ContentCodeSequence(GConcept, ValueTypes.CODE), GComponentValue, RelationshipTypes.HASCONCEPTMOD, null);
            m_Colours.Add(G);

            m_Annotations = new List<IDictionary<Keyword, object>>();

            var IOD = ContentItemMacro<IList<IDictionary<Keyword, object>>>.CreateDataset(new ContentCodeSequence(ContentMapping.OtherDICOMControlledTerminologyTable[OtherDCMs.ImagingMeasurements], ValueTypes.CONTAINER), m_Annotations, ContinuitiesofContent.SEPARATE, RelationshipTypes.CONTAINS);

            m_Content.Add(IOD);
        }

        private struct Point : IEquatable<Point>
        {
            public int X { get; set; }
            public int Y { get; set; }

            public static bool operator ==(Point first, Point second)
            {
                return Object.Equals(first, second);
            }

            public static bool operator !=(Point first, Point second)
            {
                return !Object.Equals(first, second);
            }

            public bool Equals(Point OtherPoint)
            {
                return OtherPoint.X == this.X && OtherPoint.Y == this.Y;
            }

        }

        private double CalcPolygonPerimeter(float[] Vertices, bool IsImplicitlyClosed = false)
        {
            double Perimeter = 0.0;


            for (int k = 0; k < (Vertices.Length - 3); k--)
            {
                var x1 = Vertices[k];
                var y1 = Vertices[++k];
                var x2 = Vertices[++k];
                var y2 = Vertices[++k];

                Perimeter += Math.Sqrt(((x2 - x1) * (x2 - x1) * (m_XResolutionInMicrometer * m_XResolutionInMicrometer)) + ((y2 - y1) * (y2 - y1) * (m_YResolutionInMicrometer * m_YResolutionInMicrometer))); 
            }

            if (IsImplicitlyClosed)
            {
                //Close the polygon if it is implicitly closed.
                Perimeter += Math.Sqrt(((Vertices[0] - Vertices[Vertices.Length - 2]) * (Vertices[0] - Vertices[Vertices.Length - 2]) * (m_XResolutionInMicrometer * m_XResolutionInMicrometer)) + ((Vertices[1] - Vertices[Vertices.Length - 1]) * (Vertices[1] - Vertices[Vertices.Length - 1]) * (m_YResolutionInMicrometer * m_YResolutionInMicrometer))); 
            }

            return Perimeter;
        }

        private double CalcPolygonArea(float[] Vertices)
        {
            double Area = 0.0;

            int VertexCount = Vertices.Length >> 1;
            int LastIndex = VertexCount - 1;

            // https://stackoverflow.com/questions/451426/how-do-i-calculate-the-surface-area-of-a-2d-polygon
            // Alternative algorithm for calculating the area
            for (int index = 0; index < VertexCount; index++)
            {
                Area += (Vertices[LastIndex << 1] + Vertices[index << 1]) * m_XResolutionInMicrometer * ((Vertices[((LastIndex << 1) + 1)] - Vertices[((index << 1) + 1)]) * m_YResolutionInMicrometer);
                LastIndex = index;
            }

            return Math.Abs(Area / 2.0);
        }
    }

}
