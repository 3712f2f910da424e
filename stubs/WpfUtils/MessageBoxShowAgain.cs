// Stand-in for the maker's WPF utility library (TelveLix.WpfUtils, not available): shows a message
// to the user. Not the library itself.
using System.Windows;

namespace TelveLix.WpfUtils
{
    public static class MessageBoxShowAgain
    {
        public static void ShowMessage(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
