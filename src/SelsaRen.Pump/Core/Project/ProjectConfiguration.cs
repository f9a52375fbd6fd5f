/*
 * Holds a project's import configurations: an observable list that UI bindings can watch, and a
 * separate execution list that can be filled but not replaced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SelsaRen.Pump.Engine.Configuration;

namespace SelsaRen.Pump.Core.Project
{
	/// <summary>
	/// Project configuration
	/// </summary>
	public class ProjectConfiguration
	{
		public ProjectConfiguration()
		{
			ImportConfig = new ObservableCollection<ImportConfiguration>();
			ImportExecution = new List<ImportConfiguration>();
		}
		public ObservableCollection<ImportConfiguration> ImportConfig { get; set; }
		public List<ImportConfiguration> ImportExecution { get; }
	}
}
