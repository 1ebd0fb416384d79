using Color = System.Drawing.Color;
using _fenlaVik.Colors;

namespace Dicom.Tests
{
    public sealed class ColorConverterTests
    {
        /// <summary>sRGB (D65) to CIE L*a*b*; reference values of the sRGB primaries and the white point.</summary>
        [Theory]
        [InlineData(255, 255, 255, 100.0, 0.0, 0.0)]
        [InlineData(0, 0, 0, 0.0, 0.0, 0.0)]
        [InlineData(255, 0, 0, 53.24, 80.09, 67.20)]
        [InlineData(0, 0, 255, 32.30, 79.19, -107.86)]
        public void ConvertsRgbThroughXyzToLab(int Red, int Green, int Blue, double L, double A, double B)
        {
            CIELab lab = ColorConverter.XYZtoLab(ColorConverter.RGBtoXYZ(Red, Green, Blue));

            Assert.Equal(L, lab.L, 0.05);
            Assert.Equal(A, lab.A, 0.05);
            Assert.Equal(B, lab.B, 0.05);
        }

        /// <summary>Annotation colours are stored as ICC Lab values and read back as RGB colours.</summary>
        [Fact]
        public void AColourStoredAsIccLabIsReadBackUnchanged()
        {
            Color colour = Color.FromArgb(200, 30, 90);

            ushort[] iccLab = ColorConverter.ColortoLab(colour).ICCLab;
            Color readBack = ColorConverter.LabAsICCValuestoRGB(iccLab).Color;

            Assert.Equal((colour.R, colour.G, colour.B), (readBack.R, readBack.G, readBack.B));
        }
    }
}
