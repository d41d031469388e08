// Stand-in for PRIRORA.TempestUtils: the assigner's dictionary sizes, kept from one run to the next.
using System;
using System.IO;
using System.Linq;

namespace PRIRORA.TempestUtils
{
    public interface IReportsAssignerDictionarySizes
    {
        int GetControlDictionarySize();

        int GetFunctionDictionarySize();
    }

    /// <summary>
    /// Reads the sizes from AssignerDictionarySizes.ini beside the program, and writes the
    /// reporter's sizes there when the process exits.
    /// </summary>
    public class AssignerDictionarySizeManager
    {
        private const int DefaultSize = 1024;
        private const string ControlKey = "ControlDictionarySize=";
        private const string FunctionKey = "FunctionDictionarySize=";
        private static readonly string s_iniPath = Path.Combine(AppContext.BaseDirectory, "AssignerDictionarySizes.ini");
        private readonly IReportsAssignerDictionarySizes m_reporter;

        public AssignerDictionarySizeManager(IReportsAssignerDictionarySizes reporter)
        {
            m_reporter = reporter;
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.WriteAllLines(s_iniPath, new[]
            {
                ControlKey + m_reporter.GetControlDictionarySize(),
                FunctionKey + m_reporter.GetFunctionDictionarySize()
            });
        }

        public static int FetchControlDictionarySizeFromIniFile()
        {
            return FetchSizeFromIniFile(ControlKey);
        }

        public static int FetchFunctionDictionarySizeFromIniFile()
        {
            return FetchSizeFromIniFile(FunctionKey);
        }

        private static int FetchSizeFromIniFile(string key)
        {
            string line = File.Exists(s_iniPath) ?
                File.ReadLines(s_iniPath).FirstOrDefault(l => l.StartsWith(key, StringComparison.Ordinal)) :
                null;
            return line != null && int.TryParse(line.Substring(key.Length), out int size) ? size : DefaultSize;
        }
    }
}
