/*
 * Builds the options dialog in code, loads the current GuiOptions values into its editors, and
 * writes them back when OK is pressed. The constructor runs InitializeComponent before
 * LoadOptions, because LoadOptions fills controls that InitializeComponent creates. The OK button
 * calls SaveOptions and sets DialogResult only when it returns true, so a value that fails
 * validation keeps the dialog open. UpdateEnabledState keeps the editors that depend on the
 * error-handling and editor choices in step with those two radio groups.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SelsaRen.Common.Editor;
using SelsaRen.Common.UI;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Controls.Options;
using SelsaRen.Pump.UI.Controls.Options.Import;

namespace SelsaRen.Pump.UI.Forms
{
    /// <summary>
    /// The application options (<see cref="GuiOptions"/>): what happens at start, the output elements written to
    /// scripts, triggers and constraints during import, error handling, the script editor, the theme, updates and
    /// telemetry. OK saves the options; Cancel leaves them unchanged.
    /// </summary>
    public class OptionsForm : XtraForm
    {
        /// <summary>
        /// These are the values of the error-handling radio items. They fold three separate
        /// GuiOptions flags into one choice.
        /// </summary>
        private const int ERRORS_PROMPT = 0;
        private const int ERRORS_ABORT = 1;
        private const int ERRORS_IGNORE = 2;

        /// <summary>
        /// LoadOptions extends this list with the default theme and the stored theme.
        /// </summary>
        private static readonly string[] s_themes = { "Visual Studio 2013 Light", "Visual Studio 2013 Dark", "Visual Studio 2013 Blue" };

        private AccordionControl acPages;
        private NavigationFrame nfPages;
        private RadioGroup rgStartType;
        private CheckEdit ceCheckForUpdates;
        private CheckEdit ceTelemetry;
        private OutputElements m_outputElements;
        private DisableTriggers m_disableTriggers;
        private RadioGroup rgErrorHandling;
        private RadioGroup rgDefaultAction;
        private RadioGroup rgEditor;
        private TextEdit teEditorPath;
        private TextEdit teEditorArguments;
        private SimpleButton btnBrowseEditor;
        private RadioGroup rgTheme;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        /// <summary>
        /// Initializes the form with the current options.
        /// </summary>
        public OptionsForm()
        {
            InitializeComponent();
            LoadOptions();
        }

        private void LoadOptions()
        {
            var options = GuiOptions.Instance;

            rgStartType.EditValue = options.StartType;
            ceCheckForUpdates.Checked = options.CheckForUpdatesAtStartup;
            ceTelemetry.Checked = options.TelemetryOn;

            ((IOptions)m_outputElements).GetGuiOptions();

            m_disableTriggers.DisableConstrains = options.DisableConstrains;
            m_disableTriggers.DisableDeleteTriggers = options.DisableDeleteTriggers;
            m_disableTriggers.DisableInsertTriggers = options.DisableInsertTriggers;
            m_disableTriggers.DisableUpdateTriggers = options.DisableUpdateTriggers;

            // Ignore wins over abort, and prompt is used only when neither is set. For example,
            // with both IsIgnoreAllErrors and IsAbortOnFirstError true, the value is ERRORS_IGNORE
            // (2).
            rgErrorHandling.EditValue = options.IsIgnoreAllErrors ? ERRORS_IGNORE : options.IsAbortOnFirstError ? ERRORS_ABORT : ERRORS_PROMPT;
            rgDefaultAction.EditValue = options.IsDefaultPromptActionContinue ? ErrorAction.Continue : ErrorAction.Abort;

            rgEditor.EditValue = options.CurrentEditorType;
            teEditorPath.Text = options.OtherEditorString;
            teEditorArguments.Text = options.OtherEditorArguments;

            var theme = string.IsNullOrEmpty(options.Theme) ? Theming.GetDefaultTheme() : options.Theme;
            // Union drops duplicates, so a stored theme that is already built in appears once. A
            // theme outside the list gets its own item, which lets the EditValue set below match
            // an item.
            foreach (var name in s_themes.Union(new[] { Theming.GetDefaultTheme(), theme }))
            {
                rgTheme.Properties.Items.Add(new RadioGroupItem(name, name));
            }
            // rgTheme is created without items, so its height is recomputed here with the same
            // 26-per-item-plus-4 rule. Three items give 82.
            rgTheme.Height = 26 * rgTheme.Properties.Items.Count + 4;
            rgTheme.EditValue = theme;

            // Called explicitly so the dependent editors match the loaded values even when loading
            // changed no EditValue.
            UpdateEnabledState();
        }

        /// <summary>
        /// Writes the edited values to <see cref="GuiOptions"/> and saves them.
        /// </summary>
        /// <returns>False when a value is not valid (the user was told); the options are then unchanged.</returns>
        internal bool SaveOptions()
        {
            // Validation runs before any assignment, so a failure leaves GuiOptions untouched.
            if (!m_outputElements.ValidateHeader())
            {
                return false;
            }

            var options = GuiOptions.Instance;

            options.StartType = (StartType)rgStartType.EditValue;
            options.CheckForUpdatesAtStartup = ceCheckForUpdates.Checked;
            options.TelemetryOn = ceTelemetry.Checked;

            m_outputElements.SetGuiOptions();

            options.DisableConstrains = m_disableTriggers.DisableConstrains;
            options.DisableDeleteTriggers = m_disableTriggers.DisableDeleteTriggers;
            options.DisableInsertTriggers = m_disableTriggers.DisableInsertTriggers;
            options.DisableUpdateTriggers = m_disableTriggers.DisableUpdateTriggers;

            // The cast needs EditValue to hold a boxed int. The item values and LoadOptions supply
            // one.
            var errors = (int)rgErrorHandling.EditValue;
            options.IsIgnoreAllErrors = errors == ERRORS_IGNORE;
            options.IsAbortOnFirstError = errors == ERRORS_ABORT;
            // Exactly one of the three flags ends up true.
            options.IsPromptUserForAnAction = errors == ERRORS_PROMPT;
            options.IsDefaultPromptActionContinue = (ErrorAction)rgDefaultAction.EditValue == ErrorAction.Continue;
            // The two default-action flags are kept as exact opposites.
            options.IsDefaultPromptActionAbort = !options.IsDefaultPromptActionContinue;

            options.CurrentEditorType = (EditorType)rgEditor.EditValue;
            options.OtherEditorString = teEditorPath.Text;
            options.OtherEditorArguments = teEditorArguments.Text;

            options.Theme = (string)rgTheme.EditValue;
            // The skin changes at once, before the options are written.
            UserLookAndFeel.Default.SetSkinStyle(options.Theme);

            options.SaveOptions();
            return true;
        }

        private void UpdateEnabledState()
        {
            // Equals compares the boxed EditValue with the value. The default prompt action only
            // matters when prompting, and the path, arguments and Browse button only matter for
            // the NOTEPAD item, which is captioned "External editor".
            rgDefaultAction.Enabled = Equals(rgErrorHandling.EditValue, ERRORS_PROMPT);
            teEditorPath.Enabled = teEditorArguments.Enabled = btnBrowseEditor.Enabled = Equals(rgEditor.EditValue, EditorType.NOTEPAD);
        }

        private void BrowseEditor()
        {
            // The dialog opens at the current path. Cancelling leaves the text as it is.
            using (var dialog = new OpenFileDialog { Title = "External editor", FileName = teEditorPath.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    teEditorPath.Text = dialog.FileName;
                }
            }
        }

        private static RadioGroup CreateRadioGroup(string name, params RadioGroupItem[] items)
        {
            // The height gives 26 pixels per item plus 4. For example, three items give 82.
            var radioGroup = new RadioGroup { Name = name, Size = new Size(400, 26 * items.Length + 4) };
            radioGroup.Properties.Items.AddRange(items);
            return radioGroup;
        }

        private static LabelControl CreateTitle(string text)
        {
            return new LabelControl
            {
                Text = text,
                Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold),
                Margin = new Padding(3, 12, 3, 6)
            };
        }

        /// <summary>
        /// Each call adds a navigation page and an accordion element whose click selects that page.
        /// Call order sets the page order, and InitializeComponent selects index 0, so at least one
        /// page must be added first.
        /// </summary>
        private void AddPage(string name, string caption, params Control[] controls)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            panel.Controls.AddRange(controls);
            var page = new NavigationPage { Name = "np" + name, Caption = caption };
            page.Controls.Add(panel);
            nfPages.Controls.Add(page);
            nfPages.Pages.Add(page);

            var element = new AccordionControlElement { Name = "ace" + name, Text = caption, Style = ElementStyle.Item };
            element.Click += (sender, args) => nfPages.SelectedPage = page;
            acPages.Elements.Add(element);
        }

        /// <summary>
        /// Controls.Add adds nfPages first and buttons last, so docking places buttons at the
        /// bottom, then acPages on the left, and nfPages fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            acPages = new AccordionControl { Name = "acPages", Dock = DockStyle.Left, Width = 160, AllowItemSelection = true };
            nfPages = new NavigationFrame { Name = "nfPages", Dock = DockStyle.Fill, Padding = new Padding(8, 0, 0, 0) };

            rgStartType = CreateRadioGroup("rgStartType",
                new RadioGroupItem(StartType.NewProject, "Create a new project"),
                new RadioGroupItem(StartType.LastProject, "Open the last saved project"),
                new RadioGroupItem(StartType.None, "Do nothing"));
            ceCheckForUpdates = new CheckEdit { Name = "ceCheckForUpdates", Text = "Check for updates at startup", AutoSize = true };
            ceTelemetry = new CheckEdit { Name = "ceTelemetry", Text = "Send anonymous usage data to help improve the product", AutoSize = true };
            AddPage("General", "General", CreateTitle("At startup"), rgStartType, CreateTitle("Updates"), ceCheckForUpdates,
                CreateTitle("Telemetry"), ceTelemetry);

            m_outputElements = new OutputElements { Name = "outputElements", Size = new Size(420, 260) };
            AddPage("Output", "Output elements", m_outputElements);

            m_disableTriggers = new DisableTriggers { Name = "disableTriggers", Size = new Size(420, 160) };
            AddPage("Import", "Import", CreateTitle(GuiStrings.Import), m_disableTriggers);

            rgErrorHandling = CreateRadioGroup("rgErrorHandling",
                new RadioGroupItem(ERRORS_PROMPT, "Prompt for an action"),
                new RadioGroupItem(ERRORS_ABORT, "Abort on the first error"),
                new RadioGroupItem(ERRORS_IGNORE, "Ignore all errors"));
            rgDefaultAction = CreateRadioGroup("rgDefaultAction",
                new RadioGroupItem(ErrorAction.Continue, "Continue"),
                new RadioGroupItem(ErrorAction.Abort, "Abort"));
            rgErrorHandling.EditValueChanged += (sender, args) => UpdateEnabledState();
            AddPage("Errors", "Error handling", CreateTitle("When an error occurs"), rgErrorHandling,
                CreateTitle("Default action of the prompt"), rgDefaultAction);

            rgEditor = CreateRadioGroup("rgEditor",
                new RadioGroupItem(EditorType.RICH, "Built-in editor"),
                new RadioGroupItem(EditorType.NOTEPAD, "External editor"),
                new RadioGroupItem(EditorType.SSMS, "SQL Server Management Studio"));
            teEditorPath = new TextEdit { Name = "teEditorPath", Width = 360 };
            teEditorArguments = new TextEdit { Name = "teEditorArguments", Width = 360 };
            btnBrowseEditor = new SimpleButton { Name = "btnBrowseEditor", Text = "Browse..." };
            rgEditor.EditValueChanged += (sender, args) => UpdateEnabledState();
            btnBrowseEditor.Click += (sender, args) => BrowseEditor();
            AddPage("Editor", "Editor", CreateTitle("Open scripts in"), rgEditor, new LabelControl { Text = "External editor:" },
                teEditorPath, btnBrowseEditor, new LabelControl { Text = "Arguments:" }, teEditorArguments);

            rgTheme = CreateRadioGroup("rgTheme");
            AddPage("Theme", "Theme", CreateTitle("Theme"), rgTheme);

            btnOk = new SimpleButton { Name = "btnOk", Text = GuiStrings.OkCaption };
            btnCancel = new SimpleButton { Name = "btnCancel", Text = GuiStrings.Cancel, DialogResult = DialogResult.Cancel };
            btnOk.Click += (sender, args) =>
            {
                if (SaveOptions())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);

            Controls.Add(nfPages);
            Controls.Add(acPages);
            Controls.Add(buttons);
            acPages.SelectedElement = acPages.Elements[0];
            nfPages.SelectedPage = nfPages.Pages[0];

            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(640, 420);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Padding = new Padding(7);
            Text = "Options";
        }
    }
}
