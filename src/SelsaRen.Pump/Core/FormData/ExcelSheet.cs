/*
 * Holds a worksheet name with start and end cell strings, stored exactly as passed in with no
 * checks.
 */
namespace SelsaRen.Pump.Core.FormData
{
    internal sealed class ExcelSheet
    {
        private readonly string m_name;
        private readonly string m_startCell;
        private readonly string m_endCell;

        public ExcelSheet(string name, string startCell, string endCell)
        {
            m_name = name;
            m_startCell = startCell;
            m_endCell = endCell;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string StartCell
        {
            get { return m_startCell; }
        }

        public string EndCell
        {
            get { return m_endCell; }
        }

        /// <summary>
        /// Only the name is returned, so anything that formats a sheet as text shows just its name.
        /// </summary>
        public override string ToString()
        {
            return m_name;
        }
    }
}
