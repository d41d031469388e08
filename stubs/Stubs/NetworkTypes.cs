// Stand-in for PRIRORA.NetworkTypes and PRIRORA.NetworkUtils: the network's component types and locations.
namespace PRIRORA.NetworkTypes
{
    public enum NetworkComponentType
    {
        Invalid,
        AssignerBroadcastOverview,
        RouterMainPanel,
        RouterMainSdi,
        FrameSynchroniser
    }

    public enum ComponentType
    {
        AssignerBroadcastOverview
    }

    public static class NetworkComponentTypeHelper
    {
        /// <summary>
        /// The id under which the system start sequencer knows a component: its type's name.
        /// </summary>
        public static string GetSystemStartSequencerId(NetworkComponentType type)
        {
            return type.ToString();
        }
    }
}

namespace PRIRORA.NetworkTypes.Enums
{
    public enum ScreenID
    {
        FakeScreen,
        SingleScreen,
        DualScreen
    }

    public enum PathLinkMode
    {
        Linked,
        Unlinked
    }
}

namespace PRIRORA.NetworkUtils
{
    public enum ServerLocation
    {
        Local,
        PanelRouter,
        SdiRouter,
        FrameSynchroniser
    }
}

namespace PRIRORA.NetworkUtils.Platform
{
    public enum DetectionScope
    {
        Static,
        Dynamic
    }
}
