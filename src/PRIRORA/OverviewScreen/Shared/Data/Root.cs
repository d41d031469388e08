using System;
using PRIRORA.AssignerLib;

namespace PRIRORA.OverviewScreen.Shared.Data
{
    /// <summary>
    /// The root of the overview screen's data tree.
    /// </summary>
    public class Root
    {
        #region Construction

        public Root()
        {
            LinkMode = new LinkModeNode();
        }

        #endregion

        #region Properties

        public LinkModeNode LinkMode { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers the nodes of the tree as functions in the assigner.
        /// </summary>
        public void Load()
        {
            Assigner.Instance.Functions.Add(LinkModeNode.AssignerName, LinkMode);
        }

        /// <summary>
        /// Calls the action on every node of the tree that is a T.
        /// </summary>
        public void PerformTreeAction<T>(Action<T> action)
        {
            foreach (object node in new object[] { this, LinkMode })
            {
                if (node is T treeNode)
                {
                    action(treeNode);
                }
            }
        }

        #endregion
    }
}
