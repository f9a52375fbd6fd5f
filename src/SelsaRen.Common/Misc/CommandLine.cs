namespace SelsaRen.Common.Misc
{
    /// <summary>Command-line conventions of the products.</summary>
    public static class CommandLine
    {
        /// <summary>
        /// Exit codes of a command-line run. 1 is the general error code that the CLI processors
        /// return, so the named codes leave it out.
        /// </summary>
        public enum CommandLineReturnCode
        {
            /// <summary>The run succeeded.</summary>
            Success = 0,

            /// <summary>The licence does not allow command-line runs.</summary>
            LicenseValidationError = 2
        }
    }
}
