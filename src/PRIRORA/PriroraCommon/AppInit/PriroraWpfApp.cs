/*
 * AppStartup stores the Application, fills InitParameters with defaults and then builds the
 * sections. That order matters because ConfigureInitOrder reads
 * AddWpfInitSections.IsAssignerServer while it builds. A subclass changes start-up by overriding
 * ConfigureInitParameters and ConfigureInitOrder, calling the base first. It then adds its own
 * parameters, or adds entries to the sections it gets from the protected accessors. Each entry
 * reads its parameters only when it runs, from the one InitParameters object that both the UI
 * thread and the background thread use. The background thread's wait on DispatcherMain lets
 * NonDispatcherEnd entries rely on the main window made there.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using PRIRORA.AssignerLib;
using PRIRORA.NetworkConnectionManagerLib;
using PRIRORA.NetworkDatabaseLib;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.PriroraCommon.Platform;
using PRIRORA.PriroraUtils;
using PRIRORA.SystemStartSequencerClientLib;
using PRIRORA.UtilsLib;

namespace PRIRORA.PriroraCommon.AppInit
{
    /// <summary>
    /// Starts a WPF application through six init sections. WpfAppBegin and DispatcherBegin run at
    /// once on the UI thread, DispatcherMain is queued on the dispatcher, and a background thread
    /// runs NonDispatcherBegin and NonDispatcherMiddle, waits for DispatcherMain, then runs
    /// NonDispatcherEnd.
    /// </summary>
    public abstract class PriroraWpfApp
    {
        #region Private fields

        /// <summary>
        /// Indexed by the memory level, which counts how many of the three limits are reached, so
        /// it runs from 0 (Low) to 3 (Maximum).
        /// </summary>
        private static readonly string[] s_memoryLevelNames = { "Low", "Normal", "High", "Maximum" };

        /// <summary>
        /// Each section is null until ConfigureInitOrder runs, and each call of it replaces all six
        /// with empty ones.
        /// </summary>
        private InitSection m_wpfAppBeginInitSection;
        private InitSection m_wpfAppDispatcherBeginInitSection;
        private InitSection m_wpfAppNonDispatcherBeginInitSection;
        private InitSection m_wpfAppNonDispatcherMiddleInitSection;
        private InitSection m_wpfAppNonDispatcherEndInitSection;
        private InitSection m_wpfAppDispatcherMainInitSection;
        /// <summary>
        /// Held in a field so the timer stays reachable; a System.Threading.Timer with no reference
        /// left can be collected and stop firing.
        /// </summary>
        private Timer m_garbageTestTimer;
        /// <summary>
        /// The level last logged; it starts at 0, so nothing is logged while use stays below the
        /// normal limit.
        /// </summary>
        private int m_memoryLevel;

        #endregion

        #region Properties

        /// <summary>
        /// Null until AppStartup runs; the entries use it from both threads.
        /// </summary>
        protected Application App { get; private set; }

        protected InitParameters InitParameters { get; } = new InitParameters();

        /// <summary>
        /// Set when the system start sequencer asked the application to shut down.
        /// </summary>
        protected bool ShutdownViaSssRequested { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns once DispatcherMain is queued and the background thread is started; it does not
        /// wait for either.
        /// </summary>
        public void AppStartup(Application app, object sender, StartupEventArgs args)
        {
            App = app;
            // Parameters come first: ConfigureInitOrder reads IsAssignerServer, which would throw
            // KeyNotFoundException if it had not been added yet.
            ConfigureInitParameters();
            ConfigureInitOrder();
            // Both sections run synchronously on the calling thread, before anything else is
            // queued.
            m_wpfAppBeginInitSection.Run(InitParameters);
            m_wpfAppDispatcherBeginInitSection.Run(InitParameters);
            // The queued work runs only once the dispatcher processes its queue, after this method
            // returns; the operation is kept so the background thread can wait on it.
            DispatcherOperation dispatcherMain = App.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_wpfAppDispatcherMainInitSection.Run(InitParameters);
            }));
            // A background thread does not keep the process alive at exit; an exception from an
            // entry here is not caught and, as with any unhandled thread exception in .NET, ends
            // the process.
            new Thread(() =>
            {
                m_wpfAppNonDispatcherBeginInitSection.Run(InitParameters);
                m_wpfAppNonDispatcherMiddleInitSection.Run(InitParameters);
                // Blocks until DispatcherMain has finished, so NonDispatcherBegin and Middle
                // overlap with it but NonDispatcherEnd comes after it.
                dispatcherMain.Wait();
                m_wpfAppNonDispatcherEndInitSection.Run(InitParameters);
            })
            { IsBackground = true, Name = "NonDispatcherInit" }.Start();
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Adds the default of every parameter that a base entry reads. An override adds its own
        /// after calling this, replacing them.
        /// </summary>
        protected virtual void ConfigureInitParameters()
        {
            InitParameters.AddParameter("InitPriroraCommon.PriroraCommonInitFlags", PriroraCommonInitFlags.None);
            // Read while ConfigureInitOrder builds the sections, so an override must set it in
            // ConfigureInitParameters; a later change has no effect.
            InitParameters.AddParameter("AddWpfInitSections.IsAssignerServer", false);
            // Read by the InitTelnetAndSeverity entry, despite its prefix.
            InitParameters.AddParameter("AddWpfInitSections.HasTelnetAccessControl", false);
            InitParameters.AddParameter("InitTelnetAndSeverity.Prompt", AppDomain.CurrentDomain.FriendlyName);
            InitParameters.AddParameter("InitTelnetAndSeverity.TelnetPort", 23);
            InitParameters.AddParameter("InitTelnetAndSeverity.ReadFromConsole", false);
            // The L suffix matters: GetParameter<long> unboxes, and a boxed int would throw
            // InvalidCastException. The limits are 2 GiB, 1.5 GiB and 1 GiB.
            InitParameters.AddParameter("GarbageTest.MaximumMemoryUse", 2147483648L);
            InitParameters.AddParameter("GarbageTest.HighMemoryUse", 1610612736L);
            InitParameters.AddParameter("GarbageTest.NormalMemoryUse", 1073741824L);
            InitParameters.AddParameter("DetectNetworkAdapters.DetectionScope", DetectionScope.Static);
            InitParameters.AddParameter("StartNetworkDatabaseDiscovery.NetworkComponentType", NetworkComponentType.Invalid);
            InitParameters.AddParameter("RegisterWithSystemStartSequencer.AppName", AppDomain.CurrentDomain.FriendlyName);
            InitParameters.AddParameter("RegisterWithSystemStartSequencer.HasGui", true);
        }

        /// <summary>
        /// Makes the six sections and adds the base entries.
        /// </summary>
        protected virtual void ConfigureInitOrder()
        {
            // An override of ConfigureInitOrder must call this first; before that, the accessors
            // return null.
            m_wpfAppBeginInitSection = new InitSection();
            m_wpfAppDispatcherBeginInitSection = new InitSection();
            m_wpfAppNonDispatcherBeginInitSection = new InitSection();
            m_wpfAppNonDispatcherMiddleInitSection = new InitSection();
            m_wpfAppNonDispatcherEndInitSection = new InitSection();
            m_wpfAppDispatcherMainInitSection = new InitSection();

            m_wpfAppBeginInitSection.AddLast(CreateInitElement("InitPriroraCommon", initParameters =>
            {
                // The flags are read when the entry runs. This is in WpfAppBegin, so the render
                // mode is set before CreateMainWindow makes any window.
                if (!GetInitFlags(initParameters).HasFlag(PriroraCommonInitFlags.DontForceWpfToUseSoftwareRendering))
                {
                    RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                }
            }));
            m_wpfAppBeginInitSection.AddLast(CreateInitElement("InitTelnetAndSeverity", initParameters =>
            {
                TelnetServer.Start(initParameters.GetParameter<int>("InitTelnetAndSeverity.TelnetPort"),
                    initParameters.GetParameter<string>("InitTelnetAndSeverity.Prompt"),
                    initParameters.GetParameter<bool>("InitTelnetAndSeverity.ReadFromConsole"),
                    initParameters.GetParameter<bool>("AddWpfInitSections.HasTelnetAccessControl"));
            }));
            m_wpfAppBeginInitSection.AddLast(CreateInitElement("GarbageTest", StartGarbageTest));

            m_wpfAppNonDispatcherBeginInitSection.AddLast(CreateInitElement("DetectNetworkAdapters", initParameters =>
            {
                Singleton<HostNetworkInfo>.Instance.DetectAdapters(
                    initParameters.GetParameter<DetectionScope>("DetectNetworkAdapters.DetectionScope"));
            }));
            m_wpfAppNonDispatcherBeginInitSection.AddLast(CreateInitElement("StartNetworkDatabaseDiscovery", initParameters =>
            {
                NetworkConnectionManager.Instance.StartDiscovery(
                    initParameters.GetParameter<NetworkComponentType>("StartNetworkDatabaseDiscovery.NetworkComponentType"));
            }));
            m_wpfAppNonDispatcherBeginInitSection.AddLast(CreateInitElement("RegisterWithSystemStartSequencer", RegisterWithSystemStartSequencer));
            // Decided once, here, so the two assigner entries are either added or not for the
            // whole run.
            if (InitParameters.GetParameter<bool>("AddWpfInitSections.IsAssignerServer"))
            {
                // Both run on the background thread, the settings hook before the assigner is
                // created.
                m_wpfAppNonDispatcherBeginInitSection.AddLast(CreateInitElement("Configure Network Group Settings", ConfigureNetworkGroupSettings));
                m_wpfAppNonDispatcherBeginInitSection.AddLast(CreateInitElement("Create Assigner", initParameters =>
                {
                    CreateAssigner(initParameters);
                }));
            }

            m_wpfAppDispatcherMainInitSection.AddLast(CreateInitElement("CreateMainWindow", initParameters =>
            {
                // With DontCreateMainWindow set, App.MainWindow is left as it is for ShowAppWindow
                // to use.
                if (!GetInitFlags(initParameters).HasFlag(PriroraCommonInitFlags.DontCreateMainWindow))
                {
                    App.MainWindow = new Window();
                }
            }));

            // Shown synchronously, so that entries placed after this one run once the window is up.
            m_wpfAppNonDispatcherEndInitSection.AddLast(CreateInitElement("ShowAppWindow", initParameters =>
            {
                // Dispatcher.Invoke rethrows on this thread any exception raised by Show.
                App.Dispatcher.Invoke(() => App.MainWindow.Show());
            }));
        }

        /// <summary>
        /// Empty by default; it runs only for an assigner server, on the background thread.
        /// </summary>
        protected virtual void ConfigureNetworkGroupSettings(InitParameters parameters)
        {
        }

        /// <summary>
        /// Creates the application's assigner; called only for an assigner server.
        /// </summary>
        protected abstract Assigner CreateAssigner(InitParameters parameters);

        #endregion

        #region Sections and Entries

        /// <summary>
        /// Subclasses add entries through these accessors, for example
        /// GetWpfAppBeginInitSection().AddAfter("GarbageTest", entry) to run an entry right after
        /// the memory check starts.
        /// </summary>
        protected InitSection GetWpfAppBeginInitSection()
        {
            return m_wpfAppBeginInitSection;
        }

        protected InitSection GetWpfAppDispatcherBeginInitSection()
        {
            return m_wpfAppDispatcherBeginInitSection;
        }

        protected InitSection GetWpfAppNonDispatcherBeginInitSection()
        {
            return m_wpfAppNonDispatcherBeginInitSection;
        }

        protected InitSection GetWpfAppNonDispatcherMiddleInitSection()
        {
            return m_wpfAppNonDispatcherMiddleInitSection;
        }

        protected InitSection GetWpfAppNonDispatcherEndInitSection()
        {
            return m_wpfAppNonDispatcherEndInitSection;
        }

        protected InitSection GetWpfAppDispatcherMainInitSection()
        {
            return m_wpfAppDispatcherMainInitSection;
        }

        protected InitElement CreateInitElement(string name, InitElementImpl impl)
        {
            return new InitElement(name, impl);
        }

        /// <summary>
        /// An entry that writes the start-up progress to the console.
        /// </summary>
        protected InitElement CreateInitProgressReporter(int percent)
        {
            // The percent goes into the entry's name, so 50 gives "Init Progress 50%", which later
            // entries can use with AddAfter.
            return CreateInitElement("Init Progress " + percent + "%", initParameters =>
            {
                Console.WriteLine("Initialisation {0}% complete", percent);
            });
        }

        #endregion

        #region Base Entries

        private static PriroraCommonInitFlags GetInitFlags(InitParameters initParameters)
        {
            // If an override stores the flags as another type, the unboxing throws
            // InvalidCastException.
            return initParameters.GetParameter<PriroraCommonInitFlags>("InitPriroraCommon.PriroraCommonInitFlags");
        }

        /// <summary>
        /// Checks the process's memory every ten seconds against the normal, high and maximum
        /// uses, logs each change of level, and collects garbage from the high level up.
        /// </summary>
        private void StartGarbageTest(InitParameters initParameters)
        {
            // Kept in ascending order so that the count of limits reached matches the level names.
            long[] limits =
            {
                initParameters.GetParameter<long>("GarbageTest.NormalMemoryUse"),
                initParameters.GetParameter<long>("GarbageTest.HighMemoryUse"),
                initParameters.GetParameter<long>("GarbageTest.MaximumMemoryUse")
            };
            // The first check runs at once on a thread-pool thread, then one runs every ten
            // seconds.
            m_garbageTestTimer = new Timer(state =>
            {
                long memoryUse;
                using (Process process = Process.GetCurrentProcess())
                {
                    memoryUse = process.PrivateMemorySize64;
                }
                // For 1.7 GiB (1825361100 bytes), the 1 GiB and 1.5 GiB limits are reached but 2
                // GiB is not, so level is 2, "High", and garbage is collected.
                int level = limits.Count(limit => memoryUse >= limit);
                if (level != m_memoryLevel)
                {
                    m_memoryLevel = level;
                    Console.WriteLine("Memory use {0} bytes: {1}", memoryUse, s_memoryLevelNames[level]);
                }
                // Collects on every tick while the level stays High or Maximum, not just on the
                // change.
                if (level >= 2)
                {
                    GC.Collect();
                }
            }, null, TimeSpan.Zero, TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// When the sequencer asks for a shutdown, the application shuts down on the dispatcher.
        /// </summary>
        private void RegisterWithSystemStartSequencer(InitParameters initParameters)
        {
            // Subscribed before Register, so the handler is already in place when the sequencer
            // can first send a request.
            SystemStartSequencerClient.Instance.ShutdownRequested += (sender, e) =>
            {
                // Set before the shutdown is queued, so code running during shutdown sees it.
                ShutdownViaSssRequested = true;
                // The sequencer may raise the event on another thread, and Application.Shutdown
                // must be called on the application's own thread, so it is marshalled there.
                App.Dispatcher.BeginInvoke(new Action(() => App.Shutdown()));
            };
            SystemStartSequencerClient.Instance.Register(
                initParameters.GetParameter<string>("RegisterWithSystemStartSequencer.AppName"),
                initParameters.GetParameter<bool>("RegisterWithSystemStartSequencer.HasGui"));
        }

        #endregion
    }
}
