using System;
using System.Windows.Forms;

namespace EABPMNVisioImporter.Common
{
    /// <summary>
    /// Sets the wait cursor for the lifetime of a using block, then restores the cursor that
    /// was active before.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private Cursor previousCursor;

        public WaitCursor()
        {
            previousCursor = Cursor.Current;

            Cursor.Current = Cursors.WaitCursor;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Cursor.Current = previousCursor;
        }

        #endregion
    }
}
