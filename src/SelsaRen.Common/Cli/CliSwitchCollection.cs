using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SelsaRen.Common.Cli
{
    /// <summary>
    /// The switches a command-line tool accepts, in categories. A derived class declares them in its
    /// constructor; <see cref="CliProcessor"/> parses the arguments against them.
    /// </summary>
    public class CliSwitchCollection
    {
        /// <summary>Exit code of a command line that does not parse.</summary>
        internal const int INVALID_ARGUMENTS = 1;

        private readonly List<CliCategory> m_categories = new List<CliCategory>();

        /// <summary>Gets the categories.</summary>
        public IReadOnlyList<CliCategory> Categories
        {
            get { return m_categories; }
        }

        /// <summary>Adds a category of switches.</summary>
        protected CliCategory AddCategory(string name, string description)
        {
            var category = new CliCategory(name, description);
            m_categories.Add(category);
            return category;
        }

        /// <summary>Gets whether an argument is a switch name (<c>/name</c> or <c>-name</c>).</summary>
        internal static bool IsSwitch(string arg)
        {
            return arg.Length > 1 && (arg[0] == '/' || arg[0] == '-');
        }

        /// <summary>Applies the switches written in the arguments; each switch takes the next argument as its value.</summary>
        /// <exception cref="CliException">An argument is no known switch, or a switch has no value.</exception>
        internal void Parse(string[] args)
        {
            for (var i = 0; i < args.Length; i++)
            {
                if (!IsSwitch(args[i]))
                {
                    throw new CliException(INVALID_ARGUMENTS, "Unexpected argument: " + args[i]);
                }

                var name = args[i].Substring(1);
                var cliSwitch = m_categories.SelectMany(category => category.Switches)
                    .FirstOrDefault(s => s.HasName(name));
                if (cliSwitch == null)
                {
                    throw new CliException(INVALID_ARGUMENTS, "Unknown switch: " + args[i]);
                }

                if (i + 1 == args.Length)
                {
                    throw new CliException(INVALID_ARGUMENTS, "Missing value of switch: " + args[i]);
                }

                cliSwitch.Apply(args[++i]);
            }
        }

        /// <summary>Gets the help text: each category with its switches.</summary>
        internal string GetHelp()
        {
            var help = new StringBuilder();
            foreach (var category in m_categories)
            {
                help.AppendLine(category.Description + ":");
                foreach (var cliSwitch in category.Switches)
                {
                    help.AppendFormat("  /{0}, /{1} <value>", cliSwitch.ShortName, cliSwitch.LongName).AppendLine();
                    help.AppendLine("      " + cliSwitch.Description);
                }
            }

            return help.ToString();
        }
    }
}
