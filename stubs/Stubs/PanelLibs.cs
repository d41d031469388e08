// Stand-in for PRIRORA.StatusBarLib, GUICommon, MeterSlotsLib, MeterDataReceiverLib, FrontPanel.Shared and GraphicsAssignerLib: the panel libraries that add their controls to the assigner.
using PRIRORA.AssignerLib;
using PRIRORA.FrontPanel.Shared;
using PRIRORA.NetworkTypes;
using PRIRORA.UIFramework.Assigner;

namespace PRIRORA.StatusBarLib
{
    public class StatusBar
    {
        /// <summary>
        /// Adds the status bar's control, under its name, to the assigner.
        /// </summary>
        public void Initialise(string name, AssignerRegularity regularity, NetworkComponentType type)
        {
            Assigner.Instance.Controls.Add(name, new AssignerControl(name));
        }
    }

    public class StatusBarMessageDisplay : IMessageDisplay
    {
    }
}

namespace PRIRORA.GUICommon
{
    public class MouseTouchSettingsStorage
    {
        public void CreateAssignerControls()
        {
            Assigner.Instance.Controls.Add("Mouse Touch Settings", new AssignerControl("Mouse Touch Settings"));
        }
    }
}

namespace PRIRORA.MeterSlotsLib
{
    public class MeterSettings
    {
        public void CreateAssignerControls()
        {
            Assigner.Instance.Controls.Add("Meter Settings", new AssignerControl("Meter Settings"));
        }
    }
}

namespace PRIRORA.MeterDataReceiverLib
{
    public enum MeterDataChannel
    {
        Idt16
    }

    /// <summary>
    /// Receives the DSP's meter feed, a device; this stand-in keeps the channel it is given.
    /// </summary>
    public class MeterDataReceiver
    {
        private MeterDataChannel m_channel;

        public void Init(MeterDataChannel channel)
        {
            m_channel = channel;
        }
    }
}

namespace PRIRORA.FrontPanel.Shared
{
    public class SurfaceIdProvider
    {
    }
}

namespace PRIRORA.GraphicsAssignerLib
{
    public static class AssignerControlViewModel
    {
        private static SurfaceIdProvider s_surfaceIdProvider;

        public static void SetSurfaceIdProvider(SurfaceIdProvider provider)
        {
            s_surfaceIdProvider = provider;
        }
    }

    public enum LayerManagerFlags
    {
        Default
    }

    public static class LayerManager
    {
        public static LayerManagerFlags Flags { get; set; }
    }
}
