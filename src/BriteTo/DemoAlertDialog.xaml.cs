/*
 * The alert shown when the main window loads, telling the user that this is a demo version.
 */
using System.Windows;

namespace BriteTo.Windows
{
    /// <summary>
    /// Interaction logic for DemoAlertDialog.xaml
    /// </summary>
    public partial class DemoAlertDialog : Window
    {
        public DemoAlertDialog()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }
    }
}
