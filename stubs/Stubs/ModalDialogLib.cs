// Stand-in for PRIRORA.ModalDialogLib.Network: the client of the dialog server, another program.
using PRIRORA.NetworkTypes;

namespace PRIRORA.ModalDialogLib.Network
{
    public interface IModalDialogDisplay
    {
        void ShowDialog(string message);
    }

    /// <summary>
    /// Hands each dialog that the server requests to the display.
    /// </summary>
    public class DialogClient
    {
        private readonly IModalDialogDisplay m_display;

        private DialogClient(IModalDialogDisplay display)
        {
            m_display = display;
        }

        public static DialogClient CreateClient(ComponentType type, IModalDialogDisplay display)
        {
            return new DialogClient(display);
        }

        /// <summary>
        /// A request from the dialog server.
        /// </summary>
        public void Request(string message)
        {
            m_display.ShowDialog(message);
        }
    }
}
