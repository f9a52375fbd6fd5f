/*
 * Logon form that can enable or disable the server and database combo boxes inside its SQL Server
 * data-source editor. Setting DbControlsDisabled stores the flag and at once walks a fixed chain
 * of named child controls to apply it; the field starts true, but the controls change only when
 * the setter runs.
 */
using SelsaRen.Common.UI;
using System.Windows.Forms;
using SelsaRen.Common.UI.Forms;

namespace Program.UI.Forms
{
    public class AddConnectionForm : FormLogonEx
    {
        #region Constants

        /// <summary>
        /// Names of the nested controls, outermost first, matched exactly by DisableControls.
        /// </summary>
        private const string TABS_CONNECTION = "tabsConnection";
        private const string TAB_LOGIN = "tabLogin";
        private const string SQL_SERVER_DATA_SOURCE_EDITOR_1 = "sqlServerDatasourceEditor1";
        private const string CMB_SERVERS = "cmbServers";
        private const string CMB_DATABASE = "cmbDatabase";

        #endregion

        #region Class member declarations

        private bool dbControlsDisabled = true;

        #endregion

        #region Constructors

        public AddConnectionForm(SelsaRen.Common.Db.IDatabaseInfo databaseInfo):base(databaseInfo)
        {
        }

        public AddConnectionForm(SelsaRen.Common.Db.IDatabaseInfo databaseInfo, bool isApply) : base(databaseInfo)
        {
        }

        #endregion

        #region Properties
        public bool DbControlsDisabled
        {
            get { return dbControlsDisabled; }
            set
            {
                dbControlsDisabled = value;
                DisableControls();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Searches only the direct children of parent, not deeper levels, using a case-sensitive
        /// ordinal match; returns the first match or null.
        /// </summary>
        private Control FindChildControl(Control parent, string name)
        {
            foreach (Control c in parent.Controls)
            {
                if (string.Compare(c.Name, name, System.StringComparison.Ordinal) == 0)
                {
                    return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Descends tabsConnection, then tabLogin, then the data-source editor, returning quietly
        /// if any level is missing. Each combo found gets Enabled set to the opposite of the flag,
        /// so true disables both.
        /// </summary>
        private void DisableControls()
        {
            Control ctlTabsConnection = FindChildControl(this, TABS_CONNECTION);

            if (ctlTabsConnection == null)
            {
                return;
            }

            Control ctlTabLogin = FindChildControl(ctlTabsConnection, TAB_LOGIN);

            if (ctlTabLogin == null)
            {
                return;
            }

            Control ctlSqlServerDataSourceEditor = FindChildControl(ctlTabLogin, SQL_SERVER_DATA_SOURCE_EDITOR_1);
            
            if (ctlSqlServerDataSourceEditor == null)
            {
                return;
            }

            Control ctlCmbServers = FindChildControl(ctlSqlServerDataSourceEditor, CMB_SERVERS);
            if (ctlCmbServers != null)
            {
                ctlCmbServers.Enabled = !dbControlsDisabled;
            }

            Control ctlCmbDatabase = FindChildControl(ctlSqlServerDataSourceEditor, CMB_DATABASE);
            if (ctlCmbDatabase != null)
            {
                ctlCmbDatabase.Enabled = !dbControlsDisabled;
            }
        }
        #endregion
    }
}
