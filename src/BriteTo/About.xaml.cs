/*
 * The About box: the program's name and version, read from the entry assembly.
 */
using System.Reflection;
using System.Windows;

namespace BriteTo.Windows
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            Assembly assembly = Assembly.GetEntryAssembly();
            nameText.Text = assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
            versionText.Text = "Version " + assembly.GetName().Version;
        }
    }
}
