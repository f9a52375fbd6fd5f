/*
 * Marks a DBF import that has no settings of its own; Update leaves the instance unchanged.
 */
using System;

namespace SelsaRen.Pump.Engine.Configuration
{
    [Serializable]
    public sealed class DbfImportConfiguration : ImportConfiguration
    {
        public override void Update(ImportConfiguration importConfig)
        {

        }
    }
}
