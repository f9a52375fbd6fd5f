/*
 * Refines the base conversion for spreadsheet text, where numbers arrive as invariant-culture
 * decimal text. A bigint column accepts any floating-point form, and untyped values that parse as
 * numbers become doubles before the base rules apply.
 */
using System;
using System.Data;
using System.Globalization;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class OdsDataConverter : DataConverter
    {
        protected override object ConvertString(string value, SqlDbType dbType, string typeName)
        {
            switch (dbType)
            {
                case SqlDbType.BigInt:
                    var bigint = ConvertToLong(value);
                    // When the text is not numeric, ConvertToLong gives null and the base
                    // conversion handles the value.
                    if (bigint != null)
                        return bigint.Value;
                    break;
            }

            return base.ConvertString(value, dbType, typeName);
        }

        protected override object ConvertVariant(string value)
        {
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var numeric))
                return numeric;

            return base.ConvertVariant(value);
        }

        private static long? ConvertToLong(string value)
        {
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var numeric))
            {
                // Out-of-range values clamp to the long limits; the hex literal is compared as a
                // double, so the upper bound is 2^63.
                if (numeric < long.MinValue)
                    return long.MinValue;

                if (numeric > 0x7FFFFFFFFFFFFFFF)
                    return long.MaxValue;

                // Convert.ToInt64 rounds to the nearest integer with ties to even, so "2.5" gives
                // 2 and "1E3" gives 1000.
                return System.Convert.ToInt64(numeric);
            }

            return null;
        }
    }
}
