using System.Collections.Generic;
using PRIRORA.AssignerLib;
using PRIRORA.AssignerLatencyManagerLib;
using PRIRORA.AssignerNetworked;
using PRIRORA.NetworkDatabaseLib;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils;
using PRIRORA.PriroraUtils;
using PRIRORA.StatusBarLib;
using PRIRORA.TempestUtils;
using PRIRORA.UtilsLib;

namespace PRIRORA.OverviewScreen
{
    // ! The BroadcastOverview assigner.
    /*! This class specialiazes ConnectedAssigner for use on the BroadcastOverview application. */
    public class BroadcastOverviewScreenAssigner : ConnectedAssigner, IReportsAssignerDictionarySizes
    {
        #region Private fields.
        // The AssignerDictionarySizeManager object.
        private readonly AssignerDictionarySizeManager m_dictionarySizeManager;
        #endregion // Private fields.

        #region public methods.
        /*! Constructor.
         The root node that defines the controls for this assigner is constructed inside the 
         ConnectedAssigner constructor.*/
        public BroadcastOverviewScreenAssigner() : base( //Assigner location
            ServerLocation.Local,

            //Assigner type
            ComponentType.AssignerBroadcastOverview,
            //Host info object
            Singleton<HostNetworkInfo>.Instance,
            //Dictionary sizes
            AssignerDictionarySizeManager.FetchControlDictionarySizeFromIniFile(),
            AssignerDictionarySizeManager.FetchFunctionDictionarySizeFromIniFile(),
            //Latency manager
            ProcessUtil.IsOnAConsole || ProcessUtil.PretendOnAConsole ? new AssignerLatencyManager(AssignerLatencyMode.Normal) : null,


            //Inhibit manual routing function assignments on status of associated global control?
            true,

            //Has logged in groups?
            false,
            // Listen to functionchange events from router?
            true,
            new[]
            {
                new ClientCreationInfo()
                {
                   // One client is created per entry. Each entry pairs the server location with
                   // the network component type expected there: the panel router, the SDI router
                   // and the frame synchroniser.
                   ServerLocation = ServerLocation.PanelRouter,
                   ServerNetworkComponentType = NetworkComponentType.RouterMainPanel
                },
                new ClientCreationInfo()
                {
                   ServerLocation = ServerLocation.SdiRouter,
                   ServerNetworkComponentType = NetworkComponentType.RouterMainSdi
                },
                new ClientCreationInfo()
                {
                   ServerLocation = ServerLocation.FrameSynchroniser,
                   ServerNetworkComponentType = NetworkComponentType.FrameSynchroniser
                }
            })
        {
            // This is created in the body rather than among the base arguments because it needs
            // this. this can only be passed once the base constructor has run.
            m_dictionarySizeManager = new AssignerDictionarySizeManager(this);

            // Create the default status bar message display
            AssignerControl.SetDefaultDefaultMessageDisplay(new StatusBarMessageDisplay());
        }

        /// <summary>
        /// Gets the size of the control dictionary.
        /// </summary>
        /// <returns>The size of the control dictionary.</returns>
        public int GetControlDictionarySize()
        {
            // The cast reaches the IAssignerInternals member. This public wrapper exposes it
            // through IReportsAssignerDictionarySizes.
            return ((IAssignerInternals)this).GetControlDictionarySize();
        }

        /// <summary>
        /// Gets the size of the function dictionary.
        /// </summary>
        /// <returns>The size of the function dictionary.</returns>
        public int GetFunctionDictionarySize()
        {
            // As above, but for the function dictionary.
            return ((IAssignerInternals)this).GetFunctionDictionarySize();
        }
        #endregion // public methods.
    }
}
