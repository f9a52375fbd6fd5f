using System.Drawing;

namespace SelsaRen.Common.UI
{
    /// <summary>
    /// An icon of the shared icon set, drawn at the size asked for by <see cref="IconsExtensions"/>.
    /// The set's artwork is not part of this project, so every icon is a blank (transparent) image.
    /// </summary>
    public sealed class IconImage
    {
        internal IconImage(string name)
        {
            Name = name;
        }

        /// <summary>Gets the name of the icon in the set.</summary>
        public string Name { get; }

        /// <summary>
        /// Draws the icon as a new image of the given size in pixels, in the variant of its artwork made
        /// for the given background. The artwork being blank, every variant is a transparent image.
        /// </summary>
        internal Bitmap Draw(int size, BackColorType backColor = BackColorType.Transparent)
        {
            return new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Background an icon is shown on; the icon set has a variant of its artwork for each.</summary>
    public enum BackColorType
    {
        /// <summary>Any background (the default artwork).</summary>
        Transparent,

        /// <summary>The tile background of the format buttons.</summary>
        PowerPacks
    }

    /// <summary>Corner of an image where an overlay is drawn.</summary>
    public enum OverlayDock
    {
        /// <summary>The upper left corner.</summary>
        UpperLeft,

        /// <summary>The lower right corner.</summary>
        LowerRight
    }

    /// <summary>Size of an overlay.</summary>
    public enum OverlaySize
    {
        /// <summary>Half the size of the image.</summary>
        Small
    }

    /// <summary>Small icons drawn over the corner of another icon.</summary>
    public static class Overlays
    {
#pragma warning disable IDE1006 // the set's names
        /// <summary>A check mark.</summary>
        public static readonly IconImage checkmark = new IconImage("checkmark");

        /// <summary>An out-box arrow.</summary>
        public static readonly IconImage outbox = new IconImage("outbox");

        /// <summary>Uncheck all.</summary>
        public static readonly IconImage uncheckAll = new IconImage("uncheckAll");
#pragma warning restore IDE1006
    }

    /// <summary>
    /// The shared icon set, by name. Draw an icon with the methods of <see cref="IconsExtensions"/>,
    /// e.g. <c>Icons.Database.Small()</c>.
    /// </summary>
    public static class Icons
    {
#pragma warning disable IDE1006, CS1591 // the set's names; each field is the icon of its name
        public static readonly IconImage Access = new IconImage("Access");
        public static readonly IconImage ActionSettings = new IconImage("ActionSettings");
        public static readonly IconImage ArrowsLeft = new IconImage("ArrowsLeft");
        public static readonly IconImage ArrowsRight = new IconImage("ArrowsRight");
        public static readonly IconImage BestFit = new IconImage("BestFit");
        public static readonly IconImage CSV = new IconImage("CSV");
        public static readonly IconImage Categorize = new IconImage("Categorize");
        public static readonly IconImage Checkbox = new IconImage("Checkbox");
        public static readonly IconImage CheckboxSelected = new IconImage("CheckboxSelected");
        public static readonly IconImage CheckboxUncheck = new IconImage("CheckboxUncheck");
        public static readonly IconImage CheckboxUncheckSelected = new IconImage("CheckboxUncheckSelected");
        public static readonly IconImage Checkmark = new IconImage("Checkmark");
        public static readonly IconImage CsvFile = new IconImage("CsvFile");
        public static readonly IconImage DBF = new IconImage("DBF");
        public static readonly IconImage Database = new IconImage("Database");
        public static readonly IconImage DatabaseItem = new IconImage("DatabaseItem");
        public static readonly IconImage DbFile = new IconImage("DbFile");
        public static readonly IconImage Delete = new IconImage("Delete");
        public static readonly IconImage EmptyIcon = new IconImage("EmptyIcon");
        public static readonly IconImage Excel = new IconImage("Excel");
        public static readonly IconImage ExcelFile = new IconImage("ExcelFile");
        public static readonly IconImage HTML = new IconImage("HTML");
        public static readonly IconImage HtmlFile = new IconImage("HtmlFile");
        public static readonly IconImage Info = new IconImage("Info");
        public static readonly IconImage JSON = new IconImage("JSON");
        public static readonly IconImage JasonFile = new IconImage("JasonFile");
        public static readonly IconImage Library = new IconImage("Library");
        public static readonly IconImage ODS = new IconImage("ODS");
        public static readonly IconImage ODT = new IconImage("ODT");
        public static readonly IconImage OdsFile = new IconImage("OdsFile");
        public static readonly IconImage OdtFile = new IconImage("OdtFile");
        public static readonly IconImage PDF = new IconImage("PDF");
        public static readonly IconImage RTF = new IconImage("RTF");
        public static readonly IconImage Refresh = new IconImage("Refresh");
        public static readonly IconImage SQL = new IconImage("SQL");
        public static readonly IconImage SelectAll = new IconImage("SelectAll");
        public static readonly IconImage Space = new IconImage("Space");
        public static readonly IconImage SqlFile = new IconImage("SqlFile");
        public static readonly IconImage Table = new IconImage("Table");
        public static readonly IconImage TableKey = new IconImage("TableKey");
        public static readonly IconImage TableLarge = new IconImage("TableLarge");
        public static readonly IconImage Text = new IconImage("Text");
        public static readonly IconImage TxtFile = new IconImage("TxtFile");
        public static readonly IconImage UnlockedRow = new IconImage("UnlockedRow");
        public static readonly IconImage View = new IconImage("View");
        public static readonly IconImage Word = new IconImage("Word");
        public static readonly IconImage WordFile = new IconImage("WordFile");
        public static readonly IconImage XML = new IconImage("XML");
        public static readonly IconImage XmlFile = new IconImage("XmlFile");
        public static readonly IconImage database__pencil = new IconImage("database__pencil");
        public static readonly IconImage table_error = new IconImage("table_error");
        public static readonly IconImage _072 = new IconImage("072");
        public static readonly IconImage _118 = new IconImage("118");
        public static readonly IconImage _124 = new IconImage("124");
        public static readonly IconImage _134 = new IconImage("134");
        public static readonly IconImage _142 = new IconImage("142");
        public static readonly IconImage _176 = new IconImage("176");
        public static readonly IconImage _226 = new IconImage("226");
        public static readonly IconImage _335 = new IconImage("335");
        public static readonly IconImage _344 = new IconImage("344");
        public static readonly IconImage _346 = new IconImage("346");
        public static readonly IconImage _359 = new IconImage("359");
        public static readonly IconImage _365 = new IconImage("365");
        public static readonly IconImage _371 = new IconImage("371");
        public static readonly IconImage _482 = new IconImage("482");
        public static readonly IconImage _531 = new IconImage("531");
        public static readonly IconImage _542 = new IconImage("542");
        public static readonly IconImage _570 = new IconImage("570");
        public static readonly IconImage _571 = new IconImage("571");
        public static readonly IconImage _600 = new IconImage("600");
        public static readonly IconImage _606 = new IconImage("606");
        public static readonly IconImage _677 = new IconImage("677");
        public static readonly IconImage _709 = new IconImage("709");
        public static readonly IconImage _733 = new IconImage("733");
        public static readonly IconImage _734 = new IconImage("734");
        public static readonly IconImage _735 = new IconImage("735");
#pragma warning restore IDE1006, CS1591
    }
}
