using System;

namespace SelsaRen.Common.Cli
{
    /// <summary>
    /// Runs a product from the command line: parses the arguments against the product's switches,
    /// lets the product validate them and then do its work. Errors and the help (<c>/?</c> or
    /// <c>/help</c>) are written to the console.
    /// </summary>
    public abstract class CliProcessor
    {
        /// <summary>Gets the product's notes on its options, shown after the switches in the help.</summary>
        protected abstract string AppOptionsAsString { get; }

        /// <summary>Gets where users get support, shown at the end of the help.</summary>
        protected abstract string ProductSupportForum { get; }

        /// <summary>Runs the command line.</summary>
        /// <param name="args">The arguments of the process.</param>
        /// <returns>The exit code: that of the product's <see cref="Process()"/>, 0 after the help, or the code of a <see cref="CliException"/>.</returns>
        public int Process(string[] args)
        {
            var switches = CreateSwitches();
            args = args ?? new string[0];
            try
            {
                if (Array.Exists(args, IsHelpSwitch))
                {
                    WriteHelp(switches);
                    return 0;
                }

                switches.Parse(args);
                InitializeAndValidateOptions(switches);
                return Process();
            }
            catch (CliException e)
            {
                Write(e.Message);
                WriteHelp(switches);
                return e.Code;
            }
        }

        /// <summary>Creates the switches the product accepts.</summary>
        protected abstract CliSwitchCollection CreateSwitches();

        /// <summary>Takes the parsed switches and validates them.</summary>
        /// <exception cref="CliException">The switches are not valid.</exception>
        protected abstract void InitializeAndValidateOptions(CliSwitchCollection cliSwitches);

        /// <summary>Does the product's work, after the switches are validated.</summary>
        /// <returns>The exit code.</returns>
        protected abstract int Process();

        /// <summary>Writes a line to the console.</summary>
        protected void Write(string text)
        {
            SelsaRen.Common.Misc.Console.WriteLine(text);
        }

        private static bool IsHelpSwitch(string arg)
        {
            return CliSwitchCollection.IsSwitch(arg)
                && (arg.Substring(1) == "?" || arg.Substring(1).Equals("help", StringComparison.OrdinalIgnoreCase));
        }

        private void WriteHelp(CliSwitchCollection switches)
        {
            Write(switches.GetHelp().TrimEnd());
            if (!string.IsNullOrEmpty(AppOptionsAsString))
            {
                Write(AppOptionsAsString);
            }

            if (!string.IsNullOrEmpty(ProductSupportForum))
            {
                Write("Support: " + ProductSupportForum);
            }
        }
    }
}
