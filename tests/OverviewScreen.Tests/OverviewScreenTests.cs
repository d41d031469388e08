/*
 * Checks the broadcast overview screen assigner in two tests. The first test checks that the
 * assigner starts with three clients in a fixed order and no latency manager. It then checks that
 * loading a Root and building the groups leaves one control and one function in the assigner's
 * dictionaries. The second test checks that setting the link-mode control through the assigner
 * reaches the root's LinkMode and raises exactly one change. Both tests make the assigner first,
 * then load a Root and build the groups; the second also runs MakeInitialAssignments over the tree
 * before it writes the control.
 */
using System.Linq;
using PRIRORA.AssignerConfig;
using PRIRORA.AssignerLib;
using PRIRORA.NetworkTypes;
using PRIRORA.NetworkTypes.Enums;
using PRIRORA.NetworkUtils;
using PRIRORA.OverviewScreen.Shared.Data;
using Xunit;

namespace PRIRORA.OverviewScreen.Tests
{
    /// <summary>
    /// One class: the tests share Assigner.Instance, so they must not run in parallel.
    /// </summary>
    public class OverviewScreenTests
    {
        [Fact]
        public void AssignerHasItsClientsAndCountsWhatTheStartRegisters()
        {
            var assigner = new BroadcastOverviewScreenAssigner();

            // Assert.Equal compares the sequences element by element, so this also fixes the order
            // of the clients: panel router, SDI router, frame synchroniser.
            Assert.Equal(new[]
                {
                    (ServerLocation.PanelRouter, NetworkComponentType.RouterMainPanel),
                    (ServerLocation.SdiRouter, NetworkComponentType.RouterMainSdi),
                    (ServerLocation.FrameSynchroniser, NetworkComponentType.FrameSynchroniser)
                },
                assigner.Clients.Select(client => (client.ServerLocation, client.ServerNetworkComponentType)));
            Assert.Null(assigner.LatencyManager);

            new Root().Load();
            OverviewScreenGroupCreator.BuildGroups();

            // The sizes are read after Load and BuildGroups, so they count what those two calls
            // registered.
            Assert.Equal(1, assigner.GetControlDictionarySize());
            Assert.Equal(1, assigner.GetFunctionDictionarySize());
        }

        [Fact]
        public void LinkModeFollowsTheConsolesControlAfterInitialAssignments()
        {
            var assigner = new BroadcastOverviewScreenAssigner();
            var root = new Root();
            root.Load();
            OverviewScreenGroupCreator.BuildGroups();
            root.PerformTreeAction<IMakesInitialAssignments>(maker => maker.MakeInitialAssignments());
            int changes = 0;
            // The handler is attached only after the initial assignments, so changes counts only
            // what the control write below causes.
            root.LinkMode.ValueChanged += (sender, e) => changes++;

            assigner.Controls[LinkModeNode.AssignerName].Value = PathLinkMode.Unlinked;

            Assert.Equal(PathLinkMode.Unlinked, root.LinkMode.Value);
            // Exactly one: a second ValueChanged from the same write fails the test.
            Assert.Equal(1, changes);
        }
    }
}
