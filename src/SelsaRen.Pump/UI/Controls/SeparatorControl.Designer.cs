namespace SelsaRen.Pump.UI.Controls
{
    partial class SeparatorControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            rgSeparators = new DevExpress.XtraEditors.RadioGroup();
            teCustom = new DevExpress.XtraEditors.TextEdit();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            groupTitle1 = new SelsaRen.Common.UI.Controls.GroupTitle();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)rgSeparators.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teCustom.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem4).BeginInit();
            SuspendLayout();
            // 
            // rgSeparators
            // 
            rgSeparators.Dock = System.Windows.Forms.DockStyle.Left;
            rgSeparators.EditValue = true;
            rgSeparators.Location = new System.Drawing.Point(0, 0);
            rgSeparators.Name = "rgSeparators";
            rgSeparators.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            rgSeparators.Properties.Appearance.Options.UseBackColor = true;
            rgSeparators.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            rgSeparators.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Tab"), new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Space"), new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Comma"), new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Custom") });
            rgSeparators.Size = new System.Drawing.Size(90, 92);
            rgSeparators.TabIndex = 1;
            // 
            // teCustom
            // 
            teCustom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            teCustom.EditValue = ";";
            teCustom.Location = new System.Drawing.Point(67, 67);
            teCustom.MaximumSize = new System.Drawing.Size(25, 0);
            teCustom.MinimumSize = new System.Drawing.Size(25, 0);
            teCustom.Name = "teCustom";
            teCustom.Size = new System.Drawing.Size(25, 20);
            teCustom.TabIndex = 2;
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(panelControl1);
            layoutControl1.Controls.Add(groupTitle1);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(197, 166);
            layoutControl1.TabIndex = 1;
            layoutControl1.Text = "layoutControl1";
            // 
            // panelControl1
            // 
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(teCustom);
            panelControl1.Controls.Add(rgSeparators);
            panelControl1.Location = new System.Drawing.Point(22, 30);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(173, 92);
            panelControl1.TabIndex = 2;
            // 
            // groupTitle1
            // 
            groupTitle1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupTitle1.BottomSpacing = false;
            groupTitle1.Image = null;
            groupTitle1.Location = new System.Drawing.Point(2, 2);
            groupTitle1.Name = "groupTitle1";
            groupTitle1.Size = new System.Drawing.Size(193, 24);
            groupTitle1.TabIndex = 4;
            groupTitle1.Title = "Separator";
            groupTitle1.TopSpacing = false;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem3, emptySpaceItem1, layoutControlItem4 });
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            Root.Size = new System.Drawing.Size(197, 166);
            Root.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = groupTitle1;
            layoutControlItem3.Location = new System.Drawing.Point(0, 0);
            layoutControlItem3.MaxSize = new System.Drawing.Size(0, 28);
            layoutControlItem3.MinSize = new System.Drawing.Size(76, 28);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(197, 28);
            layoutControlItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem3.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(0, 28);
            emptySpaceItem1.MaxSize = new System.Drawing.Size(20, 0);
            emptySpaceItem1.MinSize = new System.Drawing.Size(20, 10);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(20, 138);
            emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = panelControl1;
            layoutControlItem4.Location = new System.Drawing.Point(20, 28);
            layoutControlItem4.MaxSize = new System.Drawing.Size(0, 96);
            layoutControlItem4.MinSize = new System.Drawing.Size(5, 96);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new System.Drawing.Size(177, 138);
            layoutControlItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem4.TextVisible = false;
            // 
            // SeparatorControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(layoutControl1);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "SeparatorControl";
            Size = new System.Drawing.Size(197, 166);
            ((System.ComponentModel.ISupportInitialize)rgSeparators.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teCustom.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem4).EndInit();
            ResumeLayout(false);

        }

        #endregion

        DevExpress.XtraEditors.RadioGroup rgSeparators;
        DevExpress.XtraEditors.TextEdit teCustom;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private SelsaRen.Common.UI.Controls.GroupTitle groupTitle1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
    }
}
