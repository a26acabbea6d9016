using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WindowsInstaller;

/// <summary>
/// COM interop type for the Windows Installer Record object; fields are 1-based.
/// </summary>
[Guid("000C1093-0000-0000-C000-000000000046")]
[ComImport]
[TypeIdentifier]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface Record
{
    [DispId(1)]
    string this[[In] int Field]
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        get;
    }
}
