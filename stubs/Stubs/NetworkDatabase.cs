// Stand-in for PRIRORA.NetworkDatabaseLib and PRIRORA.NetworkConnectionManagerLib: this host's adapters and the network database's connections.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkUtils.Platform;

namespace PRIRORA.NetworkDatabaseLib
{
    /// <summary>
    /// The IP addresses of this host's network adapters.
    /// </summary>
    public class HostNetworkInfo
    {
        public IReadOnlyList<IPAddress> Addresses { get; private set; } = Array.Empty<IPAddress>();

        /// <summary>
        /// Reads the addresses; a dynamic scope reads them again whenever they change.
        /// </summary>
        public void DetectAdapters(DetectionScope scope)
        {
            ReadAddresses();
            if (scope == DetectionScope.Dynamic)
            {
                NetworkChange.NetworkAddressChanged += (sender, e) => ReadAddresses();
            }
        }

        private void ReadAddresses()
        {
            Addresses = NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(adapter => adapter.GetIPProperties().UnicastAddresses)
                .Select(unicast => unicast.Address)
                .ToArray();
        }
    }
}

namespace PRIRORA.NetworkConnectionManagerLib
{
    /// <summary>
    /// The network database's connections. This stand-in keeps what it is told.
    /// </summary>
    public class NetworkConnectionManager
    {
        private readonly Dictionary<NetworkComponentType, NetworkComponentType> m_endpointMasters =
            new Dictionary<NetworkComponentType, NetworkComponentType>();
        private NetworkComponentType m_surfaceIdMaster;
        private NetworkComponentType m_discoveryType;

        public static NetworkConnectionManager Instance { get; } = new NetworkConnectionManager();

        public void SetEndpointMaster(NetworkComponentType endpoint, NetworkComponentType master)
        {
            m_endpointMasters[endpoint] = master;
        }

        public void SetSurfaceIdMaster(NetworkComponentType type)
        {
            m_surfaceIdMaster = type;
        }

        public void StartDiscovery(NetworkComponentType type)
        {
            m_discoveryType = type;
        }
    }
}
