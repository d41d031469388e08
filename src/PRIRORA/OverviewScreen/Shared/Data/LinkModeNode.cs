using System;
using PRIRORA.AssignerLib;
using PRIRORA.NetworkTypes.Enums;

namespace PRIRORA.OverviewScreen.Shared.Data
{
    /// <summary>
    /// The path link mode, which follows the assigner's "Link Mode" control.
    /// </summary>
    public class LinkModeNode : IMakesInitialAssignments
    {
        /// <summary>
        /// The name of the control and of the function in the assigner.
        /// </summary>
        public const string AssignerName = "Link Mode";

        private PathLinkMode m_value = PathLinkMode.Linked;

        /// <summary>
        /// Raised when Value changes.
        /// </summary>
        public event EventHandler ValueChanged;

        public PathLinkMode Value
        {
            get { return m_value; }
            private set
            {
                if (m_value != value)
                {
                    m_value = value;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Follows the "Link Mode" control: each change of its value sets Value.
        /// </summary>
        public void MakeInitialAssignments()
        {
            AssignerControl control = Assigner.Instance.Controls[AssignerName];
            control.ValueChanged += (sender, e) => Value = (PathLinkMode)control.Value;
        }
    }
}
