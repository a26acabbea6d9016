/*
 * Late-bound COM view of the Windows Installer database object. It declares only OpenView, which
 * takes an SQL query string and returns a View.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WindowsInstaller;

[CompilerGenerated]
[Guid("000C109D-0000-0000-C000-000000000046")]
[ComImport]
[TypeIdentifier]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface Database
{
    /// <summary>
    /// Calls go through IDispatch using this dispatch id, and the query is passed as a COM BSTR
    /// string.
    /// </summary>
    [DispId(3)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    View OpenView([In][MarshalAs(UnmanagedType.BStr)] string Sql);
}
