using System.Collections;
using System.Windows.Forms;

namespace SelsaRen.Pump.Core.Helpers
{
    /// <summary>
    /// Extension methods of <see cref="BindingSource"/>.
    /// </summary>
    internal static class BindingSourceExtensions
    {
        /// <summary>
        /// Adds to the list of the binding source the items it does not hold yet.
        /// </summary>
        /// <param name="source">The binding source.</param>
        /// <param name="items">The items to add.</param>
        public static void AddNeRange(this BindingSource source, IEnumerable items)
        {
            foreach (var item in items)
            {
                if (!source.Contains(item))
                {
                    source.Add(item);
                }
            }
        }
    }
}
