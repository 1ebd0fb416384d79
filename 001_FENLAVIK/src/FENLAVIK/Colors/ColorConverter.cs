using System;
using System.Drawing;

namespace _fenlaVik.Colors;

public static class ColorConverter
{
    public static CIEXYZ RGBtoXYZ(int red, int green, int blue)
    {
        var d1 = red / 255.0;
        var d2 = green / 255.0;
        var d3 = blue / 255.0;
        var d4 = d1 > 0.04045 ? Math.Pow((d1 + 0.055) / 1.055, 2.4) : d1 / 12.92;
        var d5 = d2 > 0.04045 ? Math.Pow((d2 + 0.055) / 1.055, 2.4) : d2 / 12.92;
        var d6 = d3 > 0.04045 ? Math.Pow((d3 + 0.055) / 1.055, 2.4) : d3 / 12.92;
        return new CIEXYZ((d4 * 0.4124) + (d5 * 0.3576) + (d6 * 0.1805), (d4 * 0.2126) + (d5 * 0.7152) + (d6 * 0.0722),
            (d4 * 0.0193) + (d5 * 0.1192) + (d6 * 0.9505));
    }

    private static double Fxyz(double t)
    {
        return t > 0.008856 ? Math.Pow(t, 0.3333333333333333d) : (7.787 * t) + 16.0 / 116.0;
    }


    public static CIELab XYZtoLab(CIEXYZ xyz)
    {
        var X = xyz.X;
        var Y = xyz.Y;
        var Z = xyz.Z;
        var empty = CIELab.Empty;
        empty.L = (116.0 * Fxyz(Y / CIEXYZ.D65.Y)) - 16.0;
        empty.A = 500.0 * (Fxyz(X / CIEXYZ.D65.X) - Fxyz(Y / CIEXYZ.D65.Y));
        empty.B = 200.0 * (Fxyz(Y / CIEXYZ.D65.Y) - Fxyz(Z / CIEXYZ.D65.Z));
        return empty;
    }

    public static CIEXYZ LabtoXYZ(double l, double a, double b)
    {
        const double D = 0.20689655172413793;
        var v = (l + 16.0) / 116.0;
        var d3 = v + (a / 500.0);
        var d4 = v - (b / 200.0);
        var d1 = d3 > D
            ? CIEXYZ.D65.X * (d3 * d3 * d3)
            : (d3 - 0.13793103448275862) * 3.0 * (D * D) * CIEXYZ.D65.X;
        var d2 = v > D
            ? CIEXYZ.D65.Y * (v * v * v)
            : (v - 0.13793103448275862) * 3.0 * (D * D) * CIEXYZ.D65.Y;
        var d5 = d4 > D
            ? CIEXYZ.D65.Z * (d4 * d4 * d4)
            : (d4 - 0.13793103448275862) * 3.0 * (D * D) * CIEXYZ.D65.Z;
        return new CIEXYZ(d1, d2, d5);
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
        double[] numArray = new double[3];
        numArray[0] = (X * 3.2410) - (Y * 1.5374) - (Z * 0.4986);
        numArray[1] = (-X * 0.9692) + (Y * 1.8760) + (Z * 0.0416);
        numArray[2] = (X * 0.0556) - (Y * 0.2040) + (Z * 1.0570);
        for (var index = 0; index < 3; ++index)
            numArray[index] = numArray[index] <= 0.0031308 ? 12.92 * numArray[index] : (1.055 * Math.Pow(numArray[index], 0.4166666666666667)) - 0.055;
        var red = Convert.ToInt32(double.Parse(string.Format("{0:0.00}", numArray[0] * 255.0)));
        var green = Convert.ToInt32(double.Parse(string.Format("{0:0.00}", numArray[1] * 255.0)));
        var blue = Convert.ToInt32(double.Parse(string.Format("{0:0.00}", numArray[2] * 255.0)));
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
