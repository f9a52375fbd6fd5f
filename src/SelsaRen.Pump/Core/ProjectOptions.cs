using System;
using System.Collections.Generic;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Core
{
    /// <summary>
    /// The compiler accepts this attribute on properties only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class OptionsAttribute : Attribute
    {
        private string m_name;
        public OptionsAttribute(string name)
        {
            m_name = name;
        }
    }

    /// <summary>
    /// Project options for accosiated classes to use.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ProjectOptions
    {
        #region Public properties

        /// <summary>
        /// <see cref="ActionType"/> class element.
        /// Provides information about selected PUMP option
        /// </summary>
        public ActionType SelectedActionType { get; set; }

        /// <summary>
        /// Gets the scripts which are optional and could be executed if unique key is violated.
        /// </summary>
        /// <value>The optional scripts.</value>
        [OptionsAttribute("OptionalScripts")]
        public List<string> OptionalScripts => m_optionalScripts;
        /// <summary>
        /// Created once with the instance and never replaced, so OptionalScripts is never null.
        /// Callers add or remove scripts on this same list instead of assigning a new one.
        /// </summary>
        List<string> m_optionalScripts = new List<string>();

        #endregion

    }
}
