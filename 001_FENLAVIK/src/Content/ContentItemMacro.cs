/*
 * Builds structured report content items as keyword dictionaries, one item per call. How the value
 * is stored depends on the concept's ValueType. The two short overloads only fix defaults and
 * forward to the full CreateDataset. Child items are passed in as dictionaries that were already
 * built, so a content tree is assembled from the leaves upward. T is whatever value the caller
 * supplies, and each switch branch stores or casts it as its value type requires.
 */
using System;
using System.Collections.Generic;
using _fenlaVik.Interfaces;

namespace _fenlaVik
{
	static class ContentItemMacro<T>
	{
        /// <summary>
        /// Maps each relationship member to the spaced text stored under RelationshipType; only the
        /// seven listed members can be looked up through the indexer.
        /// </summary>
        static SortedList<RelationshipTypes, string> RelationshipTypesTable = new SortedList<RelationshipTypes, string> {
            {RelationshipTypes.CONTAINS, "CONTAINS"},
            {RelationshipTypes.HASOBSCONTEXT, "HAS OBS CONTEXT"},
            {RelationshipTypes.HASACQCONTEXT, "HAS ACQ CONTEXT"},
            {RelationshipTypes.HASCONCEPTMOD, "HAS CONCEPT MOD"},
            {RelationshipTypes.HASPROPERTIES, "HAS PROPERTIES"},
            {RelationshipTypes.INFERREDFROM, "INFERRED FROM"},
            {RelationshipTypes.SELECTEDFROM, "SELECTED FROM"}
        };
        /// <summary>
        /// Forwards with Undefined continuity, so a CONTAINER concept passed through this overload
        /// reaches the continuity check and throws; it suits non-container items that carry child
        /// Content.
        /// </summary>
        internal static IDictionary<Keyword, object> CreateDataset(ContentCodeSequence Concept, T Value, RelationshipTypes RelationshipType, IList<IDictionary<Keyword, object>> Content = null) {
            return CreateDataset(Concept, Value, MeasurementUnits.Undefined, RelationshipType, ContinuitiesofContent.Undefined, Content);
        }
        /// <summary>
        /// Overload for CONTAINER items that takes continuity first; it passes no Content, since
        /// container children travel in Value.
        /// </summary>
        internal static IDictionary<Keyword, object> CreateDataset(ContentCodeSequence Concept, T Value, ContinuitiesofContent Continuity, RelationshipTypes RelationshipType = RelationshipTypes.Undefined)
        {
            return CreateDataset(Concept, Value, MeasurementUnits.Undefined, RelationshipType, Continuity, null);
        }
        /// <summary>
        /// Entries are added in a fixed order: ValueType, concept name, relationship and child
        /// Content, then the value fields for the type.
        /// </summary>
        internal static IDictionary<Keyword, object> CreateDataset(ContentCodeSequence Concept, T Value, MeasurementUnits Unit = MeasurementUnits.Undefined, RelationshipTypes RelationshipType = RelationshipTypes.Undefined, ContinuitiesofContent Continuity = ContinuitiesofContent.Undefined, IList<IDictionary<Keyword, object>> Content = null) {
            SortedList<Keyword, object> ContentItemDataset = new SortedList<Keyword, object>();
            if(Concept.ValueType != ValueTypes.Undefined) ContentItemDataset.Add(Keyword.ValueType, Concept.ValueType);
            // The concept name sequence is written whenever CodingSchemeDesignator is non-null, so
            // an empty string still writes it.
            if (Concept.CodingSchemeDesignator != null)
            {
                List<IDictionary<Keyword, object>> ConceptNameCodeSequence = new List<IDictionary<Keyword, object>>();
                ConceptNameCodeSequence.Add(Concept.CreateDataset());
                ContentItemDataset.Add(Keyword.ConceptNameCodeSequence, ConceptNameCodeSequence);
            }
            if (RelationshipType != RelationshipTypes.Undefined) ContentItemDataset.Add(Keyword.RelationshipType, RelationshipTypesTable[RelationshipType]);
            // For a CONTAINER, Value is also added under ContentSequence, so passing non-null
            // Content together with a container makes the second Add throw ArgumentException for
            // the duplicate key.
            if (Content != null) ContentItemDataset.Add(Keyword.ContentSequence, Content);
            switch (Concept.ValueType)
            {
                case ValueTypes.ByRef:
                    // Stores Value through an as-cast to a uint array, so a Value of another type
                    // is stored as null.
                    ContentItemDataset.Add(Keyword.ReferencedContentItemIdentifier, Value as uint[]);
                    break;
                case ValueTypes.CONTAINER:
                    ContentItemDataset.Add(Keyword.ContentSequence, Value);
                    // Only SEPARATE and CONTINUOUS are accepted, and the enum member name itself
                    // becomes the stored text.
                    if (Continuity != ContinuitiesofContent.SEPARATE && Continuity != ContinuitiesofContent.CONTINUOUS)
                        throw new InvalidOperationException("Invalid Continuity of Content Time!");
                    ContentItemDataset.Add(Keyword.ContinuityOfContent, Continuity.ToString());
                    break;
                case ValueTypes.NUM:
                    ContentItemDataset.Add(Keyword.NumericValue, Value);
                    List<IDictionary<Keyword, object>> MeasurementUnitsCodeSequence = new List<IDictionary<Keyword, object>>();
                    // Unit matters only in this branch; it selects the units code from
                    // ContentMapping.MeasurementUnitTable, which is then serialised with
                    // CreateDataset.
                    IDictionary<Keyword, object> MeasurementUnitsCodeSequenceItem = ContentMapping.MeasurementUnitTable[Unit].CreateDataset();
                    MeasurementUnitsCodeSequence.Add(MeasurementUnitsCodeSequenceItem);
                    ContentItemDataset.Add(Keyword.MeasurementUnitsCodeSequence, MeasurementUnitsCodeSequence);
                    break;
                case ValueTypes.TEXT:
                    ContentItemDataset.Add(Keyword.TextValue, Value);
                    break;
                case ValueTypes.CODE:
                    IDictionary<Keyword, object> ConceptCodeSequenceItem = (Value as CodeSequence).CreateDataset();
                    List< IDictionary < Keyword, object >> ConceptCodeSequence = new List<IDictionary<Keyword, object>>();
                    ConceptCodeSequence.Add(ConceptCodeSequenceItem);
                    ContentItemDataset.Add(Keyword.ConceptCodeSequence, ConceptCodeSequence);
                    break;
                case ValueTypes.UIDREF:
                    ContentItemDataset.Add(Keyword.UID, Value);
                    break;
                case ValueTypes.SCOORD:
                    GraphicData GraphicData = Value as GraphicData;
                    // Coordinates are stored as GraphicData.FlatCoords, and the graphic type as
                    // its enum member name.
                    ContentItemDataset.Add(Keyword.GraphicData, GraphicData.FlatCoords);
                    ContentItemDataset.Add(Keyword.GraphicType, GraphicData.GraphicType.ToString());
                    break;
                case ValueTypes.IMAGE:
                    List<IDictionary<Keyword, object>> ReferencedImageSequence = new List<IDictionary<Keyword, object>>();
                    // This item is a plain Dictionary, unlike the SortedList used elsewhere, so
                    // its keys are not kept in Keyword order.
                    Dictionary<Keyword, object> ReferencedImageSequenceItem = new Dictionary<Keyword, object> { };
                    ImageReferenceMacro ImageReferenceMacro = Value as ImageReferenceMacro;
                    ReferencedImageSequenceItem.Add(Keyword.ReferencedSOPClassUID, ImageReferenceMacro.SOPClassUID);
                    ReferencedImageSequenceItem.Add(Keyword.ReferencedSOPInstanceUID, ImageReferenceMacro.SOPInstanceUID);
                    ReferencedImageSequence.Add(ReferencedImageSequenceItem);
                    ContentItemDataset.Add(Keyword.ReferencedImageSequence, ReferencedImageSequence);
                    break;
                case ValueTypes.DATE:
                    ContentItemDataset.Add(Keyword.Date, Value);
                    break;
                case ValueTypes.TIME:
                    ContentItemDataset.Add(Keyword.Time, Value);
                    break;
                case ValueTypes.DATETIME:
                    ContentItemDataset.Add(Keyword.DateTime, Value);
                    break;
                case ValueTypes.PNAME:
                    ContentItemDataset.Add(Keyword.PersonName, Value);
                    break;
                // Any value type not handled above, Undefined included, ends here and throws.
                default:
                    throw new NotImplementedException("This should not have been excecuted as other Content Item Macro value types are not supported!");
            }
            return ContentItemDataset;
        }   
	}
}
