/*
 * Builds the storage location for an upgrade installer: a directory named "Upgrade" under the
 * application base directory, holding files named by terminal type and version.
 */
using System;
using System.IO;
using System.Reflection;
using Pos.Clients;

namespace Pos.InStoreClientService.Upgrade
{
    public static class UpgradeHelper
    {
        public static Version GetCurrentVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        public static string GetDestinationDirectory()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Upgrade");
        }

        public static string GetDestinationPath(TerminalType terminalType, Version version)
        {
            var destinationDirectory = GetDestinationDirectory();
            var fileVersion = version ?? GetCurrentVersion();
            var fileName = $"{terminalType}_{fileVersion.ToString(3)}.msi";
            return Path.Combine(destinationDirectory, fileName);
        }
    }
}
