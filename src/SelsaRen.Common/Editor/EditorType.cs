namespace SelsaRen.Common.Editor
{
    /// <summary>The editor scripts are opened in.</summary>
    public enum EditorType
    {
        /// <summary>The built-in text window (the default).</summary>
        RICH,

        /// <summary>An external text editor: the configured one, else the system's.</summary>
        NOTEPAD,

        /// <summary>SQL Server Management Studio (Windows only).</summary>
        SSMS
    }
}
