/*
 * Pairs a concept name with a unit so that measurements can be keyed by both, as in the group's
 * sorted lists. Ordering compares the concept name first and the unit only when the names tie.
 */
using System;

namespace _fenlaVik
{
    internal class MeasurementCodes : IComparable<MeasurementCodes>, IEquatable<MeasurementCodes>
    {
        internal MeasurementCodes(CodeSequence ConceptName, CodeSequence Unit)
        {
            this.ConceptName = ConceptName;
            this.Unit = Unit;
        }

        internal CodeSequence ConceptName { get; private set; }

        internal CodeSequence Unit { get; private set; }

        public bool Equals(MeasurementCodes Other)
        {
            return ConceptName.Equals(Other.ConceptName) && Unit.Equals(Other.Unit);
        }

        public override int GetHashCode()
        {
            return ConceptName.GetHashCode() ^ Unit.GetHashCode();
        }

        public int CompareTo(MeasurementCodes Other)
        {
            // A null concept name sorts after any non-null one, and two null names compare equal
            // without looking at the units.
            if (ConceptName == null)
            {
                return Other.ConceptName == null ? 0 : +1;
            }
            if (Other.ConceptName == null)
            {
                return -1;
            }
            var x = ConceptName.CompareTo(Other.ConceptName);
            if (x == 0)
            {
                return Unit.CompareTo(Other.Unit);
            }
            else
            {
                return x;
            }
        }
    }

}
