// A stand-in for the Independentsoft.Office.Odf library, written for this project.
// Writes and reads OpenDocument packages: a ZIP holding mimetype (first, stored), META-INF/manifest.xml, content.xml, styles.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Independentsoft.Office.Odf.Styles;

namespace Independentsoft.Office.Odf
{
    /// <summary>ODF package writing and reading shared by <see cref="Spreadsheet"/> and <see cref="TextDocument"/></summary>
    internal static class OdfPackage
    {
        private static readonly Dictionary<string, string> m_namespaces = new Dictionary<string, string>
        {
            { "office", "urn:oasis:names:tc:opendocument:xmlns:office:1.0" },
            { "style", "urn:oasis:names:tc:opendocument:xmlns:style:1.0" },
            { "text", "urn:oasis:names:tc:opendocument:xmlns:text:1.0" },
            { "table", "urn:oasis:names:tc:opendocument:xmlns:table:1.0" },
            { "fo", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0" },
            { "number", "urn:oasis:names:tc:opendocument:xmlns:datastyle:1.0" },
            { "manifest", "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0" }
        };

        /// <summary>Writes a document package</summary>
        /// <param name="path">File path</param>
        /// <param name="overwrite">Whether an existing file may be replaced</param>
        /// <param name="kind">"spreadsheet" or "text"</param>
        /// <param name="commonStyles">Styles written to styles.xml</param>
        /// <param name="automaticStyles">Styles written to content.xml</param>
        /// <param name="body">Tables and paragraphs of the document body</param>
        public static void Save(string path, bool overwrite, string kind, CommonStyles commonStyles, AutomaticStyles automaticStyles, IEnumerable<object> body)
        {
            if (!overwrite && File.Exists(path))
            {
                throw new IOException($"The file '{path}' already exists.");
            }

            var textDocument = kind == "text";
            var mediaType = "application/vnd.oasis.opendocument." + kind;
            var content = WriteXml("office:document-content", w =>
            {
                WriteStyles(w, "office:automatic-styles", automaticStyles, textDocument);
                w.Start("office:body");
                w.Start("office:" + kind);
                var index = 0;
                foreach (var item in body)
                {
                    (item as Table)?.Write(w, ++index, textDocument);
                    (item as Paragraph)?.Write(w, null);
                }
                w.WriteEndElement();
                w.WriteEndElement();
            });
            var styles = WriteXml("office:document-styles", w =>
            {
                w.Start("office:styles");
                w.WriteEndElement();
                WriteStyles(w, "office:automatic-styles", commonStyles?.AutomaticStyles, textDocument);
                w.Start("office:master-styles");
                foreach (var masterPage in commonStyles?.MasterStyles?.MasterPages ?? new List<MasterPage>())
                {
                    masterPage.Write(w);
                }
                w.WriteEndElement();
            });
            var manifest = WriteXml("manifest:manifest", w =>
            {
                foreach (var entry in new[] { "/", "content.xml", "styles.xml" })
                {
                    w.Start("manifest:file-entry");
                    w.Attr("manifest:full-path", entry);
                    w.Attr("manifest:version", entry == "/" ? "1.2" : null);
                    w.Attr("manifest:media-type", entry == "/" ? mediaType : "text/xml");
                    w.WriteEndElement();
                }
            });

            using (var zip = new ZipWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
            {
                zip.Add("mimetype", Encoding.ASCII.GetBytes(mediaType), false);
                zip.Add("content.xml", content, true);
                zip.Add("styles.xml", styles, true);
                zip.Add("META-INF/manifest.xml", manifest, true);
            }
        }

        /// <summary>Reads the office:body element of the package's content.xml</summary>
        /// <param name="path">File path</param>
        /// <returns>The office:body element</returns>
        public static XElement LoadBody(string path)
        {
            using (var zip = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                var entry = zip.GetEntry("content.xml");
                if (entry == null)
                {
                    throw new InvalidDataException($"'{path}' is not an OpenDocument file (content.xml is missing).");
                }
                using (var stream = entry.Open())
                {
                    return XDocument.Load(stream).Root?.Element(Name("office:body")) ?? new XElement(Name("office:body"));
                }
            }
        }

        /// <summary>Gets the XML name of a prefixed ODF name such as "table:table-cell"</summary>
        public static XName Name(string qualifiedName)
        {
            var parts = qualifiedName.Split(':');
            return XName.Get(parts[1], m_namespaces[parts[0]]);
        }

        /// <summary>Gets the value of a prefixed attribute or null</summary>
        public static string Attr(this XElement element, string qualifiedName)
        {
            return (string)element.Attribute(Name(qualifiedName));
        }

        /// <summary>Starts a prefixed element</summary>
        public static void Start(this XmlWriter writer, string qualifiedName)
        {
            var parts = qualifiedName.Split(':');
            writer.WriteStartElement(parts[0], parts[1], m_namespaces[parts[0]]);
        }

        /// <summary>Writes a prefixed attribute unless the value is null</summary>
        public static void Attr(this XmlWriter writer, string qualifiedName, object value)
        {
            if (value != null)
            {
                var parts = qualifiedName.Split(':');
                writer.WriteAttributeString(parts[0], parts[1], m_namespaces[parts[0]],
                    Clean(Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>Writes text with ODF white space elements (text:s, text:tab, text:line-break)</summary>
        public static void WriteText(this XmlWriter writer, string text)
        {
            // words joined by single spaces stay as they are; other spaces (leading, trailing, runs) become text:s
            var normalized = Clean(text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');
            foreach (Match token in Regex.Matches(normalized, @"[^\t\n ]+(?: [^\t\n ]+)*| +|\t|\n"))
            {
                var value = token.Value;
                if (value[0] == ' ' || value == "\t" || value == "\n")
                {
                    writer.Start(value == "\t" ? "text:tab" : value == "\n" ? "text:line-break" : "text:s");
                    writer.Attr("text:c", value.Length > 1 ? (object)value.Length : null);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteString(value);
                }
            }
        }

        /// <summary>Gets the text of a paragraph element, expanding ODF white space elements</summary>
        public static string ReadText(XElement element)
        {
            var builder = new StringBuilder();
            foreach (var node in element.Nodes())
            {
                if (node is XText text)
                {
                    builder.Append(text.Value);
                }
                else if (node is XElement child)
                {
                    if (child.Name == Name("text:s"))
                    {
                        builder.Append(' ', int.TryParse(child.Attr("text:c"), out var count) ? count : 1);
                    }
                    else if (child.Name == Name("text:tab"))
                    {
                        builder.Append('\t');
                    }
                    else if (child.Name == Name("text:line-break"))
                    {
                        builder.Append('\n');
                    }
                    else if (child.Name != Name("text:note") && child.Name != Name("office:annotation"))
                    {
                        builder.Append(ReadText(child));
                    }
                }
            }
            return builder.ToString();
        }

        private static void WriteStyles(XmlWriter writer, string elementName, AutomaticStyles styles, bool textDocument)
        {
            writer.Start(elementName);
            if (styles != null)
            {
                foreach (var pageLayout in styles.PageLayouts)
                {
                    pageLayout.Write(writer);
                }
                var written = new HashSet<string>();
                foreach (var style in styles.Styles)
                {
                    // the same style may be added more than once; names must be unique per family
                    if (written.Add(style.GetType().Name + "|" + style.Name))
                    {
                        style.Write(writer, textDocument);
                    }
                }
            }
            writer.WriteEndElement();
        }

        private static byte[] WriteXml(string rootName, Action<XmlWriter> writeContent)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    writer.WriteStartDocument();
                    writer.Start(rootName);
                    var prefix = rootName.Split(':')[0];
                    foreach (var ns in m_namespaces.Where(n => prefix == "manifest" ? n.Key == "manifest" : n.Key != "manifest"))
                    {
                        writer.WriteAttributeString("xmlns", ns.Key, null, ns.Value);
                    }
                    writer.Attr(prefix + ":version", "1.2");
                    writeContent(writer);
                    writer.WriteEndElement();
                }
                return stream.ToArray();
            }
        }

        private static string Clean(string text)
        {
            // characters XML cannot hold (e.g. control characters from database values) are dropped
            var builder = new StringBuilder(text.Length);
            for (var i = 0; i < text.Length; i++)
            {
                if (char.IsHighSurrogate(text[i]) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
                {
                    builder.Append(text[i]).Append(text[++i]);
                }
                else if (XmlConvert.IsXmlChar(text[i]))
                {
                    builder.Append(text[i]);
                }
            }
            return builder.ToString();
        }

        /// <summary>Minimal ZIP writer: ODF wants the mimetype entry stored uncompressed, which ZipArchive does not do everywhere</summary>
        private sealed class ZipWriter : IDisposable
        {
            private static readonly uint[] m_crcTable = Enumerable.Range(0, 256).Select(n =>
            {
                var c = (uint)n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320u : c >> 1;
                }
                return c;
            }).ToArray();

            private readonly BinaryWriter m_writer;
            private readonly BinaryWriter m_directory = new BinaryWriter(new MemoryStream());
            private readonly uint m_dosTime;
            private ushort m_count;

            public ZipWriter(Stream stream)
            {
                m_writer = new BinaryWriter(stream);
                var now = DateTime.Now;
                m_dosTime = (uint)((now.Hour << 11) | (now.Minute << 5) | (now.Second / 2)) |
                            (uint)(((now.Year - 1980) << 9) | (now.Month << 5) | now.Day) << 16;
            }

            public void Add(string name, byte[] data, bool compress)
            {
                var stored = data;
                if (compress)
                {
                    var buffer = new MemoryStream();
                    using (var deflate = new DeflateStream(buffer, CompressionMode.Compress))
                    {
                        deflate.Write(data, 0, data.Length);
                    }
                    stored = buffer.ToArray();
                }
                var crc = ~data.Aggregate(0xFFFFFFFFu, (c, b) => m_crcTable[(c ^ b) & 0xFF] ^ (c >> 8));
                var nameBytes = Encoding.ASCII.GetBytes(name);
                var offset = (uint)m_writer.BaseStream.Position;

                m_writer.Write(0x04034b50u);
                WriteHeader(m_writer, compress, crc, stored.Length, data.Length, nameBytes.Length);
                m_writer.Write(nameBytes);
                m_writer.Write(stored);

                m_directory.Write(0x02014b50u);
                m_directory.Write((ushort)20);
                WriteHeader(m_directory, compress, crc, stored.Length, data.Length, nameBytes.Length);
                m_directory.Write(new byte[10]);
                m_directory.Write(offset);
                m_directory.Write(nameBytes);
                m_count++;
            }

            public void Dispose()
            {
                var directory = ((MemoryStream)m_directory.BaseStream).ToArray();
                var start = (uint)m_writer.BaseStream.Position;
                m_writer.Write(directory);
                m_writer.Write(0x06054b50u);
                m_writer.Write(0u);
                m_writer.Write(m_count);
                m_writer.Write(m_count);
                m_writer.Write((uint)directory.Length);
                m_writer.Write(start);
                m_writer.Write((ushort)0);
                m_writer.Dispose();
            }

            // the fields local and central headers share: version needed, flags, method, time, CRC, sizes, name and extra lengths
            private void WriteHeader(BinaryWriter writer, bool compress, uint crc, int compressedSize, int size, int nameLength)
            {
                writer.Write((ushort)20);
                writer.Write((ushort)0);
                writer.Write((ushort)(compress ? 8 : 0));
                writer.Write(m_dosTime);
                writer.Write(crc);
                writer.Write((uint)compressedSize);
                writer.Write((uint)size);
                writer.Write((ushort)nameLength);
                writer.Write((ushort)0);
            }
        }
    }
}
