/*
 * XML export options stored as attributes: the output encoding name and whether a schema is
 * written.
 */
using SelsaRen.Pump.Engine.Configuration;
using System;
using System.Xml.Serialization;

namespace SelsaRen.Pump.Core.Settings
{
    [Serializable]
    public sealed class XmlExportSettings : ExportSettings
    {
		
		#region Serializable properties
		
        [XmlAttribute]
        public string Encoding { get; set; }

        [XmlAttribute]
        public bool WriteSchema { get; set; }

        #endregion
    }
}
