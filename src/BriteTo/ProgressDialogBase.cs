/*
 * The part ProgressDialog and SplitProgressDialog share: the dialog is shown modally while its operation runs
 * on a background thread, reports from that thread are checked for cancellation and shown through the
 * dialog's Dispatcher, and the dialog closes itself when the operation ends.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace BriteTo.Windows
{
    /// <summary>
    /// Base window of the progress dialogs; each dialog's XAML lays out the parts and hands them over with SetParts.
    /// </summary>
    public abstract class ProgressDialogBase : Window
    {
        /// <summary>
        /// The dialog whose operation is running, read from the operation's thread (as ProgressDialog.Current or
        /// SplitProgressDialog.Current); set before the operation starts and cleared when it ends.
        /// </summary>
        public static ProgressDialogBase Current { get; private set; }

        private TextBlock titleLabel;
        private TextBlock subLabel;
        private ProgressBar progressBar;
        private ProgressBar subProgressBar;
        private Action operation;
        private Exception error;
        private volatile bool cancelRequested;
        private bool finished;

        /// <summary>
        /// Gives the parts that reports change; subProgressBar is null for a dialog without one.
        /// </summary>
        protected void SetParts(TextBlock titleLabel, ProgressBar progressBar, TextBlock subLabel, ProgressBar subProgressBar)
        {
            this.titleLabel = titleLabel;
            this.progressBar = progressBar;
            this.subLabel = subLabel;
            this.subProgressBar = subProgressBar;
        }

        /// <summary>
        /// Shows dialog modally over owner, with label as its first title, while operation runs on a background
        /// thread, and returns when the operation has ended. Cancelled is set when the user asked to cancel (the
        /// operation then ends through ProgressDialogCancellationExcpetion, or on its own if it caught it).
        /// </summary>
        protected static ProgressDialogResult Execute(ProgressDialogBase dialog, Window owner, string label, Action operation, ProgressDialogSettings settings)
        {
            dialog.Owner = owner;
            dialog.Title = settings.Title ?? label;
            dialog.DataContext = settings;
            dialog.titleLabel.Text = label;
            dialog.operation = operation;
            Current = dialog;
            dialog.ShowDialog();
            return new ProgressDialogResult(dialog.cancelRequested, dialog.error);
        }

        /// <summary>
        /// Reports percent (both bars) and the formatted message (the sub label).
        /// </summary>
        public void ReportWithCancellationCheck(int percent, string format, params object[] args)
        {
            ReportWithCancellationCheck(new ProgressData(ProgressDataSettings.kSubTitle | ProgressDataSettings.kPercentage | ProgressDataSettings.kSubPercentage,
                percent, percent, null, string.Format(format, args)));
        }

        /// <summary>
        /// Throws ProgressDialogCancellationExcpetion when the user has asked to cancel, otherwise shows the parts
        /// of data that its settings name. Called from the operation's thread.
        /// </summary>
        public void ReportWithCancellationCheck(ProgressData data)
        {
            if (cancelRequested)
            {
                throw new ProgressDialogCancellationExcpetion();
            }
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (data.Settings.HasFlag(ProgressDataSettings.kTitle))
                {
                    titleLabel.Text = data.Title;
                }
                if (data.Settings.HasFlag(ProgressDataSettings.kSubTitle))
                {
                    subLabel.Text = data.SubTitle;
                }
                if (data.Settings.HasFlag(ProgressDataSettings.kPercentage))
                {
                    progressBar.Value = data.Percentage;
                }
                if (data.Settings.HasFlag(ProgressDataSettings.kSubPercentage) && subProgressBar != null)
                {
                    subProgressBar.Value = data.SubPercentage;
                }
            }));
        }

        /// <summary>
        /// Starts the operation once the window is shown, so that closing it when the operation ends always works.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>
        /// While the operation runs, closing the window only asks to cancel; it closes when the operation ends.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!finished)
            {
                e.Cancel = true;
                cancelRequested = true;
            }
            base.OnClosing(e);
        }

        protected void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            cancelRequested = true;
        }

        private void Run()
        {
            try
            {
                operation();
            }
            catch (ProgressDialogCancellationExcpetion)
            {
            }
            catch (Exception ex)
            {
                error = ex;
            }
            Current = null;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                finished = true;
                Close();
            }));
        }
    }
}
