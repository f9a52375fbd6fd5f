/*
 * Runs data pump tasks one at a time in arrival order and mirrors them in a BindingList that a
 * form can bind to. m_tasks and TaskList are parallel lists kept aligned by index. Enqueue and
 * Remove are the only places that change them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SelsaRen.Pump.Core.FormData;
using TaskStatus = SelsaRen.Pump.Core.FormData.TaskStatus;

namespace SelsaRen.Pump.Core.Tasks
{
    internal sealed class DataPumpTaskQueue : IDisposable
    {
        #region Fields

        private readonly List<DataPumpTask> m_tasks = new List<DataPumpTask>();

        #endregion

        #region Constructors

        public DataPumpTaskQueue()
        {
            TaskList = new BindingList<DataPumpTaskItem>();
        }

        public void Enqueue(DataPumpTask task)
        {
            m_tasks.Add(task);
            TaskList.Add(new DataPumpTaskItem(task));
        }

        public void Remove(int index)
        {
            // For a bad index, RemoveAt on m_tasks throws first, so TaskList is left untouched and
            // the two lists stay aligned. The removed task is not disposed here; Dispose covers
            // only tasks still queued.
            m_tasks.RemoveAt(index);
            TaskList.RemoveAt(index);
        }

        #endregion

        public async Task ExecuteAsync(CancellationToken token, string scriptFileName = null)
        {
            // the tasks append their statements to the script: one run writes it anew
            if (!string.IsNullOrEmpty(scriptFileName) && File.Exists(scriptFileName))
                File.Delete(scriptFileName);
            // Cancellation is checked only between tasks. A running task finishes before the loop
            // stops, and tasks not yet started stay queued.
            while (m_tasks.Count > 0)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }
                TaskList[0].Status = TaskStatus.Executing;
                try
                {
                    await m_tasks[0].ExecuteAsync(scriptFileName);
                }
                catch
                {
                    TaskList[0].Status = TaskStatus.Failed;
                    // The failed task stays at the head of the queue, marked Failed, along with
                    // every task behind it.
                    throw;
                }
                Remove(0);
            }
        }

        public void Dispose()
        {
            foreach (DataPumpTask task in m_tasks)
            {
                task.Dispose();
            }
        }

        #region Properties

        public int Count
        {
            get
            {
                return m_tasks.Count;
            }
        }

        public BindingList<DataPumpTaskItem> TaskList { get; private set; }

        #endregion
    }
}
