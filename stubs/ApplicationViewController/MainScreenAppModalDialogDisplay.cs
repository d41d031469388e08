// Stand-in for GUIFramework.ModalDialog: shows the dialog server's messages over the main window.
using System;
using System.Windows;
using PRIRORA.ModalDialogLib.Network;

namespace GUIFramework.ModalDialog
{
    public class MainScreenAppModalDialogDisplay : IModalDialogDisplay
    {
        private readonly Application m_app;

        public MainScreenAppModalDialogDisplay(Application app)
        {
            m_app = app;
        }

        /// <summary>
        /// Raised on the dispatcher before each dialog shows.
        /// </summary>
        public event EventHandler DialogOpening;

        public void ShowDialog(string message)
        {
            m_app.Dispatcher.BeginInvoke(new Action(() =>
            {
                DialogOpening?.Invoke(this, EventArgs.Empty);
                MessageBox.Show(m_app.MainWindow, message);
            }));
        }
    }
}
