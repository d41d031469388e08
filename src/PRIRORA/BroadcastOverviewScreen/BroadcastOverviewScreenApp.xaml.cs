/*
 * Starts the broadcast overview application. The WPF App forwards its startup event to
 * BroadcastOverviewScreenApp, a PriroraWpfApp that supplies init parameters, network master
 * settings, its assigner, and named initialisation entries for several init sections. Those
 * entries build and load a Data.Root, create the overview window, set the root as the window's
 * DataContext on the dispatcher, and register the window with the application view controller, so
 * later entries depend on state left by earlier ones. The DataRoot property and the static
 * s_overviewWindow field carry that state between entries and into the closing handler, which
 * decides whether the window may really close.
 */
using System;
using System.Windows;
using GUIFramework.ModalDialog;
using PRIRORA.AssignerLib;
using PRIRORA.FrontPanel.Shared;
using PRIRORA.GraphicsAssignerLib;
using PRIRORA.GUICommon;
using PRIRORA.GUIUtils;
using PRIRORA.GUIUtils.Images;
using PRIRORA.MeterDataReceiverLib;
using PRIRORA.MeterSlotsLib;
using PRIRORA.ModalDialogLib.Network;
using PRIRORA.NetworkConnectionManagerLib;
using PRIRORA.NetworkDatabaseLib;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;
using PRIRORA.OverviewScreen;
using PRIRORA.ScreenConfigurationLib;
using PRIRORA.PriroraCommon.AppInit;
using PRIRORA.PriroraCommon.Platform;
using PRIRORA.PriroraUtils;
using PRIRORA.StatusBarLib;
using PRIRORA.StatusStrip.Controls;
using PRIRORA.SystemStartSequencerClientLib;
using PRIRORA.TempestUtils;
using PRIRORA.UIFramework.Assigner;
using PRIRORA.UtilsLib;
using PRIRORA.ViewModel.ConsoleConfig;
using Data = PRIRORA.OverviewScreen.Shared.Data;

namespace PRIRORA.BroadcastOverviewScreen
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Created together with the App object, so the initialiser already exists when the startup
        /// event fires.
        /// </summary>
        private BroadcastOverviewScreenApp OverviewScreenApp { get; } = new BroadcastOverviewScreenApp();

        #region Construction

        public App()
        {
        }

        #endregion

        #region Events Handlers

        private void App_OnStartup(object sender, StartupEventArgs args)
        {
            // Hands the whole startup over to the initialiser, together with this Application
            // instance and the original event arguments.
            OverviewScreenApp.AppStartup(this, sender, args);
        }

        #endregion
    }

    /// <summary>
    /// Class to initialise and run the application.
    /// </summary>
    internal sealed class BroadcastOverviewScreenApp : PriroraWpfApp
    {
        #region Properties

        /// <summary>
        /// Null until the "Build Data Root" entry runs; the load, initial-assignment and
        /// DataContext entries all use the object created there.
        /// </summary>
        private Data.Root DataRoot { get; set; }

        #endregion

        public BroadcastOverviewScreenApp()
        {
        }

        protected override void ConfigureInitParameters()
        {
            base.ConfigureInitParameters();
            InitParameters.AddParameter("AddWpfInitSections.IsAssignerServer", true);
            InitParameters.AddParameter("AddWpfInitSections.HasTelnetAccessControl", true);
            InitParameters.AddParameter("InitTelnetAndSeverity.Prompt", "OverviewScreen");
            InitParameters.AddParameter("InitTelnetAndSeverity.TelnetPort", 2323);
            InitParameters.AddParameter("InitTelnetAndSeverity.ReadFromConsole", false);
            InitParameters.AddParameter("DetectNetworkAdapters.DetectionScope", DetectionScope.Dynamic);
            InitParameters.AddParameter("StartNetworkDatabaseDiscovery.NetworkComponentType", NetworkComponentType.AssignerBroadcastOverview);
            // Uses the same id as the MainWindow constructor and the StopApp call in the closing
            // handler, so the start sequencer sees one identity for this app.
            InitParameters.AddParameter("RegisterWithSystemStartSequencer.AppName", GetSystemStartSequencerId());
            InitParameters.AddParameter("RegisterWithSystemStartSequencer.HasGui", true);
            // The three GarbageTest thresholds are byte counts in descending order: maximum, then
            // high, then normal. The long suffix is needed because 2147483648 is one more than
            // int.MaxValue.
            InitParameters.AddParameter("GarbageTest.MaximumMemoryUse", 2147483648L);// 2GB
            InitParameters.AddParameter("GarbageTest.HighMemoryUse", 1610612736L);// 1.5GB
            InitParameters.AddParameter("GarbageTest.NormalMemoryUse", 1073741824L);// 1GB
            // Main window creation is switched off here because the "Create Overview Window" entry
            // below creates the window and assigns App.MainWindow itself.
            InitParameters.AddParameter("InitPriroraCommon.PriroraCommonInitFlags",
                PriroraCommonInitFlags.DontAddWpfSpecificInitSections |
                PriroraCommonInitFlags.DontForceWpfToUseSoftwareRendering |
                PriroraCommonInitFlags.DontCreateMainWindow |
                PriroraCommonInitFlags.DontInitSingletons |
                PriroraCommonInitFlags.DontStartApplicationClient |
                PriroraCommonInitFlags.DontForceFonts);
        }

        protected override void ConfigureInitOrder()
        {
            // The base order is configured first, so each AddLast below appends after whatever the
            // base put in that section. The AddAfter in the end section looks up "ShowAppWindow"
            // by name, so that entry must already be present in the section.
            base.ConfigureInitOrder();
            AddEntriesToWpfAppInitBeginSection(GetWpfAppBeginInitSection());
            AddEntriesToDispatcherInitBeginSection(GetWpfAppDispatcherBeginInitSection());
            AddEntriesToNonDispatcherInitBeginSection(GetWpfAppNonDispatcherBeginInitSection());
            AddEntriesToNonDispatcherInitMidSection(GetWpfAppNonDispatcherMiddleInitSection());
            AddEntriesToNonDispatcherInitEndSection(GetWpfAppNonDispatcherEndInitSection());
            AddEntriesToDispatcherInitMainSection(GetWpfAppDispatcherMainInitSection());
        }

        protected override void ConfigureNetworkGroupSettings(InitParameters parameters)
        {
            NetworkConnectionManager.Instance.SetEndpointMaster(NetworkComponentType.RouterMainPanel,
                NetworkComponentType.RouterMainSdi);//Specifies network database feedback and negotiation should be
                                                      //conducted with source table 14 on whichever console has network database master status.


            NetworkConnectionManager.Instance.SetSurfaceIdMaster(NetworkComponentType.RouterMainSdi);
            //Console device for surface id queries
            AssignerControlViewModel.SetSurfaceIdProvider(Singleton<SurfaceIdProvider>.Instance);
        }

        protected override Assigner CreateAssigner(InitParameters parameters)
        {
            // The init parameters are not consulted; all of the assigner's settings are fixed in
            // its own constructor.
            return new BroadcastOverviewScreenAssigner();
        }

        #region Add Initialisation Entries Methods

        /*
         * ***** WpfAppInitBeginSection: *****
         *
         *   * ScreenConfiguration
         */
        private void AddEntriesToWpfAppInitBeginSection(InitSection initSection)
        {
            // The new object is not kept here. MainWindow's constructor later reads
            // ScreenConfiguration.Instance to choose its screen type.
            initSection.AddLast(CreateInitElement("ScreenConfiguration",
                new InitElementImpl((initParameters) =>
                {
                    new ScreenConfiguration(null);
                })));
        }

        /*
         * ***** DispatcherInitBeginSection: *****
         *
         *   * Bitmap caches (modal dialog, manual routing, events, interop, I/O setup/redundancy)
         */
        private void AddEntriesToDispatcherInitBeginSection(InitSection initSection)
        {
            // Each of these entries loads one image category from its subdirectories, and none of
            // them depends on another.
            initSection.AddLast(CreateInitElement("Modal dialog Bitmap cache",
                new InitElementImpl((initParams) =>
                {
                    BitmapImageCache.AddImagesFromSubDirs(BitmapImageCache.ImageCategory.ModalImages);
                }
                )));
            initSection.AddLast(CreateInitElement("Manual Routing Bitmap cache",
                new InitElementImpl((initParams) =>
                {
                    BitmapImageCache.AddImagesFromSubDirs(BitmapImageCache.ImageCategory.ManualRouting);
                })));
            initSection.AddLast(CreateInitElement("Events Bitmap cache",
                new InitElementImpl((initParams) =>
                {
                    BitmapImageCache.AddImagesFromSubDirs(BitmapImageCache.ImageCategory.Events);
                })));
            initSection.AddLast(CreateInitElement("Interop Bitmap cache",
                new InitElementImpl((initParameters) =>
                {
                    BitmapImageCache.AddImagesFromSubDirs(BitmapImageCache.ImageCategory.Interop);
                })));
            initSection.AddLast(CreateInitElement("I/O Setup/Redundancy Bitmap cache",
                new InitElementImpl((initParameters) =>
                {
                    BitmapImageCache.AddImagesFromSubDirs(BitmapImageCache.ImageCategory.IoSetupRedundancy);
                })));
        }

        /*
         * ***** NonDispatcherInitBeginSection: *****
         *   * Status bar
         *   * MouseTouchSettings controls
         *   * Modal dialogue client
         *   * Meter data receiver
         *   * Meter settings controls
         *   * LayerManager
         *   * Data root build and load
         *   * Function and control groups
         *   * Initial assignments
         */
        private void AddEntriesToNonDispatcherInitBeginSection(InitSection initSection)
        {
            initSection.AddLast(CreateInitElement("Status Bar",
                new InitElementImpl((initParameters) =>
                {
                    Singleton<StatusBar>.Instance.Initialise("OverviewScreen Status Bar", AssignerRegularity.Normal, NetworkComponentType.Invalid);
                })));

            initSection.AddLast(CreateInitElement("MouseTouchSettings Controls",
                new InitElementImpl((initParameters) =>
                {
                    Singleton<MouseTouchSettingsStorage>.Instance.CreateAssignerControls();
                })));

            initSection.AddLast(CreateInitElement("Modal Dialogue Client",
                new InitElementImpl((initParams) =>
                {
                    // The display object is created once, so the dialog client and the
                    // DialogOpening subscription share the same instance.
                    var modalDialogCtrl = new MainScreenAppModalDialogDisplay(App);
                    DialogClient.CreateClient(ComponentType.AssignerBroadcastOverview, modalDialogCtrl);
                    modalDialogCtrl.DialogOpening += ModalDialogCtrlOnDialogOpening;//Otherwise the status history page appears after the dialog appears
                })));
            initSection.AddLast(CreateInitElement("Meter Data Receiver",
                new InitElementImpl((initParameters) =>
                {
                    Singleton<MeterDataReceiver>.Instance.Init(MeterDataChannel.Idt16);
                })));                

            initSection.AddLast(CreateInitElement("Meter Settings Controls",
                new InitElementImpl((initParameters) =>
                {
                    Singleton<MeterSettings>.Instance.CreateAssignerControls();
                })));

            initSection.AddLast(CreateInitElement("LayerManager",
                new InitElementImpl((initParameters) =>
                {
                    LayerManager.Flags = LayerManagerFlags.Default;
                })));

            initSection.AddLast(CreateInitProgressReporter(20));

            // Create view model nodes
            initSection.AddLast(CreateInitElement("Build Data Root", new InitElementImpl(initParameters => { DataRoot = new Data.Root(); })));
            // Works on the root created by the previous entry; without "Build Data Root" running
            // first, DataRoot would still be null here.
            initSection.AddLast(CreateInitElement("Load Data Root", new InitElementImpl(initParameters => { DataRoot.Load(); })));

            initSection.AddLast(CreateInitElement("Function and Control Groups",
                new InitElementImpl((initParameters) =>
                {
                    // In this section the groups are built after the data root is loaded and
                    // before initial assignments are made.
                    AssignerConfig.OverviewScreenGroupCreator.BuildGroups();
                })));

            initSection.AddLast(CreateInitElement("Make Initial Assignments",
                new InitElementImpl((initParameters) =>
                {
                    // Calls MakeInitialAssignments through PerformTreeAction on the nodes of
                    // DataRoot that implement IMakesInitialAssignments.
                    DataRoot.PerformTreeAction<IMakesInitialAssignments>(
                        assignmentsMaker => assignmentsMaker.MakeInitialAssignments());
                })));

            initSection.AddLast(CreateInitProgressReporter(40));
        }

        /*
         * ***** NonDispatcherInitMidSection: *****
         *
         *   * Set DataContext
         */
        private void AddEntriesToNonDispatcherInitMidSection(InitSection initSection)
        {
            initSection.AddLast(CreateInitElement("Set DataContext", new InitElementImpl(
                                    initParameters =>
                                    {
                                        // A dependency property such as DataContext belongs to the
                                        // window's thread, so in this non-dispatcher section the
                                        // assignment is queued with BeginInvoke rather than made
                                        // directly. BeginInvoke does not wait, so this entry can
                                        // finish before DataContext is actually set.
                                        App.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            // Relies on s_overviewWindow having been created by
                                            // the "Create Overview Window" entry; if it is still
                                            // null when the queued action runs, this line throws.
                                            s_overviewWindow.DataContext = DataRoot;
                                        }));
                                    })));
        }

        /*
         * ***** NonDispatcherInitEndSection: *****
         *
         *   * Register with application view controller (after ShowAppWindow)
         */
        private void AddEntriesToNonDispatcherInitEndSection(InitSection initSection)
        {
            // Inserted by name directly after "ShowAppWindow" rather than appended, so
            // registration happens only once that entry has run.
            initSection.AddAfter("ShowAppWindow", CreateInitElement("Register with application view controller", new InitElementImpl(
                                    initParms =>
                                    {
                                        s_overviewWindow.RegisterWithApplicationViewController();
                                    })));
        }

        /*
         * ***** DispatcherInitMainSection: *****
         *
         *   * Overview window
         *   * Status messages window
         *   * Console config manager
         */
        private void AddEntriesToDispatcherInitMainSection(InitSection initSection)
        {
            initSection.AddLast(CreateInitElement("Create Overview Window",
                new InitElementImpl((initParameters) =>
                {
                    // The window receives the same start sequencer id used at registration.
                    // Closing is hooked before the window becomes App.MainWindow, so every close
                    // attempt goes through OverviewWindow_Closing.
                    s_overviewWindow = new MainWindow(GetSystemStartSequencerId());
                    s_overviewWindow.Closing += OverviewWindow_Closing;
                    App.MainWindow = s_overviewWindow;
                })));

            initSection.AddLast(CreateInitElement("Status Messages Window Init",
                new InitElementImpl((initParams) =>
                {
                    StatusMessageHistoryWindow.Init();
                })));

            initSection.AddLast(CreateInitElement("Console Config Manager",
                new InitElementImpl((initParameters) =>
                {
                    Singleton<ConsoleConfigManagerClient>.Instance.Initialise();
                })));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Decides whether a close attempt goes ahead. On a console, the close is always cancelled.
        /// When started by the start sequencer, the handler saves the window geometry, asks the
        /// sequencer to stop the app unless it is already shutting the app down, and cancels the
        /// close. Only when neither case applies does the window close, after the alive timer is
        /// stopped.
        /// </summary>
        private void OverviewWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //If we're on a console
            if (ProcessUtil.IsOnAConsole)
            {
                // On a console the user cannot close the window at all, and the alive timer keeps
                // running.
                e.Cancel = true;
            }
            else if (SystemStartSequencerClient.IsStartedUsingSss)
            {
                try
                {
                    // Geometry is saved only for a loaded window. An exception while saving is
                    // written to the console and does not stop the rest of the close handling.
                    if (App.MainWindow != null && App.MainWindow.IsLoaded)
                    {
                        SavedWindowAttributeData.TheSavedWindowAttributeData.SaveWindowAttributes(App.MainWindow.Top,
                            App.MainWindow.Left, App.MainWindow.Width
                            , App.MainWindow.Height, App.MainWindow.WindowState, App.MainWindow.WindowStyle);
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine("Failed to save window attributes on closing: " + exception);
                }
                
                // When the shutdown already came from the start sequencer, the StopApp request is
                // skipped. Otherwise, the user's close becomes a StopApp request.
                if (!ShutdownViaSssRequested)
                {
                    SystemStartSequencerClient.Instance.StopApp(
                        GetSystemStartSequencerId());
                }
                
                // In both cases the window itself is not closed by this handler when the app was
                // started by the sequencer.
                e.Cancel = true;
            }

            // Reached with Cancel still false only when neither branch above applied and no other
            // Closing handler cancelled the close.
            if (!e.Cancel)
            {
                // Stop the alive timer before final shutdown occurs.
                s_overviewWindow.StopAliveTimer();
            }
        }

        /// <summary>
        /// The single source of the sequencer id; the registration parameter, the window and
        /// StopApp all call this.
        /// </summary>
        private static string GetSystemStartSequencerId()
        {
            return NetworkComponentTypeHelper.GetSystemStartSequencerId(NetworkComponentType.AssignerBroadcastOverview);
        }

        /// <summary>
        /// Hides the status message history window only if it is visible, so opening a dialog never
        /// leaves that window in front of it.
        /// </summary>
        private static void ModalDialogCtrlOnDialogOpening(object sender, EventArgs eventArgs)
        {
            if (StatusMessageHistoryWindow.Instance.IsVisible)
            {
                StatusMessageHistoryWindow.Instance.Hide();
            }
        }
        #endregion

        /// <summary>
        /// Static so that the init entries and the closing handler share one window. It is set by
        /// "Create Overview Window" and used by the DataContext, registration and closing code.
        /// </summary>
        private static MainWindow s_overviewWindow;
    }
}
