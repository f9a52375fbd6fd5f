// A stand-in for the DevExpress WinForms suite (DevExpress.XtraGrid views), written for this project.
// Row handles: data rows are 0..DataRowCount-1 in sorted order, group rows -1, -2, ... in tree order.
// The grid control's DataGridView shows the rows of expanded groups; the view fills it (virtual mode), draws it
// (cells, headers, group rows) and raises the DevExpress events around mouse, keys, painting and values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Data
{
    /// <summary>
    /// Holds the data source of a view
    /// </summary>
    public class DataController
    {
        private readonly Action m_changed;
        private object m_dataSource;

        internal DataController(Action changed)
        {
            m_changed = changed;
        }

        public object DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                m_changed();
            }
        }
    }
}

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Sorting of a column
    /// </summary>
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }

        public ColumnSortOrder SortOrder { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// A view of a grid control
    /// </summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl m_gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return m_gridControl; }
            set
            {
                if (m_gridControl == value)
                {
                    return;
                }
                m_gridControl = value;
                if (value != null)
                {
                    value.MainView = this;
                    OnGridControlChanged();
                }
            }
        }

        public abstract void BeginUpdate();

        public abstract void EndUpdate();

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }

        protected abstract void OnGridControlChanged();
    }

    /// <summary>
    /// A view made of columns
    /// </summary>
    public abstract class ColumnView : BaseView
    {
        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns { get; }

        public abstract DataController DataController { get; }

        /// <summary>
        /// The column of the focused cell
        /// </summary>
        public abstract GridColumn FocusedColumn { get; }

        /// <summary>
        /// The open in-place editor, or null
        /// </summary>
        public abstract Control ActiveEditor { get; }

        public abstract object GetViewInfo();

        /// <summary>
        /// Shows the column at a position among the shown columns, or hides it (-1)
        /// </summary>
        internal abstract void MoveColumn(GridColumn column, int visibleIndex);
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// A table of rows with optional grouping
    /// </summary>
    public class GridView : ColumnView
    {
        private readonly DataController m_dataController;
        private readonly List<int> m_dataRows = new List<int>();
        private readonly Dictionary<int, int> m_handleOfListIndex = new Dictionary<int, int>();
        private readonly List<GroupRow> m_groups = new List<GroupRow>();
        private readonly List<int> m_topRows = new List<int>();
        private readonly List<int> m_shownRows = new List<int>();
        private readonly HashSet<string> m_expandedGroups = new HashSet<string>();
        private IList m_list;
        private PropertyDescriptorCollection m_properties;
        private int m_updateCount;
        private bool m_refreshPending;
        private bool m_columnsPending;
        private bool m_settingRows;
        private string m_lastSelection;
        private string m_findText;
        private LookUpEdit m_editor;

        public GridView()
        {
            m_dataController = new DataController(OnDataSourceChanged);
        }

        public override DataController DataController => m_dataController;

        public int GroupCount { get; set; }

        /// <summary>
        /// Group row text; {0} is the column caption, {1} the value text
        /// </summary>
        public string GroupFormat { get; set; } = "{0}: {1}";

        /// <summary>
        /// This is only stored. The stub draws no focus rectangle at all, whereas DevExpress draws
        /// the focused cell or row in the style set here.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        /// <summary>
        /// Images (an <see cref="ImageCollection"/>) drawn for "&lt;image=key&gt;" tags of texts
        /// </summary>
        public object HtmlImages { get; set; }

        public List<GridColumnSortInfo> SortInfo { get; } = new List<GridColumnSortInfo>();

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();

        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        /// <summary>
        /// Number of data rows, also those in collapsed groups
        /// </summary>
        public int DataRowCount => m_dataRows.Count;

        public override GridColumn FocusedColumn
        {
            get
            {
                var cell = Rows?.CurrentCell;
                return cell == null ? null : (GridColumn)Rows.Columns[cell.ColumnIndex].Tag;
            }
        }

        public override Control ActiveEditor => m_editor;

        public int FocusedRowHandle
        {
            get
            {
                var cell = Rows?.CurrentCell;
                return cell == null || cell.RowIndex >= m_shownRows.Count ? GridControl.InvalidRowHandle : m_shownRows[cell.RowIndex];
            }
            set
            {
                int index = m_shownRows.IndexOf(value);
                if (index >= 0 && Rows.ColumnCount > 0)
                {
                    Rows.CurrentCell = Rows[0, index];
                }
            }
        }

        public bool IsFindPanelVisible => GridControl?.FindPanelVisible ?? false;

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public event SelectionChangedEventHandler SelectionChanged;

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public event EventHandler ShownEditor;

        public event MouseEventHandler MouseDown;

        public event KeyEventHandler KeyDown;

        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;

        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;

        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        private DataGridView Rows => GridControl?.Rows;

        /// <summary>
        /// The grouping columns are the first GroupCount entries of SortInfo, and GroupCount can be
        /// set freely. In DevExpress, GroupCount is read-only and follows the columns' GroupIndex.
        /// </summary>
        private IEnumerable<GridColumn> GroupColumns => SortInfo.Take(GroupCount).Select(x => x.Column).Where(x => Columns.Contains(x));

        private IEnumerable<GridColumn> ShownColumns =>
            Columns.Where(x => x.VisibleIndex >= 0).Except(GroupColumns).OrderBy(x => x.VisibleIndex);

        #region Updates

        public override void BeginUpdate()
        {
            m_updateCount++;
        }

        /// <summary>
        /// Ends a batch of changes; applies the changes made meanwhile
        /// </summary>
        public override void EndUpdate()
        {
            if (m_updateCount > 0 && --m_updateCount == 0)
            {
                if (m_refreshPending || m_columnsPending)
                {
                    RefreshData();
                }
                else
                {
                    Rows?.Invalidate();
                }
            }
        }

        /// <summary>
        /// Reads the data source again: filters, sorts and groups the rows and shows them, keeping the selection
        /// </summary>
        public void RefreshData()
        {
            if (m_updateCount > 0 || Rows == null)
            {
                m_refreshPending = true;
                return;
            }
            m_refreshPending = false;
            CloseEditor();
            var selection = GetSelectionKeys();
            if (m_columnsPending)
            {
                m_settingRows = true;
                BuildGridColumns();
                m_settingRows = false;
            }
            BuildRows();
            ShowRows(selection);
        }

        internal void OnColumnsChanged()
        {
            m_columnsPending = true;
            if (m_updateCount == 0 && Rows != null)
            {
                RefreshData();
            }
        }

        protected override void OnGridControlChanged()
        {
            var rows = Rows;
            rows.CellValueNeeded += OnCellValueNeeded;
            rows.CellValuePushed += OnCellValuePushed;
            rows.CellPainting += OnCellPainting;
            rows.RowPostPaint += OnRowPostPaint;
            rows.SelectionChanged += (sender, e) => OnSelectionChanged();
            rows.Scroll += (sender, e) => CloseEditor();
            m_columnsPending = true;
            if (GridControl.DataSource != null)
            {
                m_dataController.DataSource = GridControl.DataSource;
            }
            else
            {
                OnDataSourceChanged();
            }
        }

        private void OnDataSourceChanged()
        {
            var bindingList = m_list as IBindingList;
            if (bindingList != null)
            {
                bindingList.ListChanged -= OnListChanged;
            }
            var dataSource = m_dataController.DataSource;
            m_list = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
            m_properties = m_list == null ? null : ListBindingHelper.GetListItemProperties(m_list);
            bindingList = m_list as IBindingList;
            if (bindingList != null)
            {
                bindingList.ListChanged += OnListChanged;
            }
            if (Columns.Count == 0 && m_properties != null && m_properties.Count > 0)
            {
                BeginUpdate();
                foreach (PropertyDescriptor property in m_properties)
                {
                    var column = Columns.Add();
                    column.Name = "col" + property.Name;
                    column.FieldName = property.Name;
                    column.Caption = property.DisplayName;
                    column.Visible = true;
                }
                EndUpdate();
            }
            RefreshData();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged)
            {
                RefreshData();
            }
            else
            {
                Rows?.Invalidate();
            }
        }

        #endregion

        #region Rows

        /// <summary>
        /// Sorts (groups first), filters by the find text and groups the data rows
        /// </summary>
        private void BuildRows()
        {
            m_dataRows.Clear();
            m_handleOfListIndex.Clear();
            m_groups.Clear();
            m_topRows.Clear();
            if (m_list == null)
            {
                return;
            }
            var sorting = SortInfo.Where(x => Columns.Contains(x.Column) && x.SortOrder != ColumnSortOrder.None).ToList();
            var rows = Enumerable.Range(0, m_list.Count).Where(MatchesFindText).ToList();
            rows.Sort((a, b) =>
            {
                foreach (var sort in sorting)
                {
                    int result = CompareValues(GetListValue(a, sort.Column), GetListValue(b, sort.Column));
                    if (result != 0)
                    {
                        return sort.SortOrder == ColumnSortOrder.Descending ? -result : result;
                    }
                }
                return a.CompareTo(b);
            });
            m_dataRows.AddRange(rows);
            for (int i = 0; i < rows.Count; i++)
            {
                m_handleOfListIndex[rows[i]] = i;
            }
            var groupColumns = GroupColumns.ToList();
            if (groupColumns.Count == 0)
            {
                m_topRows.AddRange(Enumerable.Range(0, rows.Count));
            }
            else
            {
                BuildGroups(groupColumns, 0, 0, rows.Count, m_topRows, string.Empty);
            }
        }

        private void BuildGroups(List<GridColumn> groupColumns, int level, int start, int end, List<int> target, string parentKey)
        {
            var column = groupColumns[level];
            int i = start;
            while (i < end)
            {
                object value = GetListValue(m_dataRows[i], column);
                int j = i + 1;
                while (j < end && CompareValues(GetListValue(m_dataRows[j], column), value) == 0)
                {
                    j++;
                }
                var group = new GroupRow(level, column, value, i, parentKey + "\u0001" + Convert.ToString(value));
                m_groups.Add(group);
                target.Add(-m_groups.Count);
                if (level + 1 < groupColumns.Count)
                {
                    BuildGroups(groupColumns, level + 1, i, j, group.Children, group.Key);
                }
                else
                {
                    group.Children.AddRange(Enumerable.Range(i, j - i));
                }
                i = j;
            }
        }

        /// <summary>
        /// Shows the rows of the expanded groups and selects the rows of the given keys again
        /// </summary>
        private void ShowRows(Tuple<HashSet<string>, string> selection)
        {
            m_shownRows.Clear();
            AddShownRows(m_topRows);
            var rows = Rows;
            if (rows == null)
            {
                return;
            }
            m_settingRows = true;
            try
            {
                rows.RowCount = 0;
                rows.RowCount = rows.ColumnCount > 0 ? m_shownRows.Count : 0;
                rows.ClearSelection();
                for (int i = 0; i < rows.RowCount; i++)
                {
                    string key = GetRowKey(m_shownRows[i]);
                    if (key == selection.Item2)
                    {
                        rows.CurrentCell = rows[0, i];
                    }
                    if (selection.Item1.Contains(key))
                    {
                        rows.Rows[i].Selected = true;
                    }
                }
            }
            finally
            {
                m_settingRows = false;
            }
            // rows shown anew may be selected otherwise (the first one once bound): the grid tells it
            OnSelectionChanged();
            rows.Invalidate();
        }

        /// <summary>
        /// Raises SelectionChanged when the selected rows differ from the last time
        /// </summary>
        private void OnSelectionChanged()
        {
            string selection = string.Join(",", GetSelectedRows());
            if (!m_settingRows && selection != m_lastSelection)
            {
                m_lastSelection = selection;
                // The arguments carry no change kind or row. DevExpress's arguments tell the
                // action and the row it concerns.
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        private void AddShownRows(List<int> handles)
        {
            foreach (int handle in handles)
            {
                m_shownRows.Add(handle);
                if (handle < 0 && m_expandedGroups.Contains(m_groups[-handle - 1].Key))
                {
                    AddShownRows(m_groups[-handle - 1].Children);
                }
            }
        }

        private Tuple<HashSet<string>, string> GetSelectionKeys()
        {
            var rows = Rows;
            var keys = new HashSet<string>();
            foreach (DataGridViewRow row in rows.SelectedRows)
            {
                if (row.Index < m_shownRows.Count)
                {
                    keys.Add(GetRowKey(m_shownRows[row.Index]));
                }
            }
            int focused = FocusedRowHandle;
            return Tuple.Create(keys, focused == GridControl.InvalidRowHandle ? null : GetRowKey(focused));
        }

        /// <summary>
        /// Identity of a row that survives a rebuild
        /// </summary>
        private string GetRowKey(int handle)
        {
            return handle >= 0 ? "d" + m_dataRows[handle] : "g" + m_groups[-handle - 1].Key;
        }

        private bool MatchesFindText(int listIndex)
        {
            if (string.IsNullOrEmpty(m_findText))
            {
                return true;
            }
            // This is a plain case-insensitive substring test on each column's editor text, and it
            // ignores CustomColumnDisplayText. The DevExpress find panel also parses search
            // syntax, such as several words and column-qualified terms.
            return Columns.Where(x => x.VisibleIndex >= 0 || GroupColumns.Contains(x)).Any(x =>
                (x.RealColumnEdit.GetDisplayText(GetListValue(listIndex, x)) ?? string.Empty).IndexOf(m_findText, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || a is DBNull)
            {
                return b == null || b is DBNull ? 0 : -1;
            }
            if (b == null || b is DBNull)
            {
                return 1;
            }
            if (a.GetType() == b.GetType() && a is IComparable comparable)
            {
                return comparable.CompareTo(b);
            }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        public void ExpandAllGroups()
        {
            foreach (var group in m_groups)
            {
                m_expandedGroups.Add(group.Key);
            }
            ShowRows(GetSelectionKeysOrEmpty());
        }

        /// <summary>
        /// Collapses the groups of a level (0 = outermost)
        /// </summary>
        public void CollapseGroupLevel(int groupLevel)
        {
            foreach (var group in m_groups.Where(x => x.Level == groupLevel))
            {
                m_expandedGroups.Remove(group.Key);
            }
            ShowRows(GetSelectionKeysOrEmpty());
        }

        private Tuple<HashSet<string>, string> GetSelectionKeysOrEmpty()
        {
            return Rows == null ? Tuple.Create(new HashSet<string>(), (string)null) : GetSelectionKeys();
        }

        public int GetChildRowCount(int rowHandle)
        {
            return IsGroupRow(rowHandle) ? m_groups[-rowHandle - 1].Children.Count : 0;
        }

        public int GetChildRowHandle(int rowHandle, int childIndex)
        {
            var children = IsGroupRow(rowHandle) ? m_groups[-rowHandle - 1].Children : null;
            return children != null && childIndex >= 0 && childIndex < children.Count ? children[childIndex] : GridControl.InvalidRowHandle;
        }

        /// <summary>
        /// The data row handle of a row of the data source
        /// </summary>
        public int GetRowHandle(int listSourceRowIndex)
        {
            int handle;
            return m_handleOfListIndex.TryGetValue(listSourceRowIndex, out handle) ? handle : GridControl.InvalidRowHandle;
        }

        public bool IsDataRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < m_dataRows.Count;
        }

        public bool IsGroupRow(int rowHandle)
        {
            return rowHandle < 0 && rowHandle != GridControl.InvalidRowHandle && -rowHandle - 1 < m_groups.Count;
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            return IsDataRow(rowHandle) || IsGroupRow(rowHandle);
        }

        /// <summary>
        /// The row object of a data row; null for group rows
        /// </summary>
        public object GetRow(int rowHandle)
        {
            return IsDataRow(rowHandle) ? m_list[m_dataRows[rowHandle]] : null;
        }

        /// <summary>
        /// A cell value; for a group row the group value in its grouping column
        /// </summary>
        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null)
            {
                return null;
            }
            if (IsDataRow(rowHandle))
            {
                return GetListValue(m_dataRows[rowHandle], column);
            }
            return IsGroupRow(rowHandle) && m_groups[-rowHandle - 1].Column == column ? m_groups[-rowHandle - 1].Value : null;
        }

        /// <summary>
        /// Sets a cell value of a data row (an unbound value through CustomUnboundColumnData)
        /// </summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (!IsDataRow(rowHandle) || column == null)
            {
                return;
            }
            int listIndex = m_dataRows[rowHandle];
            var property = GetProperty(column);
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, listIndex, value, false));
            }
            else if (property != null && !property.IsReadOnly)
            {
                property.SetValue(m_list[listIndex], ConvertValue(value, property.PropertyType));
            }
            RefreshRowCell(rowHandle, column);
        }

        /// <summary>
        /// Handles of the selected rows in display order
        /// </summary>
        public int[] GetSelectedRows()
        {
            var rows = Rows;
            if (rows == null)
            {
                return new int[0];
            }
            var selected = rows.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Index).Where(x => x < m_shownRows.Count).OrderBy(x => x)
                .Select(x => m_shownRows[x]).ToArray();
            if (selected.Length == 0 && FocusedRowHandle != GridControl.InvalidRowHandle)
            {
                selected = new[] { FocusedRowHandle };
            }
            return selected;
        }

        public void SelectAll()
        {
            Rows?.SelectAll();
        }

        public void RefreshRowCell(int rowHandle, GridColumn column)
        {
            int index = m_shownRows.IndexOf(rowHandle);
            if (index >= 0 && index < Rows?.RowCount)
            {
                Rows.InvalidateRow(index);
            }
        }

        private object GetListValue(int listIndex, GridColumn column)
        {
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                var args = new CustomColumnDataEventArgs(column, listIndex, null, true);
                CustomUnboundColumnData?.Invoke(this, args);
                return args.Value;
            }
            return GetProperty(column)?.GetValue(m_list[listIndex]);
        }

        private PropertyDescriptor GetProperty(GridColumn column)
        {
            return string.IsNullOrEmpty(column.FieldName) ? null : m_properties?.Find(column.FieldName, false);
        }

        internal Type GetColumnType(GridColumn column)
        {
            var type = GetProperty(column)?.PropertyType;
            return type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
        }

        private static object ConvertValue(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull || target.IsInstanceOfType(value))
            {
                return value;
            }
            var converter = TypeDescriptor.GetConverter(target);
            return converter.CanConvertFrom(value.GetType()) ? converter.ConvertFrom(value) : Convert.ChangeType(value, target);
        }

        /// <summary>
        /// The text of a value, as changed by CustomColumnDisplayText
        /// </summary>
        private string GetDisplayText(GridColumn column, int listIndex, object value)
        {
            string text = column.RealColumnEdit.GetDisplayText(value);
            if (CustomColumnDisplayText != null)
            {
                var args = new CustomColumnDisplayTextEventArgs(column, value, listIndex, text);
                CustomColumnDisplayText(this, args);
                text = args.DisplayText;
            }
            return text;
        }

        private string GetGroupText(GroupRow group)
        {
            string caption = group.Column.Caption ?? group.Column.FieldName;
            string text = GetDisplayText(group.Column, m_dataRows[group.FirstDataRow], group.Value);
            // Only {0} and {1} are filled here. The {2} slot, which DevExpress fills with the
            // group summary text, always gets an empty string.
            return string.Format(GroupFormat ?? "{0}: {1}", caption, text, string.Empty);
        }

        #endregion

        #region Columns

        internal override void MoveColumn(GridColumn column, int visibleIndex)
        {
            var shown = Columns.Where(x => x.VisibleIndex >= 0 && x != column).OrderBy(x => x.VisibleIndex).ToList();
            column.SetVisibleIndex(-1);
            if (visibleIndex >= 0)
            {
                shown.Insert(Math.Min(visibleIndex, shown.Count), column);
            }
            for (int i = 0; i < shown.Count; i++)
            {
                shown[i].SetVisibleIndex(i);
            }
            OnColumnsChanged();
        }

        private void BuildGridColumns()
        {
            m_columnsPending = false;
            var rows = Rows;
            rows.RowCount = 0;
            rows.Columns.Clear();
            foreach (var column in ShownColumns)
            {
                var gridColumn = new DataGridViewTextBoxColumn
                {
                    Tag = column,
                    Name = column.Name,
                    HeaderText = column.OptionsColumn.ShowCaption ? column.Caption ?? column.FieldName : string.Empty,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    ReadOnly = !CanEdit(column) || column.RealColumnEdit is RepositoryItemCheckEdit || column.ColumnEdit is RepositoryItemLookUpEdit,
                    MinimumWidth = Math.Max(2, column.MinWidth),
                    Resizable = column.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False
                };
                ApplyWidth(gridColumn, column);
                rows.Columns.Add(gridColumn);
            }
            rows.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            rows.RowHeadersVisible = OptionsView.ShowIndicator;
            rows.MultiSelect = OptionsSelection.MultiSelect;
            rows.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
        }

        private void ApplyWidth(DataGridViewColumn gridColumn, GridColumn column)
        {
            int width = column.MaxWidth > 0 ? Math.Min(column.Width, column.MaxWidth) : column.Width;
            gridColumn.Width = Math.Max(gridColumn.MinimumWidth, width);
            bool fill = OptionsView.ColumnAutoWidth && column.MaxWidth == 0;
            gridColumn.AutoSizeMode = fill ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None;
            if (fill)
            {
                // the weights of a grid may add up to 65535 at most
                gridColumn.FillWeight = Math.Max(1, Math.Min(60000 / Math.Max(1, Columns.Count), width));
            }
        }

        /// <summary>
        /// Sizes the columns: to the grid width with ColumnAutoWidth, else to their content
        /// </summary>
        public void BestFitColumns(bool applyAutoWidth)
        {
            var rows = Rows;
            if (rows == null)
            {
                return;
            }
            foreach (DataGridViewColumn gridColumn in rows.Columns)
            {
                ApplyWidth(gridColumn, (GridColumn)gridColumn.Tag);
            }
            // With ColumnAutoWidth on, the widths are only set again from the columns, and no
            // content is measured. The applyAutoWidth argument is ignored in both cases, unlike
            // DevExpress, which fits columns to their content first.
            if (!OptionsView.ColumnAutoWidth)
            {
                rows.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            }
        }

        private bool CanEdit(GridColumn column)
        {
            return OptionsBehavior.Editable && column.OptionsColumn.AllowEdit;
        }

        public override object GetViewInfo()
        {
            GridColumnInfoArgs first = null;
            var rows = Rows;
            if (rows != null && rows.ColumnCount > 0 && rows.ColumnHeadersVisible)
            {
                var gridColumn = rows.Columns[0];
                first = new GridColumnInfoArgs((GridColumn)gridColumn.Tag, rows.GetCellDisplayRectangle(0, -1, false), gridColumn.HeaderText, rows.Font);
            }
            // Only the header of the first shown column is described. DevExpress's view info holds
            // the whole layout of rows and columns.
            return new GridViewInfo(new GridColumnsInfo(first));
        }

        #endregion

        #region Find panel

        public void ShowFindPanel()
        {
            GridControl?.ShowFindPanel(true, OptionsFind.ShowCloseButton);
        }

        public void HideFindPanel()
        {
            GridControl?.ShowFindPanel(false, OptionsFind.ShowCloseButton);
            ApplyFindText(null);
        }

        internal void ApplyFindText(string text)
        {
            if (m_findText != text)
            {
                m_findText = text;
                RefreshData();
            }
        }

        #endregion

        #region Input

        /// <summary>
        /// Where a point of the rows area is
        /// </summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo();
            var rows = Rows;
            if (rows == null)
            {
                return info;
            }
            var hit = rows.HitTest(point.X, point.Y);
            if (hit.ColumnIndex >= 0)
            {
                info.Column = (GridColumn)rows.Columns[hit.ColumnIndex].Tag;
            }
            if (hit.Type == DataGridViewHitTestType.ColumnHeader || hit.Type == DataGridViewHitTestType.TopLeftHeader)
            {
                info.InColumnPanel = true;
                info.InColumn = hit.Type == DataGridViewHitTestType.ColumnHeader;
                info.HitTest = info.InColumn ? GridHitTest.Column : GridHitTest.ColumnPanel;
            }
            else if ((hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader) && hit.RowIndex < m_shownRows.Count)
            {
                int handle = m_shownRows[hit.RowIndex];
                info.RowHandle = handle;
                info.InRow = true;
                info.HitTest = hit.Type == DataGridViewHitTestType.RowHeader ? GridHitTest.RowIndicator : GridHitTest.RowCell;
                if (handle < 0)
                {
                    var rowInfo = CreateGroupRowInfo(handle, GetGroupRowBounds(hit.RowIndex));
                    info.InGroupRow = true;
                    info.RowInfo = rowInfo;
                    if (info.HitTest == GridHitTest.RowCell)
                    {
                        info.HitTest = rowInfo.ButtonBounds.Contains(point) ? GridHitTest.RowGroupButton : GridHitTest.Row;
                    }
                }
                else
                {
                    info.InRowCell = hit.Type == DataGridViewHitTestType.Cell;
                }
            }
            return info;
        }

        /// <summary>
        /// Raises MouseDown; then a group button or double click expands or collapses the group and
        /// a click on an editable check cell toggles it. True when the grid must not process the mouse down
        /// </summary>
        internal bool OnMouseDown(MouseEventArgs e)
        {
            CloseEditor();
            var args = new DXMouseEventArgs(e);
            MouseDown?.Invoke(this, args);
            if (args.Handled)
            {
                return true;
            }
            if (e.Button != MouseButtons.Left)
            {
                return false;
            }
            var hit = CalcHitInfo(e.Location);
            if (hit.InGroupRow && (hit.HitTest == GridHitTest.RowGroupButton || e.Clicks > 1))
            {
                var key = m_groups[-hit.RowHandle - 1].Key;
                if (!m_expandedGroups.Remove(key))
                {
                    m_expandedGroups.Add(key);
                }
                ShowRows(GetSelectionKeys());
                return true;
            }
            if (hit.InRowCell && CanEdit(hit.Column) && hit.Column.RealColumnEdit is RepositoryItemCheckEdit)
            {
                SetRowCellValue(hit.RowHandle, hit.Column, !true.Equals(GetRowCellValue(hit.RowHandle, hit.Column)));
            }
            return false;
        }

        /// <summary>
        /// After the grid focused the clicked cell: opens the lookup editor of an editable lookup cell
        /// </summary>
        internal void OnMouseDownDone(MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            var item = hit.Column?.ColumnEdit as RepositoryItemLookUpEdit;
            if (e.Button != MouseButtons.Left || !hit.InRowCell || item == null || !CanEdit(hit.Column))
            {
                return;
            }
            var rows = Rows;
            var cell = rows.HitTest(e.X, e.Y);
            var editor = new LookUpEdit { Bounds = rows.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false) };
            editor.Properties.Assign(item);
            editor.EditValue = GetRowCellValue(hit.RowHandle, hit.Column);
            editor.Properties.EditValueChangedHandler = item.EditValueChangedHandler;
            int handle = hit.RowHandle;
            var column = hit.Column;
            editor.EditValueChanged += (sender, args) => SetRowCellValue(handle, column, editor.EditValue);
            // an editor closed before leaves only when the next one takes the focus: that one stays open
            editor.Leave += (sender, args) =>
            {
                if (m_editor == editor)
                {
                    CloseEditor();
                }
            };
            m_editor = editor;
            rows.Controls.Add(editor);
            editor.Focus();
            // This is raised only for lookup editors. Text cells are edited by the DataGridView's
            // own cells and raise nothing, while DevExpress raises ShownEditor for every in-place
            // editor.
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes the open in-place editor
        /// </summary>
        public void CloseEditor()
        {
            var editor = m_editor;
            if (editor == null)
            {
                return;
            }
            m_editor = null;
            editor.Visible = false;
            if (editor.IsHandleCreated)
            {
                editor.BeginInvoke(new Action(editor.Dispose));
            }
            else
            {
                editor.Dispose();
            }
        }

        internal void OnKeyDown(KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
        }

        /// <summary>
        /// Raises PopupMenuShowing and shows the menu when it has items
        /// </summary>
        internal void ShowPopupMenu(Point point)
        {
            var args = new PopupMenuShowingEventArgs(new DXPopupMenu(), point);
            PopupMenuShowing?.Invoke(this, args);
            // The menu starts empty, so nothing shows unless a handler adds items. DevExpress
            // fills its column header and group row menus with built-in items, as allowed by
            // OptionsMenu, which plays no part here.
            if (args.Menu.Items.Count > 0)
            {
                args.Menu.Show(Rows, point);
            }
        }

        #endregion

        #region Painting

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= m_shownRows.Count || m_shownRows[e.RowIndex] < 0)
            {
                return;
            }
            int listIndex = m_dataRows[m_shownRows[e.RowIndex]];
            var column = (GridColumn)Rows.Columns[e.ColumnIndex].Tag;
            object value = GetListValue(listIndex, column);
            e.Value = column.RealColumnEdit is RepositoryItemCheckEdit ? value : GetDisplayText(column, listIndex, value);
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < m_shownRows.Count)
            {
                SetRowCellValue(m_shownRows[e.RowIndex], (GridColumn)Rows.Columns[e.ColumnIndex].Tag, e.Value);
            }
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex < 0)
            {
                return;
            }
            var rows = Rows;
            var column = (GridColumn)rows.Columns[e.ColumnIndex].Tag;
            var g = e.Graphics;
            var r = e.CellBounds;
            if (e.RowIndex < 0)
            {
                if (CustomDrawColumnHeader != null)
                {
                    using (var cache = new GraphicsCache(g))
                    {
                        var info = new GridColumnInfoArgs(column, r, rows.Columns[e.ColumnIndex].HeaderText, rows.ColumnHeadersDefaultCellStyle.Font ?? rows.Font) { Cache = cache };
                        var args = new ColumnHeaderCustomDrawEventArgs(info, cache);
                        CustomDrawColumnHeader(this, args);
                        e.Handled = args.Handled;
                    }
                }
                return;
            }
            if (e.RowIndex >= m_shownRows.Count)
            {
                return;
            }
            e.Handled = true;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            var style = rows.DefaultCellStyle;
            using (var back = new SolidBrush(selected ? style.SelectionBackColor : style.BackColor))
            {
                g.FillRectangle(back, r);
            }
            int handle = m_shownRows[e.RowIndex];
            if (handle < 0)
            {
                return;
            }
            int listIndex = m_dataRows[handle];
            object value = GetListValue(listIndex, column);
            bool check = column.RealColumnEdit is RepositoryItemCheckEdit;
            BaseEditViewInfo viewInfo = check ? new CheckEditViewInfo() : (BaseEditViewInfo)new TextEditViewInfo();
            viewInfo.EditValue = check ? true.Equals(value) : value;
            viewInfo.Bounds = r;
            using (var cache = new GraphicsCache(g))
            {
                var args = new RowCellCustomDrawEventArgs(column, handle, new GridCellInfo(viewInfo),
                    check ? string.Empty : GetDisplayText(column, listIndex, value), r, g);
                CustomDrawCell?.Invoke(this, args);
                if (!args.Handled)
                {
                    if (check)
                    {
                        new CheckEditPainter().Draw(new ControlGraphicsInfoArgs(viewInfo, cache, r));
                    }
                    else
                    {
                        GridDrawing.DrawText(g, args.DisplayText, rows.Font, selected ? style.SelectionForeColor : style.ForeColor,
                            Rectangle.Inflate(r, -3, 0), ((TextEditViewInfo)viewInfo).ContextImage, HtmlImages as ImageCollection);
                    }
                }
            }
            using (var pen = new Pen(rows.GridColor))
            {
                g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                g.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            }
        }

        private void OnRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            if (e.RowIndex >= m_shownRows.Count || m_shownRows[e.RowIndex] >= 0)
            {
                return;
            }
            int handle = m_shownRows[e.RowIndex];
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            var appearance = new AppearanceObject { BackColor = selected ? ControlPaint.Light(SystemColors.Highlight, 1.5f) : SystemColors.Control };
            using (var cache = new GraphicsCache(e.Graphics))
            using (var font = Appearance.GroupRow.GetFont(Rows.Font, FontStyle.Bold))
            {
                var info = CreateGroupRowInfo(handle, GetGroupRowBounds(e.RowIndex));
                info.Cache = cache;
                info.Font = font;
                var args = new RowObjectCustomDrawEventArgs(info, cache, appearance);
                CustomDrawGroupRow?.Invoke(this, args);
                if (!args.Handled)
                {
                    info.Paint.FillRectangle(e.Graphics, appearance.GetBackBrush(cache), info.Bounds);
                    info.DrawDefault();
                }
            }
        }

        private Rectangle GetGroupRowBounds(int rowIndex)
        {
            var rows = Rows;
            var r = rows.GetRowDisplayRectangle(rowIndex, false);
            int left = rows.RowHeadersVisible ? rows.RowHeadersWidth : 0;
            return new Rectangle(left, r.Y, Math.Max(0, rows.ClientSize.Width - left), r.Height);
        }

        private GridGroupRowInfo CreateGroupRowInfo(int handle, Rectangle bounds)
        {
            var group = m_groups[-handle - 1];
            var button = new Rectangle(bounds.X + 4 + group.Level * 16, bounds.Y + (bounds.Height - 11) / 2, 11, 11);
            return new GridGroupRowInfo(handle, m_expandedGroups.Contains(group.Key), bounds, button, GetGroupText(group), Rows.Font)
            {
                Images = HtmlImages as ImageCollection
            };
        }

        #endregion

        /// <summary>
        /// A group of data rows with equal values in a grouping column
        /// </summary>
        private sealed class GroupRow
        {
            public GroupRow(int level, GridColumn column, object value, int firstDataRow, string key)
            {
                Level = level;
                Column = column;
                Value = value;
                FirstDataRow = firstDataRow;
                Key = key;
            }

            public int Level { get; }

            public GridColumn Column { get; }

            public object Value { get; }

            /// <summary>
            /// Handle of the first data row of the group
            /// </summary>
            public int FirstDataRow { get; }

            /// <summary>
            /// Path of group values, the identity of the group across rebuilds
            /// </summary>
            public string Key { get; }

            /// <summary>
            /// Handles of the child groups or data rows
            /// </summary>
            public List<int> Children { get; } = new List<int>();
        }
    }
}
