/*
 * A pair of doubles laid out sequentially, so it can be passed to native code as two consecutive
 * 8-byte values; equality compares both coordinates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace _fenlaVik
{
    /// <summary>
    /// It is used when calls are made to an external, compiled C language library 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct DoublePoint : IEquatable<DoublePoint>
    {
        /// <summary>
        /// Field order is the native layout, X then Y, and reordering the fields changes what the
        /// native side reads.
        /// </summary>
        public double X;
        public double Y;

        public DoublePoint()
        {
            X = 0;
            Y = 0;
        }
        public DoublePoint(double _x, double _y)
        {
            X = _x;
            Y = _y;
        }

        public static bool operator ==(DoublePoint First, DoublePoint Second)
        {
            return First.Equals(Second);
        }

        public static bool operator !=(DoublePoint First, DoublePoint Second)
        {
            return !First.Equals(Second);
        }

        /// <summary>
        /// double.Equals treats NaN as equal to NaN, so a point with NaN coordinates compares equal
        /// to itself through these operators.
        /// </summary>
        bool IEquatable<DoublePoint>.Equals(DoublePoint other)
        {
            return this.X.Equals(other.X) && this.Y.Equals(other.Y);
        }

        public override bool Equals(object obj)
        {
            if (obj is DoublePoint)
            {
                return ((IEquatable<DoublePoint>)this).Equals((DoublePoint)obj);
            }
            return false;
        }


        /// <summary>
        /// Each coordinate is mixed in after a multiply, so swapped coordinates usually hash
        /// differently.
        /// </summary>
        public override Int32 GetHashCode()
        {
            int hashCode = 1861411795;
            hashCode = hashCode * -1521134295 + EqualityComparer<double>.Default.GetHashCode(X);
            return hashCode * -1521134295 + EqualityComparer<double>.Default.GetHashCode(Y);
        }
    }
}
