namespace SelsaRen.Pump.Engine.Parsing
{
    /// <summary>
    /// An INSERT statement found by <see cref="SqlScriptParser"/>: the table, the column names and the
    /// value literals as they stand in the script.
    /// </summary>
    public sealed class SqlInsertStatementData
    {
        /// <summary>Constructor.</summary>
        public SqlInsertStatementData(string table, string[] columns, string[] values)
        {
            Table = table;
            Columns = columns;
            Values = values;
        }

        /// <summary>The normalized name of the table the statement inserts into.</summary>
        public string Table { get; }

        /// <summary>The column names, empty when the statement lists none.</summary>
        public string[] Columns { get; }

        /// <summary>The value literals.</summary>
        public string[] Values { get; }
    }
}
