using System.IO;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Engine.Database
{
    /// <summary>
    /// Class representing custom query which can be Externals or Pre or Post process queries.
    /// </summary>
    public sealed class CustomQuery
    {
        private CustomQuery instance;

        /// <summary>
        /// Holds Custom Query name.
        /// </summary>
        private string m_name;

        /// <summary>
        /// Holds Custom Query text.
        /// </summary>
        private string m_text;

        /// <summary>
        /// Variable that stores isPreDeployment flag as true or false, to indicate whether given script is Pre Deployment Query or Post Deployment Query.
        /// </summary>
        private bool m_isPreDeploymentScript;

        /// <summary>
        /// Variable to Hold QueryType. 
        /// QueryType can be Internal, External, PreProcess or PostProcess as defined in enum <see cref="CustomQueryType"/>.
        /// </summary>
        private CustomQueryType m_queryType;

        /// <summary>
        /// Property to Set and Get value to and from <see cref="m_queryType"/> field. 
        /// </summary>
        public CustomQueryType QueryType
        {
            get => m_queryType;
            set => m_queryType = value;
        }

        /// <summary>
        /// Initializes new instance of <see cref="CustomQuery"/> class.
        /// </summary>
        public CustomQuery()
        {
            instance = this;
        }

        /// <summary>
        /// Creates new instance of custom query with supplied script name and location.
        /// </summary>
        /// <param name="script">Value that can represent SQLScriptName, SQLFileName or SQLString.</param>
        /// <param name="isExternal">Switch to use for indication if QueryType is External.</param>
        public CustomQuery(string script, bool isExternal)
        {
            // An external script is a file path kept as the name, and its text stays null until
            // ReadScript loads it. An internal script is the SQL itself and has no name.
            if (isExternal)
            {
                /// Sets SQL string to <see cref="m_name"/> field.
                m_name = script;

                /// Sets Query type to External.
                m_queryType = CustomQueryType.External;
                return;
            }

            /// Sets SQL string to <see cref="m_text"/> field.
            m_text = script;

            /// Sets Query type to Internal.
            m_queryType = CustomQueryType.Internal;
        }

        /// <summary>
        /// Creates new instance of custom query with supplied name and script.
        /// </summary>
        /// <param name="name">Name of the query.</param>
        /// <param name="text">Text of the query.</param>
        public CustomQuery(string name, string text)
        {
            // Both values must be non-empty. QueryType is not set here, so it keeps the enum's
            // default value.
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentException("Name is required", "name");
            }

            if (string.IsNullOrEmpty(text))
            {
                throw new System.ArgumentException("Text is required", "text");
            }

            m_name = name;
            m_text = text;
        }

        /// <summary>
        /// Reads script and its text from custom query.
        /// </summary>
        public void ReadScript()
        {
            // m_name is used as a file path, so this works only once a name has been set, as the
            // external and name-and-text constructors do. The file's whole content replaces any
            // existing text.
            using (StreamReader sr = File.OpenText(m_name))
            {
                m_text = sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Property of the Name from CustomQuery class.
        /// </summary>
        public string Name
        {
            get => m_name;
        }

        /// <summary>
        /// Property of the Text from CustomQuery class.
        /// </summary>
        public string Text
        {
            get => m_text;
        }
    }
}
