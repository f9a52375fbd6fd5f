/*
 * Holds a single blob table mapping for import; Update does nothing, so updating from another
 * configuration leaves this one unchanged.
 */
namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class BlobImportConfiguration : ImportConfiguration
    {
        public BlobTableMapping TableMapping { get; set; }

        public override void Update(ImportConfiguration importConfig)
        {

        }
    }
}
