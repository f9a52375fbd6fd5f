// A stand-in for DevExpress.XtraRichEdit (DevExpress Word Processing Document API), written for this project.
namespace DevExpress.XtraRichEdit
{
    /// <summary>
    /// File formats of <see cref="API.Native.Document.SaveDocument"/>
    /// </summary>
    public enum DocumentFormat
    {
        Rtf,
        Doc,
        OpenXml
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// Horizontal alignment of a paragraph
    /// </summary>
    public enum ParagraphAlignment
    {
        Left,
        Right,
        Center,
        Justify
    }

    /// <summary>
    /// Underline kinds of characters
    /// </summary>
    public enum UnderlineType
    {
        None,
        Single
    }

    /// <summary>
    /// Line styles of table borders
    /// </summary>
    public enum TableBorderLineStyle
    {
        None,
        Single
    }

    /// <summary>
    /// How column widths of a table are found
    /// </summary>
    public enum TableLayoutType
    {
        Autofit,
        Fixed
    }

    /// <summary>
    /// Unit of a preferred width
    /// </summary>
    public enum WidthType
    {
        None,
        Auto,
        FiftiethsOfPercent,
        Fixed
    }
}
