namespace SelsaRen.Pump.Engine.Configuration
{
    using System;
    using Import;

    /// <summary>
    /// Defines the Word import configuration
    /// </summary>
    [Serializable]
    public sealed class WordImportConfiguration : ExtendedImportConfig
    {
        /// <inheritdoc />
        public override void Update2(ImportConfiguration importConfig)
        {
        }
    }
}
