using System.ComponentModel;
using SelsaRen.Pump.Core.Tasks;

namespace SelsaRen.Pump.Core.FormData
{
    /// <summary>
    /// A row of the task queue: a queued data pump task and its status.
    /// </summary>
    internal class DataPumpTaskItem : INotifyPropertyChanged
    {
        private TaskStatus m_status = TaskStatus.Waiting;

        /// <summary>Initializes a waiting item for a task.</summary>
        public DataPumpTaskItem(DataPumpTask task)
        {
            Task = task;
        }

        /// <summary>Occurs when <see cref="Status"/> changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets the task.</summary>
        public DataPumpTask Task { get; }

        /// <summary>Gets the server the task works on.</summary>
        public string ServerName => Task.ServerName;

        /// <summary>Gets the database the task works on.</summary>
        public string DatabaseName => Task.DatabaseName;

        /// <summary>Gets or sets the status of the task.</summary>
        public TaskStatus Status
        {
            get { return m_status; }
            set
            {
                if (m_status == value)
                {
                    return;
                }

                m_status = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            }
        }
    }
}
