/*
 * Writes imported records to the target table one at a time through parameterized INSERT, UPDATE
 * and DELETE commands, built once in the constructor for the configured mode. Each command keeps a
 * parallel list of record ordinals, so parameter i is filled from the record field at position i
 * of that list. WriteAsync clears the table before the first record in Repopulate mode and then
 * dispatches by mode. When a script file name is given, each statement is appended to that file as
 * SQL text instead of being executed. FinishWriting commits, and Dispose releases the commands.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelsaRen.Common.Scripting;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Engine.Import
{
    internal sealed class RecordDataWriter : ImportDataWriter
    {
        public RecordDataWriter(DatabaseConnector databaseConnector, ImportConfiguration configuration, ITargetTableColumnFilter targetTableColumnFilter)
            : base(databaseConnector, configuration, targetTableColumnFilter)
        {
            // Each Create method returns early unless the mode needs its command; AppendOrUpdate
            // builds both INSERT and UPDATE.
            CreateInsertCommand();
            CreateUpdateCommand();
            CreateDeleteCommand();
        }

        public override void Dispose()
        {
            if (m_insertCommand != null)
            {
                m_insertCommand.Dispose();
                // Fields are cleared after disposal so a second Dispose call skips them.
                m_insertCommand = null;
            }

            if (m_updateCommand != null)
            {
                m_updateCommand.Dispose();
                m_updateCommand = null;
            }

            if (m_deleteCommand != null)
            {
                m_deleteCommand.Dispose();
                m_deleteCommand = null;
            }

            base.Dispose();
        }

        public void FinishWriting()
        {
            // Calls the base CommitTransaction once all records have been written.
            CommitTransaction();
        }

        public async Task<int> WriteAsync(IDataRecord record, string scriptFileName = null)
        {
            // The flag makes the Repopulate DELETE run once, before the first record is inserted,
            // and never again for this writer.
            if (m_isFirstDataRecord)
            {
                if (Configuration.Mode == ImportMode.Repopulate)
                {
                    // A script gets the DELETE too, instead of the table losing its rows now.
                    using (var deleteCommand = CreateCommand())
                    {
                        deleteCommand.CommandText = string.Format("DELETE FROM {0}", TargetTableObject.QualifiedName);
                        // In script mode the DELETE is written to the file as well, so the script
                        // clears the table ahead of its INSERT statements.
                        await ExecuteOrWrite(deleteCommand, scriptFileName).ConfigureAwait(false);
                    }
                }

                m_isFirstDataRecord = false;
            }

            switch (Configuration.Mode)
            {
                case ImportMode.Append:
                case ImportMode.Repopulate:
                    // Repopulate inserts like Append, because the table was emptied on the first
                    // record.
                    return await InsertAsync(record, scriptFileName).ConfigureAwait(false);

                case ImportMode.AppendOrUpdate:
                    return await InsertOrUpdateAsync(record, scriptFileName).ConfigureAwait(false);

                case ImportMode.Delete:
                    return await DeleteAsync(record, scriptFileName).ConfigureAwait(false);

                case ImportMode.Update:
                    return await UpdateAsync(record, scriptFileName).ConfigureAwait(false);

                default:
                    // Modes other than these five have no command and fail here.
                    throw new InvalidOperationException(string.Format("Unsupported import mode {0} was supplied.", Configuration.Mode));
            }
        }

        private static void AddParameters(SqlCommand command, IEnumerable<ISqlColumn> columns, List<int> columnIndexes)
        {
            foreach (var column in columns)
            {
                var type = DatabaseConnector.GetColumnType(column);
                var parameter = command.Parameters.Add(GetParameterName(column), type);

                // UDT parameters need a type name; only these three native types get one, matched
                // by substring in this order.
                if (type == SqlDbType.Udt)
                {
                    if (column.NativeTypeName.Contains("hierarchyid"))
                        parameter.UdtTypeName = "hierarchyid";
                    else if (column.NativeTypeName.Contains("geography"))
                        parameter.UdtTypeName = "geography";
                    else if (column.NativeTypeName.Contains("geometry"))
                        parameter.UdtTypeName = "geometry";
                }

                // ColumnId is one-based, so the column with ColumnId 3 reads record field 2, and
                // the record's fields must follow the target table's column order. Parameters and
                // indexes are added in the same loop, which keeps parameter i paired with
                // columnIndexes[i].
                columnIndexes.Add(column.ColumnId - 1);
            }
        }

        private void CreateDeleteCommand()
        {
            if (Configuration.Mode != ImportMode.Delete)
                return;

            // Every mapped column must equal its parameter, so a row is deleted only when all
            // mapped values match.
            var whereClauses = MappedTargetTableColumns.Select(column => column.QualifiedName + " = " + GetParameterName(column));

            m_deleteCommand = CreateCommand();
            m_deleteCommand.CommandText = string.Format("DELETE FROM {0} WHERE {1}", TargetTableObject.QualifiedName, string.Join(" AND ", whereClauses));

            AddParameters(m_deleteCommand, MappedTargetTableColumns, m_deleteCommandColumns);
        }

        private void CreateInsertCommand()
        {
            if (Configuration.Mode != ImportMode.Append && Configuration.Mode != ImportMode.AppendOrUpdate && Configuration.Mode != ImportMode.Repopulate)
                return;

            // Identity columns are left out of the INSERT because the server assigns their values,
            // so their record fields are not bound.
            var columns = MappedTargetTableColumns.Where(column => !column.IsIdentity);
            // ReSharper disable once PossibleMultipleEnumeration
            var columnNames = columns.Select(column => column.QualifiedName);
            // ReSharper disable once PossibleMultipleEnumeration
            var parameterNames = columns.Select(column => GetParameterName(column));

            m_insertCommand = CreateCommand();
            // ReSharper disable once PossibleMultipleEnumeration
            m_insertCommand.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", TargetTableObject.QualifiedName, string.Join(",", columnNames),
                string.Join(",", parameterNames));
            // ReSharper disable once PossibleMultipleEnumeration
            AddParameters(m_insertCommand, columns, m_insertCommandColumns);
        }

        private void CreateUpdateCommand()
        {
            if (Configuration.Mode != ImportMode.AppendOrUpdate && Configuration.Mode != ImportMode.Update)
                return;

            // UpdateColumns go into SET and PrimaryKeyColumns into WHERE, both using the same
            // parameter names as the mapped columns.
            var setValues = UpdateColumns.Select(column => "[" + column.Name + "] = " + GetParameterName(column));
            var matchingPrimaryKeyColumns = PrimaryKeyColumns.Select(column => "[" + column.Name + "] = " + GetParameterName(column));

            m_updateCommand = CreateCommand();
            m_updateCommand.CommandText = "UPDATE " + TargetTableObject.QualifiedName + " SET " + string.Join(",", setValues) + " WHERE " + string.Join(" AND ", matchingPrimaryKeyColumns);

            // Parameters are bound for every mapped column, not only those named in the statement,
            // so each column used in SET or WHERE must be a mapped column to receive a value.
            AddParameters(m_updateCommand, MappedTargetTableColumns, m_updateCommandColumns);
        }

        private Task<int> DeleteAsync(IDataRecord record, string scriptFileName = null)
        {
            for (var i = 0; i < m_deleteCommandColumns.Count; i++)
            {
                var value = record.GetValue(m_deleteCommandColumns[i]);
                SetValue(m_deleteCommand.Parameters[i], value);
            }

            return ExecuteOrWrite(m_deleteCommand, scriptFileName);
        }

        private Task<int> ExecuteOrWrite(SqlCommand command, string scriptFileName = null)
        {
            // If script file name is provided, write the sql to it and do not execute.
            if (!string.IsNullOrEmpty(scriptFileName))
            {
                // The file is opened in append mode for every statement, so successive records
                // accumulate in one script.
                using (var streamWriter = new StreamWriter(scriptFileName, true))
                {
                    var sql = command.CommandAsSql2();

                    // ReSharper disable once MethodHasAsyncOverload
                    streamWriter.Write(sql);
                }

                // Nothing runs, so one affected row is reported; as a result, InsertOrUpdateAsync
                // in script mode writes only the UPDATE and never reaches the INSERT.
                return Task.FromResult(1);
            }

            return command.ExecuteNonQueryAsync();
        }

        private static string GetParameterName(IColumn column)
        {
            // Whitespace is removed, so a column named "Order Date" gets the parameter @OrderDate.
            return "@" + RemoveWhitespace(column.Name);
        }

        private Task<int> InsertAsync(IDataRecord record, string scriptFileName = null)
        {
            for (var i = 0; i < m_insertCommandColumns.Count; i++)
            {
                var value = record.GetValue(m_insertCommandColumns[i]);
                SetValue(m_insertCommand.Parameters[i], value);
            }

            return ExecuteOrWrite(m_insertCommand, scriptFileName);
        }

        private async Task<int> InsertOrUpdateAsync(IDataRecord record, string scriptFileName)
        {
            // The update runs first; when it matches no row, for example for a new key, it returns
            // 0 and the record is inserted instead.
            var recordsAffected = await UpdateAsync(record, scriptFileName).ConfigureAwait(false);

            if (recordsAffected > 0)
                return recordsAffected;

            return await InsertAsync(record, scriptFileName).ConfigureAwait(false);
        }

        private static string RemoveWhitespace(string input)
        {
            return new string(input.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        private static void SetValue(SqlParameter parameter, object value)
        {
            // A null field becomes DBNull.Value, because SqlClient treats a parameter whose Value
            // is null as not supplied.
            parameter.Value = value ?? DBNull.Value;
        }

        private Task<int> UpdateAsync(IDataRecord record, string scriptFileName = null)
        {
            // Fills every mapped-column parameter in order, including key columns used only in the
            // WHERE clause.
            for (var i = 0; i < m_updateCommandColumns.Count; i++)
            {
                var value = record.GetValue(m_updateCommandColumns[i]);
                SetValue(m_updateCommand.Parameters[i], value);
            }

            return ExecuteOrWrite(m_updateCommand, scriptFileName);
        }

        private SqlCommand m_deleteCommand;
        private SqlCommand m_insertCommand;
        private SqlCommand m_updateCommand;
        /// <summary>
        /// Record ordinals parallel to each command's parameters, filled by AddParameters.
        /// </summary>
        private readonly List<int> m_deleteCommandColumns = new List<int>();
        private readonly List<int> m_insertCommandColumns = new List<int>();
        private readonly List<int> m_updateCommandColumns = new List<int>();
        /// <summary>
        /// True until the first WriteAsync call, and drives the one-time Repopulate DELETE.
        /// </summary>
        private bool m_isFirstDataRecord = true;
    }
}
