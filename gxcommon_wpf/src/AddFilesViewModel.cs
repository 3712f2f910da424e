using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using gxcommon_wpf.Annotations;
using Kepler;

namespace gxcommon_wpf
{
    /// <summary>
    /// Adds files to the job list one at a time through the main form, reporting progress, until
    /// all are added or the user cancels.
    /// </summary>
    public class AddFilesViewModel : INotifyPropertyChanged
    {
        private int _fileCount;
        private int _filesDone;
        private string _currentFile;
        private bool _isCancelled;

        /// <summary>Raised when the adding stops; the argument is false when it was cancelled.</summary>
        public event Action<bool> Finished;

        public int FileCount
        {
            get => _fileCount;
            private set
            {
                _fileCount = value;
                Notify();
            }
        }

        public int FilesDone
        {
            get => _filesDone;
            private set
            {
                _filesDone = value;
                Notify();
            }
        }

        public string CurrentFile
        {
            get => _currentFile;
            private set
            {
                _currentFile = value;
                Notify();
            }
        }

        public ICommand CancelCommand => new RelayCommand(o => _isCancelled = true);

        /// <summary>
        /// Runs on the caller's (the form's) thread; it yields before each file so the progress
        /// window can show and respond between files.
        /// </summary>
        public async Task AddFilesAsync(IList<string> files, IGxMainForm form)
        {
            FileCount = files.Count;
            FilesDone = 0;
            foreach (var file in files)
            {
                await Task.Yield();
                if (_isCancelled)
                {
                    break;
                }
                CurrentFile = Path.GetFileName(file);
                // The form gives no message of its own for a file the engine cannot read (a
                // missing file has had one); the other files are still added.
                if (form.AddFileToCurrentJobList(file) == StatusENUM.GX_ERROR && File.Exists(file))
                {
                    form.GetStaticMethods().Globals_ShowMessageBox(string.Format(
                        "Could not complete your request because the file is not a recognized image or point cloud format:\n{0}", file),
                        Strings.GetString("MSGBOX_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                FilesDone++;
            }
            Finished?.Invoke(!_isCancelled);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
