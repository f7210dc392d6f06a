/*
 * What a progress dialog shows: its window title and which of its parts are visible.
 */
namespace BriteTo.Windows
{
    /// <summary>
    /// The options a progress dialog is shown with; its XAML binds to these properties.
    /// </summary>
    public class ProgressDialogSettings
    {
        /// <summary>
        /// Settings with no title of their own (the dialog's label is its title) and no title line in a split dialog.
        /// </summary>
        public ProgressDialogSettings(bool showSubLabel, bool showCancelButton, bool showProgressBarIndeterminate)
            : this(null, showSubLabel, showCancelButton, showProgressBarIndeterminate, false)
        {
        }

        public ProgressDialogSettings(string title, bool showSubLabel, bool showCancelButton, bool showProgressBarIndeterminate, bool showTitleProgress)
        {
            Title = title;
            ShowSubLabel = showSubLabel;
            ShowCancelButton = showCancelButton;
            ShowProgressBarIndeterminate = showProgressBarIndeterminate;
            ShowTitleProgress = showTitleProgress;
        }

        /// <summary>
        /// The window's title, or null to use the dialog's label.
        /// </summary>
        public string Title { get; }

        public bool ShowSubLabel { get; }

        public bool ShowCancelButton { get; }

        public bool ShowProgressBarIndeterminate { get; }

        /// <summary>
        /// Whether a split dialog shows its title line with the overall percentage bar.
        /// </summary>
        public bool ShowTitleProgress { get; }
    }
}
