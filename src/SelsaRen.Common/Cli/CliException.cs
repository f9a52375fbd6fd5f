using System;

namespace SelsaRen.Common.Cli
{
    /// <summary>An error in a command-line run, with the exit code the run ends with.</summary>
    public class CliException : Exception
    {
        /// <summary>Initializes a new instance with an exit code and a message for the user.</summary>
        public CliException(int code, string message)
            : base(message)
        {
            Code = code;
        }

        /// <summary>Gets the exit code.</summary>
        public int Code { get; }
    }
}
