// A stand-in for the DevExpress WinForms suite (DevExpress.XtraGrid.Columns), written for this project.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// Column options
    /// </summary>
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;

        public bool AllowMove { get; set; } = true;

        public bool AllowSize { get; set; } = true;

        public bool ShowCaption { get; set; } = true;

        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
    }

    /// <summary>
    /// A column of a grid view: a field of the rows (or an unbound value) with caption and position.
    /// VisibleIndex is the position among the shown columns, -1 when hidden
    /// </summary>
    public class GridColumn : Component
    {
        private string m_caption;
        private string m_fieldName;
        private int m_visibleIndex = -1;
        private int m_width = 75;
        private RepositoryItem m_columnEdit;
        private RepositoryItem m_defaultEdit;

        public string Name { get; set; } = string.Empty;

        public string Caption
        {
            get { return m_caption; }
            set { m_caption = value; OnChanged(); }
        }

        public string FieldName
        {
            get { return m_fieldName; }
            set { m_fieldName = value; OnChanged(); }
        }

        public bool Visible
        {
            get { return m_visibleIndex >= 0; }
            set
            {
                if (value != Visible)
                {
                    VisibleIndex = value ? int.MaxValue : -1;
                }
            }
        }

        public int VisibleIndex
        {
            get { return m_visibleIndex; }
            set
            {
                if (View == null)
                {
                    m_visibleIndex = value < 0 ? -1 : value;
                }
                else
                {
                    View.MoveColumn(this, value);
                }
            }
        }

        public int Width
        {
            get { return m_width; }
            set { m_width = value; OnChanged(); }
        }

        public int MinWidth { get; set; } = 20;

        /// <summary>
        /// Largest width; 0 for none
        /// </summary>
        public int MaxWidth { get; set; }

        /// <summary>
        /// The editor options of the cells, null for the default
        /// </summary>
        public RepositoryItem ColumnEdit
        {
            get { return m_columnEdit; }
            set { m_columnEdit = value; OnChanged(); }
        }

        /// <summary>
        /// The editor options used: <see cref="ColumnEdit"/> or the default for the column's value type
        /// </summary>
        public RepositoryItem RealColumnEdit
        {
            get
            {
                if (m_columnEdit != null)
                {
                    return m_columnEdit;
                }
                // This stub picks only a check editor for Boolean values and a text editor for
                // every other type, unlike DevExpress, which also picks other default editors by
                // value type, such as a date editor for DateTime columns.
                bool check = UnboundType == UnboundColumnType.Boolean || (View as GridView)?.GetColumnType(this) == typeof(bool);
                if (m_defaultEdit == null || m_defaultEdit is RepositoryItemCheckEdit != check)
                {
                    m_defaultEdit = check ? (RepositoryItem)new RepositoryItemCheckEdit() : new RepositoryItemTextEdit();
                }
                return m_defaultEdit;
            }
        }

        public UnboundColumnType UnboundType { get; set; }

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public ColumnView View { get; internal set; }

        /// <summary>
        /// Index of the column in the view's column collection
        /// </summary>
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;

        internal void SetVisibleIndex(int index)
        {
            m_visibleIndex = index;
        }

        private void OnChanged()
        {
            (View as GridView)?.OnColumnsChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                View?.Columns.Remove(this);
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The columns of a view
    /// </summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly ColumnView m_view;

        internal GridColumnCollection(ColumnView view)
        {
            m_view = view;
        }

        /// <summary>
        /// Creates, adds and returns a hidden column
        /// </summary>
        public GridColumn Add()
        {
            var column = new GridColumn();
            Add(column);
            return column;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns)
            {
                Add(column);
            }
        }

        /// <summary>
        /// The column of a field, or null
        /// </summary>
        public GridColumn ColumnByFieldName(string fieldName)
        {
            return this.FirstOrDefault(x => x.FieldName == fieldName);
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            int visibleIndex = item.VisibleIndex;
            item.SetVisibleIndex(-1);
            item.View = m_view;
            item.VisibleIndex = visibleIndex;
            (m_view as GridView)?.OnColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            item.VisibleIndex = -1;
            item.View = null;
            base.RemoveItem(index);
            (m_view as GridView)?.OnColumnsChanged();
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }
    }
}
