/*
 * Edits a caller-supplied list of custom text fields in a modal window. Init must be called first:
 * it hands over the collection, which also becomes the DataContext, and every later handler reads
 * and changes that same collection. Add, delete and the data type editor act on the list's
 * currently selected entry. OK closes with DialogResult true only after the names pass the
 * uniqueness and non-empty checks. Because the collection is the caller's own object, edits stay
 * in it even when the window is closed with Cancel.
 */
using TelveLix.LidarSDK;
using TelveLix.WpfUtils;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace TelveLix.LidarAppSupport
{
    /// <summary>
    /// Interaction logic for AddCustomFieldDlg.xaml
    /// </summary>
    public partial class AddCustomFieldDlg : Window
    {

        public AddCustomFieldDlg()
        {
            InitializeComponent();
        }

        public ObservableCollection<TXTField> Fields { get; set; }

        public void Init(ObservableCollection<TXTField> _fields)
        {
            // Keeps the caller's reference rather than a copy, so the caller sees additions,
            // deletions and type edits directly; the handlers below fail if this has not been
            // called.
            Fields = _fields;

            DataContext = Fields;
        }

            private bool NameIsUnique()
        {
            // Compares the number of distinct names with the total: names A, B, A give 2 distinct
            // against 3 entries, so false; an empty list gives 0 against 0 and counts as unique.
            int n1 = Fields.Select(n => n.Name).Distinct().Count();
            return Fields.Count == n1;
        }

        private void onOK(object sender, RoutedEventArgs e)
        {
            if (ValidateNewDatatype() == false)
            { 
                return;
            }
            DialogResult = true;
            this.Close();
        }

        private bool ValidateNewDatatype()
        {
            // The duplicate check runs first, so two fields that both have empty names report
            // Duplicate Name rather than Empty Names.
            if (!NameIsUnique())
            {
                MessageBoxShowAgain.ShowMessage("Custom Field Names must be unique. Please edit names.",
                    "Duplicate Name");
                return false;
            }
            if (Fields.Any(n => string.IsNullOrEmpty(n.Name)))
            {
                MessageBoxShowAgain.ShowMessage("One or more Custom Field Name has zero length. Please edit names to contain at least one character.",
                 "Empty Names");
                return false;
            }
            return true;
        }

        private void onCancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void AddNew(object sender, RoutedEventArgs e)
        {
            // Validates the list as it stands before adding, so one default-named field is
            // accepted; a second one added here is only reported by the next OK or Add.
            if (!ValidateNewDatatype())
            {
                return;
            }
            try
            {
                TXTField nf = new TXTField("Unnamed Field", DataType.UINT8, 8, false);
                Fields.Add(nf);
                // Selects and scrolls to the last row, which is the field just appended.
                listFields.SelectedIndex = listFields.Items.Count - 1;
                listFields.ScrollIntoView(listFields.SelectedItem);
            }
            catch (Exception ex)
            {
                MessageBoxShowAgain.ShowMessage("Failed to add new field:  not updating field definitions.  Specific error follows" +
                    System.Environment.NewLine + System.Environment.NewLine + ex.Message,
                    "Failed to add new Field");
            }
        }

        private void DeleteSelected(object sender, RoutedEventArgs e)
        {
            try
            {
                TXTField Field = new TXTField();
                // With nothing selected the index is -1 and this indexer throws, which the catch
                // below turns into a message; fixed fields are refused the same way through the
                // exception thrown below.
                bool isFixed = Fields[listFields.SelectedIndex].isFixed;
                string name = Fields[listFields.SelectedIndex].Name;
                if (isFixed)
                {
                    throw (new ApplicationException("Delete button should be disabled for fixed fields"));
                }
                Fields.RemoveAt(listFields.SelectedIndex);
            }
            catch (Exception ex)
            {
                MessageBoxShowAgain.ShowMessage("Failed to delete field:  not updating field definitions.  Specific error follows" +
                    System.Environment.NewLine + System.Environment.NewLine + ex.Message,
                    "Deleted Field");
            }
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            DataTypeDialog dlg = new DataTypeDialog();
            dlg.Owner = this;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            dlg.DataContext = (ObservableCollection<TXTField>)DataContext;
            TXTField field = (TXTField)listFields.SelectedItem;
            DatatypeToStringConverter dts = new DatatypeToStringConverter();
            // Only the data type and bit width go to the editor, and they are written back only
            // when it returns true.
            dlg.DataType = field.Datatype;
            dlg.BitWidth = field.BitWidth;
            var result = dlg.ShowDialog();
            if (result.HasValue && result.Value == true)
            {
                field.BitWidth = dlg.BitWidth;
                field.Datatype = dlg.DataType;
                // the selected item is the list's own object, so it is updated in place
            }
        }



}
}
