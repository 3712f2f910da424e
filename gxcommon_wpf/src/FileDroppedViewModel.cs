using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace gxcommon_wpf
{
    /// <summary>
    /// The user's answer when several files are dropped: one mosaic, or one job per file.
    /// </summary>
    public class FileDroppedViewModel : INotifyPropertyChanged
    {
        private bool _isMosaic;

        public bool IsMosaic
        {
            get => _isMosaic;
            set
            {
                _isMosaic = value;
                Notify();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
