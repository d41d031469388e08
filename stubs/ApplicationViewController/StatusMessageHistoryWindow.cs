// Stand-in for PRIRORA.StatusStrip.Controls: the window of past status messages.
using System.Windows;

namespace PRIRORA.StatusStrip.Controls
{
    public class StatusMessageHistoryWindow : Window
    {
        public static StatusMessageHistoryWindow Instance { get; private set; }

        /// <summary>
        /// Makes the window, hidden until shown.
        /// </summary>
        public static void Init()
        {
            Instance = new StatusMessageHistoryWindow();
        }
    }
}
