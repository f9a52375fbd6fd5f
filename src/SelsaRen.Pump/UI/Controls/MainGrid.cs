/*
 * Shows database columns as rows, one ServerObject per column, grouped by object type and then by
 * table, so the user can check columns and map each target column to a header from an import
 * source. PopulateSource fills m_serverObjects and SetDataSource binds it to the grid. For
 * non-export projects, LoadMainGrid reads the headers of every import configuration into
 * m_allMappedColumns, with a "None" entry first. It then follows the project's import
 * configuration collection and gives every row its current mapping. OnSelectionChanged records the
 * selected table in m_tableInfo, which GvMainOnShownEditor and UpdateComboBoxSource then use. The
 * public counters are all computed from m_serverObjects each time they are read.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelsaRen.Common.UI;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Configuration;
using SelsaRen.Pump.Core.DataReader;
using SelsaRen.Pump.Core.FormData;
using SelsaRen.Pump.Core.Helpers;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Import;
using SelsaRen.Pump.UI.Classes;
using SelsaRen.Pump.UI.Classes.Models;
using SelsaRen.Pump.UI.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Selection;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

#endregion

namespace SelsaRen.Pump.UI.Controls
{
    /// <summary>
    /// The grid is bound either to m_serverObjects itself (SetDataSource, ShowAll) or to a filtered
    /// copy of it (ShowChecked), and every row-level change goes through the ServerObject instances
    /// held in that list.
    /// </summary>
    public class MainGrid : XtraUserControl
    {
        #region fields

        /// <summary>
        /// Name of the MappingCbModel property that the mapping lookup editor shows as its only
        /// column and display text.
        /// </summary>
        private const string DISPLAY_MEMBER = "Header";
        /// <summary>
        /// Header of the placeholder mapping entry. A row whose Mapping.Header equals it counts as
        /// unmapped, and AlterColumnMapping adds no column mapping for it.
        /// </summary>
        private const string NO_VALUE = "None";
        /// <summary>
        /// The ObjectType value that PopulateSource gives to columns of tables; views get
        /// VIEWS_CONST. ObjectType is also the first grouping level of the grid.
        /// </summary>
        private const string TABLES_CONST = "Tables";
        private const string VALUE_MEMBER = "Config";
        private const string VIEWS_CONST = "Views";

        /// <summary>
        /// Its DataSource is a List&lt;MappingCbModel&gt; whose element 0 is the "None" entry built
        /// in InitializeDataSource, followed by one entry per header of each import configuration
        /// in header order. Several methods read element 0 as the reset value. It stays null until
        /// LoadMainGrid has run.
        /// </summary>
        private BindingSource m_allMappedColumns;

        private IContainer components;
        private GridControl gcMain;
        private GridView gvMain;
        private GridColumn colTableName;
        private GridColumn colColumnName;
        private GridColumn colMapping;
        private GridColumn colDataType;
        private GridColumn colNullable;
        private GridColumn colIdentity;
        private GridColumn colUnique;
        private GridColumn colConstraints;
        private GridColumn colKeys;
        private GridColumn colChecked;
        private GridColumn colObjectType;
        private RepositoryItemLookUpEdit riColumnMapping;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        /// <summary>
        /// Check-mark selection helper that exists only while SetCheckboxVisibility(true) is in
        /// effect; SetCheckboxVisibility(false) sets it to null.
        /// </summary>
        private GridCheckMarksSelection m_selection;

        /// <summary>
        /// One entry per column of every table or view passed to PopulateSource. The list is
        /// cleared and refilled there, and the counters, drawing and mapping code all read it.
        /// </summary>
        private List<ServerObject> m_serverObjects;

        /// <summary>
        /// Table of the data row most recently published by OnSelectionChanged. It is set to null
        /// when the first selected row is a top-level group whose children are groups.
        /// </summary>
        private ITableInfo m_tableInfo;

        public MainGrid()
        {
            InitializeComponent();

            InitializeEvents();

            // Group rows take their font settings from the appearance, here with no bold delta, so
            // group captions draw in the regular style.
            gvMain.Appearance.GroupRow.Options.UseFont = true;
            gvMain.Appearance.GroupRow.FontStyleDelta = FontStyle.Regular;

            m_serverObjects = new List<ServerObject>();

            InitializeImages();

            // The mapping column stays hidden until ShowFileMapping(true) is called.
            colMapping.Visible = false;
        } //MainGrid

        /// <summary>
        /// OpenProject_CheckExportObjects appends each row it checks to this list; nothing in this
        /// control clears it.
        /// </summary>
        public List<ServerObject> ExportTablesCliHelper { get; set; } = new List<ServerObject>();

        /// <summary>
        ///     Gets the number of checked table columns within current project
        /// </summary>
        public int CheckedColumns
        {
            get
            {
                // Counts rows, not tables: two tables with 3 and 4 checked columns give 7.
                return m_serverObjects.Count(x => x.ObjectType.Equals(TABLES_CONST) && x.Checked);
            }
        }

        /// <summary>
        ///     Gets the info about the checked columns
        /// </summary>
        public IEnumerable<CheckedObjectInfo> CheckedObjInfo
        {
            get
            {
                // The query is lazy, so each enumeration reflects the Checked flags at that
                // moment. TableInfo comes out null for rows whose TableInfo is not the concrete
                // TableInfo type.
                return m_serverObjects.Where(x => x.Checked).Select(y => new CheckedObjectInfo
                {
                    ColumnInfo = y.ColumnInfo,
                    TableInfo = y.TableInfo as TableInfo
                });
            }
        }

        /// <summary>
        ///     Gets the number of checked view columns within current project
        /// </summary>
        public int CheckedViews
        {
            get
            {
                return m_serverObjects.Count(x => x.ObjectType.Equals(VIEWS_CONST) && x.Checked);
            }
        }

        /// <summary>
        ///     Gets the number of mapped columns within current project
        /// </summary>
        public int MappedColumns
        {
            get
            {
                // Counts table and view rows alike whose Mapping is anything other than the "None"
                // placeholder.
                return m_serverObjects.Count(y => !y.Mapping.Header.Equals(NO_VALUE));
            }
        }

        /// <summary>
        ///     Gets the number of mapped tables within current project
        /// </summary>
        public int MappedTables
        {
            get
            {
                // Distinct table names among mapped rows: if rows A.x and A.y are mapped and so is
                // B.z, the result is 2.
                return m_serverObjects.Where(x => !x.Mapping.Header.Equals(NO_VALUE)).Select(y => y.TableName)
                    .Distinct().Count();
            }
        }

        /// <summary>
        ///     Gets the number of all table columns within current project
        /// </summary>
        public int NoTables
        {
            get
            {
                return m_serverObjects.Count(x => x.ObjectType.Equals(TABLES_CONST));
            }
        }

        /// <summary>
        ///     Gets the number of all view columns within current project
        /// </summary>
        public int NoViews
        {
            get
            {
                return m_serverObjects.Count(x => x.ObjectType.Equals(VIEWS_CONST));
            }
        }

        #endregion

        #region properties

        /// <summary>
        ///     Gets the number of checked tables within current project
        /// </summary>
        public int CheckedTables
        {
            get
            {
                // Builds a list of distinct table names that have at least one checked column. For
                // example, table A with 2 checked columns and table B with none gives 1.
                var objectList = new List<string>();
                foreach (var obj in m_serverObjects.Where(x => x.Checked && x.ObjectType.Equals(TABLES_CONST)))
                {
                    if (!objectList.Contains(obj.TableName))
                    {
                        objectList.Add(obj.TableName);
                    }
                }

                return objectList.Count;
            }
        }

        /// <summary>
        ///     Gets the number of tables within current project
        /// </summary>
        public int TableCount
        {
            get
            {
                // Same distinct-name count as CheckedTables, but over all table rows whether
                // checked or not.
                var objectList = new List<string>();
                foreach (var obj in m_serverObjects.Where(x => x.ObjectType.Equals(TABLES_CONST)))
                {
                    if (!objectList.Contains(obj.TableName))
                    {
                        objectList.Add(obj.TableName);
                    }
                }

                return objectList.Count;
            }
        }

        /// <summary>
        ///     Gets the number of checked views within current project
        /// </summary>
        public int CheckedView
        {
            get
            {
                // Distinct view names with at least one checked column.
                var objectList = new List<string>();
                foreach (var obj in m_serverObjects.Where(x => x.Checked && x.ObjectType.Equals(VIEWS_CONST)))
                {
                    if (!objectList.Contains(obj.TableName))
                    {
                        objectList.Add(obj.TableName);
                    }
                }

                return objectList.Count;
            }
        }

        /// <summary>
        ///     Gets the number of views within current project
        /// </summary>
        public int ViewCount
        {
            get
            {
                // Distinct view names over all view rows.
                var objectList = new List<string>();
                foreach (var obj in m_serverObjects.Where(x => x.ObjectType.Equals(VIEWS_CONST)))
                {
                    if (!objectList.Contains(obj.TableName))
                    {
                        objectList.Add(obj.TableName);
                    }
                }

                return objectList.Count;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Raised through OnServerObjectPropChanged each time any row's Checked property reports a
        /// change, so bulk operations raise it once per row.
        /// </summary>
        public event EventHandler CheckChanged;

        /// <summary>
        /// Carries the table of the selected data row, or null when the selection is not on a data
        /// row of a table.
        /// </summary>
        public event EventHandler<ITableInfo> SelectionChanged;

        #endregion

        #region methods

        /// <summary>
        ///     Collapses all the groups within the grid
        /// </summary>
        public void CollapseAll()
        {
            // Collapses level 0, the object-type groups, which also hides the table groups nested
            // inside them.
            gvMain.CollapseGroupLevel(0);
        }

        /// <summary>
        /// Picks a reader by the runtime type of the configuration, and the first matching case
        /// wins. A configuration type not listed leaves importData null, and the method then
        /// returns null instead of a header list.
        /// </summary>
        public static async Task<IReadOnlyList<string>> CreateHeaders(IImportConfiguration importConfig)
        {
            ImportData importData = null;
            switch (importConfig)
            {
                case XmlImportConfiguration xmlconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.XmlDataReader(xmlconfig.ImportFile,
                            xmlconfig.Encoding.TextEncodingToEncoding(),
                            xmlconfig.DataElementName, xmlconfig.ReadDataFromAttributes)
                        .ReadAsync();
                    break;
                case CsvImportConfiguration csvconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.CsvDataReader(csvconfig.ImportFile, csvconfig.Encoding.TextEncodingToEncoding(),
                        csvconfig.SeparatorChar,
                        csvconfig.SkipLinesCount, csvconfig.HeaderPosition).ReadAsync();
                    break;
                case DatabaseImportConfiguration dbconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.DatabaseDataReader(dbconfig.SourceTable, dbconfig.ServerName, dbconfig.Database,
                        dbconfig.Username, dbconfig.Password, dbconfig.CustomQuery).ReadAsync();
                    break;
                case DbfImportConfiguration dbfconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.DbfDataReader(dbfconfig.ImportFile).ReadAsync();
                    break;
                case ExcelImportConfiguration excconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.Excel2007DataReader(excconfig.ImportFile, excconfig.Sheet,
                        excconfig.Range, excconfig.ImportByRows, excconfig.HeaderType, excconfig.HeaderPosition).ReadAsync();
                    break;
                case HtmlImportConfiguration htmlconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.HtmlDataReader(htmlconfig.ImportFile).ReadAsync();
                    break;
                case JsonImportConfiguration jsconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.JsonDataReader(jsconfig.ImportFile, jsconfig.Encoding.TextEncodingToEncoding())
                        .ReadAsync();
                    break;
                case OdsImportConfiguration odsconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.OdsDataReader(odsconfig.ImportFile, odsconfig.Sheet).ReadAsync();
                    break;
                case OdtImportConfiguration odtconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.OdtDataReader(odtconfig.ImportFile).ReadAsync();
                    break;
                case SqlImportConfiguration sqlconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.SqlDataReader(sqlconfig.ImportFile).ReadAsync();
                    break;
                case TextImportConfiguration txtconfig:
                    importData = await new SelsaRen.Pump.Core.FormData.TextDataReader(txtconfig.ImportFile, txtconfig.Encoding.TextEncodingToEncoding(),
                        txtconfig.SkipLinesCount, txtconfig.HeaderPosition, txtconfig.FixedWidth, txtconfig.Delimiter)
                        .ReadAsync();
                    break;
                case WordImportConfiguration wordconfig:
                    importData = await new SelsaRen.Pump.Core.DataReader.WordDataReader(wordconfig.ImportFile, wordconfig.AutoTrimValues).ReadAsync();
                    break;
            }

            // Only the header names are returned; the data rows read along with them are dropped.
            return importData?.Headers;
        }

        /// <summary>
        ///     Expands all the groups within the grid
        /// </summary>
        public void ExpandAll()
        {
            gvMain.ExpandAllGroups();
        }

        /// <summary>
        ///     Gets the number of groups within the grid
        /// </summary>
        public int GetNumberOfTables()
        {
            // Counts distinct TableName values across tables and views together, whatever their
            // Checked state.
            var objectList = new List<string>();
            foreach (var obj in m_serverObjects)
            {
                if (!objectList.Contains(obj.TableName))
                {
                    objectList.Add(obj.TableName);
                }
            }

            return objectList.Count();
        }

        /// <summary>
        ///     Auto sizing the grid columns
        /// </summary>
        public void GridColumnSizing(bool isBestFit)
        {
            // Passing true turns off ColumnAutoWidth so best-fit widths are kept; passing false
            // turns auto width back on.
            gvMain.OptionsView.ColumnAutoWidth = !isBestFit;
            gvMain.BestFitColumns(isBestFit);
        }

        /// <summary>
        ///     Loads what is necessary to main grid control
        /// </summary>
        public void LoadMainGrid()
        {
            // Export projects need no column mapping, so the mapping source, the collection
            // handler and the editor are left uninitialised.
            if (MainForm.Instance.Project.Options.SelectedActionType == ActionType.Export)
            {
                return;
            }

            // InitializeDataSource must run before UpdateColumnMapping, because that method reads
            // element 0 and the header entries of m_allMappedColumns. Each call attaches another
            // handler to the ImportConfig collection.
            InitializeDataSource();
            MainForm.Instance.Project.ProjectConfig.ImportConfig.CollectionChanged += (sender2, args) =>
                ImportConfigCollectionChanged(args);
            m_serverObjects.ForEach(UpdateColumnMapping);

            // Also subscribes EditValueChanged again on every call.
            InitializeEditor();
        }

        /// <summary>
        /// Sets each row's Checked flag from the project's saved export list. Entries are keyed as
        /// table full name, a dot, then the column name: table "T" and column "C" give "T.C". Every
        /// Checked assignment can raise CheckChanged.
        /// </summary>
        public void OpenProject_CheckExportObjects()
        {
            foreach (var serverObject in m_serverObjects)
            {
                if (MainForm.Instance.Project.CheckedExportColumns
                    .Contains(serverObject.TableInfo.FullName + "." + serverObject.ColumnName))
                {
                    serverObject.Checked = true;
                    ExportTablesCliHelper.Add(serverObject);
                }
                else
                {
                    serverObject.Checked = false;
                }
            }

            // Makes the grid re-read the Checked values it shows.
            gvMain.RefreshData();
        }

        /// <summary>
        /// Rebuilds every row from the given tables, with all rows initially checked; setDataSource
        /// false fills the list without rebinding the grid.
        /// </summary>
        public void PopulateSource(IEnumerable<ITableInfo> tables, ActionType projectType, bool setDataSource = true)
        {
            m_serverObjects.Clear();
            foreach (var table in tables)
                foreach (var column in table.Columns)
                {
                    // A length of -1 is shown as MAX: type "nvarchar" with length -1 gives
                    // "nvarchar(MAX)", and with length 50 gives "nvarchar(50)".
                    var columnLength = column.Length == -1 ? "MAX" : column.Length.ToString();
                    // When BaseTable is null, Constraints becomes false. Unique uses the
                    // non-short-circuit | operator, so both uniqueness checks are always
                    // evaluated.
                    var serverObject = new ServerObject
                    {
                        Checked = true,
                        ObjectType = table.IsView ? VIEWS_CONST : TABLES_CONST,
                        ColumnName = column.Name,
                        Constraints = column.BaseTable?.HasConstraints(column.Name) == true,
                        DataType = column.Type + "(" + columnLength + ")",
                        Identity = column.BaseColumn.IsIdentity,
                        Keys = column.BaseColumn.GetKeys(table.BaseTable),
                        Nullable = column.BaseColumn.IsNullable,
                        TableName = table.FullName,
                        Unique = column.BaseColumn.UniqueIndex() | column.BaseColumn.Unique(),
                        TableInfo = table,
                        ColumnInfo = column
                    };

                    // Lets the control raise CheckChanged whenever this row's Checked flag
                    // changes.
                    serverObject.PropertyChanged += OnServerObjectPropChanged;

                    m_serverObjects.Add(serverObject);
                }

            if (setDataSource)
            {
                SetDataSource();
            }
        }

        /// <summary>
        ///     Reloads the project
        /// </summary>
        public void RefreshProject()
        {
            // The refresh is handed entirely to the main form's StartProcessing, passing null.
            MainForm.Instance.StartProcessing(null);
        }

        /// <summary>
        ///     Selects all objects and columns within the grid
        /// </summary>
        public void SelectAll()
        {
            // Expansion and selection run inside one BeginUpdate/EndUpdate pair, so the view
            // redraws once.
            gvMain.BeginUpdate();
            gvMain.ExpandAllGroups();

            gvMain.SelectAll();
            gvMain.EndUpdate();
        }

        public void SetCheckboxVisibility(bool visible)
        {
            // Detaches the previous helper before it is replaced, so at most one helper is
            // attached to gvMain.
            m_selection?.Detach();
            m_selection = visible
                ? new GridCheckMarksSelection(gvMain)
                : null;

            // The bound Checked column is shown in place of the helper's own check-mark column,
            // which stays hidden.
            colChecked.Visible = visible;
            if (m_selection != null)
            {
                m_selection.CheckMarkColumn.Visible = false;
            }
        }

        /// <summary>
        ///     Sets all the objects within the grid as visible
        /// </summary>
        public void ShowAll()
        {
            // Binds the live list, so later Checked changes stay visible without rebinding.
            gcMain.DataSource = m_serverObjects;
            gvMain.ExpandAllGroups();
        }

        /// <summary>
        ///     Sets all the checked objects as visible and hides the rest
        /// </summary>
        public void ShowChecked()
        {
            // Builds a snapshot of the rows that are checked now. Rows unchecked afterwards stay
            // listed until ShowChecked or ShowAll runs again.
            var model = new List<ServerObject>();
            foreach (var serverObject in m_serverObjects)
            {
                if (serverObject.Checked)
                {
                    model.Add(serverObject);
                }
            }

            gcMain.DataSource = model;
            gvMain.ExpandAllGroups();
        }

        /// <summary>
        ///     Shows mapped columns and data-type
        /// </summary>
        /// <param name="visible">Visibility</param>
        public void ShowFileMapping(bool visible)
        {
            // When hiding, the other columns keep their positions. When showing, the mapping
            // column moves to position 2, right after the checked column (0) and the column name
            // (1), and data type moves to 3.
            colMapping.Visible = visible;

            if (!visible)
            {
                return;
            }

            colMapping.VisibleIndex = 2;
            colDataType.VisibleIndex = 3;
        }

        /// <summary>
        ///     Invokes find panel within the grid
        /// </summary>
        public void ToggleFind()
        {
            if (!gvMain.IsFindPanelVisible)
            {
                gvMain.ShowFindPanel();
            }
            else
            {
                gvMain.HideFindPanel();
            }
        }

        /// <summary>
        ///     Resets the column mapping of the selected table
        /// </summary>
        public void UpdateComboBoxSource()
        {
            // Resets every row of the selected table to the "None" entry. With m_tableInfo null no
            // TableName matches, so nothing changes. Only the rows' Mapping values change; the
            // import configuration's column mappings are left as they are.
            foreach (var serverObject in m_serverObjects.Where(x => x.TableName.Equals(m_tableInfo?.FullName))
                .ToList())
            {
                serverObject.Mapping = (m_allMappedColumns.DataSource as List<MappingCbModel>)?[0];
            }

            gvMain.RefreshData();
        }

        /// <summary>
        ///     Check-uncheck
        /// </summary>
        /// <param name="state">Checked or Unchecked</param>
        internal void SetCheckState(bool state)
        {
            // Works on the rows currently selected: data rows get Checked set directly, and group
            // rows are passed to the selection helper, which does nothing while the helper is
            // null. A call such as SetCheckState(true) resolves to this overload, because C#
            // prefers the candidate that needs no default argument.
            foreach (var selectedRow in gvMain.GetSelectedRows())
            {
                if (gvMain.IsDataRow(selectedRow) && gvMain.GetRow(selectedRow) is ServerObject obj)
                {
                    obj.Checked = state;
                }
                else if (gvMain.IsGroupRow(selectedRow))
                {
                    m_selection?.SelectGroup(selectedRow, state);
                }
            }

            gvMain.RefreshData();
        }

        /// <summary>
        ///     Set check state
        /// </summary>
        /// <param name="state">Boolean parameter</param>
        /// <param name="all">Determines if all objects and columns should be checked</param>
        internal void SetCheckState(bool state, bool all = true)
        {
            // Goes entirely through the selection helper, selecting or clearing every row; the all
            // parameter is not read. Nothing happens while checkboxes are hidden and m_selection
            // is null.
            if (state)
            {
                m_selection?.SelectAll();
            }
            else
            {
                m_selection?.ClearSelection();
            }
        }

        /// <summary>
        ///     Customize grid display test
        /// </summary>
        /// <param name="e">
        ///     <see cref="T:DevExpress.XtraGrid.Columns.CustomColumnDisplayTextEventArgs" />
        /// </param>
        private void CustomDisplayText(CustomColumnDisplayTextEventArgs e)
        {
            // Prefixes the value with an HTML image tag naming an image registered in
            // InitializeImages. A view named "V" becomes "<image=View> V". The row kind is looked
            // up in m_serverObjects by the list-source index.
            if (e.Column.Equals(colTableName) || e.Column.Equals(colObjectType))
            {
                var val = e.Value.ToString();
                var imageCaption = m_serverObjects[e.ListSourceRowIndex].ObjectType == TABLES_CONST
                    ? "Table"
                    : "View";
                var displayText = $"<image={imageCaption}> {val}";
                e.DisplayText = displayText;
            }
        }

        /// <summary>
        ///     Custom draw grid images
        /// </summary>
        /// <param name="e">
        ///     <see cref="T:DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs" />
        /// </param>
        private void CustomDrawCellImages(RowCellCustomDrawEventArgs e)
        {
            // The checked column keeps its default drawing.
            if (e.Column.Equals(colChecked))
            {
                return;
            }

            // Nullable, Identity, Unique and Constraints have no FieldName, so the check mark
            // drawn here is their only content.
            if (e.Column.Equals(colColumnName) || e.Column.Equals(colNullable) ||
                e.Column.Equals(colConstraints) || e.Column.Equals(colUnique) ||
                e.Column.Equals(colIdentity))
            {
                var rowHandle = e.RowHandle;
                var tableName = gvMain.GetRowCellValue(rowHandle, colTableName) as string;
                var columnNameInfo = gvMain.GetRowCellValue(rowHandle, colColumnName) as string;
                // Falls back to the cell's display text when the ColumnName cell value is not a
                // string.
                var toSearch = columnNameInfo ?? e.DisplayText;

                // The row is found by both column and table name, because the same column name can
                // appear in several tables.
                var currentRow = m_serverObjects
                    .FirstOrDefault(x => x.ColumnName.Equals(toSearch) && x.TableName.Equals(tableName));

                if (currentRow == null)
                {
                    return;
                }

                // The key icon is inserted next to the text of every column-name cell, whatever
                // the column's keys.
                if (e.Column.Equals(colColumnName))
                {
                    gvMain.InsertCellImage(e.Cell, Icons.TableKey.Small());
                }

                if (currentRow.Nullable && e.Column.Equals(colNullable)
                    || currentRow.Constraints && e.Column.Equals(colConstraints)
                    || currentRow.Unique && e.Column.Equals(colUnique)
                    || currentRow.Identity && e.Column.Equals(colIdentity))
                {
                    var img = Icons.Checkmark.Small();
                    // Centres the check mark with integer arithmetic. With cell X=100, column
                    // width 75, a 16x16 image and cell height 20, it draws at X 100+37-8=129, Y+2.
                    var padding = (e.Bounds.Height - img.Height) / 2;

                    e.Graphics.DrawImageUnscaled(img,
                        e.Bounds.X + e.Column.Width / 2 - img.Width / 2,
                        e.Bounds.Y + padding);
                }
            }
        }

        /// <summary>
        /// When the mapping editor opens, its list is narrowed to "None" plus the headers of the
        /// import source feeding the selected table. If no import execution targets m_tableInfo,
        /// only "None" is offered.
        /// </summary>
        private void GvMainOnShownEditor(object sender, EventArgs e)
        {
            var view = sender as ColumnView;
            if (view == null)
            {
                return;
            }

            if (!view.FocusedColumn.FieldName.Equals(colMapping.FieldName))
            {
                return;
            }

            var lookUpEdit = view.ActiveEditor as LookUpEdit;
            if (lookUpEdit == null)
            {
                return;
            }

            var mappingList = new List<MappingCbModel> { (m_allMappedColumns.DataSource as List<MappingCbModel>)?[0] };
            var importConfiguration =
                MainForm.Instance.Project.ProjectConfig.ImportExecution.FirstOrDefault(x =>
                    x.TargetTable.Equals(m_tableInfo));

            if (importConfiguration != null)
            {
                if (m_allMappedColumns.DataSource is List<MappingCbModel> list)
                {
                    // An entry qualifies when its configuration reads the same import file. A
                    // configuration with no file qualifies only if it is a database configuration
                    // whose connection details match according to CreditsAreaEqual.
                    var ioList = list.Where(x =>
                            (x?.Config?.ImportFile?.Equals(importConfiguration.ImportFile) ?? false) ||
                            x?.Config?.ImportFile == null &&
                            ((x?.Config as DatabaseImportConfiguration)?.CreditsAreaEqual(importConfiguration) ?? false))
                        .ToList();
                    mappingList.AddRange(ioList);
                }
            }

            // Only the active editor's list is replaced; m_allMappedColumns keeps every entry.
            lookUpEdit.Properties.DataSource = mappingList;
        }

        /// <summary>
        /// Keeps m_allMappedColumns in step with the project's import configurations. Add reads and
        /// appends headers, Remove resets the affected rows and drops entries, and any other action
        /// such as Reset, Replace or Move throws ArgumentOutOfRangeException.
        /// </summary>
        private void ImportConfigCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var i in args.NewItems)
                    {
                        if (i is ImportConfiguration config)
                            AddMappingSource(config);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var i in args.OldItems)
                    {
                        if (i is ImportConfiguration config)
                            RemoveMappingSource(config);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Finds the import executions that share this source: the same import file, or for
        /// database configurations matching connection details by CreditsAreaEqual. Every row of
        /// their target tables is reset to "None" before the entries of this configuration are
        /// removed, so rows point at list entries again. Configuration-side column mappings are not
        /// touched here.
        /// </summary>
        public void RemoveMappingSource(ImportConfiguration config)
        {
            IEnumerable<ImportConfiguration> configs = null;
            if (!(config is DatabaseImportConfiguration cfg))
            {
                var fileName = config.ImportFile;
                configs = MainForm.Instance.Project.ProjectConfig.ImportExecution.Where(x => x.ImportFile?.Equals(fileName) ?? false);
            }
            else
            {
                configs = MainForm.Instance.Project.ProjectConfig.ImportExecution.Where(x =>
                    (x as DatabaseImportConfiguration)?.CreditsAreaEqual(cfg) ?? false);
            }

            foreach (var table in configs.Select(x => x.TargetTable.FullName))
            {
                m_serverObjects.Where(x => x.TableName.Equals(table)).ForEach(x =>
                    x.Mapping = (m_allMappedColumns.DataSource as List<MappingCbModel>)?[0]);
            }

            (m_allMappedColumns.DataSource as List<MappingCbModel>)?.RemoveAll(x => x.Config?.Equals(config) ?? false);

            // Redraws rows, then explicitly refreshes the mapping cell of the focused row when
            // that row is a group row.
            gvMain.RefreshData();
            if (gvMain.IsValidRowHandle(gvMain.FocusedRowHandle) && gvMain.IsGroupRow(gvMain.FocusedRowHandle))
            {
                gvMain.RefreshRowCell(gvMain.FocusedRowHandle, colMapping);
            }
        }

        /// <summary>
        /// CreateHeaders runs on a thread-pool thread and the UI thread waits for it, so the
        /// reader's awaits do not need to resume on the UI thread. Reader exceptions reach the
        /// caller wrapped in AggregateException. HeaderIndex is the header's position in the
        /// source: headers "Id" and "Name" become indexes 0 and 1.
        /// </summary>
        public void AddMappingSource(ImportConfiguration config)
        {
            IReadOnlyList<string> m_list = null;
            Task.Run(async () =>
            {
                var m_list2 = await CreateHeaders(config);
                m_list = m_list2;
            }).Wait();
            var myList = m_list.ToList();
            m_allMappedColumns.AddNeRange(myList
                .Select((h, index) => new MappingCbModel { Config = config, Header = h, HeaderIndex = index })
                .ToList());
        }

        /// <summary>
        ///     Initializes datasource that is used in repository combobox as a data source
        /// </summary>
        private void InitializeDataSource()
        {
            // Each call creates a new BindingSource. Index 0 is always the "None" placeholder, and
            // headers follow per configuration in the order of ImportConfig.
            m_allMappedColumns = new BindingSource();
            var mappingList = new List<MappingCbModel> { new MappingCbModel { Header = NO_VALUE } };
            foreach (var config in MainForm.Instance.Project.ProjectConfig.ImportConfig)
            {
                IReadOnlyList<string> m_list = null;
                // Same synchronous wait on a thread-pool task as in AddMappingSource; the whole
                // load blocks until every source's headers are read.
                Task.Run(async () =>
                {
                    var m_list2 = await CreateHeaders(config);
                    m_list = m_list2;
                }).Wait();
                var myList = m_list.ToList();
                mappingList.AddRange(myList.Select((h, index) =>
                    new MappingCbModel { Config = config, Header = h, HeaderIndex = index }));
            }

            m_allMappedColumns.DataSource = mappingList;
            // The repository item holds the full list. GvMainOnShownEditor narrows it per editing
            // session.
            riColumnMapping.DataSource = m_allMappedColumns;
        }

        /// <summary>
        ///     Initializes editor for column file mapping
        /// </summary>
        private void InitializeEditor()
        {
            // The lookup shows only the Header text in a single column, with no header or footer
            // row.
            riColumnMapping.DisplayMember = DISPLAY_MEMBER;
            riColumnMapping.Columns.Clear();
            riColumnMapping.Columns.Add(new LookUpColumnInfo(DISPLAY_MEMBER));
            riColumnMapping.ShowFooter = false;
            riColumnMapping.ShowHeader = false;

            riColumnMapping.ForceInitialize();

            riColumnMapping.EditValueChanged +=
                (sender, args) => EditorValueChanged(sender);
        }

        /// <summary>
        /// Applies the chosen entry to the first row in GetSelectedRows. The change is dropped when
        /// that handle is a group row or when nothing is selected.
        /// </summary>
        private void EditorValueChanged(object sender)
        {
            var edit = sender as LookUpEdit;
            if (edit == null)
            {
                return;
            }

            var selectedValue = edit.EditValue as MappingCbModel;
            if (selectedValue == null)
            {
                return;
            }

            int[] selectedRows = gvMain.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                return;
            }

            var rowNumber = selectedRows.First();
            if (!(gvMain.GetRow(rowNumber) is ServerObject serverObject))
            {
                return;
            }

            AlterColumnMapping(serverObject, selectedValue);
        }

        /// <summary>
        ///     Updates column mapping
        /// </summary>
        /// <param name="serverObject">
        ///     <see cref="ServerObject" />
        /// </param>
        /// <param name="model">
        ///     <see cref="MappingCbModel" />
        /// </param>
        private void AlterColumnMapping(ServerObject serverObject, MappingCbModel model)
        {
            // Uses the first import execution targeting the row's table. Without one, the method
            // returns and neither the configuration nor the row's Mapping changes.
            var selectedValue = model;
            var configuration = MainForm.Instance.Project.ProjectConfig.ImportExecution.FirstOrDefault(x =>
                x.TargetTable.FullName.Equals(serverObject.TableInfo.FullName));

            if (configuration == null)
            {
                return;
            }

            var columnName = serverObject.ColumnName;
            // Removing any earlier mapping first keeps at most one source column per target
            // column.
            if (configuration.IsAlreadyMapped(columnName))
            {
                configuration.RemoveColumnMapping(columnName);
            }

            // Choosing "None" only clears the mapping. Any other header is added with its source
            // index, and with a key flag when the row's Keys contain "PK".
            if (!selectedValue.Header.Equals(NO_VALUE))
            {
                configuration.AddColumnMapping(columnName, serverObject.ColumnInfo.BaseColumn.ScriptType(), selectedValue.HeaderIndex,
                    serverObject.Keys.Contains("PK"));
            }

            // Set after the configuration update so the grid shows the choice, "None" included.
            serverObject.Mapping = model;
        }

        /// <summary>
        ///     Initializes events
        /// </summary>
        private void InitializeEvents()
        {
            // The lambdas drop the sender and pass only the event arguments on.
            gvMain.CustomDrawCell += (sender, args) => CustomDrawCellImages(args);
            gvMain.CustomColumnDisplayText += (sender, e) => CustomDisplayText(e);
            gvMain.SelectionChanged += (sender, args) => OnSelectionChanged(args);
            gvMain.PopupMenuShowing += (sender, args) => PopupMenu(args);
            gvMain.MouseDown += (sender, args) => MouseDownEvent(args);

            gvMain.ShownEditor += GvMainOnShownEditor;
        }

        /// <summary>
        ///     Initializes images shown within the grid cells
        /// </summary>
        private void InitializeImages()
        {
            // The image size is taken from the Categorize icon. The images are keyed "Table" and
            // "View", matching the tags written in CustomDisplayText.
            var imageCollection = new ImageCollection();

            imageCollection.Clear();
            var image = Icons.Categorize.Small();
            imageCollection.ImageSize = new Size(image.Width, image.Height);

            imageCollection.AddImage(Icons.Table.Small(), "Table");
            imageCollection.AddImage(Icons.View.Small(), "View");

            gvMain.HtmlImages = imageCollection;
        }

        /// <summary>
        /// Tests whether a point lies within the header bounds of the first column in the view's
        /// column info.
        /// </summary>
        private bool IsInBound(Point pt)
        {
            var viewInfo = colChecked.View.GetViewInfo() as GridViewInfo;
            var box = viewInfo?.ColumnsInfo.FirstColumnInfo;

            return box != null && box.Bounds.Contains(pt);
        }

        /// <summary>
        /// Handles left clicks only. A click on a check-edit cell, such as Checked, flips its bool
        /// value directly; a non-bool value counts as false and becomes true. The click is then
        /// marked handled so the grid does not process it again.
        /// </summary>
        private void MouseDownEvent(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            var info = gvMain.CalcHitInfo(e.Location);

            if (info.InRowCell)
            {
                if (info.Column.RealColumnEdit is RepositoryItemCheckEdit)
                {
                    var isChecked = false;
                    if (gvMain.GetRowCellValue(info.RowHandle, info.Column) is bool)
                    {
                        isChecked = (bool)gvMain.GetRowCellValue(info.RowHandle, info.Column);
                    }

                    gvMain.SetRowCellValue(info.RowHandle, info.Column, !isChecked);

                    gvMain.RefreshData();

                    DXMouseEventArgs.GetMouseArgs(e).Handled = true;
                }
            }
            else if (info.InColumnPanel && info.Column == colChecked ||
                     info.InGroupRow && info.RowHandle == -1 && IsInBound(e.Location))
            {
                if (info.HitTest != GridHitTest.ColumnButton)
                {
                    if (m_selection.AreAllChecked())
                    {
                        m_selection.ClearSelection();
                    }
                    else
                    {
                        m_selection.SelectAll();
                    }
                }
            }
            else if (info.InGroupRow)
            {
                if (info.Column?.AbsoluteIndex == 0)
                {
                    if (m_selection.IsGroupRowSelected(info.RowHandle))
                    {
                        m_selection.SelectGroup(info.RowHandle, false);
                    }
                    else
                    {
                        m_selection.SelectGroup(info.RowHandle, true);
                    }
                }
            }
        }

        private void OnCheckChanged()
        {
            CheckChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Raises <see cref="SelectionChanged" /> event
        /// </summary>
        /// <param name="args">
        ///     <see cref="DevExpress.Data.SelectionChangedEventArgs" />
        /// </param>
        private void OnSelectionChanged(DevExpress.Data.SelectionChangedEventArgs args)
        {
            // An empty selection returns without raising the event, and m_tableInfo keeps its last
            // value.
            int[] selectedRows = gvMain.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                return;
            }

            var rowNumber = selectedRows.First();
            // When the first selected handle has no ServerObject, subscribers get null but
            // m_tableInfo is left unchanged.
            if (!(gvMain.GetRow(rowNumber) is ServerObject serverObject))
            {
                SelectionChanged?.Invoke(this, null);
                return;
            }

            // A group whose first child is itself a group is an object-type group spanning many
            // tables. Subscribers get null and m_tableInfo is cleared.
            if (gvMain.IsGroupRow(rowNumber) && gvMain.GetChildRowCount(rowNumber) > 0)
            {
                var firstChildHandle = gvMain.GetChildRowHandle(rowNumber, 0);
                if (gvMain.IsGroupRow(firstChildHandle))
                {
                    SelectionChanged?.Invoke(this, null);
                    m_tableInfo = null;
                    return;
                }
            }

            SelectionChanged?.Invoke(this, serverObject.TableInfo);

            m_tableInfo = serverObject.TableInfo;
        }

        private void OnServerObjectPropChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only Checked changes are forwarded; other property changes on rows are ignored.
            if (args.PropertyName == "Checked")
            {
                if (!(sender is ServerObject))
                {
                    return;
                }

                OnCheckChanged();
            }
        }

        /// <summary>
        ///     Invokes custom context menu
        /// </summary>
        /// <param name="e">
        ///     <see cref="PopupMenuShowingEventArgs" />
        /// </param>
        private void PopupMenu(PopupMenuShowingEventArgs e)
        {
            // When no menu is provided, or the click is on the column headers, the grid's default
            // menu is kept.
            if (e.Menu == null)
            {
                return;
            }

            if (gvMain.CalcHitInfo(e.Point).InColumnPanel)
            {
                return;
            }

            // Otherwise every default item is replaced by this control's own menu.
            e.Menu.Items.Clear();


            var refresh = new DXMenuItem("Refresh", (o, args) => { RefreshProject(); },
                Icons.Refresh.Small());
            var colSizing = new DXMenuItem("Auto size columns", (o, args) =>
            {
                GridColumnSizing(true);
            }, Icons.Space.Small()) { BeginGroup = true };
            var fitColumns = new DXMenuItem("Best fit columns", (o, args) =>
            {
                GridColumnSizing(false);
            }, Icons.BestFit.Small());
            var selectAll = new DXMenuItem("Select all", (o, args) => { SelectAll(); },
                Icons.SelectAll.Small()) { BeginGroup = true };

            var selection = new DXSubMenuItem("Check/Uncheck");

            // "Check all" and "Uncheck all" call the two-argument overload and act through the
            // selection helper. "Check selected" and "Uncheck selected" call the one-argument
            // overload and set Checked on the selected rows.
            selection.Items.Add(new DXMenuItem("Check all", (o, args) =>
            {
                SetCheckState(true, true);
            }, Icons.Checkbox.Small()));

            selection.Items.Add(new DXMenuItem("Uncheck all", (o, args) =>
            {
                SetCheckState(false, true);
            }, Icons.CheckboxUncheck.Small()));

            var checkSelected = new DXMenuItem("Check selected", (o, args) =>
            {
                SetCheckState(true);
            }, Icons.CheckboxSelected.Small());
            selection.Items.Add(checkSelected);

            selection.Items.Add(new DXMenuItem("Uncheck selected", (o, args) =>
            {
                SetCheckState(false);
            }, Icons.CheckboxUncheckSelected.Small()));

            var expandCollapse = new DXSubMenuItem("Expand/Collapse");
            expandCollapse.Items.Add(new DXMenuItem("Expand all", (o, args) => { ExpandAll(); },
                Icons.ArrowsRight.Small()));
            expandCollapse.Items.Add(new DXMenuItem("Collapse all", (o, args) => { CollapseAll(); },
                Icons.ArrowsLeft.Small()));

            e.Menu.Items.Add(refresh);
            e.Menu.Items.Add(colSizing);
            e.Menu.Items.Add(fitColumns);
            e.Menu.Items.Add(selectAll);
            e.Menu.Items.Add(selection);
            e.Menu.Items.Add(expandCollapse);
        }

        /// <summary>
        ///     Sets datasource for gridcontrol
        /// </summary>
        public void SetDataSource()
        {
            // Clearing first makes the next assignment a real change even when m_serverObjects is
            // already the bound list.
            gcMain.DataSource = null;
            gcMain.DataSource = m_serverObjects;
            gvMain.ExpandAllGroups();
        }

        /// <summary>
        /// Restores a row's mapping from the project. It looks for an import execution targeting
        /// the row's table that already maps this column; without one, the row gets "None".
        /// </summary>
        private void UpdateColumnMapping(ServerObject serverObject)
        {
            var configuration = MainForm.Instance.Project.ProjectConfig.ImportExecution.FirstOrDefault(x =>
                x.TargetTableName.Equals(serverObject.TableInfo.FullName) &&
                x.IsAlreadyMapped(serverObject.ColumnName));
            var fileEmptyValue = (m_allMappedColumns.DataSource as List<MappingCbModel>)?[0];

            if (configuration != null)
            {
                if (m_allMappedColumns.DataSource is List<MappingCbModel> list)
                {
                    // Entries are matched to the configuration by import file only. They sit in
                    // header order, so SourceColumnIndex picks the header by position: headers A,
                    // B, C with index 2 give C.
                    var currentList = list.Where(x => x.Config?.ImportFile?.Equals(configuration.ImportFile) ?? false).ToList();
                    var columnMapping =
                        configuration.ColumnMappings.FirstOrDefault(x =>
                            x.TargetColumnName.Equals(serverObject.ColumnName));

                    fileEmptyValue = currentList[columnMapping.SourceColumnIndex];
                }
            }

            serverObject.Mapping = fileEmptyValue;
        }

        #endregion

        #region designer

        /// <summary>
        /// Disposes designer components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. GroupCount 2 together with the ObjectType then TableName sort makes
        /// those two columns the group levels, so rows nest as object type, then table, then
        /// columns. GroupFormat "{1}" shows only the group value. Multi-select with check-box
        /// selectors in the header and group rows drives SetCheckState and MouseDownEvent.
        /// </summary>
        private void InitializeComponent()
        {
            gcMain = new GridControl();
            gvMain = new GridView();
            colChecked = new GridColumn();
            colObjectType = new GridColumn();
            colTableName = new GridColumn();
            colColumnName = new GridColumn();
            colMapping = new GridColumn();
            riColumnMapping = new RepositoryItemLookUpEdit();
            colDataType = new GridColumn();
            colNullable = new GridColumn();
            colIdentity = new GridColumn();
            colUnique = new GridColumn();
            colConstraints = new GridColumn();
            colKeys = new GridColumn();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((ISupportInitialize)gcMain).BeginInit();
            ((ISupportInitialize)gvMain).BeginInit();
            ((ISupportInitialize)riColumnMapping).BeginInit();
            ((ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)layoutControlItem1).BeginInit();
            SuspendLayout();
            // 
            // gcMain
            // 
            gcMain.Location = new Point(2, 2);
            gcMain.MainView = gvMain;
            gcMain.Margin = new Padding(3, 0, 3, 0);
            gcMain.Name = "gcMain";
            gcMain.RepositoryItems.AddRange(new RepositoryItem[] { riColumnMapping });
            gcMain.Size = new Size(597, 369);
            gcMain.TabIndex = 3;
            gcMain.ViewCollection.AddRange(new BaseView[] { gvMain });
            // 
            // gvMain
            // 
            gvMain.Columns.AddRange(new GridColumn[]
            {
                colChecked, colObjectType, colTableName, colColumnName, colMapping, colDataType, colNullable,
                colIdentity, colUnique, colConstraints, colKeys
            });
            gvMain.FocusRectStyle = DrawFocusRectStyle.None;
            gvMain.GridControl = gcMain;
            gvMain.GroupCount = 2;
            gvMain.GroupFormat = "{1}";
            gvMain.Name = "gvMain";
            gvMain.OptionsCustomization.AllowColumnMoving = false;
            gvMain.OptionsFind.ShowCloseButton = false;
            gvMain.OptionsMenu.ShowAutoFilterRowItem = false;
            gvMain.OptionsSelection.EnableAppearanceFocusedCell = false;
            gvMain.OptionsSelection.MultiSelect = true;
            gvMain.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DefaultBoolean.True;
            gvMain.OptionsSelection.CheckBoxSelectorColumnWidth = 25;
            gvMain.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.True;
            gvMain.OptionsView.BestFitMode = GridBestFitMode.Full;
            gvMain.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            gvMain.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            gvMain.OptionsView.ShowGroupPanel = false;
            gvMain.OptionsView.ShowIndicator = false;
            gvMain.SortInfo.AddRange(new[]
            {
                new GridColumnSortInfo(colObjectType, DevExpress.Data.ColumnSortOrder.Ascending),
                new GridColumnSortInfo(colTableName, DevExpress.Data.ColumnSortOrder.Ascending)
            });
            // 
            // colChecked
            // 
            colChecked.FieldName = "Checked";
            colChecked.MaxWidth = 25;
            colChecked.MinWidth = 25;
            colChecked.Name = "colChecked";
            colChecked.OptionsColumn.AllowSort = DefaultBoolean.False;
            colChecked.OptionsColumn.ShowCaption = false;
            colChecked.Visible = true;
            colChecked.VisibleIndex = 0;
            colChecked.Width = 67;
            // 
            // colObjectType
            // 
            colObjectType.Caption = "ObjectType";
            colObjectType.DisplayFormat.FormatType = FormatType.Custom;
            colObjectType.FieldName = "ObjectType";
            colObjectType.MinWidth = 75;
            colObjectType.Name = "colObjectType";
            // 
            // colTableName
            // 
            colTableName.Caption = "Table";
            colTableName.DisplayFormat.FormatType = FormatType.Custom;
            colTableName.FieldName = "TableName";
            colTableName.MinWidth = 75;
            colTableName.Name = "colTableName";
            colTableName.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colTableName.Width = 357;
            // 
            // colColumnName
            // 
            colColumnName.Caption = "Column";
            colColumnName.FieldName = "ColumnName";
            colColumnName.MinWidth = 65;
            colColumnName.Name = "colColumnName";
            colColumnName.OptionsColumn.AllowEdit = false;
            colColumnName.OptionsColumn.AllowMove = false;
            colColumnName.Visible = true;
            colColumnName.VisibleIndex = 1;
            colColumnName.Width = 71;
            // 
            // colMapping
            // 
            colMapping.Caption = "Column mapping";
            colMapping.ColumnEdit = riColumnMapping;
            colMapping.FieldName = "Mapping";
            colMapping.MinWidth = 65;
            colMapping.Name = "colMapping";
            colMapping.OptionsColumn.AllowMove = false;
            colMapping.Visible = true;
            colMapping.VisibleIndex = 8;
            // 
            // riColumnMapping
            // 
            riColumnMapping.AutoHeight = false;
            riColumnMapping.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
            riColumnMapping.Name = "riColumnMapping";
            // 
            // colDataType
            // 
            colDataType.Caption = "Data type";
            colDataType.FieldName = "DataType";
            colDataType.MinWidth = 65;
            colDataType.Name = "colDataType";
            colDataType.OptionsColumn.AllowEdit = false;
            colDataType.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colDataType.OptionsColumn.AllowMove = false;
            colDataType.Visible = true;
            colDataType.VisibleIndex = 2;
            colDataType.Width = 71;
            // 
            // colNullable
            // 
            colNullable.Caption = "Nullable";
            colNullable.MaxWidth = 75;
            colNullable.MinWidth = 75;
            colNullable.Name = "colNullable";
            colNullable.OptionsColumn.AllowEdit = false;
            colNullable.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colNullable.Visible = true;
            colNullable.VisibleIndex = 3;
            // 
            // colIdentity
            // 
            colIdentity.Caption = "Identity";
            colIdentity.MaxWidth = 75;
            colIdentity.MinWidth = 75;
            colIdentity.Name = "colIdentity";
            colIdentity.OptionsColumn.AllowEdit = false;
            colIdentity.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colIdentity.OptionsColumn.AllowMove = false;
            colIdentity.Visible = true;
            colIdentity.VisibleIndex = 4;
            // 
            // colUnique
            // 
            colUnique.Caption = "Unique";
            colUnique.MaxWidth = 75;
            colUnique.MinWidth = 75;
            colUnique.Name = "colUnique";
            colUnique.OptionsColumn.AllowEdit = false;
            colUnique.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colUnique.OptionsColumn.AllowMove = false;
            colUnique.Visible = true;
            colUnique.VisibleIndex = 5;
            // 
            // colConstraints
            // 
            colConstraints.Caption = "Constraints";
            colConstraints.MaxWidth = 75;
            colConstraints.MinWidth = 75;
            colConstraints.Name = "colConstraints";
            colConstraints.OptionsColumn.AllowEdit = false;
            colConstraints.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colConstraints.OptionsColumn.AllowMove = false;
            colConstraints.Visible = true;
            colConstraints.VisibleIndex = 6;
            // 
            // colKeys
            // 
            colKeys.Caption = "Keys";
            colKeys.FieldName = "Keys";
            colKeys.MaxWidth = 75;
            colKeys.MinWidth = 75;
            colKeys.Name = "colKeys";
            colKeys.OptionsColumn.AllowEdit = false;
            colKeys.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colKeys.OptionsColumn.AllowMove = false;
            colKeys.Visible = true;
            colKeys.VisibleIndex = 7;
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(gcMain);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new Size(601, 373);
            layoutControl1.TabIndex = 1;
            layoutControl1.Text = "layoutControl1";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem1 });
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            Root.Size = new Size(601, 373);
            Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = gcMain;
            layoutControlItem1.Location = new Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new Size(601, 373);
            layoutControlItem1.TextSize = new Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // MainGrid
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(layoutControl1);
            Name = "MainGrid";
            Size = new Size(601, 373);
            ((ISupportInitialize)gcMain).EndInit();
            ((ISupportInitialize)gvMain).EndInit();
            ((ISupportInitialize)riColumnMapping).EndInit();
            ((ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)layoutControlItem1).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
