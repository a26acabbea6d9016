/*
 * Declares an empty public class in the auto-install namespace; it has no members.
 */
using log4net.Config;
using System.IO.Ports;
using UtilityManager;

namespace MelvoRix.AutoInstall
{
    public class SerialSybenoInstallation
    {
    }
}
