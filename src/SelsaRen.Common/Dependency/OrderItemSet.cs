/*
 * Holds the tables and views ServerParser.EstablishCreationOrder puts in creation order, reversed
 * when ReverseOrder is set, as a read-only list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelsaRen.Common.Dependency
{
    /// <summary>Objects in creation order.</summary>
    public sealed class OrderItemSet : ReadOnlyCollection<OrderItem>
    {
        /// <summary>
        /// Wraps the list without copying it, so any later change to that list shows through.
        /// </summary>
        internal OrderItemSet(IList<OrderItem> items)
            : base(items)
        {
        }
    }
}
