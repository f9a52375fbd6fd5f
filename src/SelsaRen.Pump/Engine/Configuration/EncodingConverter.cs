/*
 * Maps each TextEncoding configuration value to the matching System.Text.Encoding instance used
 * when writing exported text.
 */
using System;
using System.Text;
using SelsaRen.Pump.Engine.Properties;

namespace SelsaRen.Pump.Engine.Configuration
{
    internal static class EncodingConverter
    {
        public static Encoding Convert(TextEncoding encoding)
        {
            switch (encoding)
            {
                case TextEncoding.ASCII:
                    return Encoding.ASCII;
                case TextEncoding.Default:
                    return Encoding.Default;
                case TextEncoding.Unicode:
                    return Encoding.Unicode;
                case TextEncoding.Utf32:
                    return Encoding.UTF32;
                case TextEncoding.Utf7:
                    return Encoding.UTF7;
                case TextEncoding.Utf8:
                    return Encoding.UTF8;
            }

            // This line is reached only by values outside the six named members, such as an
            // integer cast to TextEncoding. The switch has no default case, so those values fall
            // through to this throw.
            throw new InvalidOperationException(
                $"Unsupported TextEncoding '{encoding}' was found.");
        }
    }
}
