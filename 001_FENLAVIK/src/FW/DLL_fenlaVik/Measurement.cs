namespace _fenlaVik
{
    /// <summary>
    /// Represents a measurement associated with an annotation. The standard does not allow to assign more than one measurements to an annotation.
    /// </summary>
    public class Measurement
    {
        public Measurement(CodeSequence ConceptName, CodeSequence Unit, double[] Values, bool IsOwnLinearMeasurement = true)
        {
            this.ConceptName = ConceptName;
            this.Unit = Unit;
            this.Values = Values;
            this.IsOwnLinearMeasurement = IsOwnLinearMeasurement;
        }

        /// <summary>
        /// Internal use.
        /// Identifies whether a <see cref="Measurement"/> is provided explicitly for the annotation, or it was included in the annotation data internally for the group. It is also used to determine whether a measurement is implicitly added to a <see cref="AnnotationGroupBase"/> if it gets a addition operation, and when the measurement is removed when it contains a negation.
        /// </summary>
        internal bool IsOwnLinearMeasurement { get; private set; }

        /// <summary>
        /// Internal use.
        /// </summary>
        internal void SetLinearMeasurement(CodeSequence ConceptName, CodeSequence Unit, double Length)
        {
            this.ConceptName = ConceptName;
            this.Unit = Unit;
            Values = new double[] { (float)Length };
        }

        /// <summary>
        /// Internal use.
        /// </summary>
        internal CodeSequence ConceptName { get; private set; }

        /// <summary>
        /// Internal use.
        /// </summary>
        internal CodeSequence Unit { get; private set; }

        /// <summary>
        /// Internal use.
        /// </summary>
        internal double[] Values { get; private set; }
    }

}
