/*
 * Reports the database server behind the given connection as a telemetry target system, with
 * version and platform flags as extra info.
 */
using System.Collections.Generic;
using SelsaRen.Common.Db;

namespace SelsaRen.Pump.Core.Telemetry.Sensors
{
    public class ConnectionSensor : BaseSensor
    {
        #region Members
        private Database m_db;
        #endregion
        public ConnectionSensor(Database db, string category, string featureName) : base(category, featureName)
        {
            m_db = db;
        }

        /// <inheritdoc />
        public override void SendData()
        {
            // Connects first so the version and platform properties read below come from the
            // server. If Connect throws, the exception reaches the caller and nothing is sent.
            m_db.Connect();
            // string.Format turns a null value into an empty string instead of throwing.
            this.AdditionalInfo = new Dictionary<string, string>
                                  {
                                      {"DatabaseVersion", string.Format("{0}", m_db.DBVersion)},
                                      {"IsSqlAzure", string.Format("{0}", m_db.IsSQLAzure)},
                                      {"IsSqlOnLinux", string.Format("{0}", m_db.IsSQLOnLinux)}
                                  };
            this.Telemetry.LogTargetSystem("Database",
                "Microsoft SQL Server",
                string.Format("{0}", m_db.ServerVersion),
                this.AdditionalInfo);
        }
    }
}
