/*
 * How a progress dialog's operation ended.
 */
using System;

namespace BriteTo.Windows
{
    /// <summary>
    /// The outcome of ProgressDialog.Execute or SplitProgressDialog.Execute.
    /// </summary>
    public class ProgressDialogResult
    {
        public ProgressDialogResult(bool cancelled, Exception exception)
        {
            Cancelled = cancelled;
            Exception = exception;
        }

        /// <summary>
        /// True when the user cancelled, with Cancel or the window's close button.
        /// </summary>
        public bool Cancelled { get; }

        /// <summary>
        /// True when the operation threw an exception other than ProgressDialogCancellationExcpetion.
        /// </summary>
        public bool OperationFailed
        {
            get { return Exception != null; }
        }

        /// <summary>
        /// The exception the operation failed with, or null.
        /// </summary>
        public Exception Exception { get; }
    }
}
