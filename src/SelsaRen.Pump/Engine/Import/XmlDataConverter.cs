/*
 * Converts string values read from XML into database values, parsing time, floating and decimal
 * types with XmlConvert's XML Schema formats before falling back to the base DataConverter. For
 * variant values it first tries an xsd:duration, then the base conversion, and only when that
 * leaves the text unchanged does it try to read it as a byte array.
 */
using System;
using System.Xml;
using SelsaRen.Pump.Engine.Export;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Provides conversion of values imported from XML file documents to database values.
    /// </summary>
    internal sealed class XmlDataConverter : DataConverter
    {
        #region DataConverter implementation

        /// <summary>
        /// Converts string value to <see cref="object"/>.
        /// </summary>
        /// <param name="value">String value.</param>
        /// <param name="dbType"><see cref="System.Data.SqlDbType"/> of destination database type.</param>
        /// <param name="typeName">Type name of destination database type.</param>
        protected override object ConvertString(string value, System.Data.SqlDbType dbType, string typeName)
        {
            try
            {
                // XML Schema formats are culture-independent: "1.5E3" becomes 1500.0 and "PT1H30M"
                // a 1 h 30 min TimeSpan.
                switch (dbType)
                {
                    case System.Data.SqlDbType.Time:
                        return XmlConvert.ToTimeSpan(value);
                    case System.Data.SqlDbType.Float:
                        return XmlConvert.ToDouble(value);
                    case System.Data.SqlDbType.Real:
                        return XmlConvert.ToSingle(value);
                    case System.Data.SqlDbType.Decimal:
                    case System.Data.SqlDbType.Money:
                    case System.Data.SqlDbType.SmallMoney:
                        return XmlConvert.ToDecimal(value);
                }
            }
            catch (FormatException)
            {
            }

            // Reached by other types and by text that failed the XML parse, whose FormatException
            // was swallowed so the base conversion gets its chance; other exceptions propagate.
            return base.ConvertString(value, dbType, typeName);
        }

        /// <summary>
        /// Converts string value to <see cref="object"/>.
        /// </summary>
        /// <param name="value">String value.</param>
        protected override object ConvertVariant(string value)
        {
            TimeSpan result;
            // A duration is tried first: "P1DT2H" becomes 1 day 2 hours.
            if (TryParseTimeSpan(value, out result))
            {
                return result;
            }

            var baseResult = base.ConvertVariant(value);
            byte[] byteArrayResult;
            // Only when the base returned the input unchanged, meaning it found no other type, is
            // a byte-array reading tried; any other base result wins.
            if (baseResult as string == value && TryParseByteArray(value, out byteArrayResult))
            {
                return byteArrayResult;
            }

            return baseResult;
        }

        private static bool TryParseTimeSpan(string text, out TimeSpan result)
        {
            // Zero is the result whenever the method returns false.
            result = TimeSpan.Zero;

            // Convert xsd:duration string (P[yY][mM][dD][T[hH][nM][s.sS]]) to TimeSpan
            if (text.StartsWith("P"))
            {
                try
                {
                    result = XmlConvert.ToTimeSpan(text);
                    return true;
                }
                catch (FormatException)
                {
                    return false;
                }
            }

            return false;
        }

        private bool TryParseByteArray(string text, out byte[] result)
        {
            result = null;
            try
            {
                result = ConvertToByteArray(text);
                return true;
            }
            catch
            {
                // Any exception from ConvertToByteArray means the text is not byte data, and the
                // caller keeps the base result.
                return false;
            }
        }

        #endregion
    }
}
