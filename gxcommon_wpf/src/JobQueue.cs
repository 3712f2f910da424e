/*
 * Runs a queue of encode jobs that a WPF view binds to, and starts them in the background within
 * limits on concurrent jobs and total threads. A loop started by the constructor checks every 500
 * ms for Queued or Ready jobs, marks a batch Running, gives each a thread count and hands it to
 * the main form's EncodeJob, and CompleteJob then clears, reorders or counts the finished job.
 * User commands and the public job methods pause, cancel, reorder and look up jobs in the shared
 * Jobs collection. Every change to Jobs is made under one static lock, which is also registered
 * with WPF so the bound views read Jobs under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using GeoEngineCLR;
using gxcommon_wpf.Annotations;

namespace gxcommon_wpf
{
    // represents a queue of encode jobs
    public class JobQueue: IGxJobQueue, INotifyPropertyChanged
    {
        private MainViewModel _appViewModel;
        public MainViewModel AppViewModel
        {
            get => _appViewModel;
            set => _appViewModel = value;
        }

        /// <summary>
        /// Raised through Interlocked in CompleteJob, and set back to zero with TotalJobs once the
        /// queue is empty.
        /// </summary>
        private int _completedJobs;
        private readonly IJobQueueView _view;
        /// <summary>
        /// Order matters: the loop starts waiting jobs from the front, so the move commands change
        /// which jobs run first.
        /// </summary>
        public ObservableCollection<QueuedJob> Jobs { get; } = new ObservableCollection<QueuedJob>();

        // we need to protect the jobs list from concurrent access, since we will allow
        // multiple threads to start/end jobs
        private static readonly object _lock = new object();

        /// <summary>
        /// MaxRunningJobs and MaxThreads both start at the processor count, so on 8 cores up to 8
        /// jobs can run, sharing at most 8 threads.
        /// </summary>
        public JobQueue(IJobQueueView view)
        {
            this._view = view;
            LogEntries = new ObservableCollection<LogEntry>();
            // Synchronize the collections for multi-access
            BindingOperations.EnableCollectionSynchronization(Jobs, _lock);
            MaxRunningJobs = Environment.ProcessorCount;
            MaxThreads = Environment.ProcessorCount;

            Task.Run(RunQueueLoop).ConfigureAwait(false);
            IsQueueRunning = true;
            LogEntriesView = CollectionViewSource.GetDefaultView(LogEntries);
            LogEntriesView.Filter = item =>
            {
                // A null or empty filter shows every log entry, and any other filter shows only
                // entries whose JobID is in the list.
                if (LogFilterList == null || LogFilterList.Count == 0)
                {
                    return true;
                }
                if (item is LogEntry log)
                {
                    return LogFilterList.Any(i => i == log.JobID);
                }

                return false;
            };
        }

        private List<int> _logFilterList;

        public List<int> LogFilterList
        {
            get { return _logFilterList; }
            set
            {
                _logFilterList = value;
                try
                {
                    // Refreshing applies the new filter at once, and any exception it throws is
                    // swallowed.
                    LogEntriesView.Refresh();
                }
                catch
                {
                    //eat the Exception ...
                }
            }
        }

        public ICollectionView LogEntriesView { get; }

        public ObservableCollection<LogEntry> LogEntries { get; }

        private bool _isQueueRunning;
        public bool IsQueueRunning
        {
            get => _isQueueRunning;
            private set
            {
                _isQueueRunning = value;
                Notify();
            }
        }

        public RelayCommand PauseQueue => new RelayCommand(args =>
        {
            // Toggles the queue. When it was running, it stops starting jobs and sets Pause on
            // each Running job. When it was paused, it sets Paused jobs back to Queued so the loop
            // picks them up again.
            lock(_lock)
            {
                var wasRunning = IsQueueRunning;
                IsQueueRunning = false;
                if (wasRunning)
                {
                    foreach (var j in Jobs.Where(x => x.RunningState.Status == RunningJobState.StatusType.Running))
                    {
                        PauseJob(j, true);
                    }
                }
                else
                {
                    foreach (var j in Jobs.Where(x => x.RunningState.Status == RunningJobState.StatusType.Paused))
                    {
                        j.Status = RunningJobState.StatusType.Queued;
                    }
                }
                IsQueueRunning = !wasRunning;
            }
        });

        public RelayCommand CancelRequestedCommand => new RelayCommand(args =>
        {
            if (args is System.Collections.IList argsList)
            {
                _view.PromptAndCancel(argsList.OfType<QueuedJob>().ToList(), null);
            }
        });

        public int MaxRunningJobs { get; set; }
        public int MaxThreads { get; set; }

        public bool RunInProc { get; set; }

        private int _totalJobs;
        public int TotalJobs
        {
            get => _totalJobs;
            set
            {
                _totalJobs = value;
                Notify();
            }
        }

        public int CompletedJobs
        {
            get => _completedJobs;
            set
            {
                _completedJobs = value;
                Notify();
            }
        }

        public RelayCommand NotifyJobStats => new RelayCommand(o =>
        {
            Notify(nameof(JobStats));
        });

        /// <summary>
        /// Builds a new snapshot under the lock on each read, counting jobs per status, and a
        /// status with no jobs gets no key. The view only re-reads it when NotifyJobStats raises
        /// the change.
        /// </summary>
        public Dictionary<RunningJobState.StatusType, int> JobStats
        {
            get
            {
                var x = new Dictionary<RunningJobState.StatusType, int>();
                lock(_lock)
                {
                    foreach (var j in Jobs.GroupBy(x => x.Status))
                    {
                        if (j.Any())
                        {
                            x.Add(j.Key, j.Count());
                        }
                    }
                }
                return x;
            }
        }

        private bool _showJobStats;
        public bool ShowJobStats
        {
            get => _showJobStats;
            set
            {
                _showJobStats = value;
                Notify();
            }
        }

        public RelayCommand MoveToTopCommand => new RelayCommand(args =>
        {
            lock(_lock)
            {
                if (!(args is System.Collections.IList selectedItems))
                {
                    return;
                }
                var selectedJobs = selectedItems.OfType<QueuedJob>().ToList();
                // While the queue is paused, reordering is handed to the view's PromptAndRun and
                // nothing here is moved.
                if (!IsQueueRunning)
                {
                    _view.PromptAndRun(selectedJobs);
                    return;
                }

                MoveJobsToTop(selectedJobs);
            }
        }, o => o is System.Collections.IList selectedItems && selectedItems.Count > 0 && Jobs.Count > 1);

        public void MoveJobsToTop(IList<QueuedJob> jobs)
        {
            // Working in reverse keeps the selection order at the top. Selecting [A, B] moves B to
            // 0 and then A to 0, giving A, B, ….
            foreach (var j in jobs.Reverse())
            {
                Jobs.Move(Jobs.IndexOf(j), 0);
            }
        }

        public RelayCommand MoveToBottomCommand => new RelayCommand(args =>
        {
            lock(_lock)
            {
                if (!(args is System.Collections.IList selectedItems))
                {
                    return;
                }
                // Each job in turn goes to the last slot, so the selection ends up at the bottom
                // in its own order.
                foreach (var j in selectedItems.OfType<QueuedJob>())
                {
                    Jobs.Move(Jobs.IndexOf(j), Jobs.Count - 1);
                }
            }
        }, o => o is System.Collections.IList selectedItems && selectedItems.Count > 0 && Jobs.Count > 1);

        public RelayCommand SelectAndViewProperties => new RelayCommand(args =>
        {
            if (!(args is System.Collections.IList selectedItems))
            {
                return;
            }
            var enodes = selectedItems.OfType<QueuedJob>().Select(t => t.Node);
            _appViewModel.SelectNodesAndOpenProperties(enodes);
        }, o => o is System.Collections.IList selectedItems && selectedItems.Count >= 1);

        /// <summary>
        /// ICommand implementation for clearing of the <see cref="LogEntries"/>.
        /// </summary>
        public RelayCommand ClearLogs => new RelayCommand(o =>
        {
            LogEntries.Clear();
        });

        public Action ResetLogFilter { get; set; }

        /// <summary>
        /// Returns the first job with the id, or null when there is none.
        /// </summary>
        public QueuedJob GetEncodeJob(int id)
        {
            lock(_lock)
            {
                var job = Jobs.FirstOrDefault(j => j.JobID == id);
                return job;
            }
        }
        /// <summary>
        /// For an unknown id the list holds only null, which OfType drops in CancelJobs, so nothing
        /// is cancelled and null is returned. Nesting the lock works because Monitor locks can be
        /// re-entered by the same thread.
        /// </summary>
        public QueuedJob CancelEncodeJob(int id)
        {
            lock(_lock)
            {
                var job = GetEncodeJob(id);
                CancelJobs(new List<QueuedJob>() { job });
                return job;
            }
        }
        public void PauseEncodeJob(bool bPause, int id)
        {
            lock(_lock)
            {
                var job = GetEncodeJob(id);
                if (job != null)
                {
                    PauseJob(job, bPause);
                }
            }
        }

        public void CancelAllJobs()
        {
            // Jobs is an IList, so it passes the check in CancelJobs, and that method copies it
            // before removing anything.
            CancelJobs(Jobs);
        }

        public void CancelJobs(object args)
        {
            if (args is not System.Collections.IList selectedItems || selectedItems.Count < 1)
            {
                return;
            }
            lock(_lock)
            {
                // ToList takes a copy first because Remove changes Jobs, and args may be Jobs
                // itself when called from CancelAllJobs.
                selectedItems.OfType<QueuedJob>().ToList().ForEach(j =>
                {
                    // Sets the job's cancel flag, logs the cancellation, marks the job Canceled,
                    // removes it from the queue and lowers TotalJobs so the totals still agree.
                    j.RunningState.Cancel = true;
                    LogEntries.Add(new LogEntry()
                    {
                        JobID = j.JobID,
                        Message = $"Job {j.Node.Name} cancelled by user",
                        Time = DateTime.Now,
                        Status = $"Canceled"
                    });
                    j.Status = RunningJobState.StatusType.Canceled;
                    Jobs.Remove(j);
                    TotalJobs--;
                });
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void PauseJob(QueuedJob j, bool pause) 
        {
            lock(_lock)
            {
                j.RunningState.Pause = pause;
            }
        }

        public async void RunQueueLoop()
        {
            while (true)
            {
                var waitingJobs = GetWaitingJobs();
                var availableThreads = MaxThreads - GetNumRunningThreads();
                // Example: MaxRunningJobs 8 with 1 running and 5 waiting gives min(5, 7) = 5 jobs
                // to start.
                var jobsToStart = Math.Min(waitingJobs.Count, (MaxRunningJobs - GetNumJobsForStatus(RunningJobState.StatusType.Running)));
                if (IsQueueRunning && jobsToStart > 0 && availableThreads > 0)
                {
                    // Threads per job are spread over the jobs being started, capped at 4, and
                    // fall back to 1 when there are more jobs than free threads. With 6 free
                    // threads and 5 jobs it is min(4, 6/5) = 1, and with 8 free threads and 2 jobs
                    // it is min(4, 4) = 4.
                    var useThreads = jobsToStart >= availableThreads
                        ? 1
                        : Math.Min(4, availableThreads / jobsToStart);
                    //mark the jobs (up to the number we are able to run with the threads we have available) as RUNNING - we do this here
                    //to avoid trigger the loop again before we actually execute the jobs.
                    //since, we are changing num. of threads, we have some additional wiggle room to start an extra job without exceeding max. threads.
                    jobsToStart = Math.Min(jobsToStart, availableThreads);
                    // Taken from the front of the waiting list, so queue order decides which jobs
                    // start.
                    var toRun = waitingJobs.Take(jobsToStart).ToList();
                    toRun.ForEach(j =>
                    {
                        j.Status = RunningJobState.StatusType.Running;
                    });
                    // Calls the callback the owner assigned to ResetLogFilter. The loop does not
                    // check it for null.
                    ResetLogFilter();
                    //launch in parallel, but loop ends here.
                    Parallel.ForEach(toRun, j =>
                    {
                        // A paused job is resumed by clearing its Pause flag, and no new encode is
                        // started for it.
                        if(j.RunningState.Status == RunningJobState.StatusType.Paused)
                        {
                            //resuming job
                            j.RunningState.Pause = false;
                            return;
                        }
                        //we do Task.Run() to avoid blocking and keep execution with the parallelized task invocation above in Parallel.ForEach(..)
                        if (j.Node.Settings.EncodeJob.DataSink.IsMultiThreaded)
                        {
                            // For an MEncodeProps sink, only the append operation gets the shared
                            // thread count, and any other operation runs with 1 thread. Sinks that
                            // are not multithreaded also get 1.
                            if (j.Node.Settings.EncodeJob.DataSink is MEncodeProps msink && msink.EncodeOperation != EncodeOperationENUM.ENCODE_OPERATION_APPEND)
                            {
                                j.NumThreads = 1;
                            }
                            else
                            {
                                j.NumThreads = useThreads;
                            }
                        }
                        else
                        {
                            j.NumThreads = 1;
                        }
                        j.RunInProc = RunInProc;

                        // The encode runs on its own task, so the Parallel.ForEach body returns at
                        // once. CompleteJob runs when the encode ends, in any state.
                        Task.Run(() => { _appViewModel.MainForm.EncodeJob(j); }).ContinueWith(t => CompleteJob(j, t)).ConfigureAwait(false);
                    });
                }

                // Polls every 500 ms. Marking jobs Running before launch keeps the next pass from
                // counting them as waiting again.
                await Task.Delay(500);
            }
            // ReSharper disable once FunctionNeverReturns
        }

        private int GetNumRunningThreads()
        {
            lock(_lock)
            {
                // Adds up NumThreads over the Running jobs, so a finished job that keeps its count
                // and status still takes up threads.
                return GetRunningJobs().Sum(j => j.NumThreads);
            }
        }

        private async Task CompleteJob(QueuedJob j, Task t)
        {
            // The Canceled and Failed results are written to the node's run state, while the
            // switch below decides by the job's own Status.
            if (t.IsCanceled)
            {
                j.Node.CurrentRunState = RunningJobState.StatusType.Canceled;
            }
            if (t.IsFaulted)
            {
                j.Node.CurrentRunState = RunningJobState.StatusType.Failed;
            }

            // IsCompleted is also true for canceled and faulted tasks, so this branch runs for
            // every finished task.
            if (t.IsCompleted)
            {
                switch (j.Status)
                {
                    case RunningJobState.StatusType.Completed:
                        // If successfully completed, remove after a delay so the user can see.
                        j.NumThreads = 0;
                        // Zero threads and the CompletingJob flag are set for the 3-second window
                        // in which the completed job stays visible before it is removed.
                        j.CompletingJob = true;
                        await Task.Delay(3000);
                        lock (_lock)
                        {
                            Jobs.Remove(j);
                        }
                        j.CompletingJob = false;
                        break;
                    case RunningJobState.StatusType.Failed:
                        //we want to avoid failed jobs blocking the queue or using up all the threads as it tries over and over to process
                        // the same job.
                        lock (_lock)
                        {
                            // Moving a failed job to the end lets the other waiting jobs start
                            // before it.
                            Jobs.Move(Jobs.IndexOf(j), Jobs.Count - 1);
                        }
                        break;
                    default:
                        break;
                }
            }

            // Counts each finished job, whatever its status. Once no jobs are left, both counters
            // go back to zero.
            CompletedJobs = Interlocked.Increment(ref _completedJobs);
            if (IsEmpty())
            {
                CompletedJobs = 0;
                TotalJobs = 0;
            }
        }

        private IList<QueuedJob> GetWaitingJobs()
        {
            lock(_lock)
            {
                // Queued and Ready both count as waiting, and the list is returned as a copy in
                // queue order.
                return Jobs.Where(j => j != null && j.Status == RunningJobState.StatusType.Queued 
                || j != null && j.Status == RunningJobState.StatusType.Ready).ToList();
            }
        }

        public bool RemoveEncodeJob(int id)
        {
            lock (_lock)
            {
                var job = GetEncodeJob(id);
                return Jobs.Remove(job);
            }
        }

        public void AddEncodeJob(EncodeSettingsNode node)
        {
            if (node == null)
            {
                return;
            }
            lock (_lock)
            {
                // The job takes its id from the node's settings, and GetEncodeJob and the id-based
                // methods look it up by that id.
                var job = new QueuedJob(node, _view)
                {
                    JobID = node.Settings.iJobID
                };
                Jobs.Add(job);
                TotalJobs++;
            }
        }

        public void RemoveAllJobs()
        {
            lock (_lock)
            {
                Jobs.Clear();
            }            
        }

        public int GetNumJobs()
        {
            return Jobs.Count;
        }

        public IEnumerable<QueuedJob> GetRunningJobs()
        {
            lock(_lock)
            {
                // The query is lazy and is only evaluated when the caller enumerates it.
                return Jobs.Where(j => j.Status == RunningJobState.StatusType.Running); 
            }
        }
        public int GetNumJobsForStatus(RunningJobState.StatusType status)
        {
            lock (_lock)
            {
                return Jobs.Count(j => j.Status == status);
            }
        }

        public bool IsJobInQueue(int id)
        {
            lock(_lock)
            {
                var job = Jobs.FirstOrDefault(j => j.JobID == id);
                return job != null;
            }
        }

        public bool IsEmpty()
        {
            return Jobs.Count == 0;
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
