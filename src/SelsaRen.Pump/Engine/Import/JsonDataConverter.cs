/*
 * Adjusts how JSON text values convert: binary columns take Base64 text, and an empty string
 * becomes an empty byte array instead of going through the base conversion.
 */
using System;
using System.Data;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class JsonDataConverter : DataConverter
    {
        protected override object ConvertString(string value, SqlDbType dbType, string typeName)
        {
            if (CheckIsByteArray(dbType))
            {
                if (value == string.Empty)
                {
                    return new byte[0];
                }
            }
            return base.ConvertString(value, dbType, typeName);
        }

        protected override byte[] ConvertToByteArray(string value)
        {
            return System.Convert.FromBase64String(value);
        }
    }
}
