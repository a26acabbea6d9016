/*
 * Open modes for Installer.OpenDatabase, numbered 0 to 4 in declaration order.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WindowsInstaller;

[TypeIdentifier("000c1092-0000-0000-c000-000000000046", "WindowsInstaller.MsiOpenDatabaseMode")]
public enum MsiOpenDatabaseMode
{
    msiOpenDatabaseModeReadOnly,
    msiOpenDatabaseModeTransact,
    msiOpenDatabaseModeDirect,
    msiOpenDatabaseModeCreate,
    msiOpenDatabaseModeCreateDirect,
    /// <summary>
    /// 32 lies outside that run and can be combined with a base mode by bitwise OR; for example,
    /// Transact (1) | 32 gives 33.
    /// </summary>
    msiOpenDatabaseModePatchFile = 32
}
