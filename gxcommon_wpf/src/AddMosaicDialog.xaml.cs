using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using TelveLix.WpfUtils;

namespace gxcommon_wpf
{
    /// <summary>
    /// The view for the AddMosaicDialog (AddMosaicDialogViewModel); it specifies
    /// what to do when the dialog is OK'ed.  
    /// </summary>
    public partial class AddMosaicDialog
    {
        /// <summary>
        /// Initialzes a new instance of the <see cref="AddMosaicDialog"/> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public AddMosaicDialog(AddMosaicDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void DoCopy(object sender, ExecutedRoutedEventArgs e)
        {
            var vm = this.DataContext as AddMosaicDialogViewModel;
            if (vm == null)
                return;

            // The same handler serves both text blocks' context menus, so the block under the
            // mouse picks which list is copied; anywhere else the command is left unhandled.
            if (this.skippedFileTextBlock.IsMouseOver)
            {
                ClipboardUtils.SetTextOrWarn(vm.SkippedFiles, this);
                e.Handled = true;
            }
            else if (this.badFileTextBlock.IsMouseOver)
            {
                ClipboardUtils.SetTextOrWarn(vm.BadFiles, this);
                e.Handled = true;
            }
        }

        private async void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            // Cancel is disabled before Apply runs off the UI thread, so the dialog cannot be
            // closed mid-apply; it stays disabled afterwards.
            if (this.DataContext is AddMosaicDialogViewModel vm)
            {
                this._cancelButton.IsEnabled = false;
                await Task.Run(() => { vm.Apply(); });
            }

            // DialogResult may already be set once the await returns, and is only set here if it
            // is still unset.
            if (!DialogResult.HasValue)
                DialogResult = true;
        }

        /// <summary>
        ///  Show the popup
        /// </summary>
        /// <param name="popup"></param>
        private void showPopup(Popup popup)
        {
            // Focus is set before opening so that StaysOpen="False" can close the popup when focus
            // leaves it.
            popup.Focus();
            popup.IsOpen = true;
        }

        /// <summary>
        /// Close the popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopupClose_Click(object sender, RoutedEventArgs e)
        {
            popupCreateComposite.IsOpen = false;
        }


        /// <summary>
        /// Opens create composite popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgCreateComposite_MouseUp(object sender, MouseButtonEventArgs e)
        {
            showPopup(popupCreateComposite);
        }

        /// <summary>
        /// Called by WPF when an object is first dragged over us; indicate
        /// whether or not we accept the drop.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // gotta be some files
                e.Effects = DragDropEffects.Copy;
            }
            // Marking the preview event handled stops child controls from overriding the effect
            // chosen here.
            e.Handled = true;
        }

        /// <summary>
        /// Called by WPF when an object is dropped onto this window; add it to 
        /// our view model so the mosaic window can so its thing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        private async void OnDrop(object sender, DragEventArgs e)
        {
            // Non-file drops are ignored; the cast below assumes DataContext is the view model and
            // throws otherwise.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                await ((AddMosaicDialogViewModel)DataContext).AddFiles(fileNames);
            }
        }
    }
}
