// A stand-in for the Independentsoft.Office.Odf library, written for this project.
using System.Xml;

namespace Independentsoft.Office.Odf.Styles
{
    /// <summary>Short or long display of a date part</summary>
    public enum DisplayFormat { Short, Long }

    /// <summary>A part of a <see cref="DateStyle"/></summary>
    public abstract class DatePart
    {
        /// <summary>Short (e.g. 1) or long (e.g. 01) display</summary>
        public DisplayFormat DisplayFormat { get; set; }

        internal void Write(XmlWriter writer)
        {
            writer.Start("number:" + GetType().Name.ToLowerInvariant());
            writer.Attr("number:style", DisplayFormat.ToString().ToLowerInvariant());
            writer.WriteEndElement();
        }
    }

    /// <summary>Day of a date style</summary>
    public class Day : DatePart { }

    /// <summary>Month of a date style</summary>
    public class Month : DatePart { }

    /// <summary>Year of a date style</summary>
    public class Year : DatePart { }

    /// <summary>Hours of a date style</summary>
    public class Hours : DatePart { }

    /// <summary>Minutes of a date style</summary>
    public class Minutes : DatePart { }

    /// <summary>Seconds of a date style</summary>
    public class Seconds : DatePart { }

    /// <summary>A date (and time) format (number:date-style), written as year-month-day hours:minutes:seconds</summary>
    public class DateStyle : Style
    {
        /// <summary>Creates a date style</summary>
        /// <param name="name">Style name</param>
        public DateStyle(string name) : base(name)
        {
        }

        /// <summary>Day part</summary>
        public Day Day { get; set; }

        /// <summary>Month part</summary>
        public Month Month { get; set; }

        /// <summary>Year part</summary>
        public Year Year { get; set; }

        /// <summary>Hours part</summary>
        public Hours Hours { get; set; }

        /// <summary>Minutes part</summary>
        public Minutes Minutes { get; set; }

        /// <summary>Seconds part</summary>
        public Seconds Seconds { get; set; }

        /// <summary>Whether the application may reorder the date parts to suit the locale</summary>
        public bool AutoOrder { get; set; }

        internal override void Write(XmlWriter writer, bool textDocument)
        {
            writer.Start("number:date-style");
            writer.Attr("style:name", Name);
            writer.Attr("number:automatic-order", AutoOrder ? "true" : null);
            var parts = new DatePart[] { Year, Month, Day, Hours, Minutes, Seconds };
            var separators = new[] { null, "-", "-", " ", ":", ":" };
            var first = true;
            for (var i = 0; i < parts.Length; i++)
            {
                if (parts[i] != null)
                {
                    if (!first)
                    {
                        writer.Start("number:text");
                        writer.WriteString(separators[i]);
                        writer.WriteEndElement();
                    }
                    parts[i].Write(writer);
                    first = false;
                }
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>A number format (number:number-style)</summary>
    public class NumberStyle : Style
    {
        /// <summary>Creates a number style</summary>
        /// <param name="name">Style name</param>
        public NumberStyle(string name) : base(name)
        {
        }

        /// <summary>Number format</summary>
        public DecimalNumber Number { get; set; } = new DecimalNumber();

        internal override void Write(XmlWriter writer, bool textDocument)
        {
            writer.Start("number:number-style");
            writer.Attr("style:name", Name);
            writer.Start("number:number");
            writer.Attr("number:decimal-places", Number?.DecimalPlaces ?? 0);
            writer.Attr("number:min-integer-digits", Number?.MinIntegerDigits ?? 1);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }

    /// <summary>Digits of a <see cref="NumberStyle"/></summary>
    public class DecimalNumber
    {
        /// <summary>Minimum number of integer digits shown</summary>
        public int MinIntegerDigits { get; set; } = 1;

        /// <summary>Number of decimal places</summary>
        public int DecimalPlaces { get; set; }
    }
}
