/*
 * Keeps one instance of the application for each user. The first instance holds a named mutex and
 * listens on a named pipe; a later instance sends its command-line arguments through the pipe and
 * ends, and the first hands them to the application on its dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Shell
{
    /// <summary>
    /// Single instance behaviour for an application that implements ISingleInstanceApp.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private const int ConnectTimeout = 3000;

        private static readonly CancellationTokenSource stopListening = new CancellationTokenSource();
        private static Mutex singleInstanceMutex;
        private static string channelName;
        private static Dispatcher dispatcher;

        /// <summary>
        /// True for the first instance of this user, which then listens for later instances;
        /// a later instance sends its command-line arguments to the first and gets false.
        /// </summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            channelName = uniqueName + "_" + Environment.UserName;
            bool firstInstance;
            singleInstanceMutex = new Mutex(true, channelName, out firstInstance);
            if (firstInstance)
            {
                // The dispatcher of this (the application's) thread, which the application will run.
                dispatcher = Dispatcher.CurrentDispatcher;
                new Thread(Listen) { IsBackground = true }.Start();
            }
            else
            {
                SignalFirstInstance(Environment.GetCommandLineArgs());
            }
            return firstInstance;
        }

        /// <summary>
        /// Stops listening and releases the mutex; call it from the thread that called
        /// InitializeAsFirstInstance.
        /// </summary>
        public static void Cleanup()
        {
            stopListening.Cancel();
            singleInstanceMutex.ReleaseMutex();
            singleInstanceMutex.Dispose();
        }

        private static void SignalFirstInstance(string[] args)
        {
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(".", channelName, PipeDirection.Out))
                {
                    client.Connect(ConnectTimeout);
                    BinaryWriter writer = new BinaryWriter(client);
                    writer.Write(args.Length);
                    foreach (string arg in args)
                    {
                        writer.Write(arg);
                    }
                }
            }
            catch (TimeoutException)
            {
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Accepts later instances one after another until Cleanup, and hands each one's arguments
        /// to the application.
        /// </summary>
        private static void Listen()
        {
            try
            {
                while (!stopListening.IsCancellationRequested)
                {
                    using (NamedPipeServerStream server = new NamedPipeServerStream(channelName, PipeDirection.In, 1,
                        PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                    {
                        try
                        {
                            server.WaitForConnectionAsync(stopListening.Token).Wait();
                            BinaryReader reader = new BinaryReader(server);
                            List<string> args = new List<string>();
                            for (int count = reader.ReadInt32(); count > 0; count--)
                            {
                                args.Add(reader.ReadString());
                            }
                            // At idle priority, so that arguments sent during start-up wait for the main window.
                            dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                                ((TApplication)Application.Current).SignalExternalCommandLineArgs(args)));
                        }
                        catch (AggregateException)
                        {
                            // Cleanup cancelled the wait, or the later instance left before it connected.
                        }
                        catch (IOException)
                        {
                            // The later instance left before sending everything.
                        }
                    }
                }
            }
            catch (IOException)
            {
                // The pipe is held elsewhere (this user's first instance in another session): no listening.
            }
        }
    }
}
