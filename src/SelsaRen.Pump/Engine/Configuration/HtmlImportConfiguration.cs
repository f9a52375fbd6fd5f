/*
 * Import settings for HTML input that add nothing to ExtendedImportConfig; Update2 copies no
 * values.
 */
using SelsaRen.Common.Configuration;
using SelsaRen.Pump.Engine.Import;
using System;

namespace SelsaRen.Pump.Engine.Configuration
{
    [Serializable]
    public sealed class HtmlImportConfiguration : ExtendedImportConfig
    {
        public override void Update2(ImportConfiguration importConfig)
        {
        }
    }
}
