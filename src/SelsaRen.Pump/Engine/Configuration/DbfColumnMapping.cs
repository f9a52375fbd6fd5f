/*
 * Pairs a DBF column name with an alias for it.
 */
namespace SelsaRen.Pump.Engine.Configuration
{
    public sealed class DbfColumnMapping
    {
        public string ColumnName { get; set; }

        public string Alias { get; set; }
    }
}
