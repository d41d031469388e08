// Stand-in for PRIRORA.SystemStartSequencerClientLib: the client of the system start sequencer, another program.
using System;
using System.Linq;

namespace PRIRORA.SystemStartSequencerClientLib
{
    /// <summary>
    /// Registers the app with the sequencer, reports it alive and asks the sequencer to stop it.
    /// </summary>
    public class SystemStartSequencerClient
    {
        private string m_appName;
        private bool m_hasGui;
        private DateTime m_lastAlive;

        /// <summary>
        /// True when the sequencer started this process: the switch /Sss.
        /// </summary>
        public static bool IsStartedUsingSss { get; } =
            Environment.GetCommandLineArgs().Contains("/Sss", StringComparer.OrdinalIgnoreCase);

        public static SystemStartSequencerClient Instance { get; } = new SystemStartSequencerClient();

        /// <summary>
        /// Raised when the sequencer asks the registered app to shut down.
        /// </summary>
        public event EventHandler ShutdownRequested;

        public void Register(string appName, bool hasGui)
        {
            m_appName = appName;
            m_hasGui = hasGui;
        }

        public void ReportAlive(string appName)
        {
            m_lastAlive = DateTime.UtcNow;
        }

        /// <summary>
        /// Does what the sequencer does on a stop request: asks the registered app to shut down.
        /// </summary>
        public void StopApp(string appName)
        {
            if (appName == m_appName)
            {
                ShutdownRequested?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
