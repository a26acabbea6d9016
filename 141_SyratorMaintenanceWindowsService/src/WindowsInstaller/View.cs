/*
 * Declares only the View calls the service uses, each bound by its dispatch id through IDispatch
 * on the installer's COM object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WindowsInstaller;

/// <summary>
/// COM interop type for the Windows Installer View object (the result of Database.OpenView).
/// </summary>
[Guid("000C109C-0000-0000-C000-000000000046")]
[ComImport]
[TypeIdentifier]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface View
{
    /// <summary>
    /// Runs the view's query; the optional record fills its parameter markers.
    /// </summary>
    [DispId(1)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void Execute([In][MarshalAs(UnmanagedType.Interface)] Record Params = null);

    /// <summary>
    /// Returns the next row, or null once no rows remain.
    /// </summary>
    [DispId(2)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Record Fetch();

    /// <summary>
    /// Ends the query so the view can run again.
    /// </summary>
    [DispId(4)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void Close();
}
