using PRIRORA.AssignerLib;
using PRIRORA.OverviewScreen.Shared.Data;

namespace PRIRORA.AssignerConfig
{
    /// <summary>
    /// Builds the overview screen's function and control groups in the assigner.
    /// </summary>
    public static class OverviewScreenGroupCreator
    {
        /// <summary>
        /// Adds the overview screen's control group: the "Link Mode" control.
        /// </summary>
        public static void BuildGroups()
        {
            Assigner.Instance.Controls.Add(LinkModeNode.AssignerName, new AssignerControl(LinkModeNode.AssignerName));
        }
    }
}
