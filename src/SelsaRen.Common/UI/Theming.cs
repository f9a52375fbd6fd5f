namespace SelsaRen.Common.UI
{
    /// <summary>Options that hold the theme (skin) of the UI.</summary>
    public interface IThemeOptions
    {
        /// <summary>Gets or sets the name of the theme.</summary>
        string Theme { get; set; }
    }

    /// <summary>The themes of the UI.</summary>
    public static class Theming
    {
        /// <summary>The theme used until the user picks another.</summary>
        private const string DEFAULT_THEME = "Visual Studio 2013 Light";

        /// <summary>Gets the name of the theme used until the user picks another.</summary>
        public static string GetDefaultTheme()
        {
            return DEFAULT_THEME;
        }
    }
}
