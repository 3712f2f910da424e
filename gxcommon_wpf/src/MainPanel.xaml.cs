using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kepler;

namespace gxcommon_wpf
{
    /// <summary>
    /// The main window's WPF content: the job tree, the preview pages and the job progress page,
    /// which shows the encode queue and asks the user before queued jobs are cancelled or run.
    /// </summary>
    public partial class MainPanel : UserControl, IJobQueueView
    {
        private readonly MainViewModel _viewModel;

        public MainPanel(MainViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            JobTreeView.m_MainForm = viewModel.MainForm;
            viewModel.JobQueue = new JobQueue(this)
            {
                AppViewModel = viewModel,
                // The queue starts jobs from a worker thread; the log is shown unfiltered again
                // on the panel's thread.
                ResetLogFilter = () => Dispatcher.BeginInvoke(new Action(() => viewModel.JobQueue.LogFilterList = null))
            };
        }

        /// <summary>Selecting jobs in the queue shows only their log entries.</summary>
        private void QueueList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.JobQueue.LogFilterList = QueueList.SelectedItems.OfType<QueuedJob>().Select(j => j.JobID).ToList();
        }

        public void PromptAndCancel(List<QueuedJob> jobs, string message)
        {
            if (jobs == null || jobs.Count == 0) return;
            if (MessageBox.Show(message ?? Strings.GetString("CANCEL_SELECTED_ENCODE"), Strings.GetString("MSGBOX_TITLE"),
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _viewModel.JobQueue.CancelJobs(jobs);
            }
        }

        /// <summary>
        /// The queue is paused: on the user's yes the jobs move to the top and the queue resumes.
        /// </summary>
        public void PromptAndRun(List<QueuedJob> jobs)
        {
            if (jobs == null || jobs.Count == 0) return;
            if (MessageBox.Show("The queue is paused. Resume it and run the selected jobs first?", Strings.GetString("MSGBOX_TITLE"),
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _viewModel.JobQueue.MoveJobsToTop(jobs);
                _viewModel.JobQueue.PauseQueue.Execute(null);
            }
        }
    }
}
