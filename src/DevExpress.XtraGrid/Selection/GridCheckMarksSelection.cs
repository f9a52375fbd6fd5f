/*
 * Adds a leading check-box column to a DevExpress GridView and keeps each row's check state in a
 * data column whose field name is "Checked", falling back to "Check". Attach creates an unbound
 * Boolean column and a check editor, then hooks mouse, key, unbound-data and custom-draw events;
 * Detach disposes them and unhooks the same handlers. All reads and writes of row state go through
 * IsRowSelected and SelectRow, and group rows derive their state from their descendant data rows.
 * Header and group-row check boxes are painted by hand from those derived states, and Invalidate
 * closes any open editor and repaints after changes.
 */
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Drawing2D;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Selection {
    public class GridCheckMarksSelection {
        protected GridView _view;
        /// <summary>
        /// Cleared on each Attach and searched by GetSelectedIndex; the per-row check state itself
        /// is stored in the data column, not in this list.
        /// </summary>
        protected System.Collections.ArrayList selection;
        GridColumn column;
        RepositoryItemCheckEdit edit;
        /// <summary>
        /// Row handle of the last left click that hit a valid row; int.MinValue until such a click
        /// happens.
        /// </summary>
        int lastClickedRowHandle = int.MinValue;
        /// <summary>
        /// Pixel gap on each side of the check box, used both for the column width and for placing
        /// the group-row check box.
        /// </summary>
        const int CheckboxIndent = 4;
        private System.Drawing.Point lastMousePosition;
        public int LastRow {
            get {
                return this.lastClickedRowHandle;
            }
            set {
                this.lastClickedRowHandle = value;
            }
        }
        public System.Drawing.Point MousePosition {
            get {
                return this.lastMousePosition;
            }
            set {
                this.lastMousePosition = value;
            }
        }
        public GridView View {
            get { return _view; }
            // Detach runs before Attach, so handlers and the added column are removed from the old
            // view before they are added to the new one; assigning null only detaches.
            set {
                if(_view != value) {
                    Detach();
                    Attach(value);
                }
            }
        }
        public GridColumn CheckMarkColumn { get { return column; } }

        public GridCheckMarksSelection() {
            selection = new System.Collections.ArrayList();
        }
        public GridCheckMarksSelection(GridView view) : this() {
            this.View = view;
            // Cell editors open on mouse down rather than on a later click.
            View.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
        }

        protected virtual void Attach(GridView view) {
            if(view == null) return;
            selection.Clear();
            this._view = view;
            // BeginUpdate in try/finally batches the column setup into one update and still ends
            // the update if setup throws.
            view.BeginUpdate();
            try {
                edit = view.GridControl.RepositoryItems.Add("CheckEdit") as RepositoryItemCheckEdit;
                column = view.Columns.Add();
                column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                column.Visible = true;
                column.VisibleIndex = 0;
                column.FieldName = "CheckMarkSelection";
                column.Caption = "Mark";
                column.OptionsColumn.ShowCaption = false;
                // The column's own editor never toggles values; clicks are handled in
                // View_MouseDown instead.
                column.OptionsColumn.AllowEdit = false;
                column.OptionsColumn.AllowSize = false;
                // An unbound Boolean column makes the grid request each cell through
                // view_CustomUnboundColumnData instead of reading the data source.
                column.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
                // Must run after edit is created, because the width is measured from that editor's
                // view info.
                column.Width = GetCheckBoxWidth();
                column.ColumnEdit = edit;
                view.MouseDown += new MouseEventHandler(View_MouseDown);
                view.CustomDrawColumnHeader += new ColumnHeaderCustomDrawEventHandler(View_CustomDrawColumnHeader);
                view.CustomDrawGroupRow += new RowObjectCustomDrawEventHandler(View_CustomDrawGroupRow);
                view.CustomUnboundColumnData += new CustomColumnDataEventHandler(view_CustomUnboundColumnData);
                view.KeyDown += new KeyEventHandler(view_KeyDown);
            }
            finally {
                view.EndUpdate();
            }
        }
        /// <summary>
        /// Undoes Attach: disposes the added column and editor, removes the editor from the
        /// repository and unsubscribes each handler. Removing with a new delegate instance works
        /// because delegates compare by target and method. Does nothing when no view is attached.
        /// </summary>
        public virtual void Detach() {
            if (_view == null) return;
            if (column != null)
                column.Dispose();
            if (edit != null) {
                _view.GridControl.RepositoryItems.Remove(edit);
                edit.Dispose();
            }
            _view.MouseDown -= new MouseEventHandler(View_MouseDown);
            _view.CustomDrawColumnHeader -= new ColumnHeaderCustomDrawEventHandler(View_CustomDrawColumnHeader);
            _view.CustomDrawGroupRow -= new RowObjectCustomDrawEventHandler(View_CustomDrawGroupRow);
            _view.CustomUnboundColumnData -= new CustomColumnDataEventHandler(view_CustomUnboundColumnData);
            _view.KeyDown -= new KeyEventHandler(view_KeyDown);
            this._view = null;
        }
        /// <summary>
        /// Walks data row handles 0 through DataRowCount - 1; rows that are already unchecked are
        /// skipped inside SelectRow.
        /// </summary>
        public void ClearSelection() {
            for(int i = 0; i < _view.DataRowCount; i++) {
                SelectRow(i, false);
            }
            Invalidate();
        }

        public void SelectAll() {
            for(int i = 0; i < _view.DataRowCount; i++) {
                SelectRow(i, true);
            }
            Invalidate();
        }

        /// <summary>
        /// Sets every data row under a group, recursing into nested groups, and returns at once
        /// when asked to select a group whose rows are all checked. Child rows are written without
        /// their own repaint and one Invalidate runs at the end, though each nested group call also
        /// invalidates once.
        /// </summary>
        public void SelectGroup(int rowHandle, bool select) {
            if(IsGroupRowSelected(rowHandle) && select) return;
            for(int i = 0; i < _view.GetChildRowCount(rowHandle); i++) {
                int childRow = _view.GetChildRowHandle(rowHandle, i);
                if(_view.IsGroupRow(childRow)) {
                    SelectGroup(childRow, select);
                }
                else {
                    SelectRow(childRow, select, false);
                }
            }
            Invalidate();
        }


        public void SelectRow(int rowHandle, bool select) {
            SelectRow(rowHandle, select, true);
        }

        void SelectRow(int rowHandle, bool select, bool invalidate) {
            // Returns early when the row already has the requested state, so the cell is not
            // written again; for a group handle this compares the whole group's state.
            if(IsRowSelected(rowHandle) == select) return;
            object row = _view.GetRow(rowHandle);

            // The value goes to the data column found by GetCheckedColumn; the unbound mark column
            // only reflects it through IsRowSelected.
            GridColumn checkedCol = GetCheckedColumn();
            if (select)
            {
                View.SetRowCellValue(rowHandle, checkedCol, true);
            }
            else
            {
                View.SetRowCellValue(rowHandle, checkedCol, false);
            }
            // Callers setting many rows pass false and call Invalidate once themselves.
            if(invalidate) Invalidate();
        }

        /// <summary>
        /// A partly checked group counts as not selected, so inverting it checks all of its rows.
        /// </summary>
        public void InvertRowSelection(int rowHandle) {
            if(View.IsDataRow(rowHandle)) SelectRow(rowHandle, !IsRowSelected(rowHandle));
            if(View.IsGroupRow(rowHandle)) SelectGroup(rowHandle, !IsGroupRowSelected(rowHandle));
        }

        /// <summary>
        /// Returns null when the view has neither a "Checked" nor a "Check" column.
        /// </summary>
        private GridColumn GetCheckedColumn()
        {
            GridColumn checkedCol = View.Columns.ColumnByFieldName("Checked");
            if (checkedCol == null)
                checkedCol = View.Columns.ColumnByFieldName("Check");
            return checkedCol;
        }

        /// <summary>
        /// True only when every descendant data row is checked, stopping at the first unchecked
        /// one; a group with no children returns true.
        /// </summary>
        public bool IsGroupRowSelected(int rowHandle) {
            for(int i = 0; i < _view.GetChildRowCount(rowHandle); i++) {
                int childRow = _view.GetChildRowHandle(rowHandle, i);
                if(_view.IsGroupRow(childRow)) {
                    if(!IsGroupRowSelected(childRow)) return false;
                }
                else {
                    if(!IsRowSelected(childRow)) return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True only when no descendant data row is checked; a group with no children also returns
        /// true.
        /// </summary>
        public bool IsGroupRowClear(int rowHandle) {
            for(int i = 0; i < _view.GetChildRowCount(rowHandle); i++) {
                int childRow = _view.GetChildRowHandle(rowHandle, i);
                if(_view.IsGroupRow(childRow)) {
                    if(!IsGroupRowClear(childRow)) return false;
                }
                else {
                    if(IsRowSelected(childRow)) return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Example: a group with two data rows, one checked, is neither fully selected nor clear,
        /// so this returns true.
        /// </summary>
        public bool IsGroupIndeterminate(int rowHandle) {
            return !IsGroupRowSelected(rowHandle) && !IsGroupRowClear(rowHandle);
        }
        /// <summary>
        /// Group handles defer to IsGroupRowSelected; for data rows a null cell counts as
        /// unchecked, and any other value must be a bool or the cast throws.
        /// </summary>
        public bool IsRowSelected(int rowHandle) {
            if(_view.IsGroupRow(rowHandle))
                return IsGroupRowSelected(rowHandle);

            GridColumn checkedCol = GetCheckedColumn();
            var value = View.GetRowCellValue(rowHandle, checkedCol);
            if (value == null)
                return false;

            return (bool)value;
        }
        /// <summary>
        /// Example: DataRowCount 3 gives {0, 1, 2}; a null view gives an empty array.
        /// </summary>
        public static int[] GetAllRows(GridView View)
        {
            int[] result = new int[] { };

            if (View == null)
                return result;

            return Enumerable.Range(0, View.DataRowCount).ToArray<int>();
        }

        /// <summary>
        /// Gets the check state of the check edit. The check edit has three possible values:
        /// true, false and null. These values denote different states:
        /// true: all data-bound database rows are selected
        /// false: none of the data-bound database rows are selected
        /// null: some of the data-bound database rows are selected.
        /// </summary>
        /// <returns>
        /// The check edit could have three values represented as a boolean and null. 
        /// </returns>
        public object CalculateCheckEditState()
        {
            int[] rowHandles = GetAllRows(View);

            GridColumn checkedCol = GetCheckedColumn();
            // isAllRowsUnchecked is cleared by the first false cell and isAllRowsChecked by the
            // first true cell; null or non-bool cells are ignored.
            bool isAllRowsUnchecked = true;
            bool isAllRowsChecked = true;

            foreach (int rowHandle in rowHandles)
            {
                object value = View.GetRowCellValue(rowHandle, checkedCol);

                if (value != null && value is bool)
                {
                    bool rowValue = (bool)value;

                    if (!rowValue && isAllRowsUnchecked)
                    {
                        isAllRowsUnchecked = false;
                    }

                    if (rowValue && isAllRowsChecked)
                    {
                        isAllRowsChecked = false;
                    }

                    // Once both flags are cleared the rows hold both values, and null is returned
                    // without scanning the rest.
                    if (!isAllRowsUnchecked && !isAllRowsChecked)
                    {
                        return null;
                    }
                }
            }

            // Reached only when at most one kind of value was seen: true if no false cell was
            // found, including when there are no rows, else false. Example: cells {true, true}
            // give true, {false, false} give false.
            if(isAllRowsUnchecked)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Any null or non-bool cell counts as unchecked; with no data rows this returns true.
        /// </summary>
        public bool AreAllChecked()
        {
            int[] rowHandles = GetAllRows(View);

            GridColumn checkedCol = GetCheckedColumn();

            foreach (int rowHandle in rowHandles)
            {
                object value = View.GetRowCellValue(rowHandle, checkedCol);
                if (!(value is bool) || !((bool)value))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns -1 when row is not in the list, as ArrayList.IndexOf does.
        /// </summary>
        public int GetSelectedIndex(object row) {
            return selection.IndexOf(row);
        }

        /// <summary>
        /// Measures best-fit width with the shared default graphics, released in finally even if
        /// measuring throws, then adds the indent on both sides: a 13-pixel box gives a 21-pixel
        /// column.
        /// </summary>
        protected int GetCheckBoxWidth() {
            CheckEditViewInfo viewInfo = edit.CreateViewInfo() as CheckEditViewInfo;
            int width = 0;
            GraphicsInfo.Default.AddGraphics(null, null);
            try {
                width = viewInfo.CalcBestFit(GraphicsInfo.Default.Graphics).Width;
            }
            finally {
                GraphicsInfo.Default.ReleaseGraphics();
            }
            return width + CheckboxIndent * 2;
        }

        /// <summary>
        /// Closes any active cell editor, then an empty BeginUpdate/EndUpdate pair makes the view
        /// update and repaint.
        /// </summary>
        void Invalidate() {
            _view.CloseEditor();
            _view.BeginUpdate();
            _view.EndUpdate();
        }
        /// <summary>
        /// Reads map the list-source index to a row handle and report IsRowSelected; writes pass
        /// the new bool to SelectRow, which stores it in the data column.
        /// </summary>
        void view_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e) {
            if (e.Column == CheckMarkColumn) {
                if (e.IsGetData)
                    e.Value = IsRowSelected(View.GetRowHandle(e.ListSourceRowIndex));
                else
                {
                    SelectRow(View.GetRowHandle(e.ListSourceRowIndex), (bool)e.Value);
                }
            }
        }

        /// <summary>
        /// Space on the focused state column toggles the focused row, or the whole group when a
        /// group row is focused.
        /// </summary>
        void view_KeyDown(object sender, KeyEventArgs e) {
            var checkedCol = GetCheckedColumn();
            if (View.FocusedColumn == checkedCol) {
                if (e.KeyCode == Keys.Space)
                    InvertRowSelection(View.FocusedRowHandle);
            }
        }
        /// <summary>
        /// Acts on left clicks only. On a column whose name contains "Checked", a header click
        /// checks all rows unless all are already checked, in which case it clears them, and a cell
        /// click flips that cell. A click in the leading area of a group row toggles the whole
        /// group.
        /// </summary>
        void View_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            var clientPoint = _view.GridControl.PointToClient(System.Windows.Forms.Control.MousePosition);
            GridHitInfo info = this._view.CalcHitInfo(e.Location);
            if (info.RowHandle == GridControl.InvalidRowHandle)
                return;
            LastRow = info.RowHandle;
            MousePosition = e.Location;
            bool goodRegionClicked;
            int rowIndent = 0;
            int groupExpandoBtnWidth = 0;
            // Group-row hit area runs from the left edge through the expand button plus the
            // selector width. Example: button X 20, width 12, selector 30 gives 62, so clicks at X
            // 1 to 61 count.
            int indicatorWidth = this._view.OptionsSelection.CheckBoxSelectorColumnWidth;
            int lastGoodRegionConst = 0;
          
            if(info.RowInfo != null)
            {
                try
                {
                    if (info.InGroupRow)
                    {
                        rowIndent = ((GridGroupRowInfo)info.RowInfo).ButtonBounds.X;
                        groupExpandoBtnWidth = ((GridGroupRowInfo)info.RowInfo).ButtonBounds.Width;
                    }
                }
                finally
                {
                    // For rows that are not group rows both added terms stay 0, so the bound is
                    // just the selector width.
                    lastGoodRegionConst = rowIndent + groupExpandoBtnWidth + indicatorWidth;
                }
            }

            goodRegionClicked = (0 < e.Location.X && e.Location.X < lastGoodRegionConst);

            if (info.Column?.Name.Contains("Checked") ?? false)
            {
                if (info.InColumn)
                {
                    // Wait cursor while every data row is read and possibly written.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    if (AreAllChecked())
                    {
                        ClearSelection();
                    }
                    else
                    {
                        SelectAll();
                    }

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
                else
                {
                    // Failures while reading or casting the cell, such as a null value, are
                    // swallowed and the cell is left as it was.
                    try
                    {
                        var gridView = (sender as GridView);
                        var value = (bool)gridView.GetRowCellValue(info.RowHandle, info.Column);
                        gridView.SetRowCellValue(info.RowHandle, info.Column, !value);
                    }
                    catch
                    {
                    }
                }
                if (info.InRowCell)
                {
                    InvertRowSelection(info.RowHandle);
                    Invalidate();
                }
            }

            // Group toggling needs a hit on a group row, outside the row indicator and inside the
            // area computed above.
            if (((info.InRow && this._view.IsGroupRow(info.RowHandle) && info.HitTest != GridHitTest.RowIndicator) && goodRegionClicked))
            {
                this.InvertRowSelection(info.RowHandle);
                
            }
        }

        /// <summary>
        /// For the state column, inner elements are cleared before the default painter draws the
        /// header, then a check box showing CalculateCheckEditState is drawn over it; Handled stops
        /// the default drawing.
        /// </summary>
        void View_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e) {
            if(e.Column?.Name.Contains("Checked") ?? false) {
                e.Info.InnerElements.Clear();
                e.Painter.DrawObject(e.Info);
                DrawCheckBox(e.Graphics, e.Bounds, CalculateCheckEditState());
                e.Handled = true;
            }
        }
        /// <summary>
        /// Draws the row background and default content, then a check box right of the expand
        /// button. Example: button X 20, width 12 gives a box at X 20 + 12 + 7 = 39.
        /// </summary>
        void View_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e) {
            GridGroupRowInfo info = e.Info as GridGroupRowInfo;
            // TrimStart means leading whitespace is replaced by exactly nine spaces, leaving room
            // for the check box, instead of being added to.
            info.GroupText = "         " + info.GroupText.TrimStart();
            info.Paint.FillRectangle(e.Graphics, e.Appearance.GetBackBrush(e.Cache), e.Bounds);
            e.Painter.DrawObject(e.Info);
            Rectangle r = info.ButtonBounds;
            r.Offset(r.Width + CheckboxIndent * 2 - 1, 0);
            object checkState = null;
            // Indeterminate is tested first, so the later checks only see fully clear or fully
            // checked groups; a group with no children is both and draws unchecked.
            if(IsGroupIndeterminate(e.RowHandle))
                checkState = null;
            else if(IsGroupRowClear(e.RowHandle))
                checkState = false;
            else if(IsGroupRowSelected(e.RowHandle))
                checkState = true;
            DrawCheckBox(e.Graphics, r, checkState);
            e.Handled = true;
        }
        /// <summary>
        /// Builds a fresh view info and painter from the check editor on each call, sets EditValue
        /// to true, false or null, lays it out in r and paints; the temporary GraphicsCache is
        /// disposed afterwards.
        /// </summary>
        protected void DrawCheckBox(Graphics g, Rectangle r, object Checked) {
            CheckEditViewInfo viewInfo = edit.CreateViewInfo() as CheckEditViewInfo;
            CheckEditPainter painter = edit.CreatePainter() as CheckEditPainter;
            viewInfo.EditValue = Checked;
            viewInfo.Bounds = r;
            viewInfo.CalcViewInfo(g);
            ControlGraphicsInfoArgs info = new ControlGraphicsInfoArgs(viewInfo, new GraphicsCache(g), r);
            painter.Draw(info);
            info.Cache.Dispose();
        }
    }
}
