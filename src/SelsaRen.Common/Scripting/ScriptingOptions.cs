namespace SelsaRen.Common.Scripting
{
    /// <summary>Options of a <see cref="Scripting"/> instance.</summary>
    public sealed class ScriptingOptions
    {
        /// <summary>Gets the classes of objects that <see cref="Scripting.Reload"/> loads.</summary>
        public ScriptingLoadOptions Load { get; } = new ScriptingLoadOptions();
    }
}
