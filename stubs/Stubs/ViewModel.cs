// Stand-in for PRIRORA.ViewModel.ConsoleConfig and PRIRORA.ViewModel.Channel: the console configuration client and strip selection.
using System.Collections.Generic;

namespace PRIRORA.ViewModel.ConsoleConfig
{
    /// <summary>
    /// Client of the console configuration manager, another program.
    /// </summary>
    public class ConsoleConfigManagerClient
    {
        private bool m_initialised;

        public void Initialise()
        {
            m_initialised = true;
        }
    }
}

namespace PRIRORA.ViewModel.Channel
{
    public interface ISelectionStrip
    {
        ISelectionManager SelectionManager { get; set; }
    }

    public interface ISelectionBank
    {
        IEnumerable<ISelectionStrip> Strips { get; }
    }

    public interface ISelectionManager
    {
        IEnumerable<ISelectionBank> Banks { get; }

        ISelectionStrip LastSelectedStrip { get; set; }
    }

    public static class SelectionManagerExtensions
    {
        /// <summary>
        /// Hands every strip of every bank its manager.
        /// </summary>
        public static void ConfigureManagedStrips(this ISelectionManager manager)
        {
            foreach (ISelectionBank bank in manager.Banks)
            {
                foreach (ISelectionStrip strip in bank.Strips)
                {
                    strip.SelectionManager = manager;
                }
            }
        }
    }
}
