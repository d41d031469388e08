// Stand-in for PRIRORA.PriroraUtils: the console-hardware check and the telnet command server.
using System;
using System.Linq;

namespace PRIRORA.PriroraUtils
{
    /// <summary>
    /// Whether the process runs on a console's hardware: told by the switches /OnAConsole and
    /// /PretendOnAConsole.
    /// </summary>
    public static class ProcessUtil
    {
        public static bool IsOnAConsole { get; } =
            Environment.GetCommandLineArgs().Contains("/OnAConsole", StringComparer.OrdinalIgnoreCase);

        public static bool PretendOnAConsole { get; } =
            Environment.GetCommandLineArgs().Contains("/PretendOnAConsole", StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The telnet command server. This stand-in logs its settings and opens no port.
    /// </summary>
    public static class TelnetServer
    {
        public static void Start(int port, string prompt, bool readFromConsole, bool hasAccessControl)
        {
            Console.WriteLine("Telnet server '{0}' on port {1}; read from console: {2}; access control: {3}",
                prompt, port, readFromConsole, hasAccessControl);
        }
    }
}
