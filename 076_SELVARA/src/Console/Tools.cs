using System;
using System.Diagnostics;
using SELVARA.Collection;

namespace SELVARA.Console
{
    /// <summary>
    /// The debug switches of the configuration (ajbini.cfg): "Debug" lists the applications
    /// traced in full, "DebugOptions" the single options, as Class.Option; items are separated by
    /// commas or spaces and compared without case.
    /// Also the configuration files' text and how the program was started.
    /// </summary>
    public static class Tools
    {
        public static bool DebugOn(string application)
        {
            return ListHas("Debug", application);
        }

        public static bool DebugOptionOn(string className, string option)
        {
            return ListHas("DebugOptions", className + "." + option);
        }

        /// <summary>
        /// The text of a configuration file.
        /// </summary>
        public static string ConfigFileToText(string fileName)
        {
            return BaseRout.FileToText(fileName);
        }

        /// <summary>
        /// Whether the program was started by the AJBSTART launcher (its parent process).
        /// </summary>
        public static bool StartedByAJBSTART()
        {
            try
            {
                int parent = Win32.ParentProcess.GetParentProcessId(Process.GetCurrentProcess().Id);
                return parent != 0 && Process.GetProcessById(parent).ProcessName.Equals("ajbstart", StringComparison.OrdinalIgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static bool ListHas(string key, string item)
        {
            string list = RTSIniManagement.FindSelvaraParms(key, "");
            return Array.Exists(list.Split(new[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries),
                entry => string.Equals(entry, item, StringComparison.OrdinalIgnoreCase));
        }
    }
}
