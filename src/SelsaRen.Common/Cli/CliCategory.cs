using System.Collections.Generic;

namespace SelsaRen.Common.Cli
{
    /// <summary>A group of switches, shown under one heading in the help.</summary>
    public class CliCategory
    {
        private readonly List<CliStringSwitch> m_switches = new List<CliStringSwitch>();

        internal CliCategory(string name, string description)
        {
            Name = name;
            Description = description;
        }

        /// <summary>Gets the category name.</summary>
        public string Name { get; }

        /// <summary>Gets the heading shown in the help.</summary>
        public string Description { get; }

        /// <summary>Gets the switches of the category.</summary>
        public IReadOnlyList<CliStringSwitch> Switches
        {
            get { return m_switches; }
        }

        /// <summary>Adds a switch to the category.</summary>
        public void Add(CliStringSwitch cliSwitch)
        {
            m_switches.Add(cliSwitch);
        }
    }
}
