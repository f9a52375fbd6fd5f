using System;
using System.Collections.Generic;
using System.Linq;
using SelsaRen.Common.Scripting;

namespace SelsaRen.Common.Dependency
{
    /// <summary>
    /// Orders the tables and views of databases so that referenced tables come before the tables
    /// that reference them by foreign keys, and views after the tables.
    /// </summary>
    public sealed class ServerParser
    {
        private readonly Dictionary<string, Scripting.Scripting> m_databases = new Dictionary<string, Scripting.Scripting>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, List<OrderItem>> m_parsed = new Dictionary<string, List<OrderItem>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Registers the scripters of the databases to parse, by database name.</summary>
        /// <param name="databases">Initialized scripters.</param>
        public void ConnectToDatabases(Scripting.Scripting[] databases)
        {
            foreach (Scripting.Scripting database in databases)
            {
                m_databases[database.Description.Name] = database;
            }
        }

        /// <summary>Reloads a database and collects its tables and views.</summary>
        /// <param name="databaseName">Name of a connected database.</param>
        public void ParseDatabase(string databaseName)
        {
            Scripting.Scripting database;
            if (!m_databases.TryGetValue(databaseName, out database))
            {
                throw new InvalidOperationException("Database " + databaseName + " is not connected.");
            }

            database.Reload();
            List<OrderItem> items = database.Tables.Select(t => new OrderItem(databaseName, ItemClass.Table, t))
                .Concat(database.Views.Select(v => new OrderItem(databaseName, ItemClass.View, v)))
                .ToList();
            m_parsed[databaseName] = items;
        }

        /// <summary>Gets the objects of every parsed database.</summary>
        public IEnumerable<OrderItem> GetAllParsedObjects()
        {
            return m_parsed.Values.SelectMany(items => items).ToList();
        }

        /// <summary>
        /// Orders objects of a parsed database for creation: every table after the tables it references
        /// (directly or through other tables), then the views. Cycles are broken where they are met.
        /// </summary>
        /// <param name="options">Objects to order and direction.</param>
        /// <param name="databaseName">Name of a parsed database.</param>
        /// <returns>The requested objects in creation order.</returns>
        public OrderItemSet EstablishCreationOrder(CreationOrderOptions options, string databaseName)
        {
            List<OrderItem> items;
            if (!m_parsed.TryGetValue(databaseName, out items))
            {
                throw new InvalidOperationException("Database " + databaseName + " is not parsed.");
            }

            Dictionary<SqlCommentedObject, OrderItem> bySource = items.ToDictionary(o => o.Source);
            ItemClass[] classes = options.ForObjectsClasses ?? new ItemClass[0];
            var wanted = new HashSet<OrderItem>((options.ForObjects ?? items.ToArray())
                .Where(o => o != null && bySource.ContainsKey(o.Source) && (classes.Length == 0 || classes.Contains(o.ObjectType)))
                .Select(o => bySource[o.Source]));
            var visited = new HashSet<OrderItem>();
            var order = new List<OrderItem>();

            // Depth-first: the referenced tables are placed first; an object met again while it is visited (a cycle) is skipped.
            void Visit(OrderItem item)
            {
                if (!visited.Add(item))
                {
                    return;
                }

                foreach (SqlForeignKey foreignKey in (item.Source as SqlTable)?.ForeignKeys ?? new SqlForeignKey[0])
                {
                    if (foreignKey.ReferencedTable != null && bySource.ContainsKey(foreignKey.ReferencedTable))
                    {
                        Visit(bySource[foreignKey.ReferencedTable]);
                    }
                }

                if (wanted.Contains(item))
                {
                    order.Add(item);
                }
            }

            // Tables first, then views, each in catalog order (schema, name).
            foreach (OrderItem item in items.Where(wanted.Contains).OrderBy(o => o.ObjectType))
            {
                Visit(item);
            }

            if (options.ReverseOrder)
            {
                order.Reverse();
            }

            return new OrderItemSet(order);
        }

        /// <summary>Forgets the connected and parsed databases.</summary>
        public void DisconnectFromDatabases()
        {
            m_databases.Clear();
            m_parsed.Clear();
        }
    }
}
