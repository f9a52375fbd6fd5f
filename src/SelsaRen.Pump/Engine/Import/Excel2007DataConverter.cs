/*
 * Adjusts conversion for spreadsheet values: variant text that looks like hex bytes or a GUID is
 * converted before the base class tries numbers and dates, and numeric cells bound to date or time
 * columns are read as OLE Automation dates.
 */
using System;
using System.Data;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class Excel2007DataConverter : DataConverter
    {
        protected override object ConvertString(string value, SqlDbType dbType, string typeName)
        {
            if (dbType == SqlDbType.Variant)
            {
                if (value.StartsWith(@"0x"))
                    return this.ConvertToByteArray(value);

                // Checked ahead of the base parsers, which would otherwise turn 32 plain hex
                // digits such as "12345678123412341234123456789012" into a double.
                if (CheckIsGuid(value))
                    return Guid.Parse(value);
            }
            return base.ConvertString(value, dbType, typeName);
        }

        protected override object ConvertObject(object value, SqlDbType dbType, string typeName)
        {
            switch (dbType)
            {
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.DateTime2:
                    // A cell holding a double is an OLE Automation serial date; any other value
                    // falls through to the base handling.
                    if (value is double)
                        return DateTime.FromOADate((double)value);
                    break;

                // Time-only values arrive as OLE Automation dates; only the time of day is kept.
                case SqlDbType.Time:
                    // Example: 0.25 gives a time of 06:00:00; any whole-day part is dropped.
                    if (value is double)
                        return DateTime.FromOADate((double)value).TimeOfDay;
                    break;
            }
            return base.ConvertObject(value, dbType, typeName);
        }
    }
}
