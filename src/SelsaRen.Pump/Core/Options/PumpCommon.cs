/*
 * Holds application-wide paths, theme setup and XML persistence of settings. Instance returns the
 * most recently constructed object, creating one on first use. The options files sit under the
 * user's local application data folder, and the last saved path defaults to a product folder in My
 * Documents. SerializeObject and DeserializeObject write and read any object XmlSerializer can
 * handle: a write failure is shown to the user, and a missing or unreadable file gives null.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Forms;

namespace SelsaRen.Pump.Core.Options
{
	internal class PumpCommon
	{
		#region Construction

		public PumpCommon()
		{
			// Every construction replaces the shared instance.
			s_instance = this;
		}

		#endregion // Construction

		#region Private Members

		private const string c_appName = "SelsaRen Pump";
		private static PumpCommon s_instance;
		private static readonly string m_folderLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $@"SelsaRen\{c_appName}\Log");
		private static readonly string m_myDocuments = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SelsaRen\" + c_appName);
		private static string m_lastSavedPath;

		#endregion // Private Members

		#region Public Properties

		public static PumpCommon Instance
		{
			get
			{
				// The constructor assigns s_instance, so the first access both creates and caches
				// the object.
				return s_instance ?? (new PumpCommon());
			}
		}

		public void SetTheme()
		{
			if (string.IsNullOrEmpty(GuiOptions.Instance.Theme))
			{
				// An empty theme is saved back into the options as the default skin name before it
				// is applied.
				GuiOptions.Instance.Theme = "Visual Studio 2013 Dark";
			}
			DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(GuiOptions.Instance.Theme);
		}

		public string LocalAppDataPath
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"SelsaRen\" + AppName);
			}
		}
		public string OptionsFilename { get { return Path.Combine(LocalAppDataPath, "Options.xml"); } }
		public string UserOptionsFilename { get { return Path.Combine(LocalAppDataPath, "UserOptions.xml"); } }
		public string EditProjectOptionsFilename { get { return Path.Combine(LocalAppDataPath, "EditProjectOptions.xml"); } }
		public string AppName { get { return c_appName; } }
		public static string LastSavedPath
		{
			// Returns the My Documents product folder until a non-empty path has been set; null or
			// empty assignments are ignored.
			get { return m_lastSavedPath ?? m_myDocuments; }
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					m_lastSavedPath = value;
				}
			}
		}
		public static string ProductFolderInMyDocuments { get { return m_myDocuments; } }
		public string LogFolderPath
		{
			get
			{
				return m_folderLog;
			}
		}

		#endregion // Public Properties

		#region Public Methods

		public void SerializeObject(Object objectToSerialize, string path, bool append = false)
		{
			StreamWriter writer = null;
			try
			{
				// The file is opened before the null check, so passing null with append false
				// leaves an empty file.
				writer = new StreamWriter(path, append);
				if (objectToSerialize != null)
				{
					XmlSerializer xmlSerializer = new XmlSerializer(objectToSerialize.GetType());
					xmlSerializer.Serialize(writer, objectToSerialize);
				}
			}
			catch (Exception exception)
			{
				// XmlSerializer wraps the underlying cause in InnerException, so that message is
				// shown when present.
				if (exception.InnerException != null)
				{
					MetroMessage.Info(MainForm.Instance,exception.InnerException.Message);
				}
				else
				{
					MetroMessage.Info(MainForm.Instance, exception.Message);
				}
			}
			finally
			{
				if (writer != null) writer.Close();
			}
		}

		/// <summary>
		/// Only the runtime type of objectToDeserialize is used, so it must not be null. Any read
		/// or parse error is swallowed and gives null.
		/// </summary>
		public Object DeserializeObject(Object objectToDeserialize, string path)
		{
			if (File.Exists(path))
			{
				StreamReader reader = null;
				Object objectDeserialized = null;
				try
				{
					XmlSerializer xmlSerializer = new XmlSerializer(objectToDeserialize.GetType());
					reader = new StreamReader(path);
					objectDeserialized = xmlSerializer.Deserialize(reader);
				}
				catch
				{
				}
				finally
				{
					if (reader != null) reader.Close();
				}

				return objectDeserialized;
			}
			return null;
		}

		#endregion
	}
}
