using System.Collections.Generic;

namespace SelsaRen.Common.UI
{
    /// <summary>
    /// Work that a progress window (<see cref="Forms.ProgressForm"/>) runs: its named steps, the work itself
    /// and its cancelling. The window sets <see cref="ProgressUpdate"/> to itself, so that the work can report.
    /// </summary>
    public interface IProgressInfo
    {
        /// <summary>Gets whether the work was cancelled.</summary>
        bool IsStopped { get; }

        /// <summary>Gets or sets where the work reports its progress.</summary>
        IProgressUpdate ProgressUpdate { get; set; }

        /// <summary>Gets the names of the steps of the work, in order.</summary>
        List<string> InitializeSteps();

        /// <summary>Runs the work and returns when it has ended; called off the UI thread.</summary>
        /// <returns><c>false</c> if the work was cancelled.</returns>
        bool StartWork();

        /// <summary>Cancels the running work.</summary>
        void CancelWork();
    }

    /// <summary>Receives the progress of work; may be called from any thread.</summary>
    public interface IProgressUpdate
    {
        /// <summary>Starts the next step of the work.</summary>
        /// <param name="maxSteps">The number of units of the step; 0 if it is not known.</param>
        void StartStep(int maxSteps);

        /// <summary>Sets how many units of the current step are done.</summary>
        void SetProgress(int progress);
    }
}
