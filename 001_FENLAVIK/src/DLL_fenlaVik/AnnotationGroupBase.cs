/*
 * Holds the shared settings of an annotation group and an ordered list of its members. A parallel
 * list records one set operation per member. AddAnnotationData is the only method shown that adds
 * to either list. It fixes the group's graphic type from the first member and rejects later
 * members of any other type. It then appends the member and an Annotation operation, so both lists
 * always stay the same length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace _fenlaVik
{
    public class AnnotationGroupBase
    {
        private GraphicType m_GroupGraphicType;

        internal AnnotationGroupBase(string Label, bool IsColorOverridden, Color LineColor, string Note = null, string ID = null,
            string[] OnOpticalPaths = null, GroupCodes GroupCodes = null)
        {
            // A null or empty ID gets a new GUID string, so every group ends up with a non-empty
            // ID.
            GroupID = string.IsNullOrEmpty(ID) ? Guid.NewGuid().ToString() : ID;
            GroupLineColor = LineColor;
            GroupLabel = Label;
            GroupNote = Note;
            GroupOnOpticalPaths = OnOpticalPaths;
            this.IsColorOverridden = IsColorOverridden;
            Codes = GroupCodes;
        }

        public string GroupID { get; internal set; }

        public Color GroupLineColor { get; set; }

        public string GroupLabel { get; set; }

        public string GroupNote { get; set; }

        public string[] GroupOnOpticalPaths { get; set; }

        internal bool IsColorOverridden { get; set; }

        internal double[] GroupFlatCoords { get; set; }

        internal GroupCodes Codes { get; set; }

        /// <summary>
        /// Internal use.
        /// </summary>
        internal SortedList<MeasurementCodes, List<UInt32>[]> AnnotationIndexList { get; set; }

        /// <summary>
        /// Internal use.
        /// </summary>
        internal SortedList<MeasurementCodes, List<Measurement>> GroupMeasurements { get; set; }

        protected List<object> m_Components = new List<object>();

        protected List<SetOperations> m_Operations = new List<SetOperations>();

        /// <summary>
        /// Returns the live list itself rather than a copy, so callers such as GetAnnotations see
        /// members in the order they were added.
        /// </summary>
        public IList<object> GetAnnotationExpressionElements() => m_Components;

        internal void AddAnnotationData(object annotationData)
        {
            // The first member added fixes the group's graphic type, and every later member must
            // match it or the call throws.
            if (m_GroupGraphicType == default)
            {
                m_GroupGraphicType = (annotationData as AnnotationBase).GraphicType;
            }
            else if ((annotationData as AnnotationBase).GraphicType != m_GroupGraphicType)
            {
                throw new InvalidOperationException("Graphic type cannot be currently mixed within an annotation group" +
                    " beacuse of the limitation in the standard!");
            }

            // Appending to both lists in the same call keeps each member at the same index as its
            // operation entry.
            m_Components.Add(annotationData);
            m_Operations.Add(SetOperations.Annotation);
        }

    }
}
