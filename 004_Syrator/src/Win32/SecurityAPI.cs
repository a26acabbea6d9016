/*
 * Sequential-layout structs that mirror the Win32 LUID, LUID_AND_ATTRIBUTES and TOKEN_PRIVILEGES
 * types, so token privilege data can be marshalled to native security calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrator.Win32
{
#pragma warning disable 1591
#pragma warning disable 169
#pragma warning disable 108

    //Struct for Security.
    [StructLayout(LayoutKind.Sequential)]
    internal struct LUID
    {
        /// <summary>
        /// Holds the low 32 bits unsigned and the high 32 bits signed, together forming one 64-bit
        /// locally unique identifier.
        /// </summary>
        internal uint LowPart;
        internal Int32 HighPart;
    };
    [StructLayout(LayoutKind.Sequential)]
    internal struct LUID_AND_ATTRIBUTES
    {
        internal LUID Luid;
        internal uint Attributes;
    }
    [StructLayout(LayoutKind.Sequential)]
    internal struct TOKEN_PRIVILEGES
    {
        internal UInt32 PrivilegeCount;
        /// <summary>
        /// Marshalled as an inline fixed array of one element, so each instance describes exactly
        /// one privilege.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        internal LUID_AND_ATTRIBUTES[] Privileges;
    };
#pragma warning restore 169
#pragma warning restore 108
#pragma warning restore 1591
}
