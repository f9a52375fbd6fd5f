/*
 * Offers five fixed page size names in a lookup editor, and maps the selected name back to the
 * PageSize enumeration.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Core.Helpers
{
    internal static class PageSizeHelper
    {
        public static void FillPageSizeComboBox(LookUpEdit lookUpEdit)
        {
            List<string> pageSizes = new List<string>();
            // These strings must match the comparisons in GetSelectedPageSize exactly, because the
            // selection is mapped back by case-sensitive text.
            pageSizes.Add("A3");
            pageSizes.Add("A4");
            pageSizes.Add("Executive");
            pageSizes.Add("Legal");
            pageSizes.Add("Letter");

            lookUpEdit.Properties.DataSource = pageSizes;

        }

        public static PageSize GetSelectedPageSize(LookUpEdit lookUpEdit)
        {
            // EditValue is converted with ToString, so the editor must hold a value before this is
            // called.
            if (lookUpEdit.EditValue.ToString().Equals("A3"))
                return PageSize.A3;
            if (lookUpEdit.EditValue.ToString().Equals("A4"))
                return PageSize.A4;
            if (lookUpEdit.EditValue.ToString().Equals("Executive"))
                return PageSize.Executive;
            if (lookUpEdit.EditValue.ToString().Equals("Legal"))
                return PageSize.Legal;
            if (lookUpEdit.EditValue.ToString().Equals("Letter"))
                return PageSize.Letter;

            // Any other text falls back to A4.
            return PageSize.A4;
        }
    }
}
