namespace SelsaRen.Common.Scripting
{
    /// <summary>Describes the database that a <see cref="Scripting"/> instance reads.</summary>
    public sealed class DatabaseDescription
    {
        /// <summary>Gets the database name.</summary>
        public string Name { get; internal set; }
    }
}
