using System;
using System.Windows.Input;

namespace EABPMNVisioImporter.Common
{
    /// <summary>
    /// Sets the WPF wait cursor for the lifetime of a using block, then restores the cursor that
    /// was active before.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private Cursor previousCursor;

        public WaitCursor()
        {
            previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Mouse.OverrideCursor = previousCursor;
        }

        #endregion
    }
}
