// A stand-in for the DevExpress WinForms suite (DevExpress.XtraGrid options, events and view infos), written for this project.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum
    {
        Default,
        ShowAlways,
        ShowForFocusedRow,
        ShowOnlyInEditor
    }

    public enum ShowFilterPanelMode
    {
        Default,
        ShowAlways,
        Never
    }

    /// <summary>
    /// Find panel options
    /// </summary>
    public class ColumnViewOptionsFind
    {
        public bool ShowCloseButton { get; set; } = true;
    }

    /// <summary>
    /// Menu options; kept only
    /// </summary>
    public class GridOptionsMenu
    {
        public bool ShowAutoFilterRowItem { get; set; } = true;
    }

    /// <summary>
    /// Column customization options
    /// </summary>
    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>
    /// Arguments of drawing a data cell; the handler may draw on <see cref="Graphics"/>, change
    /// <see cref="DisplayText"/> or the context image of <see cref="Cell"/>, or draw it all and set <see cref="Handled"/>
    /// </summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(GridColumn column, int rowHandle, GridCellInfo cell, string displayText, Rectangle bounds, Graphics graphics)
        {
            Column = column;
            RowHandle = rowHandle;
            Cell = cell;
            DisplayText = displayText;
            Bounds = bounds;
            Graphics = graphics;
        }

        public GridColumn Column { get; }

        public int RowHandle { get; }

        /// <summary>
        /// The cell, a <see cref="GridCellInfo"/>
        /// </summary>
        public object Cell { get; }

        public string DisplayText { get; set; }

        public Rectangle Bounds { get; }

        public Graphics Graphics { get; }

        public bool Handled { get; set; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    /// <summary>
    /// Arguments asking for the text of a value of a column (also for group rows)
    /// </summary>
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        internal CustomColumnDisplayTextEventArgs(GridColumn column, object value, int listSourceRowIndex, string displayText)
        {
            Column = column;
            Value = value;
            ListSourceRowIndex = listSourceRowIndex;
            DisplayText = displayText;
        }

        public GridColumn Column { get; }

        public object Value { get; }

        /// <summary>
        /// Index of the row in the data source (for a group row: of its first data row)
        /// </summary>
        public int ListSourceRowIndex { get; }

        public string DisplayText { get; set; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    /// <summary>
    /// Arguments asking for (or giving) a value of an unbound column
    /// </summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        internal CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object value, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }

        public int ListSourceRowIndex { get; }

        public bool IsGetData { get; }

        public object Value { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle
    {
        None,
        CellFocus,
        RowFocus,
        RowFullFocus
    }

    public enum GridEditingMode
    {
        Default,
        Inplace,
        EditForm,
        EditFormInplace,
        EditFormInplaceHideCurrentRow
    }

    public enum GridBestFitMode
    {
        Default,
        Fast,
        Full
    }

    /// <summary>
    /// Editing options
    /// </summary>
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;

        public GridEditingMode EditingMode { get; set; }

        public EditorShowMode EditorShowMode { get; set; }
    }

    /// <summary>
    /// Selection options
    /// </summary>
    public class GridOptionsSelection
    {
        public int CheckBoxSelectorColumnWidth { get; set; }

        public bool EnableAppearanceFocusedCell { get; set; } = true;

        public bool MultiSelect { get; set; }

        public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; }

        public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; }

        public bool UseIndicatorForSelection { get; set; } = true;
    }

    /// <summary>
    /// View options
    /// </summary>
    public class GridOptionsView
    {
        public GridBestFitMode BestFitMode { get; set; }

        /// <summary>
        /// Whether the columns share the width of the grid
        /// </summary>
        public bool ColumnAutoWidth { get; set; } = true;

        public Base.ShowButtonModeEnum ShowButtonMode { get; set; }

        public bool ShowColumnHeaders { get; set; } = true;

        public Base.ShowFilterPanelMode ShowFilterPanelMode { get; set; }

        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowIndicator { get; set; } = true;
    }

    /// <summary>
    /// Appearances of grid elements
    /// </summary>
    public class GridViewAppearances
    {
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    /// <summary>
    /// Arguments of drawing a column header
    /// </summary>
    public class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        internal ColumnHeaderCustomDrawEventArgs(GridColumnInfoArgs info, GraphicsCache cache)
        {
            Info = info;
            Cache = cache;
        }

        public GridColumn Column => Info.Column;

        public GridColumnInfoArgs Info { get; }

        public ObjectPainter Painter { get; } = new ObjectPainter();

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public Rectangle Bounds => Info.Bounds;

        public bool Handled { get; set; }
    }

    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

    /// <summary>
    /// Arguments of drawing a group row
    /// </summary>
    public class RowObjectCustomDrawEventArgs : EventArgs
    {
        internal RowObjectCustomDrawEventArgs(GridGroupRowInfo info, GraphicsCache cache, AppearanceObject appearance)
        {
            Info = info;
            Cache = cache;
            Appearance = appearance;
        }

        public ObjectInfoArgs Info { get; }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public AppearanceObject Appearance { get; }

        public Rectangle Bounds => Info.Bounds;

        public ObjectPainter Painter { get; } = new ObjectPainter();

        public int RowHandle => ((GridGroupRowInfo)Info).RowHandle;

        public bool Handled { get; set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    /// <summary>
    /// Arguments of showing the context menu of a grid; the menu is shown when it has items
    /// </summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        internal PopupMenuShowingEventArgs(DXPopupMenu menu, Point point)
        {
            Menu = menu;
            Point = point;
        }

        public DXPopupMenu Menu { get; }

        /// <summary>
        /// The clicked point, in the coordinates of the rows area
        /// </summary>
        public Point Point { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest
    {
        None,
        Column,
        ColumnButton,
        ColumnPanel,
        RowIndicator,
        RowCell,
        Row,
        RowGroupButton
    }

    /// <summary>
    /// What is at a point of a grid (in the coordinates of its rows area)
    /// </summary>
    public class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }

        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;

        public GridColumn Column { get; internal set; }

        /// <summary>
        /// The drawing info of the row, a <see cref="GridGroupRowInfo"/> for group rows
        /// </summary>
        public object RowInfo { get; internal set; }

        public bool InRow { get; internal set; }

        public bool InRowCell { get; internal set; }

        public bool InGroupRow { get; internal set; }

        public bool InColumn { get; internal set; }

        public bool InColumnPanel { get; internal set; }
    }

    /// <summary>
    /// Drawing info of a column header; its default drawing is the header with the caption
    /// </summary>
    public class GridColumnInfoArgs : ObjectInfoArgs
    {
        internal GridColumnInfoArgs(GridColumn column, Rectangle bounds, string caption, Font font)
        {
            Column = column;
            Bounds = bounds;
            Caption = caption;
            Font = font;
        }

        public GridColumn Column { get; }

        /// <summary>
        /// Extra glyphs of the header (sort and filter marks); none here
        /// </summary>
        public List<ObjectInfoArgs> InnerElements { get; } = new List<ObjectInfoArgs>();

        internal string Caption { get; }

        internal Font Font { get; }

        internal override void DrawDefault()
        {
            var r = Bounds;
            Graphics.FillRectangle(SystemBrushes.Control, r);
            Graphics.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            Graphics.DrawLine(SystemPens.ControlDark, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            System.Windows.Forms.TextRenderer.DrawText(Graphics, Caption, Font, Rectangle.Inflate(r, -4, 0), SystemColors.ControlText,
                System.Windows.Forms.TextFormatFlags.Left | System.Windows.Forms.TextFormatFlags.VerticalCenter | System.Windows.Forms.TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>
    /// Column header infos of a grid view
    /// </summary>
    public class GridColumnsInfo
    {
        internal GridColumnsInfo(GridColumnInfoArgs first)
        {
            FirstColumnInfo = first;
        }

        /// <summary>
        /// The leftmost shown header, or null
        /// </summary>
        public GridColumnInfoArgs FirstColumnInfo { get; }
    }

    /// <summary>
    /// Layout info of a grid view
    /// </summary>
    public class GridViewInfo
    {
        internal GridViewInfo(GridColumnsInfo columnsInfo)
        {
            ColumnsInfo = columnsInfo;
        }

        public GridColumnsInfo ColumnsInfo { get; }
    }

    /// <summary>
    /// A cell being drawn, with the view info of its editor
    /// </summary>
    public class GridCellInfo
    {
        internal GridCellInfo(BaseEditViewInfo viewInfo)
        {
            ViewInfo = viewInfo;
        }

        public BaseEditViewInfo ViewInfo { get; }
    }

    /// <summary>
    /// Drawing info of a group row; its default drawing is the expand button and the group text
    /// </summary>
    public class GridGroupRowInfo : ObjectInfoArgs
    {
        internal GridGroupRowInfo(int rowHandle, bool expanded, Rectangle bounds, Rectangle buttonBounds, string groupText, Font font)
        {
            RowHandle = rowHandle;
            Expanded = expanded;
            Bounds = bounds;
            ButtonBounds = buttonBounds;
            GroupText = groupText;
            Font = font;
        }

        public int RowHandle { get; }

        public Rectangle ButtonBounds { get; }

        public string GroupText { get; set; }

        public XPaint Paint { get; } = new XPaint();

        internal bool Expanded { get; }

        internal Font Font { get; set; }

        internal ImageCollection Images { get; set; }

        internal override void DrawDefault()
        {
            var b = ButtonBounds;
            Graphics.FillRectangle(SystemBrushes.Window, b);
            Graphics.DrawRectangle(SystemPens.ControlDark, b.X, b.Y, b.Width - 1, b.Height - 1);
            int middle = b.Y + b.Height / 2;
            Graphics.DrawLine(SystemPens.ControlText, b.X + 2, middle, b.Right - 3, middle);
            if (!Expanded)
            {
                int center = b.X + b.Width / 2;
                Graphics.DrawLine(SystemPens.ControlText, center, b.Y + 2, center, b.Bottom - 3);
            }
            var text = new Rectangle(b.Right + 4, Bounds.Y, Math.Max(0, Bounds.Right - b.Right - 4), Bounds.Height);
            GridDrawing.DrawText(Graphics, GroupText, Font, SystemColors.ControlText, text, null, Images);
        }
    }
}
