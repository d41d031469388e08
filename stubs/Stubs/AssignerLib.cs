// Stand-in for PRIRORA.AssignerLib, PRIRORA.AssignerNetworked, PRIRORA.AssignerLatencyManagerLib and PRIRORA.UIFramework.Assigner: the console's assigner engine.
using System;
using System.Collections.Generic;
using PRIRORA.AssignerLatencyManagerLib;
using PRIRORA.AssignerLib;
using PRIRORA.NetworkDatabaseLib;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils;

namespace PRIRORA.AssignerLib
{
    public interface IAssignerInternals
    {
        int GetControlDictionarySize();

        int GetFunctionDictionarySize();
    }

    public interface IMakesInitialAssignments
    {
        void MakeInitialAssignments();
    }

    public interface IMessageDisplay
    {
    }

    /// <summary>
    /// A named control of the console, whose value the console sets.
    /// </summary>
    public class AssignerControl
    {
        private object m_value;

        public AssignerControl(string name)
        {
            Name = name;
        }

        public static IMessageDisplay DefaultMessageDisplay { get; private set; }

        public string Name { get; }

        /// <summary>
        /// Raised when Value changes.
        /// </summary>
        public event EventHandler ValueChanged;

        public object Value
        {
            get { return m_value; }
            set
            {
                if (!Equals(m_value, value))
                {
                    m_value = value;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public static void SetDefaultDefaultMessageDisplay(IMessageDisplay display)
        {
            DefaultMessageDisplay = display;
        }
    }

    /// <summary>
    /// The controls and functions of the console, by name.
    /// </summary>
    public abstract class Assigner : IAssignerInternals
    {
        protected Assigner(int controlDictionarySize, int functionDictionarySize)
        {
            Controls = new Dictionary<string, AssignerControl>(controlDictionarySize);
            Functions = new Dictionary<string, object>(functionDictionarySize);
            Instance = this;
        }

        /// <summary>
        /// The assigner made last.
        /// </summary>
        public static Assigner Instance { get; private set; }

        public Dictionary<string, AssignerControl> Controls { get; }

        public Dictionary<string, object> Functions { get; }

        int IAssignerInternals.GetControlDictionarySize()
        {
            return Controls.Count;
        }

        int IAssignerInternals.GetFunctionDictionarySize()
        {
            return Functions.Count;
        }
    }
}

namespace PRIRORA.AssignerNetworked
{
    public class ClientCreationInfo
    {
        public ServerLocation ServerLocation { get; set; }

        public NetworkComponentType ServerNetworkComponentType { get; set; }
    }

    /// <summary>
    /// An assigner with clients of the servers on the network. The routers and the frame
    /// synchroniser are devices, so this stand-in keeps the clients' details and connects nothing.
    /// </summary>
    public class ConnectedAssigner : Assigner
    {
        public ConnectedAssigner(ServerLocation location, ComponentType type, HostNetworkInfo hostInfo,
            int controlDictionarySize, int functionDictionarySize, AssignerLatencyManager latencyManager,
            bool inhibitManualRoutingFunctionAssignments, bool hasLoggedInGroups,
            bool listenToFunctionChangeEvents, ClientCreationInfo[] clients)
            : base(controlDictionarySize, functionDictionarySize)
        {
            Location = location;
            LatencyManager = latencyManager;
            Clients = clients;
        }

        public ServerLocation Location { get; }

        public AssignerLatencyManager LatencyManager { get; }

        public ClientCreationInfo[] Clients { get; }
    }
}

namespace PRIRORA.AssignerLatencyManagerLib
{
    public enum AssignerLatencyMode
    {
        Normal
    }

    public class AssignerLatencyManager
    {
        private readonly AssignerLatencyMode m_mode;

        public AssignerLatencyManager(AssignerLatencyMode mode)
        {
            m_mode = mode;
        }
    }
}

namespace PRIRORA.UIFramework.Assigner
{
    public enum AssignerRegularity
    {
        Normal
    }
}
