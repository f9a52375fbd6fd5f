using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace SelsaRen.Pump.UI.Controls
{
    public partial class DataRowsControl
    {
        private System.ComponentModel.IContainer components;
        private CheckEdit ceOddUnderlined;
        private SpinEdit seOddPixel;
        private ColorEdit clreEvenTextColor;
        private ColorEdit clreOddTextColor;
        private ColorEdit clreEvenBackcolor;
        private ColorEdit clreOddBackcolor;
        private CheckEdit ceOddItalic;
        private CheckEdit ceOddBold;
        private LookUpEdit lueOddFont;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private SelsaRen.Common.UI.Controls.GroupTitle groupTitle1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private LabelControl labelControl2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem13;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem16;
        private LookUpEdit lueEvenFont;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private SpinEdit seEvenPixel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem17;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem18;
        private CheckEdit ceEvenItalic;
        private CheckEdit ceEvenBold;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem19;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private CheckEdit ceEvenUnderlined;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem20;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;

        public System.Drawing.Color EvenTextColor
        {
            get
            {
                return clreEvenTextColor.Color;
            }
            set
            {
                clreEvenTextColor.Color = value;
            }
        }

        public System.Drawing.Color EvenBackcolor
        {
            get
            {
                return clreEvenBackcolor.Color;
            }
            set
            {
                clreEvenBackcolor.Color = value;
            }
        }

        public System.Drawing.Color OddTextColor
        {
            get
            {
                return clreOddTextColor.Color;
            }
            set
            {
                clreOddTextColor.Color = value;
            }
        }

        public System.Drawing.Color OddBackcolor
        {
            get
            {
                return clreOddBackcolor.Color;
            }
            set
            {
                clreOddBackcolor.Color = value;
            }
        }

        public SelsaRen.Pump.Engine.Configuration.FontInfo EvenDataRowFont
        {
            get
            {
                return new SelsaRen.Pump.Engine.Configuration.FontInfo()
                {
                    Name = lueEvenFont.EditValue as string,
                    IsBold = ceEvenBold.Checked,
                    IsItalic = ceEvenItalic.Checked,
                    IsUnderlined = ceEvenUnderlined.Checked,
                    Size = System.Convert.ToUInt32(seEvenPixel.EditValue)
                };
            }
            set
            {
                lueEvenFont.EditValue = value.Name;
                ceEvenBold.Checked = value.IsBold;
                ceEvenItalic.Checked = value.IsItalic;
                ceEvenUnderlined.Checked = value.IsUnderlined;
                seEvenPixel.EditValue = value.Size;
            }
        }

        public SelsaRen.Pump.Engine.Configuration.FontInfo OddDataRowFont
        {
            get
            {
                return new SelsaRen.Pump.Engine.Configuration.FontInfo()
                {
                    Name = lueOddFont.EditValue as string,
                    IsBold = ceOddBold.Checked,
                    IsItalic = ceOddItalic.Checked,
                    IsUnderlined = ceOddUnderlined.Checked,
                    Size = System.Convert.ToUInt32(seOddPixel.EditValue)
                };
            }
            set
            {
                lueOddFont.EditValue = value.Name;
                ceOddBold.Checked = value.IsBold;
                ceOddItalic.Checked = value.IsItalic;
                ceOddUnderlined.Checked = value.IsUnderlined;
                seOddPixel.EditValue = value.Size;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            seOddPixel = new SpinEdit();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            ceEvenUnderlined = new CheckEdit();
            ceEvenItalic = new CheckEdit();
            ceEvenBold = new CheckEdit();
            labelControl2 = new LabelControl();
            labelControl1 = new LabelControl();
            groupTitle1 = new SelsaRen.Common.UI.Controls.GroupTitle();
            clreOddTextColor = new ColorEdit();
            ceOddUnderlined = new CheckEdit();
            clreEvenTextColor = new ColorEdit();
            clreEvenBackcolor = new ColorEdit();
            ceOddBold = new CheckEdit();
            ceOddItalic = new CheckEdit();
            clreOddBackcolor = new ColorEdit();
            lueOddFont = new LookUpEdit();
            lueEvenFont = new LookUpEdit();
            seEvenPixel = new SpinEdit();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem14 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem15 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem18 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem19 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem20 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(seOddPixel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ceEvenUnderlined.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ceEvenItalic.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ceEvenBold.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(clreOddTextColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ceOddUnderlined.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(clreEvenTextColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(clreEvenBackcolor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ceOddBold.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ceOddItalic.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(clreOddBackcolor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lueOddFont.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lueEvenFont.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(seEvenPixel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem10)).BeginInit();
            SuspendLayout();
            // 
            // seOddPixel
            // 
            seOddPixel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            seOddPixel.EditValue = new decimal(new int[] { 12, 0, 0, 0 });
            seOddPixel.Location = new System.Drawing.Point(216, 146);
            seOddPixel.MaximumSize = new System.Drawing.Size(50, 0);
            seOddPixel.MinimumSize = new System.Drawing.Size(50, 0);
            seOddPixel.Name = "seOddPixel";
            seOddPixel.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            seOddPixel.Properties.Mask.EditMask = "n0";
            seOddPixel.Size = new System.Drawing.Size(50, 20);
            seOddPixel.StyleController = layoutControl1;
            seOddPixel.TabIndex = 12;
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(ceEvenUnderlined);
            layoutControl1.Controls.Add(ceEvenItalic);
            layoutControl1.Controls.Add(ceEvenBold);
            layoutControl1.Controls.Add(labelControl2);
            layoutControl1.Controls.Add(labelControl1);
            layoutControl1.Controls.Add(groupTitle1);
            layoutControl1.Controls.Add(clreOddTextColor);
            layoutControl1.Controls.Add(ceOddUnderlined);
            layoutControl1.Controls.Add(clreEvenTextColor);
            layoutControl1.Controls.Add(clreEvenBackcolor);
            layoutControl1.Controls.Add(ceOddBold);
            layoutControl1.Controls.Add(ceOddItalic);
            layoutControl1.Controls.Add(clreOddBackcolor);
            layoutControl1.Controls.Add(lueOddFont);
            layoutControl1.Controls.Add(seOddPixel);
            layoutControl1.Controls.Add(lueEvenFont);
            layoutControl1.Controls.Add(seEvenPixel);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(338, 236);
            layoutControl1.TabIndex = 21;
            layoutControl1.Text = "layoutControl1";
            // 
            // ceEvenUnderlined
            // 
            ceEvenUnderlined.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ceEvenUnderlined.Location = new System.Drawing.Point(192, 71);
            ceEvenUnderlined.Name = "ceEvenUnderlined";
            ceEvenUnderlined.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Underline);
            ceEvenUnderlined.Properties.Appearance.Options.UseFont = true;
            ceEvenUnderlined.Properties.Caption = "Underlined";
            ceEvenUnderlined.Size = new System.Drawing.Size(72, 20);
            ceEvenUnderlined.StyleController = layoutControl1;
            ceEvenUnderlined.TabIndex = 26;
            // 
            // ceEvenItalic
            // 
            ceEvenItalic.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ceEvenItalic.Location = new System.Drawing.Point(142, 71);
            ceEvenItalic.Name = "ceEvenItalic";
            ceEvenItalic.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Italic);
            ceEvenItalic.Properties.Appearance.Options.UseFont = true;
            ceEvenItalic.Properties.Caption = "Italic";
            ceEvenItalic.Size = new System.Drawing.Size(46, 20);
            ceEvenItalic.StyleController = layoutControl1;
            ceEvenItalic.TabIndex = 25;
            // 
            // ceEvenBold
            // 
            ceEvenBold.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ceEvenBold.Location = new System.Drawing.Point(93, 71);
            ceEvenBold.Name = "ceEvenBold";
            ceEvenBold.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Bold);
            ceEvenBold.Properties.Appearance.Options.UseFont = true;
            ceEvenBold.Properties.Caption = "Bold";
            ceEvenBold.Size = new System.Drawing.Size(45, 20);
            ceEvenBold.StyleController = layoutControl1;
            ceEvenBold.TabIndex = 24;
            // 
            // labelControl2
            // 
            labelControl2.Location = new System.Drawing.Point(22, 129);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(24, 13);
            labelControl2.StyleController = layoutControl1;
            labelControl2.TabIndex = 23;
            labelControl2.Text = "Odd:";
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(22, 30);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(28, 13);
            labelControl1.StyleController = layoutControl1;
            labelControl1.TabIndex = 22;
            labelControl1.Text = "Even:";
            // 
            // groupTitle1
            // 
            groupTitle1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupTitle1.BottomSpacing = false;
            groupTitle1.Image = null;
            groupTitle1.Location = new System.Drawing.Point(2, 2);
            groupTitle1.Name = "groupTitle1";
            groupTitle1.Size = new System.Drawing.Size(334, 24);
            groupTitle1.TabIndex = 21;
            groupTitle1.Title = "Data rows";
            groupTitle1.TopSpacing = false;
            // 
            // clreOddTextColor
            // 
            clreOddTextColor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            clreOddTextColor.EditValue = System.Drawing.Color.Empty;
            clreOddTextColor.Location = new System.Drawing.Point(94, 195);
            clreOddTextColor.MaximumSize = new System.Drawing.Size(50, 0);
            clreOddTextColor.MinimumSize = new System.Drawing.Size(50, 0);
            clreOddTextColor.Name = "clreOddTextColor";
            clreOddTextColor.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            clreOddTextColor.Size = new System.Drawing.Size(50, 20);
            clreOddTextColor.StyleController = layoutControl1;
            clreOddTextColor.TabIndex = 16;
            // 
            // ceOddUnderlined
            // 
            ceOddUnderlined.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ceOddUnderlined.Location = new System.Drawing.Point(192, 171);
            ceOddUnderlined.Name = "ceOddUnderlined";
            ceOddUnderlined.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Underline);
            ceOddUnderlined.Properties.Appearance.Options.UseFont = true;
            ceOddUnderlined.Properties.Caption = "Underlined";
            ceOddUnderlined.Size = new System.Drawing.Size(72, 20);
            ceOddUnderlined.StyleController = layoutControl1;
            ceOddUnderlined.TabIndex = 11;
            // 
            // clreEvenTextColor
            // 
            clreEvenTextColor.EditValue = System.Drawing.Color.Empty;
            clreEvenTextColor.Location = new System.Drawing.Point(94, 95);
            clreEvenTextColor.MaximumSize = new System.Drawing.Size(50, 0);
            clreEvenTextColor.MinimumSize = new System.Drawing.Size(50, 0);
            clreEvenTextColor.Name = "clreEvenTextColor";
            clreEvenTextColor.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            clreEvenTextColor.Size = new System.Drawing.Size(50, 20);
            clreEvenTextColor.StyleController = layoutControl1;
            // 
            // clreEvenBackcolor
            // 
            clreEvenBackcolor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            clreEvenBackcolor.EditValue = System.Drawing.Color.Empty;
            clreEvenBackcolor.Location = new System.Drawing.Point(250, 95);
            clreEvenBackcolor.MaximumSize = new System.Drawing.Size(50, 0);
            clreEvenBackcolor.MinimumSize = new System.Drawing.Size(50, 0);
            clreEvenBackcolor.Name = "clreEvenBackcolor";
            clreEvenBackcolor.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            clreEvenBackcolor.Size = new System.Drawing.Size(50, 20);
            clreEvenBackcolor.StyleController = layoutControl1;
            clreEvenBackcolor.TabIndex = 19;
            // 
            // ceOddBold
            // 
            ceOddBold.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ceOddBold.Location = new System.Drawing.Point(93, 171);
            ceOddBold.Name = "ceOddBold";
            ceOddBold.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Bold);
            ceOddBold.Properties.Appearance.Options.UseFont = true;
            ceOddBold.Properties.Caption = "Bold";
            ceOddBold.Size = new System.Drawing.Size(45, 20);
            ceOddBold.StyleController = layoutControl1;
            ceOddBold.TabIndex = 8;
            // 
            // ceOddItalic
            // 
            ceOddItalic.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ceOddItalic.Location = new System.Drawing.Point(142, 171);
            ceOddItalic.Name = "ceOddItalic";
            ceOddItalic.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 7.8F, System.Drawing.FontStyle.Italic);
            ceOddItalic.Properties.Appearance.Options.UseFont = true;
            ceOddItalic.Properties.Caption = "Italic";
            ceOddItalic.Size = new System.Drawing.Size(46, 20);
            ceOddItalic.StyleController = layoutControl1;
            ceOddItalic.TabIndex = 9;
            // 
            // clreOddBackcolor
            // 
            clreOddBackcolor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            clreOddBackcolor.EditValue = System.Drawing.Color.Empty;
            clreOddBackcolor.Location = new System.Drawing.Point(250, 195);
            clreOddBackcolor.MaximumSize = new System.Drawing.Size(50, 0);
            clreOddBackcolor.MinimumSize = new System.Drawing.Size(50, 0);
            clreOddBackcolor.Name = "clreOddBackcolor";
            clreOddBackcolor.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            clreOddBackcolor.Size = new System.Drawing.Size(50, 20);
            clreOddBackcolor.StyleController = layoutControl1;
            clreOddBackcolor.TabIndex = 20;
            // 
            // lueOddFont
            // 
            lueOddFont.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lueOddFont.Location = new System.Drawing.Point(94, 146);
            lueOddFont.MaximumSize = new System.Drawing.Size(114, 0);
            lueOddFont.MinimumSize = new System.Drawing.Size(114, 0);
            lueOddFont.Name = "lueOddFont";
            lueOddFont.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            lueOddFont.Properties.NullText = "";
            lueOddFont.Properties.PopupSizeable = false;
            lueOddFont.Properties.TextEditStyle = TextEditStyles.Standard;
            lueOddFont.Size = new System.Drawing.Size(114, 20);
            lueOddFont.StyleController = layoutControl1;
            lueOddFont.TabIndex = 6;
            // 
            // lueEvenFont
            // 
            lueEvenFont.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lueEvenFont.Location = new System.Drawing.Point(94, 47);
            lueEvenFont.MaximumSize = new System.Drawing.Size(114, 0);
            lueEvenFont.MinimumSize = new System.Drawing.Size(114, 0);
            lueEvenFont.Name = "lueEvenFont";
            lueEvenFont.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            lueEvenFont.Properties.NullText = "";
            lueEvenFont.Properties.PopupSizeable = false;
            lueEvenFont.Properties.TextEditStyle = TextEditStyles.Standard;
            lueEvenFont.Size = new System.Drawing.Size(114, 20);
            lueEvenFont.StyleController = layoutControl1;
            lueEvenFont.TabIndex = 6;
            // 
            // seEvenPixel
            // 
            seEvenPixel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            seEvenPixel.EditValue = new decimal(new int[] { 12, 0, 0, 0 });
            seEvenPixel.Location = new System.Drawing.Point(216, 47);
            seEvenPixel.MaximumSize = new System.Drawing.Size(50, 0);
            seEvenPixel.MinimumSize = new System.Drawing.Size(50, 0);
            seEvenPixel.Name = "seEvenPixel";
            seEvenPixel.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            seEvenPixel.Properties.Mask.EditMask = "n0";
            seEvenPixel.Size = new System.Drawing.Size(50, 20);
            seEvenPixel.StyleController = layoutControl1;
            seEvenPixel.TabIndex = 12;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            layoutControlItem11,
            emptySpaceItem3,
            layoutControlItem1,
            emptySpaceItem4,
            layoutControlItem3,
            emptySpaceItem5,
            layoutControlItem12,
            emptySpaceItem6,
            emptySpaceItem8,
            emptySpaceItem10,
            layoutControlItem8,
            layoutControlItem2,
            layoutControlItem7,
            layoutControlItem9,
            emptySpaceItem7,
            emptySpaceItem1,
            emptySpaceItem9,
            emptySpaceItem12,
            layoutControlItem5,
            layoutControlItem6,
            emptySpaceItem13,
            emptySpaceItem14,
            emptySpaceItem11,
            emptySpaceItem15,
            emptySpaceItem16,
            layoutControlItem13,
            layoutControlItem14,
            emptySpaceItem17,
            emptySpaceItem18,
            emptySpaceItem19,
            layoutControlItem15,
            layoutControlItem16,
            emptySpaceItem20,
            layoutControlItem4,
            layoutControlItem17,
            emptySpaceItem2,
            layoutControlItem10});
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            Root.Size = new System.Drawing.Size(338, 236);
            Root.TextVisible = false;
            // 
            // layoutControlItem11
            // 
            layoutControlItem11.Control = labelControl1;
            layoutControlItem11.Location = new System.Drawing.Point(20, 28);
            layoutControlItem11.Name = "layoutControlItem11";
            layoutControlItem11.Size = new System.Drawing.Size(318, 17);
            layoutControlItem11.Text = "Even:";
            layoutControlItem11.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem11.TextToControlDistance = 0;
            layoutControlItem11.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.Location = new System.Drawing.Point(20, 93);
            emptySpaceItem3.MaxSize = new System.Drawing.Size(10, 0);
            emptySpaceItem3.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new System.Drawing.Size(10, 24);
            emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = clreEvenTextColor;
            layoutControlItem1.Location = new System.Drawing.Point(30, 93);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(116, 24);
            layoutControlItem1.Text = "Font color:";
            layoutControlItem1.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem1.TextSize = new System.Drawing.Size(52, 13);
            layoutControlItem1.TextToControlDistance = 10;
            // 
            // emptySpaceItem4
            // 
            emptySpaceItem4.AllowHotTrack = false;
            emptySpaceItem4.Location = new System.Drawing.Point(146, 93);
            emptySpaceItem4.MaxSize = new System.Drawing.Size(6, 0);
            emptySpaceItem4.MinSize = new System.Drawing.Size(6, 10);
            emptySpaceItem4.Name = "emptySpaceItem4";
            emptySpaceItem4.Size = new System.Drawing.Size(6, 24);
            emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = clreEvenBackcolor;
            layoutControlItem3.Location = new System.Drawing.Point(152, 93);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(150, 24);
            layoutControlItem3.Text = "Background color:";
            layoutControlItem3.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem3.TextSize = new System.Drawing.Size(86, 13);
            layoutControlItem3.TextToControlDistance = 10;
            // 
            // emptySpaceItem5
            // 
            emptySpaceItem5.AllowHotTrack = false;
            emptySpaceItem5.Location = new System.Drawing.Point(302, 93);
            emptySpaceItem5.Name = "emptySpaceItem5";
            emptySpaceItem5.Size = new System.Drawing.Size(36, 24);
            emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem12
            // 
            layoutControlItem12.Control = labelControl2;
            layoutControlItem12.Location = new System.Drawing.Point(20, 127);
            layoutControlItem12.Name = "layoutControlItem12";
            layoutControlItem12.Size = new System.Drawing.Size(318, 17);
            layoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem12.TextVisible = false;
            // 
            // emptySpaceItem6
            // 
            emptySpaceItem6.AllowHotTrack = false;
            emptySpaceItem6.CustomizationFormText = "emptySpaceItem3";
            emptySpaceItem6.Location = new System.Drawing.Point(20, 144);
            emptySpaceItem6.MaxSize = new System.Drawing.Size(10, 0);
            emptySpaceItem6.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem6.Name = "emptySpaceItem6";
            emptySpaceItem6.Size = new System.Drawing.Size(10, 24);
            emptySpaceItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem6.Text = "emptySpaceItem3";
            emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem8
            // 
            emptySpaceItem8.AllowHotTrack = false;
            emptySpaceItem8.CustomizationFormText = "emptySpaceItem5";
            emptySpaceItem8.Location = new System.Drawing.Point(290, 144);
            emptySpaceItem8.Name = "emptySpaceItem8";
            emptySpaceItem8.Size = new System.Drawing.Size(48, 24);
            emptySpaceItem8.Text = "emptySpaceItem5";
            emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem10
            // 
            emptySpaceItem10.AllowHotTrack = false;
            emptySpaceItem10.Location = new System.Drawing.Point(302, 193);
            emptySpaceItem10.Name = "emptySpaceItem10";
            emptySpaceItem10.Size = new System.Drawing.Size(36, 24);
            emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem8
            // 
            layoutControlItem8.Control = lueOddFont;
            layoutControlItem8.Location = new System.Drawing.Point(30, 144);
            layoutControlItem8.Name = "layoutControlItem8";
            layoutControlItem8.Size = new System.Drawing.Size(180, 24);
            layoutControlItem8.Text = "Font:";
            layoutControlItem8.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem8.TextSize = new System.Drawing.Size(26, 13);
            layoutControlItem8.TextToControlDistance = 36;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = clreOddTextColor;
            layoutControlItem2.Location = new System.Drawing.Point(30, 193);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(116, 24);
            layoutControlItem2.Text = "Font color:";
            layoutControlItem2.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem2.TextSize = new System.Drawing.Size(52, 13);
            layoutControlItem2.TextToControlDistance = 10;
            // 
            // layoutControlItem7
            // 
            layoutControlItem7.Control = clreOddBackcolor;
            layoutControlItem7.Location = new System.Drawing.Point(152, 193);
            layoutControlItem7.Name = "layoutControlItem7";
            layoutControlItem7.Size = new System.Drawing.Size(150, 24);
            layoutControlItem7.Text = "Background color:";
            layoutControlItem7.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem7.TextSize = new System.Drawing.Size(86, 13);
            layoutControlItem7.TextToControlDistance = 10;
            // 
            // layoutControlItem9
            // 
            layoutControlItem9.Control = seOddPixel;
            layoutControlItem9.Location = new System.Drawing.Point(214, 144);
            layoutControlItem9.Name = "layoutControlItem9";
            layoutControlItem9.Size = new System.Drawing.Size(76, 24);
            layoutControlItem9.Text = "px";
            layoutControlItem9.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem9.TextLocation = DevExpress.Utils.Locations.Right;
            layoutControlItem9.TextSize = new System.Drawing.Size(12, 13);
            layoutControlItem9.TextToControlDistance = 10;
            // 
            // emptySpaceItem7
            // 
            emptySpaceItem7.AllowHotTrack = false;
            emptySpaceItem7.CustomizationFormText = "emptySpaceItem3";
            emptySpaceItem7.Location = new System.Drawing.Point(146, 193);
            emptySpaceItem7.MaxSize = new System.Drawing.Size(6, 0);
            emptySpaceItem7.MinSize = new System.Drawing.Size(6, 10);
            emptySpaceItem7.Name = "emptySpaceItem7";
            emptySpaceItem7.Size = new System.Drawing.Size(6, 24);
            emptySpaceItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem7.Text = "emptySpaceItem3";
            emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.AllowHotTrack = false;
            emptySpaceItem1.Location = new System.Drawing.Point(20, 193);
            emptySpaceItem1.MaxSize = new System.Drawing.Size(10, 0);
            emptySpaceItem1.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(10, 24);
            emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem9
            // 
            emptySpaceItem9.AllowHotTrack = false;
            emptySpaceItem9.Location = new System.Drawing.Point(20, 168);
            emptySpaceItem9.MaxSize = new System.Drawing.Size(0, 1);
            emptySpaceItem9.MinSize = new System.Drawing.Size(10, 1);
            emptySpaceItem9.Name = "emptySpaceItem9";
            emptySpaceItem9.Size = new System.Drawing.Size(318, 1);
            emptySpaceItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem12
            // 
            emptySpaceItem12.AllowHotTrack = false;
            emptySpaceItem12.Location = new System.Drawing.Point(20, 169);
            emptySpaceItem12.MaxSize = new System.Drawing.Size(71, 0);
            emptySpaceItem12.MinSize = new System.Drawing.Size(71, 10);
            emptySpaceItem12.Name = "emptySpaceItem12";
            emptySpaceItem12.Size = new System.Drawing.Size(71, 24);
            emptySpaceItem12.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem12.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem5
            // 
            layoutControlItem5.Control = ceOddBold;
            layoutControlItem5.Location = new System.Drawing.Point(91, 169);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Size = new System.Drawing.Size(49, 24);
            layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem5.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            layoutControlItem6.Control = ceOddItalic;
            layoutControlItem6.Location = new System.Drawing.Point(140, 169);
            layoutControlItem6.Name = "layoutControlItem6";
            layoutControlItem6.Size = new System.Drawing.Size(50, 24);
            layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem6.TextVisible = false;
            // 
            // emptySpaceItem13
            // 
            emptySpaceItem13.AllowHotTrack = false;
            emptySpaceItem13.Location = new System.Drawing.Point(266, 169);
            emptySpaceItem13.Name = "emptySpaceItem13";
            emptySpaceItem13.Size = new System.Drawing.Size(72, 24);
            emptySpaceItem13.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem14
            // 
            emptySpaceItem14.AllowHotTrack = false;
            emptySpaceItem14.Location = new System.Drawing.Point(20, 217);
            emptySpaceItem14.Name = "emptySpaceItem14";
            emptySpaceItem14.Size = new System.Drawing.Size(318, 19);
            emptySpaceItem14.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem11
            // 
            emptySpaceItem11.AllowHotTrack = false;
            emptySpaceItem11.Location = new System.Drawing.Point(210, 144);
            emptySpaceItem11.MaxSize = new System.Drawing.Size(4, 0);
            emptySpaceItem11.MinSize = new System.Drawing.Size(4, 10);
            emptySpaceItem11.Name = "emptySpaceItem11";
            emptySpaceItem11.Size = new System.Drawing.Size(4, 24);
            emptySpaceItem11.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem11.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem15
            // 
            emptySpaceItem15.AllowHotTrack = false;
            emptySpaceItem15.Location = new System.Drawing.Point(20, 117);
            emptySpaceItem15.MaxSize = new System.Drawing.Size(0, 10);
            emptySpaceItem15.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem15.Name = "emptySpaceItem15";
            emptySpaceItem15.Size = new System.Drawing.Size(318, 10);
            emptySpaceItem15.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem15.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem16
            // 
            emptySpaceItem16.AllowHotTrack = false;
            emptySpaceItem16.Location = new System.Drawing.Point(20, 45);
            emptySpaceItem16.MaxSize = new System.Drawing.Size(10, 0);
            emptySpaceItem16.MinSize = new System.Drawing.Size(10, 10);
            emptySpaceItem16.Name = "emptySpaceItem16";
            emptySpaceItem16.Size = new System.Drawing.Size(10, 24);
            emptySpaceItem16.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem16.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem13
            // 
            layoutControlItem13.Control = lueEvenFont;
            layoutControlItem13.CustomizationFormText = "Font:";
            layoutControlItem13.Location = new System.Drawing.Point(30, 45);
            layoutControlItem13.Name = "layoutControlItem13";
            layoutControlItem13.Size = new System.Drawing.Size(180, 24);
            layoutControlItem13.Text = "Font:";
            layoutControlItem13.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem13.TextSize = new System.Drawing.Size(26, 13);
            layoutControlItem13.TextToControlDistance = 36;
            // 
            // layoutControlItem14
            // 
            layoutControlItem14.Control = seEvenPixel;
            layoutControlItem14.CustomizationFormText = "px";
            layoutControlItem14.Location = new System.Drawing.Point(214, 45);
            layoutControlItem14.Name = "layoutControlItem14";
            layoutControlItem14.Size = new System.Drawing.Size(76, 24);
            layoutControlItem14.Text = "px";
            layoutControlItem14.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            layoutControlItem14.TextLocation = DevExpress.Utils.Locations.Right;
            layoutControlItem14.TextSize = new System.Drawing.Size(12, 13);
            layoutControlItem14.TextToControlDistance = 10;
            // 
            // emptySpaceItem17
            // 
            emptySpaceItem17.AllowHotTrack = false;
            emptySpaceItem17.CustomizationFormText = "emptySpaceItem14";
            emptySpaceItem17.Location = new System.Drawing.Point(290, 45);
            emptySpaceItem17.Name = "emptySpaceItem17";
            emptySpaceItem17.Size = new System.Drawing.Size(48, 24);
            emptySpaceItem17.Text = "emptySpaceItem14";
            emptySpaceItem17.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem18
            // 
            emptySpaceItem18.AllowHotTrack = false;
            emptySpaceItem18.CustomizationFormText = "emptySpaceItem11";
            emptySpaceItem18.Location = new System.Drawing.Point(210, 45);
            emptySpaceItem18.MaxSize = new System.Drawing.Size(4, 0);
            emptySpaceItem18.MinSize = new System.Drawing.Size(4, 10);
            emptySpaceItem18.Name = "emptySpaceItem18";
            emptySpaceItem18.Size = new System.Drawing.Size(4, 24);
            emptySpaceItem18.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem18.Text = "emptySpaceItem11";
            emptySpaceItem18.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem19
            // 
            emptySpaceItem19.AllowHotTrack = false;
            emptySpaceItem19.CustomizationFormText = "emptySpaceItem14";
            emptySpaceItem19.Location = new System.Drawing.Point(20, 69);
            emptySpaceItem19.MinSize = new System.Drawing.Size(71, 10);
            emptySpaceItem19.Name = "emptySpaceItem19";
            emptySpaceItem19.Size = new System.Drawing.Size(71, 24);
            emptySpaceItem19.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem19.Text = "emptySpaceItem14";
            emptySpaceItem19.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem15
            // 
            layoutControlItem15.Control = ceEvenBold;
            layoutControlItem15.Location = new System.Drawing.Point(91, 69);
            layoutControlItem15.Name = "layoutControlItem15";
            layoutControlItem15.Size = new System.Drawing.Size(49, 24);
            layoutControlItem15.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem15.TextVisible = false;
            // 
            // layoutControlItem16
            // 
            layoutControlItem16.Control = ceEvenItalic;
            layoutControlItem16.Location = new System.Drawing.Point(140, 69);
            layoutControlItem16.Name = "layoutControlItem16";
            layoutControlItem16.Size = new System.Drawing.Size(50, 24);
            layoutControlItem16.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem16.TextVisible = false;
            // 
            // emptySpaceItem20
            // 
            emptySpaceItem20.AllowHotTrack = false;
            emptySpaceItem20.CustomizationFormText = "emptySpaceItem14";
            emptySpaceItem20.Location = new System.Drawing.Point(266, 69);
            emptySpaceItem20.Name = "emptySpaceItem20";
            emptySpaceItem20.Size = new System.Drawing.Size(72, 24);
            emptySpaceItem20.Text = "emptySpaceItem14";
            emptySpaceItem20.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = ceOddUnderlined;
            layoutControlItem4.Location = new System.Drawing.Point(190, 169);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new System.Drawing.Size(76, 24);
            layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem17
            // 
            layoutControlItem17.Control = ceEvenUnderlined;
            layoutControlItem17.Location = new System.Drawing.Point(190, 69);
            layoutControlItem17.Name = "layoutControlItem17";
            layoutControlItem17.Size = new System.Drawing.Size(76, 24);
            layoutControlItem17.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem17.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new System.Drawing.Point(0, 28);
            emptySpaceItem2.MaxSize = new System.Drawing.Size(20, 0);
            emptySpaceItem2.MinSize = new System.Drawing.Size(20, 10);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(20, 208);
            emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem10
            // 
            layoutControlItem10.Control = groupTitle1;
            layoutControlItem10.Location = new System.Drawing.Point(0, 0);
            layoutControlItem10.Name = "layoutControlItem10";
            layoutControlItem10.Size = new System.Drawing.Size(338, 28);
            layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem10.TextVisible = false;
            // 
            // DataRowsControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(layoutControl1);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "DataRowsControl";
            Size = new System.Drawing.Size(338, 236);
            ((System.ComponentModel.ISupportInitialize)(seOddPixel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(ceEvenUnderlined.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ceEvenItalic.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ceEvenBold.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(clreOddTextColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ceOddUnderlined.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(clreEvenTextColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(clreEvenBackcolor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ceOddBold.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ceOddItalic.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(clreOddBackcolor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lueOddFont.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lueEvenFont.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(seEvenPixel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem10)).EndInit();
            ResumeLayout(false);
        }
    }
}
