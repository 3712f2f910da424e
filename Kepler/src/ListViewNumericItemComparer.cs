/*
 * Orders ListView items by parsing the text of one column as integers, flipping the result when
 * the order is descending.
 */
using System.Windows.Forms;

namespace Kepler {
    public class ListViewNumericItemComparer : System.Collections.IComparer {
        private int col;
        private SortOrder order;
        public ListViewNumericItemComparer(int column, SortOrder order) {
            col=column;
            this.order = order;
        }
        public ListViewNumericItemComparer() {
            col=0;
            order = SortOrder.Ascending;
        }
        public virtual int Compare(object x, object y) {
            int returnVal= 0;
            int nx;
            int ny = 0;
            // If either cell's text fails to parse, the items count as equal (zero); for example,
            // "7" against "3" gives 4.
            if(int.TryParse(((ListViewItem)x).SubItems[col].Text, out nx) && int.TryParse(((ListViewItem)y).SubItems[col].Text, out ny)) {
                returnVal = nx-ny;
            }
            // Negation reverses ascending into descending; None keeps ascending order.
            if(order == SortOrder.Descending) {
                returnVal = -returnVal;
            }
            return returnVal;
        }
    }
}
