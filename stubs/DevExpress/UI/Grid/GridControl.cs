// A stand-in for the DevExpress WinForms suite (DevExpress.XtraGrid.GridControl), written for this project.
// The grid control hosts a virtual-mode DataGridView (the rows area) and a find panel; its main view fills and draws them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A data grid: shows the data source through its <see cref="MainView"/>
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        /// <summary>
        /// Handle of no row
        /// </summary>
        public const int InvalidRowHandle = int.MinValue;

        private readonly GridRowsView m_rows;
        private readonly Panel m_findPanel;
        private readonly TextBox m_findText;
        private readonly Button m_findClose;
        private BaseView m_mainView;
        private object m_dataSource;

        public GridControl()
        {
            // The rows area here is a WinForms DataGridView in virtual mode that the view fills,
            // whereas the DevExpress grid paints its rows itself.
            m_rows = new GridRowsView(this);
            m_findText = new TextBox { Dock = DockStyle.Fill };
            m_findText.TextChanged += (sender, e) => (m_mainView as GridView)?.ApplyFindText(m_findText.Text);
            m_findClose = new Button { Text = "Close", Dock = DockStyle.Right, Width = 50 };
            m_findClose.Click += (sender, e) => (m_mainView as GridView)?.HideFindPanel();
            m_findPanel = new Panel { Dock = DockStyle.Top, Height = 30, Padding = new System.Windows.Forms.Padding(3), Visible = false };
            m_findPanel.Controls.Add(m_findText);
            m_findPanel.Controls.Add(m_findClose);
            m_findPanel.Controls.Add(new Label { Text = "Find:", Dock = DockStyle.Left, Width = 40, TextAlign = ContentAlignment.MiddleLeft });
            Controls.Add(m_rows);
            Controls.Add(m_findPanel);
            Size = new Size(400, 200);
        }

        /// <summary>
        /// The rows: a list, a BindingSource, a DataTable or anything WinForms can bind a list to
        /// </summary>
        public object DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                var view = m_mainView as ColumnView;
                if (view != null)
                {
                    view.DataController.DataSource = value;
                }
            }
        }

        public BaseView MainView
        {
            get { return m_mainView; }
            set
            {
                m_mainView = value;
                if (value != null && value.GridControl != this)
                {
                    value.GridControl = this;
                }
            }
        }

        public object MenuManager { get; set; }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        internal DataGridView Rows => m_rows;

        internal bool FindPanelVisible => m_findPanel.Visible;

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, unlike DevExpress, where the grid holds
        /// back layout and data updates from BeginInit until EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        internal void ShowFindPanel(bool visible, bool closeButton)
        {
            m_findClose.Visible = closeButton;
            m_findPanel.Visible = visible;
            if (visible)
            {
                m_findText.Focus();
            }
            else
            {
                m_findText.Text = string.Empty;
            }
        }

        /// <summary>
        /// The DataGridView of the rows area; mouse and key input goes to the view first
        /// </summary>
        private sealed class GridRowsView : DataGridView
        {
            private readonly GridControl m_owner;

            public GridRowsView(GridControl owner)
            {
                m_owner = owner;
                Dock = DockStyle.Fill;
                VirtualMode = true;
                DoubleBuffered = true;
                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToResizeRows = false;
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                BackgroundColor = SystemColors.Window;
                GridColor = SystemColors.ControlLight;
                RowHeadersWidth = 24;
                RowTemplate.Height = 22;
            }

            private GridView View => m_owner.MainView as GridView;

            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (View == null || !View.OnMouseDown(e))
                {
                    base.OnMouseDown(e);
                    View?.OnMouseDownDone(e);
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                if (e.Button == MouseButtons.Right)
                {
                    View?.ShowPopupMenu(e.Location);
                }
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                View?.OnKeyDown(e);
                if (!e.Handled)
                {
                    base.OnKeyDown(e);
                }
            }
        }
    }

    /// <summary>
    /// Draws cell and group texts; with images, "&lt;image=key&gt;" tags in a text draw the image of that key
    /// </summary>
    internal static class GridDrawing
    {
        private const TextFormatFlags Flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;

        public static void DrawText(Graphics g, string text, Font font, Color color, Rectangle r, Image contextImage, ImageCollection images)
        {
            int x = r.X;
            if (contextImage != null)
            {
                g.DrawImage(contextImage, x, r.Y + (r.Height - contextImage.Height) / 2, contextImage.Width, contextImage.Height);
                x += contextImage.Width + 3;
            }
            var parts = images == null ? new[] { text ?? string.Empty } : Regex.Split(text ?? string.Empty, "<image=([^>]*)>");
            for (int i = 0; i < parts.Length; i++)
            {
                if (i % 2 == 1)
                {
                    var image = images.Images[parts[i]];
                    if (image != null)
                    {
                        var size = images.ImageSize;
                        g.DrawImage(image, x, r.Y + (r.Height - size.Height) / 2, size.Width, size.Height);
                        x += size.Width + 2;
                    }
                    continue;
                }
                string part = parts[i];
                if (i < parts.Length - 1)
                {
                    TextRenderer.DrawText(g, part, font, new Point(x, r.Y + (r.Height - font.Height) / 2), color, Flags);
                    // measured between dots, so that spaces count
                    x += TextRenderer.MeasureText(g, "." + part + ".", font, Size.Empty, Flags).Width - TextRenderer.MeasureText(g, "..", font, Size.Empty, Flags).Width;
                }
                else
                {
                    TextRenderer.DrawText(g, part, font, new Rectangle(x, r.Y, Math.Max(0, r.Right - x), r.Height), color, Flags | TextFormatFlags.EndEllipsis);
                }
            }
        }
    }
}
