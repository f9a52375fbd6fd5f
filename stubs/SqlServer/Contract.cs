// Stand-in for Microsoft SQL Server, written for this project: the contract between the TDS protocol layer
// (Tds*.cs) and the SQL layer over SQLite (Sql*.cs). Both sides may add members in their own partial files,
// but the members below keep their meaning.
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    /// <summary>A column of a result set, described as SQL Server describes it.</summary>
    public sealed partial class ResultColumn
    {
        /// <summary>The column name (may be empty for an unnamed expression).</summary>
        public string Name;

        /// <summary>
        /// The SQL Server base type, lower case: bit, tinyint, smallint, int, bigint, real, float, decimal, numeric,
        /// money, smallmoney, date, time, datetime, datetime2, smalldatetime, datetimeoffset, uniqueidentifier,
        /// char, varchar, nchar, nvarchar, binary, varbinary, xml, timestamp, text, ntext, image.
        /// </summary>
        public string TypeName;

        /// <summary>The length in bytes as sys.columns.max_length gives it (nvarchar(10) = 20); -1 for (max).</summary>
        public int MaxLength;

        /// <summary>Precision and scale (decimal, numeric; scale also for time, datetime2, datetimeoffset).</summary>
        public byte Precision, Scale;

        public bool Nullable = true, IsIdentity, IsKey, IsHidden, IsReadOnly;

        /// <summary>For key info (TABNAME/COLINFO): the table ("schema.table") and column the value comes from, or null.</summary>
        public string BaseTable, BaseColumn;
    }

    /// <summary>What one statement produced.</summary>
    public sealed partial class StatementResult
    {
        /// <summary>The columns of the result set, or null when the statement returns none.</summary>
        public ResultColumn[] Columns;

        /// <summary>
        /// The rows; each value is null (NULL) or a CLR value of the column's type: bool, byte, short, int, long,
        /// float, double, decimal, DateTime, DateTimeOffset, TimeSpan, Guid, string or byte[].
        /// </summary>
        public List<object[]> Rows = new List<object[]>();

        /// <summary>The count for DONE: rows affected or returned; -1 when the statement has none (SET, USE, DDL).</summary>
        public long RowCount = -1;

        /// <summary>The database the session switched to (USE), or null.</summary>
        public string NewDatabase;

        /// <summary>For "insert bulk [t] (...)": the target table and the columns whose rows the client sends next (BULKLOAD).</summary>
        public string BulkTable;
        public ResultColumn[] BulkColumns;
    }

    /// <summary>A SQL Server error, sent as an ERROR token.</summary>
    public sealed class SqlError : Exception
    {
        public SqlError(int number, string message, byte severity = 16, byte state = 1) : base(message)
        {
            Number = number;
            Severity = severity;
            State = state;
        }

        public int Number { get; }
        public byte Severity { get; }
        public byte State { get; }
    }

    /// <summary>A parameter of an RPC call (sp_executesql), with its declared SQL Server type and value.</summary>
    public sealed class Parameter
    {
        public string Name;       // with the @
        public string TypeName;   // as in ResultColumn.TypeName
        public int MaxLength;
        public byte Precision, Scale;
        public object Value;      // null for NULL; CLR values as in StatementResult.Rows
    }

    // The SQL layer (SqlEngine.cs) provides:
    //   public sealed partial class SqlEngine
    //   {
    //       public SqlEngine(string dataFolder);                        // a database = <dataFolder>/<name>.db
    //       public Session Open(string database);                       // throws SqlError 4060 for an unknown database; null/empty = master
    //       public IEnumerable<StatementResult> Execute(Session session, string batch, IReadOnlyList<Parameter> parameters);
    //                                                                   // runs the statements one by one as it is enumerated;
    //                                                                   // a failing statement throws SqlError (the batch stops)
    //       public void Begin(Session session); Commit(Session); Rollback(Session);   // explicit transactions (TransMgr)
    //       public long BulkInsert(Session session, string table, ResultColumn[] columns, IEnumerable<object[]> rows);
    //       public void Reset(Session session);                         // connection reset: roll back, back to the login database
    //       public void Close(Session session);
    //   }
    //   public sealed partial class Session { public string Database { get; } public bool InTransaction { get; } ... }
}
