using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Properties;

namespace SelsaRen.Pump.UI.Controls
{
    /// <summary>
    /// Page of the new project dialog where the user chooses what the project does: export data from the
    /// database to files, or import data from files and other databases into it.
    /// </summary>
    public class ActionTypeControl : XtraUserControl
    {
        private const string EXPORT_DESC = "Export data of the checked tables and views to files (CSV, Excel, JSON, SQL, XML and more) or to another database.";
        private const string IMPORT_DESC = "Import data from files or from another database into the tables of the database.";

        private readonly LabelControl m_lblTitle;
        private readonly RadioGroup m_rgAction;
        private readonly LabelControl m_lblDescription;

        /// <summary>
        /// Initializes the control with Export selected.
        /// </summary>
        public ActionTypeControl()
        {
            m_lblTitle = new LabelControl
            {
                Text = GuiStrings.Action,
                Dock = DockStyle.Top,
                Font = new Font(Font.FontFamily, 11F, FontStyle.Bold),
                Padding = new Padding(0, 0, 0, 8)
            };

            m_rgAction = new RadioGroup { Name = "rgAction", Dock = DockStyle.Top, Height = 64 };
            m_rgAction.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(ActionType.Export, GuiStrings.Export),
                new RadioGroupItem(ActionType.Import, GuiStrings.Import)
            });
            m_rgAction.EditValue = ActionType.Export;
            m_rgAction.EditValueChanged += (sender, args) => ShowDescription();

            m_lblDescription = new LabelControl
            {
                Dock = DockStyle.Fill,
                AutoSizeMode = LabelAutoSizeMode.None,
                Padding = new Padding(0, 8, 0, 0)
            };

            Controls.Add(m_lblDescription);
            Controls.Add(m_rgAction);
            Controls.Add(m_lblTitle);
            Padding = new Padding(12);
            ShowDescription();
        }

        /// <summary>
        /// Gets or sets the chosen action.
        /// </summary>
        public ActionType SelectedActionType
        {
            get { return (ActionType)m_rgAction.EditValue; }
            set { m_rgAction.EditValue = value; }
        }

        private void ShowDescription()
        {
            m_lblDescription.Text = SelectedActionType == ActionType.Export ? EXPORT_DESC : IMPORT_DESC;
        }
    }
}
