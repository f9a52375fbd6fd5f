/*
 * Builds folder paths by filling a template's root, table and field placeholders.
 * FolderPathChanged is raised whenever the root or the template is set, so listeners can resolve
 * their paths again.
 */
using System;
using System.Text;

namespace SelsaRen.Pump.Core.Helpers
{
	internal sealed class FolderPathResolver
	{
		#region Events

		public event EventHandler FolderPathChanged;

		#endregion // Events

		#region Public Methods

		public void SetRootPath(string rootPath)
		{
			m_rootPath = rootPath;
			OnFolderPathChanged();
		}

		public void SetFolderPathTemplate(string folderPathTemplate)
		{
			m_folderPathTemplate = folderPathTemplate;
			OnFolderPathChanged();
		}

		public string ResolvePath(string tableName, string fieldName)
		{
			// Replacement is literal and case-sensitive: the template
			// %root_folder%\%table_name%\%field_name% with root C:\Out, table Orders and field
			// Photo gives C:\Out\Orders\Photo. A placeholder missing from the template is simply
			// skipped.
			StringBuilder path = new StringBuilder(m_folderPathTemplate);
			// If the root has not been set, StringBuilder.Replace with a null value removes the
			// placeholder.
			path.Replace(m_rootTemplate, m_rootPath);
			path.Replace(m_tableTemplate, tableName);
			path.Replace(m_fieldTemplate, fieldName);

			return path.ToString();
		}

		#endregion // Public Methods

		#region Private Methods

		private void OnFolderPathChanged()
		{
			FolderPathChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion // Private Methods

		#region Private Members

		private string m_rootPath;

		private string m_folderPathTemplate;

		private const string m_rootTemplate = "%root_folder%";
		private const string m_tableTemplate = "%table_name%";
		private const string m_fieldTemplate = "%field_name%";

		#endregion // Data Members
	}
}
