namespace SelsaRen.Pump.UI.Controls.Process
{
    partial class axWarnings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.gcWarnings = new DevExpress.XtraGrid.GridControl();
            this.gvWarnings = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTableName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcWarnings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvWarnings)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.gcWarnings, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(608, 313);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // gcWarnings
            // 
            this.gcWarnings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcWarnings.Location = new System.Drawing.Point(10, 10);
            this.gcWarnings.MainView = this.gvWarnings;
            this.gcWarnings.Margin = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this.gcWarnings.Name = "gcWarnings";
            this.gcWarnings.Size = new System.Drawing.Size(588, 303);
            this.gcWarnings.TabIndex = 1;
            this.gcWarnings.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvWarnings});
            // 
            // gvWarnings
            // 
            this.gvWarnings.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTableName,
            this.colDescription});
            this.gvWarnings.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gvWarnings.GridControl = this.gcWarnings;
            this.gvWarnings.Name = "gvWarnings";
            this.gvWarnings.OptionsBehavior.Editable = false;
            this.gvWarnings.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.EditFormInplaceHideCurrentRow;
            this.gvWarnings.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvWarnings.OptionsSelection.UseIndicatorForSelection = false;
            this.gvWarnings.OptionsView.ShowGroupPanel = false;
            this.gvWarnings.OptionsView.ShowIndicator = false;
            // 
            // colTableName
            // 
            this.colTableName.Caption = "Table";
            this.colTableName.FieldName = "ObjectName";
            this.colTableName.Name = "colTableName";
            this.colTableName.OptionsColumn.AllowEdit = false;
            this.colTableName.OptionsColumn.AllowMove = false;
            this.colTableName.Visible = true;
            this.colTableName.VisibleIndex = 0;
            this.colTableName.Width = 128;
            // 
            // colDescription
            // 
            this.colDescription.Caption = "Description";
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.OptionsColumn.AllowEdit = false;
            this.colDescription.OptionsColumn.AllowMove = false;
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 1;
            this.colDescription.Width = 410;
            // 
            // axWarnings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "axWarnings";
            this.Size = new System.Drawing.Size(608, 313);
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcWarnings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvWarnings)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraGrid.GridControl gcWarnings;
        private DevExpress.XtraGrid.Views.Grid.GridView gvWarnings;
        private DevExpress.XtraGrid.Columns.GridColumn colTableName;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription;
    }
}
