using System;
using System.Drawing;

namespace _fenlaVik.Colors
{
    /// <summary>
    /// Represents an 8 bit per component sRGB color.
    /// </summary>
    public struct RGB
    {
        /// <summary>
        /// The red component.
        /// </summary>
        public int Red { get; set; }

        /// <summary>
        /// The green component.
        /// </summary>
        public int Green { get; set; }

        /// <summary>
        /// The blue component.
        /// </summary>
        public int Blue { get; set; }

        /// <summary>
        /// Initializes a new RGB color with the given components.
        /// </summary>
        /// <param name="red">Red value</param>
        /// <param name="green">Green value</param>
        /// <param name="blue">Blue value</param>
        public RGB(int red, int green, int blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        /// <summary>
        /// The color as <see cref="System.Drawing.Color"/>; components outside the sRGB gamut are clipped to 0..255.
        /// </summary>
        public Color Color
        {
            get { return Color.FromArgb(Math.Clamp(Red, 0, 255), Math.Clamp(Green, 0, 255), Math.Clamp(Blue, 0, 255)); }
        }
    }
}
