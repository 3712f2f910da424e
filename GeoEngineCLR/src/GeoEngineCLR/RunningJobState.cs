using System.ComponentModel;

namespace GeoEngineCLR
{
    /// <summary>
    /// The state shared between a running encode and the job queue: the job's status and progress,
    /// and the pause and cancel requests the queue makes.
    /// </summary>
    public class RunningJobState : INotifyPropertyChanged
    {
        public enum StatusType
        {
            Ready,
            Queued,
            Running,
            Paused,
            Stopping,
            Canceled,
            Completed,
            Failed
        }

        private StatusType m_status = StatusType.Ready;
        private volatile bool m_cancel;
        private volatile bool m_pause;
        private double m_progress;
        private string m_message;

        public event PropertyChangedEventHandler PropertyChanged;

        public StatusType Status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Set to ask the running encode to stop.
        /// </summary>
        public bool Cancel
        {
            get { return m_cancel; }
            set
            {
                m_cancel = value;
                OnPropertyChanged("Cancel");
            }
        }

        /// <summary>
        /// Set to hold the running encode, cleared to let it go on.
        /// </summary>
        public bool Pause
        {
            get { return m_pause; }
            set
            {
                m_pause = value;
                OnPropertyChanged("Pause");
            }
        }

        /// <summary>
        /// Fraction of the encode done, 0 to 1.
        /// </summary>
        public double Progress
        {
            get { return m_progress; }
            set
            {
                m_progress = value;
                OnPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// The last status text of the encode (the error text when it failed).
        /// </summary>
        public string Message
        {
            get { return m_message; }
            set
            {
                m_message = value;
                OnPropertyChanged("Message");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
