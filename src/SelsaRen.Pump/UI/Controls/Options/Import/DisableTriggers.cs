/*
 * Shows four check boxes under a "Disable:" label, one for constraints and one each for insert,
 * update and delete triggers, and lets callers read or set each choice as a bool. Each property
 * reads or writes its check box's Checked value directly, so the choices are held only in the
 * editors. The constructor builds every editor and layout item, so the properties work as soon as
 * the control exists.
 */
namespace SelsaRen.Pump.UI.Controls.Options.Import
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraLayout;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DisableTriggers : XtraUserControl
    {
        private CheckEdit ceConstraints;
        private CheckEdit ceDelete;
        private CheckEdit ceUpdate;
        private CheckEdit ceInsert;
        private DevExpress.XtraLayout.LayoutControl lcMain;
        private IContainer components = null;
        private EmptySpaceItem emptySpaceItem1;
        private EmptySpaceItem emptySpaceItem2;
        private EmptySpaceItem emptySpaceItem3;
        private EmptySpaceItem emptySpaceItem4;
        private EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraLayout.LayoutControlItem lciConstraints;
        private DevExpress.XtraLayout.LayoutControlItem lciDelete;
        private LayoutControlItem lciInsert;
        private LayoutControlItem lciUpdate;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem1;

        public DisableTriggers()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// This one and the three trigger properties can also preset a box before the control is
        /// shown, since setting the value just changes Checked.
        /// </summary>
        public bool DisableConstrains
        {
            get
            {
                return this.ceConstraints.Checked;
            }
            set
            {
                this.ceConstraints.Checked = value;
            }
        }

        public bool DisableDeleteTriggers
        {
            get
            {
                return this.ceDelete.Checked;
            }
            set
            {
                this.ceDelete.Checked = value;
            }
        }

        public bool DisableInsertTriggers
        {
            get
            {
                return this.ceInsert.Checked;
            }
            set
            {
                this.ceInsert.Checked = value;
            }
        }

        public bool DisableUpdateTriggers
        {
            get
            {
                return this.ceUpdate.Checked;
            }
            set
            {
                this.ceUpdate.Checked = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows stack in 23-pixel (0x17) steps. The label fills 0 to 17, and the check boxes start
        /// at 17, 40, 63 and 86. Each box sits behind a 20-pixel spacer whose Min and Max width are
        /// both 20. The last spacer, 10 high at 109, ends at 119 (0x77), which is the control's
        /// height.
        /// </summary>
        private void InitializeComponent()
        {
            this.lcMain = new DevExpress.XtraLayout.LayoutControl();
            this.ceConstraints = new CheckEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciConstraints = new DevExpress.XtraLayout.LayoutControlItem();
            this.ceInsert = new CheckEdit();
            this.lciInsert = new LayoutControlItem();
            this.ceUpdate = new CheckEdit();
            this.lciUpdate = new LayoutControlItem();
            this.ceDelete = new CheckEdit();
            this.lciDelete = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleLabelItem1 = new DevExpress.XtraLayout.SimpleLabelItem();
            this.emptySpaceItem1 = new EmptySpaceItem();
            this.emptySpaceItem2 = new EmptySpaceItem();
            this.emptySpaceItem3 = new EmptySpaceItem();
            this.emptySpaceItem4 = new EmptySpaceItem();
            this.emptySpaceItem5 = new EmptySpaceItem();
            ((ISupportInitialize) this.lcMain).BeginInit();
            this.lcMain.SuspendLayout();
            this.ceConstraints.Properties.BeginInit();
            ((ISupportInitialize) this.Root).BeginInit();
            ((ISupportInitialize) this.lciConstraints).BeginInit();
            this.ceInsert.Properties.BeginInit();
            ((ISupportInitialize) this.lciInsert).BeginInit();
            this.ceUpdate.Properties.BeginInit();
            ((ISupportInitialize) this.lciUpdate).BeginInit();
            this.ceDelete.Properties.BeginInit();
            ((ISupportInitialize) this.lciDelete).BeginInit();
            ((ISupportInitialize) this.simpleLabelItem1).BeginInit();
            ((ISupportInitialize) this.emptySpaceItem1).BeginInit();
            ((ISupportInitialize) this.emptySpaceItem2).BeginInit();
            ((ISupportInitialize) this.emptySpaceItem3).BeginInit();
            ((ISupportInitialize) this.emptySpaceItem4).BeginInit();
            ((ISupportInitialize) this.emptySpaceItem5).BeginInit();
            base.SuspendLayout();
            Control[] controls = new Control[] { this.ceDelete, this.ceUpdate, this.ceInsert, this.ceConstraints };
            this.lcMain.Controls.AddRange(controls);
            this.lcMain.Dock = DockStyle.Fill;
            this.lcMain.Location = new Point(0, 0);
            this.lcMain.Name = "lcMain";
            this.lcMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(0x254, 0, 650, 400);
            this.lcMain.Root = this.Root;
            this.lcMain.Size = new Size(0x117, 0x77);
            this.lcMain.TabIndex = 0;
            this.lcMain.Text = "layoutControl1";
            this.lcMain.AllowCustomization = false;
            this.ceConstraints.Location = new Point(0x16, 0x13);
            this.ceConstraints.Name = "ceConstraints";
            this.ceConstraints.Properties.AutoWidth = true;
            this.ceConstraints.Properties.Caption = "Constraints";
            this.ceConstraints.Size = new Size(0x4d, 0x13);
            this.ceConstraints.StyleController = this.lcMain;
            this.ceConstraints.TabIndex = 4;
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            BaseLayoutItem[] items = new BaseLayoutItem[] { 
                this.lciConstraints, this.lciInsert, this.lciUpdate, this.lciDelete, this.simpleLabelItem1, this.emptySpaceItem1, this.emptySpaceItem2, this.emptySpaceItem3, this.emptySpaceItem4, this.emptySpaceItem5
             };
            this.Root.Items.AddRange(items);
            this.Root.Name = "Root";
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.Root.Size = new Size(0x117, 0x77);
            this.Root.TextVisible = false;
            this.lciConstraints.Control = this.ceConstraints;
            this.lciConstraints.Location = new Point(20, 0x11);
            this.lciConstraints.Name = "lciConstraints";
            this.lciConstraints.Size = new Size(0x103, 0x17);
            this.lciConstraints.TextSize = new Size(0, 0);
            this.lciConstraints.TextVisible = false;
            this.ceInsert.Location = new Point(0x16, 0x2a);
            this.ceInsert.Name = "ceInsert";
            this.ceInsert.Properties.AutoWidth = true;
            this.ceInsert.Properties.Caption = "Insert triggers";
            this.ceInsert.Size = new Size(0x5b, 0x13);
            this.ceInsert.StyleController = this.lcMain;
            this.ceInsert.TabIndex = 5;
            this.lciInsert.Control = this.ceInsert;
            this.lciInsert.Location = new Point(20, 40);
            this.lciInsert.Name = "lciInsert";
            this.lciInsert.Size = new Size(0x103, 0x17);
            this.lciInsert.TextSize = new Size(0, 0);
            this.lciInsert.TextVisible = false;
            this.ceUpdate.Location = new Point(0x16, 0x41);
            this.ceUpdate.Name = "ceUpdate";
            this.ceUpdate.Properties.AutoWidth = true;
            this.ceUpdate.Properties.Caption = "Update triggers";
            this.ceUpdate.Size = new Size(0x61, 0x13);
            this.ceUpdate.StyleController = this.lcMain;
            this.ceUpdate.TabIndex = 6;
            this.lciUpdate.Control = this.ceUpdate;
            this.lciUpdate.Location = new Point(20, 0x3f);
            this.lciUpdate.Name = "lciUpdate";
            this.lciUpdate.Size = new Size(0x103, 0x17);
            this.lciUpdate.TextSize = new Size(0, 0);
            this.lciUpdate.TextVisible = false;
            this.ceDelete.Location = new Point(0x16, 0x58);
            this.ceDelete.Name = "ceDelete";
            this.ceDelete.Properties.AutoWidth = true;
            this.ceDelete.Properties.Caption = "Delete triggers";
            this.ceDelete.Size = new Size(0x5d, 0x13);
            this.ceDelete.StyleController = this.lcMain;
            this.ceDelete.TabIndex = 7;
            this.lciDelete.Control = this.ceDelete;
            this.lciDelete.Location = new Point(20, 0x56);
            this.lciDelete.Name = "lciDelete";
            this.lciDelete.Size = new Size(0x103, 0x17);
            this.lciDelete.TextSize = new Size(0, 0);
            this.lciDelete.TextVisible = false;
            this.simpleLabelItem1.AllowHotTrack = false;
            this.simpleLabelItem1.Location = new Point(0, 0);
            this.simpleLabelItem1.Name = "simpleLabelItem1";
            this.simpleLabelItem1.Size = new Size(0x117, 0x11);
            this.simpleLabelItem1.Text = "Disable:";
            this.simpleLabelItem1.TextSize = new Size(0x26, 13);
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new Point(0, 0x11);
            this.emptySpaceItem1.MaxSize = new Size(20, 0);
            this.emptySpaceItem1.MinSize = new Size(20, 10);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new Size(20, 0x17);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new Size(0, 0);
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new Point(0, 40);
            this.emptySpaceItem2.MaxSize = new Size(20, 0);
            this.emptySpaceItem2.MinSize = new Size(20, 10);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new Size(20, 0x17);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new Size(0, 0);
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new Point(0, 0x3f);
            this.emptySpaceItem3.MaxSize = new Size(20, 0);
            this.emptySpaceItem3.MinSize = new Size(20, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new Size(20, 0x17);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new Size(0, 0);
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new Point(0, 0x56);
            this.emptySpaceItem4.MaxSize = new Size(20, 0);
            this.emptySpaceItem4.MinSize = new Size(20, 10);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new Size(20, 0x21);
            this.emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem4.TextSize = new Size(0, 0);
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new Point(20, 0x6d);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new Size(0x103, 10);
            this.emptySpaceItem5.TextSize = new Size(0, 0);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.lcMain);
            base.Name = "DisableTriggers";
            base.Size = new Size(0x117, 0x77);
            ((ISupportInitialize) this.lcMain).EndInit();
            this.lcMain.ResumeLayout(false);
            this.ceConstraints.Properties.EndInit();
            ((ISupportInitialize) this.Root).EndInit();
            ((ISupportInitialize) this.lciConstraints).EndInit();
            this.ceInsert.Properties.EndInit();
            ((ISupportInitialize) this.lciInsert).EndInit();
            this.ceUpdate.Properties.EndInit();
            ((ISupportInitialize) this.lciUpdate).EndInit();
            this.ceDelete.Properties.EndInit();
            ((ISupportInitialize) this.lciDelete).EndInit();
            ((ISupportInitialize) this.simpleLabelItem1).EndInit();
            ((ISupportInitialize) this.emptySpaceItem1).EndInit();
            ((ISupportInitialize) this.emptySpaceItem2).EndInit();
            ((ISupportInitialize) this.emptySpaceItem3).EndInit();
            ((ISupportInitialize) this.emptySpaceItem4).EndInit();
            ((ISupportInitialize) this.emptySpaceItem5).EndInit();
            base.ResumeLayout(false);
        }
    }
}
