using System;
using System.Collections.Generic;

namespace SelsaRen.Common.Scripting
{
    /// <summary>Which classes of objects are loaded from the catalog; all of them by default.</summary>
    public sealed class ScriptingLoadOptions
    {
        private readonly HashSet<SqlObjClass> m_unchecked = new HashSet<SqlObjClass>();

        /// <summary>Gets or sets whether objects of the supplied class are loaded.</summary>
        public bool this[SqlObjClass objClass]
        {
            get { return !m_unchecked.Contains(objClass); }
            set { if (value) m_unchecked.Remove(objClass); else m_unchecked.Add(objClass); }
        }

        /// <summary>Unchecks every class.</summary>
        public void UncheckAll()
        {
            m_unchecked.UnionWith((SqlObjClass[])Enum.GetValues(typeof(SqlObjClass)));
        }
    }
}
