/*
 * The progress dialog with one bar: the label (or the reported title), an optional sub label and the
 * percentage bar.
 */
using System;
using System.Windows;

namespace BriteTo.Windows
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog : ProgressDialogBase
    {
        private ProgressDialog()
        {
            InitializeComponent();
            SetParts(titleLabel, progressBar, subLabel, null);
        }

        /// <summary>
        /// Shows the dialog modally over owner while operation runs on a background thread.
        /// </summary>
        public static ProgressDialogResult Execute(Window owner, string label, Action operation, ProgressDialogSettings settings)
        {
            return Execute(new ProgressDialog(), owner, label, operation, settings);
        }
    }
}
