/*
 * Checks by reflection that every public read/write property of every concrete export
 * configuration survives a save into an XmlDocument and a read back. Each property is first set
 * away from its default by OtherValue, which builds nested objects recursively. The saved and read
 * instances are then compared by AssertSame, which walks nested objects property by property and
 * reports failures by dotted path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Xml;
using SelsaRen.Pump.Engine.Configuration;
using Xunit;

namespace SelsaRen.Pump.Tests.Engine
{
    /// <summary>
    /// Every option of every export configuration, saved into a project's XML and read back, keeps its value.
    /// </summary>
    public class ExportConfigurationXmlTests
    {
        /// <summary>
        /// Every concrete ExportConfiguration type in its assembly becomes a case, so a new
        /// configuration type is tested with no change here. Only the name is passed; the test
        /// looks the type up again.
        /// </summary>
        public static IEnumerable<object[]> ConfigurationTypes =>
            typeof(ExportConfiguration).Assembly.GetTypes()
                .Where(t => typeof(ExportConfiguration).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => new object[] { t.Name });

        [Theory]
        [MemberData(nameof(ConfigurationTypes))]
        public void EveryOptionSurvivesSaveAndRead(string typeName)
        {
            var type = typeof(ExportConfiguration).Assembly.GetTypes().Single(t => t.Name == typeName);
            var saved = (ExportConfiguration)Activator.CreateInstance(type);
            // Incremented for each property, so the properties of one object get different numbers
            // and strings.
            int seed = 0;
            foreach (var property in Settable(type))
            {
                property.SetValue(saved, OtherValue(property.PropertyType, property.GetValue(saved), ++seed));
            }

            var document = new XmlDocument();
            var root = document.AppendChild(document.CreateElement("Export"));
            saved.SaveXml(root);
            var read = (ExportConfiguration)Activator.CreateInstance(type);
            read.ReadXml(root);

            foreach (var property in Settable(type))
            {
                AssertSame(property.Name, property.PropertyType, property.GetValue(saved), property.GetValue(read));
            }
        }

        private static IEnumerable<PropertyInfo> Settable(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null);

        private static object OtherValue(Type type, object current, int seed)
        {
            // Nullable properties get a value of their underlying type.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string)) return "value " + seed;
            if (type == typeof(bool)) return !(current is bool b && b);
            if (type.IsEnum)
            {
                var values = Enum.GetValues(type);
                // Steps to the next enum value and wraps: with three values and the last one set,
                // (2 + 1) % 3 picks the first. A current value not in the list gives index -1,
                // which also picks the first.
                return values.GetValue((Array.IndexOf(values, current) + 1) % values.Length);
            }
            if (type == typeof(char)) return (char)('a' + seed % 26);
            // Numbers become the current value plus the seed; for example a current 0 with seed 5
            // gives 5, converted back to the property's type.
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(Convert.ToDouble(current ?? 0) + seed, type);
            if (type == typeof(Color)) return Color.FromArgb(255, 10, 20, seed);
            if (type == typeof(DateTime)) return new DateTime(2021, 3, 4, 5, 6, 7);
            if (type == typeof(Margins)) return new Margins(11 + seed, 12, 13, 14);
            // Any other type is created with its default constructor and filled recursively. Its
            // properties count on from the seed it received.
            var value = Activator.CreateInstance(type);
            foreach (var property in Settable(type))
            {
                property.SetValue(value, OtherValue(property.PropertyType, property.GetValue(value), ++seed));
            }
            return value;
        }

        private static void AssertSame(string name, Type type, object expected, object actual)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Values, strings, Margins and nulls are compared with Equals. Other objects are
            // compared property by property.
            if (expected == null || type.IsValueType || type == typeof(string) || type == typeof(Margins))
            {
                Assert.True(Equals(expected, actual), $"{name}: saved {expected}, read {actual}");
                return;
            }
            Assert.True(actual != null, $"{name}: saved {expected}, read nothing");
            foreach (var property in type.GetProperties().Where(p => p.CanRead))
            {
                // Nested failures report a dotted path such as Outer.Inner.
                AssertSame(name + "." + property.Name, property.PropertyType, property.GetValue(expected), property.GetValue(actual));
            }
        }
    }
}
