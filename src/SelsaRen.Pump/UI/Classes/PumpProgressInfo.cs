/*
 * Runs the subscribed work handler on a background thread for the progress dialog. StartWork
 * blocks while it runs, and CancelWork aborts it and marks the run as stopped.
 */
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Controls;
using System;
using System.Collections.Generic;
using System.Threading;

namespace SelsaRen.Pump.UI.Classes
{
	public class PumpProgressInfo : IProgressInfo
	{
		#region Variables

		/// <summary>
		/// Set by StartWork, so CancelWork does nothing before the first StartWork call.
		/// </summary>
		private Thread m_worker;

		#endregion

		#region Properties

		public bool IsStopped { get; private set; }

		public event EventHandler StartWorkInternal;

		public IProgressUpdate ProgressUpdate { get; set; }

		public List<string> Steps { get; set; }

		#endregion

		#region Public methods

		public void CancelWork()
		{
			if (m_worker != null)
			{
				m_worker.Abort();
				IsStopped = true;

				// Join throws on a thread that has never started. The wait is capped at 150 ms.
				if (m_worker.ThreadState != ThreadState.Unstarted)
				{
					m_worker.Join(150);
				}
			}
		}

		public List<string> InitializeSteps()
		{
			return Steps;
		}

		public virtual void OnStartWorkInternal()
		{
			if (StartWorkInternal != null)
			{
				StartWorkInternal(this, EventArgs.Empty);
			}
		}

		public void StartStep(int maxSteps = 0)
		{
			if (ProgressUpdate != null)
			{
				ProgressUpdate.StartStep(maxSteps);
			}
		}

		/// <summary>
		/// Blocks the calling thread, checking every 500 ms until the worker ends.
		/// </summary>
		public bool StartWork()
		{
			IsStopped = false;
			m_worker = new Thread(OnStartWorkInternal)
			{
				Name = "ProcessThread"
			};

			m_worker.Start();

			while (m_worker.IsAlive)
			{
				Thread.Sleep(500);
			}

			// Returns true only if the run was not cancelled and the worker was not aborted.
			return !IsStopped && (m_worker.ThreadState & (ThreadState.Aborted | ThreadState.AbortRequested)) == 0;
		}

		#endregion
	}
}
