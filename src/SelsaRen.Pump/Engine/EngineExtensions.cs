using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Engine
{
    /// <summary>
    /// Extension methods shared by the engine and the application.
    /// </summary>
    public static class EngineExtensions
    {
        /// <summary>Gets the text of the <see cref="DescriptionAttribute"/> of an enum value, or its name.</summary>
        public static string GetDescription(this Enum value)
        {
            // A combined flags value or an undefined number has no field of that name, so GetField
            // returns null and the plain name is returned.
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute?.Description ?? value.ToString();
        }

        /// <summary>Reads a colour saved as its ARGB value in the child element of the given name.</summary>
        public static Color ColorFromXml(this XmlNode rootNode, string elementName)
        {
            var node = rootNode.SelectSingleNode(elementName);
            // A missing element or non-numeric text gives Color.Empty; the value is a signed ARGB
            // int, so opaque white is stored as -1.
            return node != null && int.TryParse(node.InnerText, out var argb) ? Color.FromArgb(argb) : Color.Empty;
        }

        /// <summary>
        /// Makes a copy of an import configuration, without its column mappings and target table
        /// (they are not serialized): those are as in a new configuration of its type.
        /// </summary>
        public static ImportConfiguration DeepClone(this ImportConfiguration configuration)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, configuration);
                // Rewind so Deserialize reads from the start, not from the end of what was
                // written.
                stream.Position = 0;
                var clone = (ImportConfiguration)formatter.Deserialize(stream);

                // the fields left out come back null: they get the empty mappings a new configuration has
                var empty = Activator.CreateInstance(configuration.GetType());
                // DeclaredOnly with NonPublic skips private fields of base types, so each level of
                // the hierarchy is walked in turn.
                for (var type = clone.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(field => field.IsNotSerialized))
                    {
                        field.SetValue(clone, field.GetValue(empty));
                    }
                }
                return clone;
            }
        }
    }
}

namespace SelsaRen.Pump.Engine.Shared.Extensions
{
    // Named by "using Shared.Extensions" in the export configurations; the extensions they call are in EngineExtensions.
}

namespace SelsaRen.Pump.Engine.Shared.Models.Export
{
    // Named by "using Shared.Models.Export" in SqlExportConfiguration.
}

namespace SelsaRen.Common.Configuration
{
    // Named by "using SelsaRen.Common.Configuration" in several import configurations.
}
