/*
 * Runs the program as a single instance. Only the first launch creates and runs the application;
 * later launches pass their arguments to it, and it brings the main window forward and adds those
 * arguments to the file list.
 */
using System;
using System.Windows;
using Microsoft.Shell;
using System.Collections.Generic;

namespace XPS_to_PDF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        private const string Unique = "XPSToPDF_DEMO_Unique_Application_String";
         

        [STAThread]
        public static void Main()
        {
            // A later launch with the same key gets false and returns at once; its arguments reach
            // the first instance through SignalExternalCommandLineArgs.
            if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
            {
                var application = new App();

                application.InitializeComponent();
                application.Run();


                // Allow single instance code to perform cleanup operations
                SingleInstance<App>.Cleanup();
            }
        }

        #region ISingleInstanceApp Members

        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            // handle command line arguments of second instance
            MainWindow window = (MainWindow)this.MainWindow;
            window.Activate();

            // The arguments are copied into an array because AddToList takes a string array.
            string[] strList = new string[args.Count];
            args.CopyTo(strList, 0);

            window.AddToList(strList);
            

            return true;
        }

        #endregion
    }
}
