/*
 * One progress report: the parts of the dialog it changes and their new values.
 */
namespace BriteTo.Windows
{
    /// <summary>
    /// A progress report; only the parts named in Settings are changed, the others keep what they show.
    /// </summary>
    public class ProgressData
    {
        public ProgressData(ProgressDataSettings settings, double percentage, double subPercentage, string title, string subTitle)
        {
            Settings = settings;
            Percentage = percentage;
            SubPercentage = subPercentage;
            Title = title;
            SubTitle = subTitle;
        }

        public ProgressDataSettings Settings { get; }

        /// <summary>
        /// Overall percentage done, 0 to 100.
        /// </summary>
        public double Percentage { get; }

        /// <summary>
        /// Percentage of the current part (the pages of the current file) done, 0 to 100.
        /// </summary>
        public double SubPercentage { get; }

        public string Title { get; }

        public string SubTitle { get; }
    }
}
