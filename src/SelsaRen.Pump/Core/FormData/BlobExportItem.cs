/*
 * Pairs table or query metadata with a flag saying which it is, and builds its display name: a
 * table shows its full name, a query its short name followed by " (Query)".
 */
using SelsaRen.Pump.Engine.Database;

namespace SelsaRen.Pump.Core.FormData
{
    internal sealed class BlobExportItem
    {
        private readonly ITableInfo m_info;
        private readonly bool m_isTable;

        public BlobExportItem(ITableInfo info, bool isTable)
        {
            m_info = info;
            m_isTable = isTable;
        }

        public string Name
        {
            get { return m_isTable ? m_info.FullName : string.Format("{0} (Query)", m_info.Name); }
        }

        public ITableInfo Info
        {
            get { return m_info; }
        }

        public bool IsTable
        {
            get { return m_isTable; }
        }
    }
}
