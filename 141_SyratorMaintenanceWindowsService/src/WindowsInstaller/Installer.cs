/*
 * Late-bound COM view of the Windows Installer automation object; it declares only OpenDatabase,
 * which returns the Database interface.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WindowsInstaller;

[CompilerGenerated]
[Guid("000C1090-0000-0000-C000-000000000046")]
[ComImport]
[TypeIdentifier]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface Installer
{
    /// <summary>
    /// OpenMode is marshaled as a VARIANT, so an MsiOpenDatabaseMode value or another number is
    /// passed boxed as an object.
    /// </summary>
    [DispId(4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Database OpenDatabase([In][MarshalAs(UnmanagedType.BStr)] string DatabasePath, [In][MarshalAs(UnmanagedType.Struct)] object OpenMode);
}
