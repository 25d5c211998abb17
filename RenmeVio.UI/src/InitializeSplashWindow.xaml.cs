/*
 * Shows a modal splash window while initialization work runs on a background thread.
 * DoInitialization raises BeforeInitialization and then calls ShowDialog, which blocks; the
 * window's first visibility change starts a BackgroundWorker whose DoWork raises RunInitialization
 * for subscribers to do the actual work. When the worker finishes, AfterInitialization is raised
 * and the window closes, which lets ShowDialog return. If ShowDialog itself throws, the same
 * finishing step runs directly.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.UI
{
    /// <summary>
    /// InitializeSplashWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InitializeSplashWindow : Window
    {
        public InitializeSplashWindow()
        {
            InitializeComponent();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(InitializeSplashWindow_IsVisibleChanged);
        }

        /// <summary>
        /// Ensures only one worker is started, because IsVisibleChanged fires on every change of
        /// visibility, including hiding.
        /// </summary>
        private bool _isFirstRun = true;

        void InitializeSplashWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_isFirstRun == true)
            {
                _isFirstRun = false;

                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Direct routing means only handlers attached to this window run, and they are invoked
        /// from DoWork on the worker's thread.
        /// </summary>
        public static readonly RoutedEvent RunInitializationEvent = EventManager.RegisterRoutedEvent("RunInitialization", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(InitializeSplashWindow));

        public event RoutedEventHandler RunInitialization
        {
            add { AddHandler(RunInitializationEvent, value); }
            remove { RemoveHandler(RunInitializationEvent, value); }
        }

        public static readonly RoutedEvent BeforeInitializationEvent = EventManager.RegisterRoutedEvent("BeforeInitialization", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InitializeSplashWindow));

        public event RoutedEventHandler BeforeInitialization
        {
            add { AddHandler(BeforeInitializationEvent, value); }
            remove { RemoveHandler(BeforeInitializationEvent, value); }
        }

        public static readonly RoutedEvent AfterInitializationEvent = EventManager.RegisterRoutedEvent("AfterInitialization", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InitializeSplashWindow));

        public event RoutedEventHandler AfterInitialization
        {
            add { AddHandler(AfterInitializationEvent, value); }
            remove { RemoveHandler(AfterInitializationEvent, value); }
        }

        public void DoInitialization()
        {
            RoutedEventArgs beforeRoutedEventArgs = new RoutedEventArgs(InitializeSplashWindow.BeforeInitializationEvent);
            RaiseEvent(beforeRoutedEventArgs);

            try
            {
                // Blocks until FinishInitiaization calls Close after the worker completes.
                ShowDialog();
            }
            catch (Exception)
            {
                FinishInitiaization(false);
            }
        }

        /// <summary>
        /// An exception from a handler is caught and recorded as a false result, while a normal run
        /// leaves Result null.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(InitializeSplashWindow.RunInitializationEvent);
                RaiseEvent(newEventArgs);
            }
            catch (Exception)
            {
                e.Result = false;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the thread that started the worker, and passes false after a failure in
            // DoWork.
            FinishInitiaization(!(e.Result is bool) || (bool)e.Result);
        }

        /// <summary>
        /// Raises AfterInitialization before Close, so handlers run while the window is still open;
        /// Close then ends the modal loop started in DoInitialization.
        /// </summary>
        private void FinishInitiaization(bool aIsSuccsessful)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(AfterInitializationEvent);
            RaiseEvent(newEventArgs);

            Close();
        }
    }
}
