/*
 * Lets the user attach an import source to the selected database table and edit that table's
 * import settings, keeping the project's list of per-table import executions in step.
 * CreateDataSource must run first: it fills the mapping lookup with a None entry plus one entry
 * per configured import source, and wires the Apply button, the source-collection listener and the
 * lookup handler. Selecting a table through SelectedTable, or picking another lookup entry, clears
 * the editor bindings, finds or clones the execution entry for that table and source, and binds
 * the table-mode, import-mode and table-name editors two-way to it. Apply copies the current entry
 * to other tables picked in a dialog and drops same-source entries for tables no longer picked.
 * Radio changes also send usage telemetry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Extensions;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SelsaRen.Pump.Core;
using SelsaRen.Common.UI.Controls;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.Properties;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Core.Telemetry.Sensors.Feature;
using DevExpress.XtraEditors.Controls;
using System.IO;
using System.Collections.Specialized;

namespace SelsaRen.Pump.UI.Controls.Import
{
    public class ImportTableOptions : XtraUserControl
    {
        /// <summary>
        /// Property of MappingDataSource that the lookup displays and uses as its only column;
        /// entries are also matched to each other by this value.
        /// </summary>
        private const string DISPLAY_VALUE = "FileName";

        /// <summary>
        /// Lookup rows in display order, so ceMapping.ItemIndex indexes straight into this list;
        /// index 0 is the None entry once CreateDataSource has run.
        /// </summary>
        private List<MappingDataSource> m_dataSource;
        private FeatureClick m_featureClick;
        /// <summary>
        /// In practice this is the per-table entry from ImportExecution that CreateConfiguration
        /// returns, not the shared template, so edits through the bindings change only this table's
        /// settings; null while None is selected.
        /// </summary>
        private ImportConfiguration m_importConfiguration; //is referring to config of selected data source
        /// <summary>
        /// Null until CreateDataSource runs, and ChangeTable does nothing while it is null.
        /// </summary>
        private PumpProject m_project;
        private ITableInfo m_tableInfo;

        private IContainer components;
        private LayoutControl lciMain;
        private LayoutControlGroup Root;
        private InfoTipControl ttApply;
        private TextEdit teTableName;
        private SimpleButton btnApply;
        private RadioGroup rgImportMode;
        private RadioGroup rgTable;
        private SimpleLabelItem lblTable;
        private LayoutControlItem lciRgTableMode;
        private SimpleLabelItem lblImportMode;
        private LayoutControlItem lciRgImportMode;
        private LayoutControlItem lciBtnApply;
        private EmptySpaceItem emptySpaceItem1;
        private SimpleLabelItem lblMapping;
        private LayoutControlItem lciTableName;
        private EmptySpaceItem emptySpaceItem2;
        private EmptySpaceItem emptySpaceItem3;
        private EmptySpaceItem emptySpaceItem4;
        private EmptySpaceItem emptySpaceItem5;
        private EmptySpaceItem emptySpaceItem6;
        private EmptySpaceItem emptySpaceItem7;
        private EmptySpaceItem emptySpaceItem8;
        private LayoutControlItem lciTtApply;
        private LookUpEdit ceMapping;

        /// <summary>
        /// Ends by resetting the editors to their defaults; no lookup or Apply handlers are
        /// attached until CreateDataSource.
        /// </summary>
        public ImportTableOptions()
        {
            InitializeComponent();
            InitializeRadioGroup();
            m_dataSource = new List<MappingDataSource>();
            InitializeTooltips();
            UnBindData();
        }

        /// <summary>
        /// Setting a table rebinds the editors to that table's configuration; setting null stores
        /// null but leaves the editors bound to the previous configuration.
        /// </summary>
        public ITableInfo SelectedTable
        {
            get { return m_tableInfo; }
            set
            {
                m_tableInfo = value;
                
                if (value != null)
                {
                    ChangeTable();
                }
            }
        }

        /// <summary>
        /// Rebuilds the lookup rows: index 0 is the None entry, followed by one entry per project
        /// import source in collection order.
        /// </summary>
        public void CreateDataSource(PumpProject project)
        {
            m_dataSource = new List<MappingDataSource>
            {
               new MappingDataSource(null)//None mapping
            };

            m_project = project;

            foreach (var mapping in project.ProjectConfig.ImportConfig)
            {
                m_dataSource.Add(new MappingDataSource(mapping));
            }

            InitializeDataSource();
            InitializeEvents();
        }

        /// <summary>
        /// Raised with the newly selected entry's template configuration, which is null for the
        /// None entry.
        /// </summary>
        public event EventHandler<ImportConfiguration> ImportConfigChanged;

        /// <summary>
        /// Validates in order (source, table, then a name when a new table is to be created), so
        /// only the first failing check is reported.
        /// </summary>
        private void ApplyButtonClicked()
        {
            if (m_importConfiguration == null)
            {
                MetroMessage.Info(MainForm.Instance, GuiStrings.ApplyButtonClicked_Import_source_is_not_selected);
                return;
            }

            if (m_tableInfo == null)
            {
                MetroMessage.Info(MainForm.Instance, GuiStrings.ApplyButtonClicked_Table_is_not_selected);
                return;
            }

            if (m_importConfiguration?.CreateNewTable == true && string.IsNullOrEmpty(teTableName.Text))
            {
                MetroMessage.Info(MainForm.Instance, GuiStrings.Table_name_is_empty);
                return;
            }

            if (m_project.AppliedTables == null)
            {
                m_project.AppliedTables = new HashSet<string>();
            }

            // The current table goes into the project's set before the dialog opens and stays
            // there even if the dialog is cancelled.
            m_project.AppliedTables.Add(m_tableInfo.FullName);

            using (ApplySettings applyForm = new ApplySettings(m_project.AppliedTables, m_project.AppliedViews))
            {
                if (applyForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The dialog's picks replace both sets outright rather than being merged into
                // them.
                m_project.AppliedTables = new HashSet<string>(applyForm.Tables);
                m_project.AppliedViews = new HashSet<string>(applyForm.Views);

                HashSet<string> combined = new HashSet<string>(m_project.AppliedTables);
                combined.AddRange(m_project.AppliedViews);

                // Picked tables or views that no execution entry targets yet. Example: entries
                // exist for A and B from this source and the dialog returns A and C, so combined
                // is {A, C} and only C lands here.
                IEnumerable<string> removedToTables = combined.Where(x => !m_project.ProjectConfig.ImportExecution.Any(y => y.TargetTableName.Equals(x)));

                // Entries sharing the current source whose target was unpicked; in the example
                // that is B. Both queries are deferred and run only when enumerated below.
                IEnumerable<ImportConfiguration> removedConfiguration = null;

                if (m_importConfiguration is DatabaseImportConfiguration db)
                {
                    removedConfiguration = m_project.ProjectConfig.ImportExecution.Where(x => x is DatabaseImportConfiguration dbConfig && dbConfig.CreditsAreaEqual(db) && !combined.Contains(x.TargetTableName));
                }
                else
                {
                    removedConfiguration = m_project.ProjectConfig.ImportExecution.Where(x => x.ImportFile?.Equals(m_importConfiguration.ImportFile) == true && !combined.Contains(x.TargetTableName));
                }

                foreach (var item in removedToTables)
                {
                    // Names are looked up among the connector's tables only, so a picked view with
                    // no matching table gets no cloned entry.
                    ITableInfo newTargetTable = m_project.DatabaseConnector.Tables.FirstOrDefault((x) => x.FullName.Equals(item));

                    if (newTargetTable != null)
                    {
                        // Each target gets its own deep clone, so later edits to one table's
                        // settings do not reach the others.
                        ImportConfiguration newConfig = m_importConfiguration.DeepClone();
                        newConfig.TargetTable = newTargetTable;
                        m_project.ProjectConfig.ImportExecution.Add(newConfig);
                    }
                }

                // remove unnecessary configurations
                m_project.ProjectConfig.ImportExecution.Remove(x => removedConfiguration.Contains(x));

                // If the current table's own entry was removed because it was unpicked, the lookup
                // goes back to None, which runs ValueChanged and rebinds the editors.
                if (m_project.ProjectConfig.ImportExecution.Find(x => x.TargetTableName.Equals(m_tableInfo.FullName)) == null)
                {
                    ceMapping.ItemIndex = 0;
                }
            }
        }

        private void AttachEvents()
        {
            ceMapping.EditValueChanged += ValueChanged;
        }

        /// <summary>
        /// Skips values that are not lookup rows, such as the decimal the designer assigns to
        /// ceMapping.
        /// </summary>
        private void BindData()
        {
            if (!(ceMapping.EditValue is MappingDataSource))
            {
                return;
            }

            m_importConfiguration = CreateConfiguration();

            if (m_importConfiguration == null)
            {
                // With None selected, the table's execution entry is dropped, so None means no
                // import for that table.
                RemoveConfig();
                return;
            }

            m_importConfiguration.TargetTable = m_tableInfo;
            // Copies the import file from the selected lookup row, matched by display name, onto
            // the per-table entry.
            m_importConfiguration.ImportFile = m_dataSource.FirstOrDefault(x => x.FileName.Equals((ceMapping.EditValue as MappingDataSource)?.FileName))?.ImportConfiguration.ImportFile;

            // Two-way bindings write each editor change into the entry at once; UnBindData must
            // run before binding again, or a second set of bindings would be added.
            rgTable.DataBindings.Add(new Binding("EditValue", m_importConfiguration, "CreateNewTable", false, DataSourceUpdateMode.OnPropertyChanged));
            rgImportMode.DataBindings.Add(new Binding("EditValue", m_importConfiguration, "Mode", false, DataSourceUpdateMode.OnPropertyChanged));
            teTableName.DataBindings.Add(new Binding("EditValue", m_importConfiguration, "NewTableName", false, DataSourceUpdateMode.OnPropertyChanged));
        }

        /// <summary>
        /// Events are detached before the lookup is set programmatically, so ValueChanged does not
        /// fire; BindData is then called directly after reattaching.
        /// </summary>
        private void ChangeTable()
        {
            if (m_tableInfo == null || m_project == null)
            {
                return;
            }

            m_importConfiguration = null;

            UnBindData();
            DeAttachEvent();

            var config = m_project.ProjectConfig.ImportExecution.FirstOrDefault(x => x.TargetTable.FullName.Equals(m_tableInfo.FullName));

            // Database sources are identified as server\database; file sources by file name only,
            // e.g. "dir\a.csv" gives "a.csv".
            string displayName = config is DatabaseImportConfiguration dbConfig ?
                dbConfig.ServerName + "\\" + dbConfig.Database : Path.GetFileName(config?.ImportFile);

            // A table with no entry gives a null displayName, which matches no row, so index falls
            // back to 0, the None entry.
            int index = m_dataSource.FindIndex(x => x.FileName.Equals(displayName));

            if (index == -1)
            {
                index = 0;
            }

            ceMapping.ItemIndex = index;
            ceMapping.EditValue = m_dataSource[index];

            AttachEvents();
            BindData();
        }

        /// <summary>
        /// Reuses an existing entry for this table and the selected source, so saved settings
        /// survive reselection; otherwise it replaces the table's entry with a fresh clone of the
        /// source's template. Returns null for None.
        /// </summary>
        private ImportConfiguration CreateConfiguration()
        {
            MappingDataSource mappedDbSource = m_dataSource.Find(x => x.FileName.Equals((ceMapping.EditValue as MappingDataSource)?.FileName));

            if (mappedDbSource.ImportConfiguration == null
                || mappedDbSource.FileName.Equals("None"))
            {
                return null;
            }

            ImportConfiguration tableConfiguration = null;

            if (!(mappedDbSource.ImportConfiguration is DatabaseImportConfiguration))
            {
                // File sources match by import file path and target table; database sources below
                // match by CreditsAreaEqual and target table.
                tableConfiguration = m_project.ProjectConfig.ImportExecution.Find(x => x.ImportFile?.Equals(mappedDbSource?.ImportConfiguration?.ImportFile) == true && x.TargetTable.FullName.Equals(m_tableInfo.FullName));
            }
            else
            {
                tableConfiguration = m_project.ProjectConfig.ImportExecution.Find
                    (x => x is DatabaseImportConfiguration newConfig
                          && newConfig.CreditsAreaEqual(mappedDbSource.ImportConfiguration)
                          && x.TargetTable.FullName.Equals(m_tableInfo.FullName));
            }

            if (tableConfiguration != null)
            {
                return tableConfiguration;
            }

            // Clears any entry for this table left from a different source before the clone is
            // added.
            RemoveConfig();

            var newMapping = ceMapping.EditValue as MappingDataSource;

            //This if exp checks for "None" mapping
            if (newMapping?.ImportConfiguration == null)
            {
                return null;
            }

            var newTableConfiguration = newMapping.ImportConfiguration.DeepClone();
            m_project.ProjectConfig.ImportExecution.Add(newTableConfiguration);

            // The clone was appended just above, so Last returns it.
            return m_project.ProjectConfig.ImportExecution.Last();
        }

        /// <summary>
        /// Removes only the first entry targeting the current table.
        /// </summary>
        private void RemoveConfig()
        {
            int index = m_project.ProjectConfig.ImportExecution.FindIndex(x => x.TargetTable.FullName.Equals(m_tableInfo.FullName));

            if (index > -1)
            {
                m_project.ProjectConfig.ImportExecution.RemoveAt(index);
            }
        }

        private void DeAttachEvent()
        {
            ceMapping.EditValueChanged -= ValueChanged;
        }

        /// <summary>
        /// Clearing first makes the next assignment a change even when m_dataSource is the same
        /// list instance. The lookup ends on the first row; callers detach ValueChanged around
        /// this.
        /// </summary>
        private void InitializeDataSource()
        {
            ceMapping.Properties.DataSource = null;
            ceMapping.Properties.DataSource = m_dataSource;
            ceMapping.Properties.DisplayMember = DISPLAY_VALUE;
            ceMapping.Properties.Columns.Clear();
            ceMapping.Properties.Columns.Add(new LookUpColumnInfo(DISPLAY_VALUE));
            ceMapping.Properties.ForceInitialize();
            ceMapping.ItemIndex = 0;
            ceMapping.EditValue = m_dataSource?.First();
        }

        /// <summary>
        /// Must follow the assignment of m_project, since it subscribes to that project's import
        /// source collection.
        /// </summary>
        private void InitializeEvents()
        {
            btnApply.MouseClick += (sender, args) =>
            {
                ApplyButtonClicked();
            };

            m_project.ProjectConfig.ImportConfig.CollectionChanged += (sender, args) =>
            {
                OnImportCollectionChanged(args);
            };

            AttachEvents();
        }

        private void InitializeRadioGroup()
        {
            //Import mode radio group
            rgImportMode.Properties.Items.Clear();
            // Replaces the designer's items, whose values are null, with typed values, so the Mode
            // binding reads and writes ImportMode values.
            rgImportMode.Properties.Items.AddRange(new RadioGroupItem[] {
                    new RadioGroupItem(ImportMode.Append, "Insert new"),
                    new RadioGroupItem(ImportMode.Repopulate, "Repopulate"),
                    new RadioGroupItem(ImportMode.Update, "Update"),
                    new RadioGroupItem(ImportMode.AppendOrUpdate, "Update and/or insert new"),
                    new RadioGroupItem(ImportMode.Delete, "Delete")           
            });

            //Table radio group
            rgTable.Properties.Items.Clear();
            // Item values are the booleans bound to CreateNewTable: false keeps the existing table
            // and true creates a new one.
            rgTable.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(false, "Update existing" ),
                new RadioGroupItem(true, "Create new")
            });

            rgTable.EditValueChanged += (sender, args) => 
            {
               UpdateTelemetry(sender);
            };

            rgImportMode.EditValueChanged += (sender , args) => 
            {
                UpdateTelemetry(sender);
            };
        }

        private void InitializeTooltips()
        {
            ttApply.SetTooltip(Tooltips.APPLY_SETTINGS_DESC, Tooltips.APPLY_SETTINGS);
        }

        /// <summary>
        /// Keeps the lookup rows in step with the project's import sources for Add and Remove;
        /// other actions leave the rows as they are, but the lookup is still rebuilt and the
        /// current table reselected.
        /// </summary>
        private void OnImportCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in args.OldItems)
                    {
                        // Only the first matching row is removed for each removed source.
                        var found = m_dataSource.Find(x =>
                        {
                            return x.ImportConfiguration is DatabaseImportConfiguration dbConfig
                                     ? dbConfig.CreditsAreaEqual(item as DatabaseImportConfiguration)
                                     : x.FileName.Equals(Path.GetFileName((item as ImportConfiguration)?.ImportFile));
                        });

                        if (found != null)
                        {
                            m_dataSource.Remove(found);
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in args.NewItems)
                    {
                        m_dataSource.Add(new MappingDataSource(item as ImportConfiguration));
                    }

                    break;
                default:
                    break;
            }

            // The rebuild sets the lookup without ValueChanged firing; ChangeTable then reselects
            // the current table's source and rebinds.
            DeAttachEvent();
            InitializeDataSource();
            AttachEvents();
            ChangeTable();
        }

        private void UnBindData()
        {
            // Under Mono a binding removed by Clear still writes to its old data source: stop each one writing first
            foreach (var bindings in new[] { rgTable.DataBindings, rgImportMode.DataBindings, teTableName.DataBindings })
                foreach (Binding binding in bindings)
                    binding.DataSourceUpdateMode = DataSourceUpdateMode.Never;
            rgTable.DataBindings.Clear();
            rgImportMode.DataBindings.Clear();
            teTableName.DataBindings.Clear();

            // The defaults are set after the bindings are cleared, so they are not written into
            // the previous configuration: index 0 selects Append and "Update existing".
            rgTable.SelectedIndex = 0;
            rgImportMode.SelectedIndex = 0;
            teTableName.Text = string.Empty;
        }

        /// <summary>
        /// Sends the chosen value of whichever radio group changed. Nothing is sent while None is
        /// selected, because those settings are not bound to any entry.
        /// </summary>
        private void UpdateTelemetry(object sender)
        {
            var rG = sender as RadioGroup;

            if (rG == null)
            {
                return;
            }

            // there is selected item
            if((ceMapping.EditValue as MappingDataSource)?.ImportConfiguration == null)
            {
                return;
            }

            bool isTableImportMode = rG.Name.Equals(rgTable.Name);

            string modeNameFeature = isTableImportMode ? $"TableImportMode" : $"ImportMode";

            // The table group reports its item caption, while the import-mode group reports the
            // description of its ImportMode value.
            var modeValue = isTableImportMode ? rgTable.Properties.Items[rgTable.SelectedIndex].Description : ((ImportMode)rgImportMode.EditValue).GetDescription();

            m_featureClick = new FeatureClick("Import", $"Settings.{modeNameFeature}");
            m_featureClick.AddOrChangeFeature("Mode", modeValue);
            m_featureClick.SendData();
        }

        /// <summary>
        /// Raises ImportConfigChanged before rebinding, so handlers receive the source's template
        /// and not the per-table entry.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            ImportConfigChanged?.Invoke(this, m_dataSource[ceMapping.ItemIndex].ImportConfiguration);
            UnBindData();
            BindData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout; the radio items made here are replaced later by
        /// InitializeRadioGroup, which the constructor calls after this method.
        /// </summary>
        private void InitializeComponent()
        {
            lciMain = new LayoutControl();
            ttApply = new InfoTipControl();
            teTableName = new TextEdit();
            ceMapping = new LookUpEdit();
            btnApply = new SimpleButton();
            rgImportMode = new RadioGroup();
            rgTable = new RadioGroup();
            Root = new LayoutControlGroup();
            lblTable = new SimpleLabelItem();
            lciRgTableMode = new LayoutControlItem();
            lblImportMode = new SimpleLabelItem();
            lciRgImportMode = new LayoutControlItem();
            lciBtnApply = new LayoutControlItem();
            emptySpaceItem1 = new EmptySpaceItem();
            lblMapping = new SimpleLabelItem();
            lciTableName = new LayoutControlItem();
            emptySpaceItem2 = new EmptySpaceItem();
            emptySpaceItem3 = new EmptySpaceItem();
            emptySpaceItem4 = new EmptySpaceItem();
            emptySpaceItem5 = new EmptySpaceItem();
            emptySpaceItem6 = new EmptySpaceItem();
            emptySpaceItem7 = new EmptySpaceItem();
            emptySpaceItem8 = new EmptySpaceItem();
            lciTtApply = new LayoutControlItem();
            ((ISupportInitialize)lciMain).BeginInit();
            lciMain.SuspendLayout();
            ((ISupportInitialize)teTableName.Properties).BeginInit();
            ((ISupportInitialize)ceMapping.Properties).BeginInit();
            ((ISupportInitialize)rgImportMode.Properties).BeginInit();
            ((ISupportInitialize)rgTable.Properties).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)lblTable).BeginInit();
            ((ISupportInitialize)lciRgTableMode).BeginInit();
            ((ISupportInitialize)lblImportMode).BeginInit();
            ((ISupportInitialize)lciRgImportMode).BeginInit();
            ((ISupportInitialize)lciBtnApply).BeginInit();
            ((ISupportInitialize)emptySpaceItem1).BeginInit();
            ((ISupportInitialize)lblMapping).BeginInit();
            ((ISupportInitialize)lciTableName).BeginInit();
            ((ISupportInitialize)emptySpaceItem2).BeginInit();
            ((ISupportInitialize)emptySpaceItem3).BeginInit();
            ((ISupportInitialize)emptySpaceItem4).BeginInit();
            ((ISupportInitialize)emptySpaceItem5).BeginInit();
            ((ISupportInitialize)emptySpaceItem6).BeginInit();
            ((ISupportInitialize)emptySpaceItem7).BeginInit();
            ((ISupportInitialize)emptySpaceItem8).BeginInit();
            ((ISupportInitialize)lciTtApply).BeginInit();
            SuspendLayout();
            // 
            // lciMain
            // 
            lciMain.Controls.Add(ttApply);
            lciMain.Controls.Add(teTableName);
            lciMain.Controls.Add(ceMapping);
            lciMain.Controls.Add(btnApply);
            lciMain.Controls.Add(rgImportMode);
            lciMain.Controls.Add(rgTable);
            lciMain.Dock = DockStyle.Fill;
            lciMain.Location = new Point(0, 0);
            lciMain.Name = "lciMain";
            lciMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(827, 139, 650, 400);
            lciMain.Root = Root;
            lciMain.Size = new Size(302, 321);
            lciMain.TabIndex = 0;
            lciMain.Text = "layoutControl1";
            // 
            // ttApply
            // 
            ttApply.Appearance.BackColor = Color.Transparent;
            ttApply.Appearance.BackColor2 = Color.Transparent;
            ttApply.Appearance.BorderColor = Color.Transparent;
            ttApply.Appearance.Options.UseBackColor = true;
            ttApply.Appearance.Options.UseBorderColor = true;
            ttApply.Location = new Point(82, 297);
            ttApply.Name = "ttApply";
            ttApply.Size = new Size(22, 22);
            ttApply.TabIndex = 9;
            // 
            // teTableName
            // 
            teTableName.Location = new Point(42, 123);
            teTableName.Name = "teTableName";
            teTableName.Size = new Size(172, 20);
            teTableName.StyleController = lciMain;
            teTableName.TabIndex = 8;
            // 
            // ceMapping
            // 
            ceMapping.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            ceMapping.Location = new Point(43, 19);
            ceMapping.Name = "ceMapping";
            ceMapping.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            ceMapping.Properties.NullText = "";
            ceMapping.Properties.PopupSizeable = false;
            ceMapping.Properties.ShowFooter = false;
            ceMapping.Properties.ShowHeader = false;
            ceMapping.Properties.ShowLines = false;
            ceMapping.Size = new Size(171, 20);
            ceMapping.StyleController = lciMain;
            ceMapping.TabIndex = 7;
            // 
            // btnApply
            // 
            btnApply.Location = new Point(2, 297);
            btnApply.Name = "btnApply";
            btnApply.Size = new Size(76, 22);
            btnApply.StyleController = lciMain;
            btnApply.TabIndex = 6;
            btnApply.Text = "Apply";
            // 
            // rgImportMode
            // 
            rgImportMode.Location = new Point(22, 164);
            rgImportMode.Name = "rgImportMode";
            rgImportMode.Properties.Appearance.BackColor = Color.Transparent;
            rgImportMode.Properties.Appearance.Options.UseBackColor = true;
            rgImportMode.Properties.BorderStyle = BorderStyles.NoBorder;
            rgImportMode.Properties.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem(null, "Insert new"),
                new RadioGroupItem(null, "Repopulate"),
                new RadioGroupItem(null, "Update"),
                new RadioGroupItem(null, "Update and/or insert new"),
                new RadioGroupItem(null, "Delete")});
            rgImportMode.Size = new Size(278, 129);
            rgImportMode.StyleController = lciMain;
            rgImportMode.TabIndex = 5;
            // 
            // rgTable
            // 
            rgTable.Location = new Point(22, 60);
            rgTable.Margin = new Padding(0);
            rgTable.Name = "rgTable";
            rgTable.Properties.Appearance.BackColor = Color.Transparent;
            rgTable.Properties.Appearance.Options.UseBackColor = true;
            rgTable.Properties.BorderStyle = BorderStyles.NoBorder;
            rgTable.Properties.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem(false, "Update existing"),
                new RadioGroupItem(true, "Create new")});
            rgTable.Size = new Size(137, 59);
            rgTable.StyleController = lciMain;
            rgTable.TabIndex = 4;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] {
                lblTable,
                lciRgTableMode,
                lblImportMode,
                lciRgImportMode,
                lciBtnApply,
                emptySpaceItem1,
                lblMapping,
                lciTableName,
                emptySpaceItem2,
                emptySpaceItem3,
                emptySpaceItem4,
                emptySpaceItem5,
                emptySpaceItem6,
                emptySpaceItem7,
                emptySpaceItem8,
                lciTtApply});
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            Root.Size = new Size(302, 321);
            Root.TextVisible = false;
            // 
            // lblTable
            // 
            lblTable.AllowHotTrack = false;
            lblTable.Location = new Point(0, 41);
            lblTable.Name = "lblTable";
            lblTable.Size = new Size(302, 17);
            lblTable.Text = "Table";
            lblTable.TextSize = new Size(61, 13);
            // 
            // lciRgTableMode
            // 
            lciRgTableMode.Control = rgTable;
            lciRgTableMode.Location = new Point(20, 58);
            lciRgTableMode.Name = "lciRgTableMode";
            lciRgTableMode.Size = new Size(141, 63);
            lciRgTableMode.TextSize = new Size(0, 0);
            lciRgTableMode.TextVisible = false;
            // 
            // lblImportMode
            // 
            lblImportMode.AllowHotTrack = false;
            lblImportMode.Location = new Point(0, 145);
            lblImportMode.Name = "lblImportMode";
            lblImportMode.Size = new Size(302, 17);
            lblImportMode.Text = "Import mode";
            lblImportMode.TextSize = new Size(61, 13);
            // 
            // lciRgImportMode
            // 
            lciRgImportMode.Control = rgImportMode;
            lciRgImportMode.Location = new Point(20, 162);
            lciRgImportMode.Name = "lciRgImportMode";
            lciRgImportMode.Size = new Size(282, 133);
            lciRgImportMode.TextSize = new Size(0, 0);
            lciRgImportMode.TextVisible = false;
            // 
            // lciBtnApply
            // 
            lciBtnApply.Control = btnApply;
            lciBtnApply.Location = new Point(0, 295);
            lciBtnApply.Name = "lciBtnApply";
            lciBtnApply.Size = new Size(80, 26);
            lciBtnApply.TextSize = new Size(0, 0);
            lciBtnApply.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new Point(106, 295);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new Size(196, 26);
            emptySpaceItem1.TextSize = new Size(0, 0);
            // 
            // lblMapping
            // 
            lblMapping.AllowHotTrack = false;
            lblMapping.Location = new Point(0, 0);
            lblMapping.Name = "lblMapping";
            lblMapping.Size = new Size(302, 17);
            lblMapping.Text = "Mapping";
            lblMapping.TextSize = new Size(61, 13);
            // 
            // lciTableName
            // 
            lciTableName.Control = teTableName;
            lciTableName.Location = new Point(40, 121);
            lciTableName.Name = "lciTableName";
            lciTableName.Size = new Size(176, 24);
            lciTableName.TextSize = new Size(0, 0);
            lciTableName.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new Point(0, 17);
            emptySpaceItem2.MaxSize = new Size(20, 0);
            emptySpaceItem2.MinSize = new Size(20, 24);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new Size(20, 24);
            emptySpaceItem2.SizeConstraintsType = SizeConstraintsType.Custom;
            emptySpaceItem2.TextSize = new Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.Location = new Point(0, 58);
            emptySpaceItem3.MaxSize = new Size(20, 0);
            emptySpaceItem3.MinSize = new Size(20, 24);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new Size(20, 63);
            emptySpaceItem3.SizeConstraintsType = SizeConstraintsType.Custom;
            emptySpaceItem3.TextSize = new Size(0, 0);
            // 
            // emptySpaceItem4
            // 
            emptySpaceItem4.AllowHotTrack = false;
            emptySpaceItem4.Location = new Point(0, 121);
            emptySpaceItem4.MaxSize = new Size(40, 0);
            emptySpaceItem4.MinSize = new Size(40, 24);
            emptySpaceItem4.Name = "emptySpaceItem4";
            emptySpaceItem4.Size = new Size(40, 24);
            emptySpaceItem4.SizeConstraintsType = SizeConstraintsType.Custom;
            emptySpaceItem4.TextSize = new Size(0, 0);
            // 
            // emptySpaceItem5
            // 
            emptySpaceItem5.AllowHotTrack = false;
            emptySpaceItem5.Location = new Point(0, 162);
            emptySpaceItem5.MaxSize = new Size(20, 0);
            emptySpaceItem5.MinSize = new Size(20, 24);
            emptySpaceItem5.Name = "emptySpaceItem5";
            emptySpaceItem5.Size = new Size(20, 133);
            emptySpaceItem5.SizeConstraintsType = SizeConstraintsType.Custom;
            emptySpaceItem5.TextSize = new Size(0, 0);
            // 
            // emptySpaceItem6
            // 
            emptySpaceItem6.AllowHotTrack = false;
            emptySpaceItem6.Location = new Point(20, 17);
            emptySpaceItem6.Name = "emptySpaceItem6";
            emptySpaceItem6.Size = new Size(282, 24);
            emptySpaceItem6.TextSize = new Size(0, 0);
            // 
            // emptySpaceItem7
            // 
            emptySpaceItem7.AllowHotTrack = false;
            emptySpaceItem7.Location = new Point(161, 58);
            emptySpaceItem7.Name = "emptySpaceItem7";
            emptySpaceItem7.Size = new Size(141, 63);
            emptySpaceItem7.TextSize = new Size(0, 0);
            // 
            // emptySpaceItem8
            // 
            emptySpaceItem8.AllowHotTrack = false;
            emptySpaceItem8.Location = new Point(216, 121);
            emptySpaceItem8.Name = "emptySpaceItem8";
            emptySpaceItem8.Size = new Size(86, 24);
            emptySpaceItem8.TextSize = new Size(0, 0);
            // 
            // lciTtApply
            // 
            lciTtApply.Control = ttApply;
            lciTtApply.Location = new Point(80, 295);
            lciTtApply.Name = "lciTtApply";
            lciTtApply.Size = new Size(26, 26);
            lciTtApply.TextSize = new Size(0, 0);
            lciTtApply.TextVisible = false;
            // 
            // ImportTableOptions
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lciMain);
            Name = "ImportTableOptions";
            Size = new Size(302, 321);
            ((ISupportInitialize)lciMain).EndInit();
            lciMain.ResumeLayout(false);
            ((ISupportInitialize)teTableName.Properties).EndInit();
            ((ISupportInitialize)ceMapping.Properties).EndInit();
            ((ISupportInitialize)rgImportMode.Properties).EndInit();
            ((ISupportInitialize)rgTable.Properties).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)lblTable).EndInit();
            ((ISupportInitialize)lciRgTableMode).EndInit();
            ((ISupportInitialize)lblImportMode).EndInit();
            ((ISupportInitialize)lciRgImportMode).EndInit();
            ((ISupportInitialize)lciBtnApply).EndInit();
            ((ISupportInitialize)emptySpaceItem1).EndInit();
            ((ISupportInitialize)lblMapping).EndInit();
            ((ISupportInitialize)lciTableName).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ((ISupportInitialize)emptySpaceItem3).EndInit();
            ((ISupportInitialize)emptySpaceItem4).EndInit();
            ((ISupportInitialize)emptySpaceItem5).EndInit();
            ((ISupportInitialize)emptySpaceItem6).EndInit();
            ((ISupportInitialize)emptySpaceItem7).EndInit();
            ((ISupportInitialize)emptySpaceItem8).EndInit();
            ((ISupportInitialize)lciTtApply).EndInit();
            ResumeLayout(false);
        }
    }
}
