using System;
using SELVARA.Collection;

namespace SELVARA.Console
{
    /// <summary>
    /// The debug switches of the configuration (ajbini.cfg): "Debug" lists the applications
    /// traced in full, "DebugOptions" the single options, as Class.Option; items are separated by
    /// commas or spaces and compared without case.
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

        private static bool ListHas(string key, string item)
        {
            string list = RTSIniManagement.FindSelvaraParms(key, "");
            return Array.Exists(list.Split(new[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries),
                entry => string.Equals(entry, item, StringComparison.OrdinalIgnoreCase));
        }
    }
}
