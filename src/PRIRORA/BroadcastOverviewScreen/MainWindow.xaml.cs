/*
 * Main window of the broadcast overview app. It picks its screen type from the screen
 * configuration and acts as the selection manager. It exposes the selection banks held in
 * BanksWrapPanel and remembers the last selected strip. When a Data.Root becomes its DataContext,
 * it listens to that root's LinkMode and clears the remembered strip whenever the mode becomes
 * Unlinked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PRIRORA.ApplicationViewController.ApplicationIncludes;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkTypes.Enums;
using PRIRORA.ScreenConfigurationLib;
using PRIRORA.ViewModel.Channel;
using Data = PRIRORA.OverviewScreen.Shared.Data;

namespace PRIRORA.BroadcastOverviewScreen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ApplicationViewMainWindow, ISelectionManager
    {
        /// <summary>
        ///  Initialize a new instance of the MainWindow class.
        /// </summary>
        /// <param name="systemStartSequencerId">
        /// Id used to identify this app to the system start sequencer.
        /// </param>
        public MainWindow(string systemStartSequencerId) : base("BroadcastOverview", systemStartSequencerId)
        {
            InitializeComponent();

            //Stop Taskbar and ms start menu appearing over the top during use of press-n-hold
            Stylus.SetIsPressAndHoldEnabled(this, false);
            
            // DualScreen takes precedence when both types are present; with neither configured,
            // FakeScreen is used. For example, single only gives SingleScreen, and single plus
            // dual gives DualScreen.
            if (ScreenConfiguration.Instance.HasScreenType(ScreenID.SingleScreen) ||
                ScreenConfiguration.Instance.HasScreenType(ScreenID.DualScreen))
            {
                ScreenID = ScreenConfiguration.Instance.HasScreenType(ScreenID.DualScreen) ?
                    ScreenID.DualScreen :
                    ScreenID.SingleScreen;
            }
            else
            {
                ScreenID = ScreenID.FakeScreen;
            }
        }

        #region ISelectionManager
        IEnumerable<ISelectionBank> ISelectionManager.Banks
        {
            // Evaluated lazily on every enumeration, so it reflects the panel's current children
            // that implement ISelectionBank.
            get { return BanksWrapPanel.Children.OfType<ISelectionBank>(); }
        }

        ISelectionStrip ISelectionManager.LastSelectedStrip { get; set; }
        #endregion

        #region Event Handlers
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.ConfigureManagedStrips();
        }

        private void MainWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var dataContext = DataContext as Data.Root;
            if (dataContext != null)
            {
                // A DataContext that is not a Data.Root attaches nothing; each Data.Root that is
                // assigned gets its own subscription.
                dataContext.LinkMode.ValueChanged += LinkMode_ValueChanged;
            }
        }

        private void LinkMode_ValueChanged(object sender, System.EventArgs e)
        {
            var dataContext = DataContext as Data.Root;
            // Checks the current DataContext rather than the sender, so the strip is cleared only
            // when the root bound now is Unlinked.
            if (dataContext != null && dataContext.LinkMode.Value == PathLinkMode.Unlinked)
            {
                ((ISelectionManager)this).LastSelectedStrip = null;
            }
        }
        #endregion
    }
}
