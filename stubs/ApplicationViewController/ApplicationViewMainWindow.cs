// Stand-in for PRIRORA.ApplicationViewController.ApplicationIncludes: client of the application view controller, the program that places each application's window on the console's screens.
using System;
using System.Windows;
using System.Windows.Threading;
using PRIRORA.NetworkTypes.Enums;
using PRIRORA.SystemStartSequencerClientLib;

namespace PRIRORA.ApplicationViewController.ApplicationIncludes
{
    /// <summary>
    /// An application's main window, kept alive with the system start sequencer and placed by the
    /// application view controller on its screen.
    /// </summary>
    public class ApplicationViewMainWindow : Window
    {
        private readonly string m_viewName;
        private readonly DispatcherTimer m_aliveTimer;

        public ApplicationViewMainWindow(string viewName, string systemStartSequencerId)
        {
            m_viewName = viewName;
            m_aliveTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            m_aliveTimer.Tick += (sender, e) => SystemStartSequencerClient.Instance.ReportAlive(systemStartSequencerId);
            m_aliveTimer.Start();
        }

        public ScreenID ScreenID { get; set; }

        /// <summary>
        /// Registers the view and its screen; called off the UI thread.
        /// </summary>
        public void RegisterWithApplicationViewController()
        {
            Console.WriteLine("Application view '{0}' registered on {1}", m_viewName, ScreenID);
        }

        public void StopAliveTimer()
        {
            m_aliveTimer.Stop();
        }
    }
}
