namespace SelsaRen.Pump.Engine.Configuration
{
    using System;
    using Import;

    /// <summary>
    /// Defines the Odt import configuration
    /// </summary>
    [Serializable]
    public sealed class OdtImportConfiguration : ExtendedImportConfig
    {
        /// <inheritdoc />
        public override void Update2(ImportConfiguration importConfig)
        {
        }
    }
}
