using System;

namespace SelsaRen.Common.Cli
{
    /// <summary>A command-line switch with a text value, written <c>/short value</c> or <c>/long value</c> (or with <c>-</c>).</summary>
    public class CliStringSwitch
    {
        /// <summary>Initializes a new switch.</summary>
        /// <param name="shortName">The short name, e.g. <c>pr</c>.</param>
        /// <param name="longName">The long name, e.g. <c>project</c>.</param>
        /// <param name="description">The text shown in the help.</param>
        public CliStringSwitch(string shortName, string longName, string description)
        {
            ShortName = shortName;
            LongName = longName;
            Description = description;
        }

        /// <summary>Gets the short name.</summary>
        public string ShortName { get; }

        /// <summary>Gets the long name.</summary>
        public string LongName { get; }

        /// <summary>Gets the text shown in the help.</summary>
        public string Description { get; }

        /// <summary>Gets whether the switch was on the command line.</summary>
        public bool IsApplied { get; private set; }

        /// <summary>Gets the value given to the switch; <c>null</c> when it is not applied.</summary>
        public string StringValue { get; private set; }

        /// <summary>Gets whether a name written on the command line (without its prefix) names this switch.</summary>
        internal bool HasName(string name)
        {
            return string.Equals(name, ShortName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, LongName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Records the switch as applied, with its value.</summary>
        internal void Apply(string value)
        {
            IsApplied = true;
            StringValue = value;
        }
    }
}
