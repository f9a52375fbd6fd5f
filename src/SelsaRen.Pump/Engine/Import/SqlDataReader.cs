/*
 * Imports rows from a SQL script of INSERT statements. The first read pulls the whole text, drops
 * the configured number of leading lines, parses it with SqlScriptParser and queues the statements
 * aimed at the configured table, or every statement when no table is set. Each later read dequeues
 * one statement and adds its values as one row. The sync and async paths differ only in how lines
 * are read; both share ParseScript and the per-statement ReadValues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Parsing;
using System.Threading.Tasks;

namespace SelsaRen.Pump.Engine.Import
{
    /// <summary>
    /// Provides reading of SQL data.
    /// </summary>
    internal sealed class SqlDataReader : ImportDataReader
    {
        #region Fields

        private readonly TextReader m_textReader;
        private readonly SqlImportConfiguration m_configuration;
        /// <summary>
        /// Null means the script has not been loaded yet; once parsed, an empty queue means there
        /// are no rows left.
        /// </summary>
        private Queue<SqlInsertStatementData> m_insertStatements;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates <see cref="SqlDataReader"/> instance.
        /// </summary>
        /// <param name="textReader">Import data.</param>
        /// <param name="databaseConnector">Database connector.</param>
        /// <param name="configuration">Import configuration.</param>
        public SqlDataReader(TextReader textReader, DatabaseConnector databaseConnector,
            SqlImportConfiguration configuration)
            : base(databaseConnector, configuration)
        {
            m_textReader = textReader;
            m_configuration = configuration;
        }

        #endregion

        #region ImportDataReader implementation

        /// <summary>
        /// Reads and adds values from the last read line.
        /// </summary>
        protected override bool ReadValues()
        {
            // Only the first call loads and parses the script; later calls just dequeue.
            if (m_insertStatements == null)
            {
                ReadInsertStatements();
            }

            // False ends the import, including when no statement matched the table filter.
            if (m_insertStatements.Count == 0)
            {
                return false;
            }

            // One INSERT statement supplies exactly one row.
            ReadValues(m_insertStatements.Dequeue());
            return true;
        }

        /// <summary>
        /// Reads and adds values from the last read line.
        /// </summary>
        protected override async Task<bool> ReadValuesAsync()
        {
            if (m_insertStatements == null)
            {
                await ReadInsertStatementsAsync().ConfigureAwait(false);
            }

            if (m_insertStatements.Count == 0)
            {
                return false;
            }

            ReadValues(m_insertStatements.Dequeue());
            return true;
        }

        /// <summary>
        /// Creates <see cref="SqlDataConverter"/> instance. 
        /// </summary>
        /// <returns>Data converter.</returns>
        protected override DataConverter CreateDataConverter()
        {
            // Values parsed out of the script are turned into database values by SqlDataConverter.
            return new SqlDataConverter();
        }

        #endregion

        #region Private methods

        private void ReadInsertStatements()
        {
            var sqlScript = ReadScript();
            ParseScript(sqlScript);
        }

        private async Task ReadInsertStatementsAsync()
        {
            var sqlScript = await ReadScriptAsync().ConfigureAwait(false);
            ParseScript(sqlScript);
        }

        private string ReadScript()
        {
            var textBuilder = new StringBuilder();
            // Post-increment compares the old index: with SkipLinesCount 2 and lines a, b, c,
            // indexes 0 and 1 are dropped and only c is kept.
            int lineIndex = 0;
            string line;
            while ((line = m_textReader.ReadLine()) != null)
            {
                if (lineIndex++ >= m_configuration.SkipLinesCount)
                {
                    // AppendLine restores a line break, so statements that span lines still parse.
                    textBuilder.AppendLine(line);
                }
            }

            return textBuilder.ToString();
        }

        private async Task<string> ReadScriptAsync()
        {
            var textBuilder = new StringBuilder();
            int lineIndex = 0;
            string line;
            while ((line = await m_textReader.ReadLineAsync().ConfigureAwait(false)) != null)
            {
                if (lineIndex++ >= m_configuration.SkipLinesCount)
                {
                    textBuilder.AppendLine(line);
                }
            }

            return textBuilder.ToString();
        }

        private void ParseScript(string script)
        {
            // A fresh queue each time, so the result reflects only the script just read.
            m_insertStatements = new Queue<SqlInsertStatementData>();
            var parser = new SqlScriptParser();
            foreach (var insertStatement in parser.Parse(script))
            {
                // The table name must equal the parser's value exactly, case included; an empty
                // ImportTable admits every statement.
                if (string.IsNullOrEmpty(m_configuration.ImportTable) ||
                    insertStatement.Table == m_configuration.ImportTable)
                {
                    m_insertStatements.Enqueue(insertStatement);
                }
            }
        }

        private void ReadValues(SqlInsertStatementData data)
        {
            // Values are added in the order the statement lists them.
            foreach (var value in data.Values)
            {
                AddValue(value);
            }
        }

        #endregion
    }
}
