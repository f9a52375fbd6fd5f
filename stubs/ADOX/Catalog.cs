// A stand-in for the ADOX COM interop (Microsoft ADO Ext. for DDL and Security), written for this project.
// Creating an Access database needs Microsoft's ADOX/ACE on Windows, so Create only reports that it is not supported here.
using System;

namespace ADOX
{
    /// <summary>
    /// Stand-in for the ADOX catalog, the COM object which creates Microsoft Access databases
    /// </summary>
    public class Catalog
    {
        private readonly Connection m_activeConnection = new Connection();

        /// <summary>
        /// Connection opened by <see cref="Create"/> (a VARIANT in the interop, hence dynamic)
        /// </summary>
        public dynamic ActiveConnection
        {
            get { return m_activeConnection; }
        }

        /// <summary>
        /// Creates a new Access database described by the connection string
        /// </summary>
        /// <param name="connectionString">OLE DB connection string naming the provider and the database file</param>
        /// <returns>The open connection</returns>
        /// <exception cref="PlatformNotSupportedException">Always: the stand-in cannot create Access databases</exception>
        public object Create(string connectionString)
        {
            throw new PlatformNotSupportedException(
                "Creating Microsoft Access databases needs ADOX and the Microsoft Access Database Engine (ACE OLE DB provider) on Windows.");
        }
    }

    /// <summary>
    /// Connection held by a <see cref="Catalog"/>; never opened by the stand-in
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Closes the connection (nothing to do, it is never opened)
        /// </summary>
        public void Close()
        {
        }
    }
}
