// Stand-in for PRIRORA.ScreenConfigurationLib: the console's screens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIRORA.NetworkTypes.Enums;

namespace PRIRORA.ScreenConfigurationLib
{
    /// <summary>
    /// The screens of the console, one ScreenID name a line, from a file; no file, no screens.
    /// </summary>
    public class ScreenConfiguration
    {
        private readonly HashSet<ScreenID> m_screens = new HashSet<ScreenID>();

        /// <param name="path">The file; null for ScreenConfiguration.txt beside the program.</param>
        public ScreenConfiguration(string path)
        {
            path = path ?? Path.Combine(AppContext.BaseDirectory, "ScreenConfiguration.txt");
            if (File.Exists(path))
            {
                m_screens.UnionWith(File.ReadLines(path).Select(line => Enum.Parse<ScreenID>(line.Trim())));
            }
            Instance = this;
        }

        /// <summary>
        /// The configuration made last.
        /// </summary>
        public static ScreenConfiguration Instance { get; private set; }

        public bool HasScreenType(ScreenID screenId)
        {
            return m_screens.Contains(screenId);
        }
    }
}
