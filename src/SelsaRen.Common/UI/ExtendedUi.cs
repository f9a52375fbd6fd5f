using System.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace SelsaRen.Common.UI
{
    /// <summary>Helpers for the DevExpress controls.</summary>
    public static class ExtendedUi
    {
        /// <summary>
        /// Shows an image before the text of a grid cell being drawn; call it from the view's
        /// <c>CustomDrawCell</c> handler with the event's cell.
        /// </summary>
        /// <param name="view">The view that draws the cell.</param>
        /// <param name="cell">The cell (<c>RowCellCustomDrawEventArgs.Cell</c>, a <see cref="GridCellInfo"/>).</param>
        /// <param name="image">The image; <c>null</c> for none.</param>
        public static void InsertCellImage(this GridView view, object cell, Image image)
        {
            if ((cell as GridCellInfo)?.ViewInfo is TextEditViewInfo viewInfo)
            {
                viewInfo.ContextImage = image;
            }
        }
    }
}
