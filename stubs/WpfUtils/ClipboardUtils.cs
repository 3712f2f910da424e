// Stand-in for the maker's WPF utility library (TelveLix.WpfUtils, not available): copies text to
// the clipboard and warns when the clipboard cannot be opened. Not the library itself.
using System;
using System.Windows;

namespace TelveLix.WpfUtils
{
    public static class ClipboardUtils
    {
        public static void SetTextOrWarn(string text, Window owner)
        {
            try
            {
                Clipboard.SetText(text ?? "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, "The text could not be copied to the clipboard: " + ex.Message,
                    owner.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
