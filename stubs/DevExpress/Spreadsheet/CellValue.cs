// A stand-in for DevExpress.Spreadsheet (DevExpress Office File API), written for this project.
using System;
using System.Globalization;
using NPOI.SS.UserModel;

namespace DevExpress.Spreadsheet
{
    internal enum CellValueType
    {
        None,
        Boolean,
        Error,
        Numeric,
        DateTime,
        Text
    }

    /// <summary>
    /// Immutable value of a cell; numbers with a date or time format are date-time values.
    /// It converts like its <see cref="ToObject"/> result (IConvertible), so importers can hand it on as is;
    /// a date-time or number converts to a TimeSpan as its time of day.
    /// </summary>
    public sealed class CellValue : IConvertible
    {
        /// <summary>
        /// Value of an empty cell
        /// </summary>
        internal static readonly CellValue Empty = new CellValue(CellValueType.None, null, 0, default(DateTime), false);

        private readonly CellValueType m_type;
        private readonly string m_text;
        private readonly double m_number;
        private readonly DateTime m_dateTime;
        private readonly bool m_boolean;

        private CellValue(CellValueType type, string text, double number, DateTime dateTime, bool boolean)
        {
            m_type = type;
            m_text = text;
            m_number = number;
            m_dateTime = dateTime;
            m_boolean = boolean;
        }

        internal static CellValue FromCell(ICell cell)
        {
            if (cell == null)
            {
                return Empty;
            }

            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(cell))
                    {
                        var date = cell.DateCellValue ?? DateTime.FromOADate(cell.NumericCellValue);
                        return new CellValue(CellValueType.DateTime, null, cell.NumericCellValue, date, false);
                    }
                    return new CellValue(CellValueType.Numeric, null, cell.NumericCellValue, default(DateTime), false);

                case CellType.String:
                    var text = cell.StringCellValue;
                    return string.IsNullOrEmpty(text) ? Empty : new CellValue(CellValueType.Text, text, 0, default(DateTime), false);

                case CellType.Boolean:
                    return new CellValue(CellValueType.Boolean, null, 0, default(DateTime), cell.BooleanCellValue);

                case CellType.Error:
                    return new CellValue(CellValueType.Error, FormulaError.ForInt(cell.ErrorCellValue).String, 0, default(DateTime), false);

                default:
                    return Empty;
            }
        }

        /// <summary>
        /// True for an empty cell
        /// </summary>
        public bool IsEmpty
        {
            get { return m_type == CellValueType.None; }
        }

        /// <summary>
        /// True for text
        /// </summary>
        public bool IsText
        {
            get { return m_type == CellValueType.Text; }
        }

        /// <summary>
        /// True for a number that has no date or time format
        /// </summary>
        public bool IsNumeric
        {
            get { return m_type == CellValueType.Numeric; }
        }

        /// <summary>
        /// True for a number shown with a date or time format
        /// </summary>
        public bool IsDateTime
        {
            get { return m_type == CellValueType.DateTime; }
        }

        /// <summary>
        /// True for TRUE/FALSE
        /// </summary>
        public bool IsBoolean
        {
            get { return m_type == CellValueType.Boolean; }
        }

        /// <summary>
        /// True for an error value such as #DIV/0!
        /// </summary>
        public bool IsError
        {
            get { return m_type == CellValueType.Error; }
        }

        /// <summary>
        /// The text, or null when the value is not text
        /// </summary>
        public string TextValue
        {
            get { return IsText ? m_text : null; }
        }

        /// <summary>
        /// The number (the serial date number for date-time values), else 0
        /// </summary>
        public double NumericValue
        {
            get { return m_number; }
        }

        /// <summary>
        /// The date and time of a date-time value; numbers are read as serial dates
        /// </summary>
        public DateTime DateTimeValue
        {
            get { return IsDateTime ? m_dateTime : IsNumeric ? DateTime.FromOADate(m_number) : default(DateTime); }
        }

        /// <summary>
        /// The Boolean value, else false
        /// </summary>
        public bool BooleanValue
        {
            get { return m_boolean; }
        }

        /// <summary>
        /// The value as string, double, DateTime or bool; the error text for errors; null when empty
        /// </summary>
        public object ToObject()
        {
            switch (m_type)
            {
                case CellValueType.Text:
                case CellValueType.Error:
                    return m_text;
                case CellValueType.Numeric:
                    return m_number;
                case CellValueType.DateTime:
                    return m_dateTime;
                case CellValueType.Boolean:
                    return m_boolean;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The value formatted with the current culture; empty for an empty cell
        /// </summary>
        public override string ToString()
        {
            return Convert.ToString(ToObject(), CultureInfo.CurrentCulture) ?? string.Empty;
        }

        #region IConvertible implementation

        TypeCode IConvertible.GetTypeCode() { return IsEmpty ? TypeCode.Empty : Convert.GetTypeCode(ToObject()); }
        bool IConvertible.ToBoolean(IFormatProvider provider) { return Convert.ToBoolean(ToObject(), provider); }
        byte IConvertible.ToByte(IFormatProvider provider) { return Convert.ToByte(ToObject(), provider); }
        char IConvertible.ToChar(IFormatProvider provider) { return Convert.ToChar(ToObject(), provider); }
        DateTime IConvertible.ToDateTime(IFormatProvider provider) { return IsNumeric ? DateTimeValue : Convert.ToDateTime(ToObject(), provider); }
        decimal IConvertible.ToDecimal(IFormatProvider provider) { return Convert.ToDecimal(ToObject(), provider); }
        double IConvertible.ToDouble(IFormatProvider provider) { return IsDateTime ? m_number : Convert.ToDouble(ToObject(), provider); }
        short IConvertible.ToInt16(IFormatProvider provider) { return Convert.ToInt16(ToObject(), provider); }
        int IConvertible.ToInt32(IFormatProvider provider) { return Convert.ToInt32(ToObject(), provider); }
        long IConvertible.ToInt64(IFormatProvider provider) { return Convert.ToInt64(ToObject(), provider); }
        sbyte IConvertible.ToSByte(IFormatProvider provider) { return Convert.ToSByte(ToObject(), provider); }
        float IConvertible.ToSingle(IFormatProvider provider) { return Convert.ToSingle(ToObject(), provider); }
        string IConvertible.ToString(IFormatProvider provider) { return Convert.ToString(ToObject(), provider) ?? string.Empty; }
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            // A time of day is a date-time (or serial number) whose day is left out
            return conversionType == typeof(TimeSpan) && (IsDateTime || IsNumeric)
                ? DateTimeValue.TimeOfDay
                : Convert.ChangeType(ToObject(), conversionType, provider);
        }
        ushort IConvertible.ToUInt16(IFormatProvider provider) { return Convert.ToUInt16(ToObject(), provider); }
        uint IConvertible.ToUInt32(IFormatProvider provider) { return Convert.ToUInt32(ToObject(), provider); }
        ulong IConvertible.ToUInt64(IFormatProvider provider) { return Convert.ToUInt64(ToObject(), provider); }

        #endregion
    }
}
