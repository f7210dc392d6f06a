/*
 * The two-part progress dialog of an export: the title line with the overall percentage bar (files) above
 * the sub-title line with the sub-percentage bar (pages of the current file).
 */
using System;
using System.Windows;

namespace BriteTo.Windows
{
    /// <summary>
    /// Interaction logic for SplitProgressDialog.xaml
    /// </summary>
    public partial class SplitProgressDialog : ProgressDialogBase
    {
        private SplitProgressDialog()
        {
            InitializeComponent();
            SetParts(titleLabel, progressBar, subLabel, subProgressBar);
        }

        /// <summary>
        /// Shows the dialog modally over owner while operation runs on a background thread.
        /// </summary>
        public static ProgressDialogResult Execute(Window owner, string label, Action operation, ProgressDialogSettings settings)
        {
            return Execute(new SplitProgressDialog(), owner, label, operation, settings);
        }
    }
}
