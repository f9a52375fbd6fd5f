/*
 * A view: its columns and lazily counted rows come from the shared base.
 */
namespace SelsaRen.Common.Scripting
{
    /// <summary>A view with its columns.</summary>
    public sealed class SqlView : SqlCommentedObject
    {
        internal SqlView(Scripting scripting, string owner, string name)
            : base(scripting, owner, name)
        {
        }
    }
}
