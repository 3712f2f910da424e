using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GeoEngineCLR;
using gxcommon_wpf.Annotations;

namespace gxcommon_wpf
{
    /// <summary>
    /// The view that shows the queue; it asks the user before jobs are cancelled or run.
    /// </summary>
    public interface IJobQueueView
    {
        /// <summary>A null message asks with the view's default wording.</summary>
        void PromptAndCancel(List<QueuedJob> jobs, string message);
        void PromptAndRun(List<QueuedJob> jobs);
    }

    /// <summary>
    /// One job in the encode queue: the tree node it was queued from, the queue's status for it and
    /// the running state the encoder reads and updates.
    /// </summary>
    public class QueuedJob : INotifyPropertyChanged
    {
        private readonly IJobQueueView _view;
        private RunningJobState.StatusType _status;
        private int _numThreads;
        private bool _completingJob;

        public QueuedJob(EncodeSettingsNode node, IJobQueueView view)
        {
            Node = node;
            _view = view;
            RunningState = new RunningJobState();
            Status = RunningJobState.StatusType.Queued;
        }

        public int JobID { get; set; }

        public EncodeSettingsNode Node { get; }

        public RunningJobState RunningState { get; }

        /// <summary>
        /// The queue's status for the job; the job's tree node shows the same state.
        /// </summary>
        public RunningJobState.StatusType Status
        {
            get => _status;
            set
            {
                _status = value;
                Node.CurrentRunState = value;
                Notify();
            }
        }

        public int NumThreads
        {
            get => _numThreads;
            set
            {
                _numThreads = value;
                Notify();
            }
        }

        public bool RunInProc { get; set; }

        /// <summary>Set while a completed job is still shown before the queue removes it.</summary>
        public bool CompletingJob
        {
            get => _completingJob;
            set
            {
                _completingJob = value;
                Notify();
            }
        }

        /// <summary>Cancels this job after the view has asked the user.</summary>
        public RelayCommand CancelCommand => new RelayCommand(o =>
        {
            _view.PromptAndCancel(new List<QueuedJob> { this }, null);
        });

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
