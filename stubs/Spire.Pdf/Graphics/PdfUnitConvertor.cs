// Stand-in for the Spire.Pdf unit converter: centimetres, millimetres, inches, points and screen pixels (96 a inch).
using System;

namespace Spire.Pdf.Graphics
{
    public enum PdfGraphicsUnit
    {
        Centimeter = 0,
        Pixel = 2,
        Point = 3,
        Inch = 4,
        Millimeter = 6
    }

    public class PdfUnitConvertor
    {
        public float ConvertUnits(float value, PdfGraphicsUnit from, PdfGraphicsUnit to)
        {
            return value * PerInch(to) / PerInch(from);
        }

        private static float PerInch(PdfGraphicsUnit unit)
        {
            switch (unit)
            {
                case PdfGraphicsUnit.Centimeter:
                    return 2.54f;
                case PdfGraphicsUnit.Millimeter:
                    return 25.4f;
                case PdfGraphicsUnit.Inch:
                    return 1f;
                case PdfGraphicsUnit.Point:
                    return 72f;
                case PdfGraphicsUnit.Pixel:
                    return 96f;
                default:
                    // Any other value throws, and the library's unit enum also has Pica and
                    // Document, which are not declared here.
                    throw new ArgumentOutOfRangeException("unit");
            }
        }
    }
}
