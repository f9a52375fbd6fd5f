using System;

namespace SelsaRen.Pump.Engine
{
    /// <summary>
    /// Reports the number of records processed so far to a progress object.
    /// </summary>
    internal sealed class ProgressReporter
    {
        private readonly IProgress<int> m_progress;

        /// <summary>Constructor.</summary>
        /// <param name="progress">The progress object that receives the reports.</param>
        public ProgressReporter(IProgress<int> progress)
        {
            m_progress = progress ?? throw new ArgumentNullException(nameof(progress));
        }

        /// <summary>Reports the number of processed records.</summary>
        /// <param name="recordCount">Processed record count.</param>
        public void Report(long recordCount)
        {
            m_progress.Report((int)Math.Min(recordCount, int.MaxValue));
        }
    }
}
