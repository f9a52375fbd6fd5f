/*
 * Wraps an existing ITableInfo and replaces its column list with a chosen subset, so an export can
 * cover only some columns. Name, schema, owner and the other identity properties read through to
 * the wrapped object on every access. The database and server names and the three row counts are
 * held here and set independently of it.
 */
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Common.Scripting;
using System.Collections.Generic;

namespace SelsaRen.Pump.Core.FormData
{
    internal sealed class ExportTableInfo : ITableInfo
    {
        private string m_databaseName;
        private string m_serverName;
        private readonly List<IColumnInfo> m_exportColumns = new List<IColumnInfo>();
        private readonly ITableInfo m_tableInfo;

        public ExportTableInfo(ITableInfo tableInfo, IEnumerable<IColumnInfo> exportColumns)
        {
            m_tableInfo = tableInfo;
            // AddRange enumerates the given columns once into this private list, so the exported
            // set is fixed at construction.
            m_exportColumns.AddRange(exportColumns);
        }

        public int RowCount { get; set; }

        public long PreProcessRowCount { get; set; }

        public long PostProcessRowCount { get; set; }

        public SqlTable BaseTable { get; }

        public IEnumerable<IColumnInfo> Columns
        {
            get { return m_exportColumns; }
        }

        public string FullName
        {
            get { return m_tableInfo.FullName; }
        }

        public bool IsView
        {
            get { return m_tableInfo.IsView; }
        }

        public string Name
        {
            get { return m_tableInfo.Name; }
        }

        public string Owner
        {
            get { return m_tableInfo.Owner; }
        }

        public string QualifiedName
        {
            get { return m_tableInfo.QualifiedName; }
        }

        public string Schema
        {
            get { return m_tableInfo.Schema; }
        }

        public string DatabaseName
        {
            get { return m_databaseName; }
            set { m_databaseName = value; }
        }

        public string ServerName
        {
            get { return m_serverName; }
            set { m_serverName = value; }
        }

        public SqlView BaseView { get; }
    }
}
