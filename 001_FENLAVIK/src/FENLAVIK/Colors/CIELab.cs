using System;

namespace _fenlaVik.Colors
{
    /// <summary>
    /// Represents a CIE Lab color space with D65 white reference.
    /// </summary>
    public struct CIELab
    {
        /// <summary>
        /// Represents a <see cref="CIELab"/> that has L, A and B value all set to zero.
        /// This field is read-only.
        /// </summary>
        public static readonly CIELab Empty;

        /// <summary>
        /// The lightness.
        /// </summary>
        private double l;

        /// <summary>
        /// The red/green coordinate
        /// </summary>
        private double a;

        /// <summary>
        /// The yellow/blue coordinate.
        /// </summary>
        private double b;

        /// <summary>
        /// Compares two <see cref="CIELab"/> objects for equality. The result is <c>true</c> if the L, A and B values of the
        /// <see cref="CIELab"/> objects are equal.
        /// </summary>
        /// <param name="item1">The <see cref="CIELab"/> on the left side of the equality operator.</param>
        /// <param name="item2">The <see cref="CIELab"/> on the right side of the equality operator.</param>
        /// <returns>True if the L, A and B values of the two <see cref="CIELab"/> is equal, false if not.</returns>
        public static bool operator ==(CIELab item1, CIELab item2)
        {
            return item1.L == item2.L &&
                   item1.A == item2.A &&
                   item1.B == item2.B;
        }

        /// <summary>
        /// Compares two <see cref="CIELab"/> objects for inequality. The result is <c>true</c> if even one of the L, A or B values of the
        /// <see cref="CIELab"/> objects are unequal.
        /// </summary>
        /// <param name="item1">The <see cref="CIELab"/> on the left side of the inequality operator.</param>
        /// <param name="item2">The <see cref="CIELab"/> on the right side of the inequality operator.</param>
        /// <returns>False if the L, A and B values of the two <see cref="CIELab"/> is equal, true if not.</returns>
        public static bool operator !=(CIELab item1, CIELab item2)
        {
            return item1.L != item2.L ||
                   item1.A != item2.A ||
                   item1.B != item2.B;
        }

        /// <summary>
        /// A value of L. It represents the lightness coordinate of CIE Lab color space.
        /// It defines a range between 0 (absolute black) to 100 (absolute white).
        /// </summary>
        public double L
        {
            get { return this.l; }
            set { this.l = value; }
        }

        /// <summary>
        /// A value of A. The A axis represents a green-red axis with +120 at the red end and -120 at the green end.
        /// </summary>
        public double A
        {
            get { return this.a; }
            set { this.a = value; }
        }

        /// <summary>
        /// A value of B. The B axis represents a blue-yellow axis with +120 at the yellow end and -120 at the blue end.
        /// </summary>
        public double B
        {
            get { return this.b; }
            set { this.b = value; }
        }

        /// <summary>
        /// Returns the CIE LAB values scaled as ICC-CIELAB-Values in an ushort array with {L, A, B}.<br/>
        /// L values are between 0 and 65535.<br/>
        /// A and B values are between 0 and 65535 with a centered null position, e.g.<br/>
        /// ICCLab(0, 0, 0) returns { 0, 32896, 32896 }<br/>
        /// ICCLab(0, 127, 127) returns { 0, 65535, 65535 }.
        /// </summary>
        public ushort[] ICCLab
        {
            get 
            {
                double L = this.l / 100.0 * 65535.0;
                ushort ICCL = (ushort)Math.Round(L, MidpointRounding.AwayFromZero);

                double A = (this.a + 128.0) * 257.0;
                ushort ICCa = (ushort)Math.Round(A, MidpointRounding.AwayFromZero);

                double B = (this.b + 128.0) * 257.0;
                ushort ICCb = (ushort)Math.Round(B, MidpointRounding.AwayFromZero);

                return new ushort[] { ICCL, ICCa, ICCb };
            }
        }

        /// <summary>
        /// Initializes a new CIE-Lab color with all of the given CIE LAB values.
        /// </summary>
        /// <param name="l">Lightness value</param>
        /// <param name="a">Red/Green value</param>
        /// <param name="b">Yellow/Blue value</param>
        public CIELab(double l, double a, double b)
        {
            this.l = l;
            this.a = a;
            this.b = b;
        }

        /// <summary>
        /// Initializes a new CIE-Lab color with all of the given ICC-CIELAB values.
        /// Only the conversion to XYZ and RGB color space is compatible with the definition of ICC-CIELAB.
        /// </summary>
        /// <param name="LABAsICCValues">L between 0 and 65535, A and B values between 0 and 65535 with a centered null position.</param>
        public CIELab(ushort[] LABAsICCValues)
        {
            // CIELab is defined between (0, -128, -128) and (100, 127, 127)
            this.l = (double)LABAsICCValues[0] / 65535.0 * 100.0;
            this.a = (double)LABAsICCValues[1] / 257.0 - 128.0;
            this.b = (double)LABAsICCValues[2] / 257.0 - 128.0;
        }

        /// <summary>
        /// Returns a value indicating whether this <see cref="CIELab"/> object is equal to specified object.        
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>True if the obj parameter is a <see cref="CIELab"/> object and their L, A and B values are equal;
        /// false if otherwise.</returns>
        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            return this == (CIELab)obj;
        }

        /// <summary>
        /// Returns a hash code for this <see cref="CIELab"/> structure.
        /// </summary>
        /// <returns>An integer value that specifies the hash code for this <see cref="CIELab"/>.</returns>
        public override int GetHashCode()
        {
            return L.GetHashCode() ^ a.GetHashCode() ^ b.GetHashCode();
        }
    }
}
