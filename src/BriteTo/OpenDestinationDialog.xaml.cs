/*
 * The dialog shown when an export ends: its message, a button that opens the destination folder
 * and one that closes the dialog.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace BriteTo.Windows
{
    /// <summary>
    /// Interaction logic for OpenDestinationDialog.xaml
    /// </summary>
    public partial class OpenDestinationDialog : Window
    {
        public OpenDestinationDialog()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        public string Message
        {
            get { return messageText.Text; }
            set { messageText.Text = value; }
        }

        /// <summary>
        /// The folder that the open button shows in the file browser.
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// Whether the open button is shown; true by default.
        /// </summary>
        public bool CanDestinationVisible
        {
            get { return openDestinationButton.Visibility == Visibility.Visible; }
            set { openDestinationButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        private void openDestinationButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(DestinationPath);
            }
            catch (SystemException)
            {
            }
            Close();
        }
    }
}
