// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System.Globalization;

namespace Independentsoft.Office.Odf
{
    /// <summary>Length units (the plural names are aliases of the singular ones)</summary>
    public enum Unit
    {
        Millimeter,
        Inch,
        Point,
        Millimeters = Millimeter,
        Inches = Inch,
        Points = Point
    }

    /// <summary>A length such as a page width, a margin, a font size or a border width</summary>
    public class Size
    {
        /// <summary>Creates a length</summary>
        /// <param name="value">Amount</param>
        /// <param name="unit">Unit of the amount</param>
        public Size(double value, Unit unit)
        {
            Value = value;
            Unit = unit;
        }

        /// <summary>Amount</summary>
        public double Value { get; set; }

        /// <summary>Unit of the amount</summary>
        public Unit Unit { get; set; }

        /// <summary>The length in ODF notation, e.g. "210mm"</summary>
        public override string ToString()
        {
            var unit = Unit == Unit.Millimeter ? "mm" : Unit == Unit.Inch ? "in" : "pt";
            return Value.ToString("0.####", CultureInfo.InvariantCulture) + unit;
        }
    }
}
