using System;
using System.Windows.Forms;

namespace Kepler
{
    /// <summary>
    /// Shows the wait cursor for the life of a using block and puts back the cursor that was shown
    /// before, so nested blocks restore in turn.
    /// </summary>
    public class KeplerWaitCursor : IDisposable
    {
        private Cursor m_previousCursor;

        public KeplerWaitCursor()
        {
            m_previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_previousCursor;
        }
    }
}
