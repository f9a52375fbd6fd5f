namespace SelsaRen.Common.Scripting
{
    /// <summary>Holds the options of a <see cref="Scripting"/> instance.</summary>
    public sealed class ScriptingFormatProvider
    {
        /// <summary>Gets the options.</summary>
        public ScriptingOptions Options { get; } = new ScriptingOptions();
    }
}
