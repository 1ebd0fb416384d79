/*
 * Converts colours between 8-bit sRGB, CIE XYZ and CIE L*a*b*, with every route passing through
 * XYZ and using the white point held by CIEXYZ.D65. The RGB to Lab and Lab to RGB methods only
 * chain the single-step conversions, so a change to one step alters every route built on it.
 */
using System;
using System.Drawing;

namespace _fenlaVik.Colors;

public static class ColorConverter
{
    public static CIEXYZ RGBtoXYZ(int red, int green, int blue)
    {
        var r = red / 255.0;
        var g = green / 255.0;
        var b = blue / 255.0;
        // Undoes the sRGB gamma for each channel, and values at or below 0.04045 use the linear
        // segment: red 10 gives 0.0392 and then 0.00304. For white (255, 255, 255), each channel
        // is 1, so the result is X 0.9505, Y 1.0 and Z 1.089.
        var rLinear = r > 0.04045 ? Math.Pow((r + 0.055) / 1.055, 2.4) : r / 12.92;
        var gLinear = g > 0.04045 ? Math.Pow((g + 0.055) / 1.055, 2.4) : g / 12.92;
        var bLinear = b > 0.04045 ? Math.Pow((b + 0.055) / 1.055, 2.4) : b / 12.92;
        return new CIEXYZ((rLinear * 0.4124) + (gLinear * 0.3576) + (bLinear * 0.1805), (rLinear * 0.2126) + (gLinear * 0.7152) + (bLinear * 0.0722),
            (rLinear * 0.0193) + (gLinear * 0.1192) + (bLinear * 0.9505));
    }

    private static double Fxyz(double t)
    {
        // Takes the cube root above 0.008856 and uses the straight-line piece below it, so small
        // ratios avoid the steep root near zero.
        return t > 0.008856 ? Math.Pow(t, 0.3333333333333333d) : (7.787 * t) + 16.0 / 116.0;
    }


    public static CIELab XYZtoLab(CIEXYZ xyz)
    {
        var X = xyz.X;
        var Y = xyz.Y;
        var Z = xyz.Z;
        var lab = CIELab.Empty;
        lab.L = (116.0 * Fxyz(Y / CIEXYZ.D65.Y)) - 16.0;
        lab.A = 500.0 * (Fxyz(X / CIEXYZ.D65.X) - Fxyz(Y / CIEXYZ.D65.Y));
        lab.B = 200.0 * (Fxyz(Y / CIEXYZ.D65.Y) - Fxyz(Z / CIEXYZ.D65.Z));
        return lab;
    }

    public static CIEXYZ LabtoXYZ(double l, double a, double b)
    {
        // D is 6/29 and 0.1379... is 4/29; below D, each component uses the linear inverse of Fxyz
        // instead of cubing.
        const double D = 0.20689655172413793;
        var fy = (l + 16.0) / 116.0;
        var fx = fy + (a / 500.0);
        var fz = fy - (b / 200.0);
        var x = fx > D
            ? CIEXYZ.D65.X * (fx * fx * fx)
            : (fx - 0.13793103448275862) * 3.0 * (D * D) * CIEXYZ.D65.X;
        var y = fy > D
            ? CIEXYZ.D65.Y * (fy * fy * fy)
            : (fy - 0.13793103448275862) * 3.0 * (D * D) * CIEXYZ.D65.Y;
        var z = fz > D
            ? CIEXYZ.D65.Z * (fz * fz * fz)
            : (fz - 0.13793103448275862) * 3.0 * (D * D) * CIEXYZ.D65.Z;
        return new CIEXYZ(x, y, z);
    }


    public static CIEXYZ LabtoXYZ(ushort[] LabAsICCValues)
    {
        var ciLab = new CIELab(LabAsICCValues);
        return LabtoXYZ(ciLab.L, ciLab.A, ciLab.B);
    }


    public static RGB XYZtoRGB(CIEXYZ xyz)
    {
        var X = xyz.X;
        var Y = xyz.Y;
        var Z = xyz.Z;
        double[] rgb = new double[3];
        rgb[0] = (X * 3.2410) - (Y * 1.5374) - (Z * 0.4986);
        rgb[1] = (-X * 0.9692) + (Y * 1.8760) + (Z * 0.0416);
        rgb[2] = (X * 0.0556) - (Y * 0.2040) + (Z * 1.0570);
        for (var index = 0; index < 3; ++index)
            rgb[index] = rgb[index] <= 0.0031308 ? 12.92 * rgb[index] : (1.055 * Math.Pow(rgb[index], 0.4166666666666667)) - 0.055;
        // Scales to 0-255 and rounds to two decimals through a formatted string, then
        // Convert.ToInt32 rounds to the nearest integer, with halves going to even; nothing here
        // clamps the result.
        var red = Convert.ToInt32(double.Parse(string.Format("{0:0.00}", rgb[0] * 255.0)));
        var green = Convert.ToInt32(double.Parse(string.Format("{0:0.00}", rgb[1] * 255.0)));
        var blue = Convert.ToInt32(double.Parse(string.Format("{0:0.00}", rgb[2] * 255.0)));
        return new RGB(red, green, blue);
    }

    public static CIELab RGBtoLab(int red, int green, int blue)
    {
        return XYZtoLab(RGBtoXYZ(red, green, blue));
    }

    public static CIELab ColortoLab(Color color)
    {
        return RGBtoLab(color.R, color.G, color.B);
    }

    public static RGB LabtoRGB(double l, double a, double b)
    {
        return XYZtoRGB(LabtoXYZ(l, a, b));
    }

    public static RGB LabAsICCValuestoRGB(ushort[] LabAsICCValues)
    {
        return XYZtoRGB(LabtoXYZ(LabAsICCValues));
    }
}
