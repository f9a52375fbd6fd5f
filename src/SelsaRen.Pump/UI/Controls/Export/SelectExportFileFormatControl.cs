/*
 * Lets the user pick one export output format from a grid of format buttons and stores that choice
 * on the main form's current project. The constructor wires click handlers, loads icons, checks
 * the button that matches a format already stored on the project, and then hides every options
 * button except the one beside the checked format. Clicking a format button goes through
 * ShowExportOptionsButtons. That method resets the checked state and the options-button
 * visibility, then writes both ExportFileFormat and a newly built ExportConfiguration onto the
 * project. Clicking an options button opens a modal ExportOptions dialog, with its preview hidden
 * for BLOB and Database. The state this control shares lives outside it, in
 * MainForm.Instance.Project and, for three formats, GuiOptions.Instance.
 */
using BackColorType = SelsaRen.Common.UI.BackColorType;
using Icons = SelsaRen.Common.UI.Icons;
using IconsExtensions = SelsaRen.Common.UI.IconsExtensions;

namespace SelsaRen.Pump.UI.Controls.Export
{
    public partial class SelectExportFileFormatControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region Variables
        private static SelectExportFileFormatControl m_instance;
        /// <summary>
        /// Backing store for FormatOptions. Nothing in this class reads or sets it except through
        /// that property.
        /// </summary>
        private DevExpress.XtraEditors.XtraUserControl m_formatOptions;
        /// <summary>
        /// GetFormat returns this value unchanged. Inside ShowExportOptionsButtons the name format
        /// means that method's parameter, not this field.
        /// </summary>
        private string format = "none";
        #endregion

        #region Initialization
        /// <summary>
        /// The call order matters. InitializeComponent must run first, because every later step
        /// touches buttons it creates. StartUp must come before HideExportOptionsButtons, because
        /// that step keeps an options button visible only when its format button is already
        /// checked. If the two were swapped, every options button would be hidden, including the
        /// one for a format the project already holds.
        /// </summary>
        public SelectExportFileFormatControl()
        {
            InitializeComponent();
            InitializeEvents();
            SetIcons();
            // Reads MainForm.Instance.Project, so the main form and its project must exist before
            // this control is built. A null Instance or Project throws NullReferenceException
            // here.
            StartUp();
            // The designer never sets Visible, so every options button starts visible under the
            // WinForms default. This pass hides them all except the one paired with a format that
            // StartUp checked.
            HideExportOptionsButtons();
            InitializeTooltips();
        }

        /// <summary>
        /// Initializes tooltips
        /// </summary>
        private void InitializeTooltips()
        {
            // Fills the info tip next to the "Select output type" title with two strings from the
            // Properties.Tooltips resources.
            infoTipControl1.SetTooltip(Properties.Tooltips.SELECT_OUTPUT_TYPE_DESC, Properties.Tooltips.SELECT_OUTPUT_TYPE);
        }
        #endregion

        #region Properties
        /// <summary>
        /// A settable slot for an options control. The getter returns exactly what the setter
        /// stored, null included, and nothing in this class creates a value for it.
        /// </summary>
        public DevExpress.XtraEditors.XtraUserControl FormatOptions
        {
            get
            {
                return m_formatOptions;
            }
            set
            {
                m_formatOptions = value;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Sets UI for project
        /// </summary>
        private void StartUp()
        {        
            // When the project has no stored format, no button is checked, so
            // HideExportOptionsButtons later hides all sixteen options buttons.
            if (UI.Forms.MainForm.Instance.Project.IsExportFileFormatSelected)
            {
                // Only Checked is set here. Unlike a click, this path doesn't write
                // ExportFileFormat or replace ExportConfiguration, so the project's existing
                // configuration is left untouched. Example: a stored Json format checks btnJson,
                // and btnJsonOptions is then the only options button left visible.
                switch (UI.Forms.MainForm.Instance.Project.ExportFileFormat)
                {
                    case Engine.ExportFileFormat.Access:
                        btnAccess.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Blob:
                        btnBlob.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Csv:
                        btnCsv.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Database:
                        btnDatabase.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Dbf:
                        btnDbf.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Excel:
                        btnExcel.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Html:
                        btnHtml.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Json:
                        btnJson.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Ods:
                        btnOds.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Odt:
                        btnOdt.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Pdf:
                        btnPdf.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Rtf:
                        btnRtf.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Sql:
                        btnSql.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Text:
                        btnText.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Word:
                        btnWord.Checked = true;
                        break;
                    case Engine.ExportFileFormat.Xml:
                        btnXml.Checked = true;
                        break;
                    // An enum value with no matching case leaves every format button unchecked.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Initializes events
        /// </summary>
        private void InitializeEvents()
        {
            // Handlers for the options buttons. Only Blob and Database pass true, which hides the
            // dialog's preview; every other format passes false and keeps it. The handlers capture
            // no state, so each click opens its own dialog.
            btnBlobOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(true);
            };
            btnCsvOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnDatabaseOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(true);
            };
            btnDbfOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnHtmlOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnJsonOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnAccessOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnExcelOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnWordOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnOdsOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnOdtOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnPdfOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnRtfOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnSqlOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnTextOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            btnXmlOptions.Click += (sender, args) =>
            {
                LoadExportOptionsForm(false);
            };
            // Each format-button handler passes a fixed key string to ShowExportOptionsButtons.
            // The key must exactly match a case label there, because the string switch is ordinal
            // and case-sensitive. A key that doesn't match makes the click do nothing.
            btnBlob.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Blob");
            };
            btnCsv.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Csv");
            };
            btnDatabase.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Database");
            };
            btnDbf.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Dbf");
            };
            btnHtml.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Html");
            };
            btnJson.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Json");
            };
            btnAccess.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Access");
            };
            btnExcel.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Excel");
            };
            btnWord.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Word");
            };
            btnOds.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Ods");
            };
            btnOdt.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Odt");
            };
            btnPdf.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Pdf");
            };
            btnRtf.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Rtf");
            };
            btnSql.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Sql");
            };
            btnText.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Text");
            };
            btnXml.Click += (sender, args) =>
            {
                ShowExportOptionsButtons("Xml");
            };
        }
        /// <summary>
        /// Loads export options form
        /// </summary>
        public void LoadExportOptionsForm(bool hidePreview)
        {
            // Each call builds a new dialog, and the using block disposes it once ShowDialog
            // returns.
            using (var exportOptionsForm = new UI.Forms.ExportOptions())
            {
                // HidePreview has to be called before ShowDialog, because ShowDialog blocks until
                // the dialog closes.
                if (hidePreview)
                   exportOptionsForm.HidePreview();

                // Modal call that returns only after the user closes the dialog. Its DialogResult
                // is discarded.
                exportOptionsForm.ShowDialog();
            }
        }

        /// <summary>
        /// Shows export options buttons
        /// </summary>
        /// <param name="format">Gets clicked output format</param>
        public void ShowExportOptionsButtons(string format)
        {
            // Each case runs the same steps in the same order: hide all options buttons, reveal
            // the chosen format's options button, clear every check, check the chosen button, then
            // store the format enum and a new configuration on the project. Hiding has to come
            // before revealing, because HideAllExportOptionsButtons would otherwise undo the
            // reveal. Clicking the same format again still replaces ExportConfiguration with a new
            // object, so whatever was set on the previous object is no longer referenced by the
            // project.
            switch (format)
            {
                case "Access":
                    HideAllExportOptionsButtons();
                    btnAccessOptions.Visible = true;
                    UncheckAll();
                    btnAccess.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Access;
                    // Access gets a default AccessExportConfiguration, with nothing copied from
                    // GuiOptions.
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.AccessExportConfiguration();
                    break;
                case "Blob":
                    HideAllExportOptionsButtons();
                    btnBlobOptions.Visible = true;
                    UncheckAll();
                    btnBlob.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Blob;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.BlobExportConfiguration();
                    break;
                case "Csv":
                    HideAllExportOptionsButtons();
                    btnCsvOptions.Visible = true;
                    UncheckAll();
                    btnCsv.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Csv;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.CsvExportConfiguration();
                    break;
                case "Database":
                    HideAllExportOptionsButtons();
                    btnDatabaseOptions.Visible = true;
                    UncheckAll();
                    btnDatabase.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Database;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.DatabaseExportConfiguration();
                    break;
                case "Dbf":
                    HideAllExportOptionsButtons();
                    btnDbfOptions.Visible = true;
                    UncheckAll();
                    btnDbf.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Dbf;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.DbfExportConfiguration();
                    break;
                case "Excel":
                    HideAllExportOptionsButtons();
                    btnExcelOptions.Visible = true;
                    UncheckAll();
                    btnExcel.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Excel;
                    // Excel, Ods and Sql are the only cases that seed the new configuration from
                    // GuiOptions.Instance. IncludeFileHeader and the first SetFileHeaderOptions
                    // argument both take GuiOptions.Instance.Header. Example: with Header false,
                    // IncludeFileHeader is false and false is passed again as the header flag,
                    // alongside the author, legal and date-time values.
                    var excelConfiguration = new Engine.Configuration.ExcelExportConfiguration();
                    excelConfiguration.IncludeFileHeader = GuiOptions.Instance.Header;
                    excelConfiguration.SetFileHeaderOptions (GuiOptions.Instance.Header,
                        GuiOptions.Instance.Author, GuiOptions.Instance.AuthorText,
                        GuiOptions.Instance.Legal, GuiOptions.Instance.LegalText, GuiOptions.Instance.DateTime);
                    // The configuration is handed to the project only after its header options are
                    // set, so the project receives it already seeded.
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = excelConfiguration;
                    break;
                case "Html":
                    HideAllExportOptionsButtons();
                    btnHtmlOptions.Visible = true;
                    UncheckAll();
                    btnHtml.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Html;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.HtmlExportConfiguration();
                    break;
                case "Json":
                    HideAllExportOptionsButtons();
                    btnJsonOptions.Visible = true;
                    UncheckAll();
                    btnJson.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Json;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.JsonExportConfiguration();
                    break;
                case "Ods":
                    HideAllExportOptionsButtons();
                    btnOdsOptions.Visible = true;
                    UncheckAll();
                    btnOds.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Ods;
                    // Same GuiOptions seeding as the Excel case, applied to an
                    // OdsExportConfiguration.
                    var odsConfiguration = new Engine.Configuration.OdsExportConfiguration();
                    odsConfiguration.IncludeFileHeader = GuiOptions.Instance.Header;
                    odsConfiguration.SetFileHeaderOptions(GuiOptions.Instance.Header,
                        GuiOptions.Instance.Author, GuiOptions.Instance.AuthorText,
                        GuiOptions.Instance.Legal, GuiOptions.Instance.LegalText, GuiOptions.Instance.DateTime);
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = odsConfiguration;
                    break;
                case "Odt":
                    HideAllExportOptionsButtons();
                    btnOdtOptions.Visible = true;
                    UncheckAll();
                    btnOdt.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Odt;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.OdtExportConfiguration();
                    break;
                case "Pdf":
                    HideAllExportOptionsButtons();
                    btnPdfOptions.Visible = true;
                    UncheckAll();
                    btnPdf.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Pdf;
                    // PDF has no configuration class of its own here. It reuses
                    // WordExportConfiguration with Version set to WordVersion.Pdf, while
                    // ExportFileFormat still records Pdf.
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.WordExportConfiguration()
                    {
                        Version = Engine.Configuration.WordVersion.Pdf
                    };
                    break;
                case "Rtf":
                    HideAllExportOptionsButtons();
                    btnRtfOptions.Visible = true;
                    UncheckAll();
                    btnRtf.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Rtf;
                    // Follows the same pattern as the Pdf case and differs only in using
                    // WordVersion.Rtf.
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.WordExportConfiguration()
                    {
                        Version = Engine.Configuration.WordVersion.Rtf
                    };
                    break;
                case "Sql":
                    HideAllExportOptionsButtons();
                    btnSqlOptions.Visible = true;
                    UncheckAll();
                    btnSql.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Sql;
                    // Same GuiOptions header seeding as the Excel and Ods cases.
                    var sqlConfiguration = new Engine.Configuration.SqlExportConfiguration();
                    sqlConfiguration.IncludeFileHeader = GuiOptions.Instance.Header;
                    sqlConfiguration.SetFileHeaderOptions(GuiOptions.Instance.Header,
                        GuiOptions.Instance.Author, GuiOptions.Instance.AuthorText,
                        GuiOptions.Instance.Legal, GuiOptions.Instance.LegalText, GuiOptions.Instance.DateTime);
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = sqlConfiguration;
                    break;
                case "Text":
                    HideAllExportOptionsButtons();
                    btnTextOptions.Visible = true;
                    UncheckAll();
                    btnText.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Text;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.TextExportConfiguration();
                    break;
                case "Word":
                    HideAllExportOptionsButtons();
                    btnWordOptions.Visible = true;
                    UncheckAll();
                    btnWord.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Word;
                    // Word gets WordExportConfiguration with Version left at that class's own
                    // default.
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.WordExportConfiguration();
                    break;
                case "Xml":
                    HideAllExportOptionsButtons();
                    btnXmlOptions.Visible = true;
                    UncheckAll();
                    btnXml.Checked = true;
                    UI.Forms.MainForm.Instance.Project.ExportFileFormat = Engine.ExportFileFormat.Xml;
                    UI.Forms.MainForm.Instance.Project.ExportConfiguration = new Engine.Configuration.XmlExportConfiguration();
                    break;
                // An unrecognized key changes nothing: visibility, checks and the project all keep
                // their current state.
                default:
                    break;
            }
        }        

        /// <summary>
        /// Sets icons for buttons
        /// </summary>
        private void SetIcons()
        {
            // The designer sets every Image to null, so the icons come only from here, after
            // InitializeComponent has built the buttons. Each format button gets the Large64
            // variant of its own icon; BLOB uses the TableLarge icon.
            btnBlob.Image = IconsExtensions.Large64(Icons.TableLarge, BackColorType.PowerPacks);
            btnCsv.Image = IconsExtensions.Large64(Icons.CSV, BackColorType.PowerPacks);
            btnDatabase.Image = IconsExtensions.Large64(Icons.Database, BackColorType.PowerPacks);
            btnDbf.Image = IconsExtensions.Large64(Icons.DBF, BackColorType.PowerPacks);
            btnHtml.Image = IconsExtensions.Large64(Icons.HTML, BackColorType.PowerPacks);
            btnJson.Image = IconsExtensions.Large64(Icons.JSON, BackColorType.PowerPacks);
            btnAccess.Image = IconsExtensions.Large64(Icons.Access, BackColorType.PowerPacks);
            btnExcel.Image = IconsExtensions.Large64(Icons.Excel, BackColorType.PowerPacks);
            btnWord.Image = IconsExtensions.Large64(Icons.Word, BackColorType.PowerPacks);
            btnOds.Image = IconsExtensions.Large64(Icons.ODS, BackColorType.PowerPacks);
            btnOdt.Image = IconsExtensions.Large64(Icons.ODT, BackColorType.PowerPacks);
            btnPdf.Image = IconsExtensions.Large64(Icons.PDF, BackColorType.PowerPacks);
            btnRtf.Image = IconsExtensions.Large64(Icons.RTF, BackColorType.PowerPacks);
            btnSql.Image = IconsExtensions.Large64(Icons.SQL, BackColorType.PowerPacks);
            btnText.Image = IconsExtensions.Large64(Icons.Text, BackColorType.PowerPacks);
            btnXml.Image = IconsExtensions.Large64(Icons.XML, BackColorType.PowerPacks);

            // Every options button shares the same ActionSettings icon at Medium size, so they are
            // told apart only by where they sit beside their format button.
            btnBlobOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnCsvOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnDatabaseOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnDbfOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnHtmlOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnDbfOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnJsonOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnAccessOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnExcelOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnWordOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnOdsOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnOdtOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnPdfOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnRtfOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnSqlOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnTextOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
            btnXmlOptions.Image = IconsExtensions.Medium(Icons.ActionSettings, BackColorType.PowerPacks);
        }

        /// <summary>
        /// Hides export options buttons
        /// </summary>
        private void HideExportOptionsButtons()
        {
            // An options button stays visible only if its format button is already checked. After
            // StartUp at most one is checked, so at most one options button stays visible.
            if (!btnBlob.Checked)
            {
                btnBlobOptions.Visible = false;
            }
            if (!btnCsv.Checked)
            {
                btnCsvOptions.Visible = false;
            }
            if (!btnDatabase.Checked)
            {
                btnDatabaseOptions.Visible = false;
            }
            if (!btnDbf.Checked)
            {
                btnDbfOptions.Visible = false;
            }
            if (!btnHtml.Checked)
            {
                btnHtmlOptions.Visible = false;
            }
            if (!btnJson.Checked)
            {
                btnJsonOptions.Visible = false;
            }
            if (!btnAccess.Checked)
            {
                btnAccessOptions.Visible = false;
            }
            if (!btnExcel.Checked)
            {
                btnExcelOptions.Visible = false;
            }
            if (!btnWord.Checked)
            {
                btnWordOptions.Visible = false;
            }
            if (!btnOds.Checked)
            {
                btnOdsOptions.Visible = false;
            }
            if (!btnOdt.Checked)
            {
                btnOdtOptions.Visible = false;
            }
            if (!btnPdf.Checked)
            {
                btnPdfOptions.Visible = false;
            }
            if (!btnRtf.Checked)
            {
                btnRtfOptions.Visible = false;
            }
            if (!btnSql.Checked)
            {
                btnSqlOptions.Visible = false;
            }
            if (!btnText.Checked)
            {
                btnTextOptions.Visible = false;
            }
            if (!btnXml.Checked)
            {
                btnXmlOptions.Visible = false;
            }

            // btnBlob, btnDbf and btnAccess are hidden unconditionally, even when StartUp checked
            // one of them. Their options buttons still follow the checked rule above, and nothing
            // in this class shows these three again.
            btnBlob.Visible = false;
            btnDbf.Visible = false;
            btnAccess.Visible = false;
        }

        /// <summary>
        /// Hides all export options buttons
        /// </summary>
        private void HideAllExportOptionsButtons()
        {
            // Hides all sixteen options buttons without any checks, so the caller must reveal the
            // wanted one afterwards.
            btnBlobOptions.Visible = false;
            btnCsvOptions.Visible = false;
            btnDatabaseOptions.Visible = false;
            btnDbfOptions.Visible = false;
            btnHtmlOptions.Visible = false;
            btnJsonOptions.Visible = false;
            btnAccessOptions.Visible = false;
            btnExcelOptions.Visible = false;
            btnWordOptions.Visible = false;
            btnOdsOptions.Visible = false;
            btnOdtOptions.Visible = false;
            btnPdfOptions.Visible = false;
            btnRtfOptions.Visible = false;
            btnSqlOptions.Visible = false;
            btnTextOptions.Visible = false;
            btnXmlOptions.Visible = false;

            // The same three format buttons are hidden again on every format click, so setting
            // their Visible to true elsewhere lasts only until the next click.
            btnBlob.Visible = false;
            btnDbf.Visible = false;
            btnAccess.Visible = false;
        }
        /// <summary>
        /// Unchecks all buttons radio
        /// </summary>
        private void UncheckAll()
        {
            // Clears the checked state of all sixteen format buttons so the caller can then check
            // exactly one. Options-button visibility is left to the hide methods.
            btnBlob.Checked = false;
            btnCsv.Checked = false;
            btnDatabase.Checked = false;
            btnDbf.Checked = false;
            btnHtml.Checked = false;
            btnDbf.Checked = false;
            btnJson.Checked = false;
            btnAccess.Checked = false;
            btnExcel.Checked = false;
            btnWord.Checked = false;
            btnOds.Checked = false;
            btnOdt.Checked = false;
            btnPdf.Checked = false;
            btnRtf.Checked = false;
            btnSql.Checked = false;
            btnText.Checked = false;
            btnXml.Checked = false;
        }
        /// <summary>
        /// Gets format of export
        /// </summary>
        public string GetFormat()
        {
            // Returns the field's current value, which starts as "none". The chosen format is
            // stored on the project by ShowExportOptionsButtons, not in this field.
            return format;
        }
        #endregion
    }
}
