using System.ComponentModel;
using System.Windows;

namespace gxcommon_wpf
{
    /// <summary>
    /// Progress of adding files; it closes itself when the adding stops, with a true result
    /// unless the user cancelled.
    /// </summary>
    public partial class AddFilesProgress : Window
    {
        private bool _isFinished;

        public AddFilesProgress(AddFilesViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Finished += completed =>
            {
                _isFinished = true;
                DialogResult = completed;
            };
        }

        /// <summary>Closing before the adding stops only asks it to stop; the window waits for it.</summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!_isFinished)
            {
                ((AddFilesViewModel)DataContext).CancelCommand.Execute(null);
                e.Cancel = true;
            }
            base.OnClosing(e);
        }
    }
}
