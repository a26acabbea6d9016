using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Syrator.Security.Cryptography
{
    /// <summary>
    /// Provides static methods to call the WinVerifyTrust Windows API function.
    /// </summary>
    internal static class WinVerifyTrustInterop
    {
        /// <summary>
        /// InvalidHandleValue constant.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        
        /// <summary>
        /// WINTRUST_ACTION_GENERIC_VERIFY_V2 identifier.
        /// </summary>
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 =
            new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

        /// <summary>
        /// Indicates the protection provider flags.
        /// </summary>
        [Flags]
        private enum ProvFlags : uint
        {
            WTD_PROV_FLAGS_MASK = 0x0000FFFF,

            WTD_USE_IE4_TRUST_FLAG = 0x00000001,

            WTD_NO_IE4_CHAIN_FLAG = 0x00000002,

            WTD_NO_POLICY_USAGE_FLAG = 0x00000004,

            WTD_REVOCATION_CHECK_NONE = 0x00000010,

            WTD_REVOCATION_CHECK_END_CERT = 0x00000020,

            WTD_REVOCATION_CHECK_CHAIN = 0x00000040,

            WTD_REVOCATION_CHECK_CHAIN_EXCLUDE_ROOT = 0x00000080,

            WTD_SAFER_FLAG = 0x00000100,

            WTD_HASH_ONLY_FLAG = 0x00000200,

            WTD_USE_DEFAULT_OSVER_CHECK = 0x00000400,

            WTD_LIFETIME_SIGNING_FLAG = 0x00000800,

            WTD_CACHE_ONLY_URL_RETRIEVAL = 0x00001000,
        }

        /// <summary>
        /// Indicates certificate revocation checks to be made.
        /// </summary>
        private enum RevocationChecks : uint
        {
            WTD_REVOKE_NONE = 0x00000000,

            WTD_REVOKE_WHOLECHAIN = 0x00000001,
        }

        /// <summary>
        /// Indicates function actions to be taken.
        /// </summary>
        private enum StateAction : uint
        {
            WTD_STATEACTION_IGNORE = 0x00000000,

            WTD_STATEACTION_VERIFY = 0x00000001,

            WTD_STATEACTION_CLOSE = 0x00000002,

            WTD_STATEACTION_AUTO_CACHE = 0x00000003,

            WTD_STATEACTION_AUTO_CACHE_FLUSH = 0x00000004,
        }
        
        /// <summary>
        /// Standard status codes.
        /// </summary>
        private enum StatusCode : uint
        {
            ERROR_SUCCESS = 0,

            ERROR_FILE_NOT_FOUND = 2,

            TRUST_E_PROVIDER_UNKNOWN = 0x800B0001,

            TRUST_E_ACTION_UNKNOWN = 0x800B0002,

            TRUST_E_SUBJECT_FORM_UNKNOWN = 0x800B0003,

            TRUST_E_SUBJECT_NOT_TRUSTED = 0x800B0004,

            DIGSIG_E_ENCODE = 0x800B0005,

            DIGSIG_E_DECODE = 0x800B0006,

            DIGSIG_E_EXTENSIBILITY = 0x800B0007,

            DIGSIG_E_CRYPTO = 0x800B0008,

            PERSIST_E_SIZEDEFINITE = 0x800B0009,

            PERSIST_E_SIZEINDEFINITE = 0x800B000A,

            PERSIST_E_NOTSELFSIZING = 0x800B000B,

            TRUST_E_NOSIGNATURE = 0x800B0100,

            CERT_E_EXPIRED = 0x800B0101,

            CERT_E_VALIDITYPERIODNESTING = 0x800B0102,

            CERT_E_ROLE = 0x800B0103,

            CERT_E_PATHLENCONST = 0x800B0104,

            CERT_E_CRITICAL = 0x800B0105,

            CERT_E_PURPOSE = 0x800B0106,

            CERT_E_ISSUERCHAINING = 0x800B0107,

            CERT_E_MALFORMED = 0x800B0108,

            CERT_E_UNTRUSTEDROOT = 0x800B0109,

            CERT_E_CHAINING = 0x800B010A,

            TRUST_E_FAIL = 0x800B010B,

            CERT_E_REVOKED = 0x800B010C,

            CERT_E_UNTRUSTEDTESTROOT = 0x800B010D,

            CERT_E_REVOCATION_FAILURE = 0x800B010E,

            CERT_E_CN_NO_MATCH = 0x800B010F,

            CERT_E_WRONG_USAGE = 0x800B0110,

            TRUST_E_EXPLICIT_DISTRUST = 0x800B0111,

            CERT_E_UNTRUSTEDCA = 0x800B0112,

            CERT_E_INVALID_POLICY = 0x800B0113,

            CERT_E_INVALID_NAME = 0x800B0114,

            CRYPT_E_SECURITY_SETTINGS = 0x80092026,
        }

        /// <summary>
        /// Indicates the level of user interaction.
        /// </summary>
        private enum UIChoice : uint
        {
            WTD_UI_ALL = 1,

            WTD_UI_NONE = 2,

            WTD_UI_NOBAD = 3,

            WTD_UI_NOGOOD = 4,
        }

        /// <summary>
        /// Indicates the user interface context for the call to perform the requested UI action.
        /// </summary>
        private enum UIContext : uint
        {
            WTD_UICONTEXT_EXECUTE = 0,

            WTD_UICONTEXT_INSTALL = 1,
        }

        /// <summary>
        /// Indicates the union or selector member of the wvtData member.
        /// </summary>
        private enum UnionChoice : uint
        {
            WTD_CHOICE_FILE = 1,

            WTD_CHOICE_CATALOG = 2,

            WTD_CHOICE_BLOB = 3,

            WTD_CHOICE_SIGNER = 4,

            WTD_CHOICE_CERT = 5,
        }

        /// <summary>
        /// Indicates the additional data being passed to the Trust Providers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_DATA
        {
            public UInt32 cbStruct;

            public IntPtr pPolicyCallbackData;

            public IntPtr pSIPClientData;

            public UIChoice dwUIChoice;

            public RevocationChecks fdwRevocationChecks;

            public UnionChoice dwUnionChoice;

            public IntPtr pFile;

            public StateAction dwStateAction;

            public IntPtr hWVTStateData;

            [MarshalAs(UnmanagedType.LPWStr)]
            public String pwszURLReference;

            public ProvFlags dwProvFlags;

            public UIContext dwUIContext;
        }

        /// <summary>
        /// Indicates the file to be verified.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public UInt32 cbStruct;

            [MarshalAs(UnmanagedType.LPTStr)]
            public String pcwszFilePath;

            public IntPtr hFile;

            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Call the WinVerifyTrust API to verify the signed file.
        /// </summary>
        /// <param name="hWnd">
        /// Reserved. Must be INVALID_HANDLE_VALUE (-1).
        /// </param>
        /// <param name="pgActionID">
        /// Reserved. On Windows NT and on Windows 95 with IE 4, the WINTRUST_ACTION_GENERIC_VERIFY_V2 action GUID is required.
        /// </param>
        /// <param name="pWinTrustData">
        /// Reserved. Must be a WINTRUST_DATA structure.
        /// </param>
        /// <returns>
        /// On success, returns ERROR_SUCCESS (0).
        /// On failure, returns a standard status code from Wintrust.h.
        /// </returns>
        [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern UInt32 WinVerifyTrust([In] IntPtr hWnd, [In] ref Guid pgActionID, [In] IntPtr pWinTrustData);

        /// <summary>
        /// Populate and allocate a pointer to a WINTRUST_DATA structure.
        /// </summary>
        /// <param name="pWinTrustFileInfo">
        /// Pointer to allocated WINTRUST_FILE_INFO structure.
        /// </param>
        /// <returns>
        /// Pointer to allocated WINTRUST_DATA structure.
        /// Returns IntPtr.Zero on failure.
        /// </returns>
        [return: MarshalAs(UnmanagedType.SysUInt)]
        private static IntPtr CreateWinTrustData(IntPtr pWinTrustFileInfo)
        {
            if (pWinTrustFileInfo == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }

            // The size comes from the managed layout; cbStruct tells WinVerifyTrust which version
            // of the structure is being passed.
            int size = Marshal.SizeOf(typeof(WINTRUST_DATA));
            var winTrustData = new WINTRUST_DATA
            {
                cbStruct = (UInt32)size,
                pPolicyCallbackData = IntPtr.Zero,
                pSIPClientData = IntPtr.Zero,
                dwUIChoice = UIChoice.WTD_UI_NONE,
                fdwRevocationChecks = RevocationChecks.WTD_REVOKE_NONE,
                dwUnionChoice = UnionChoice.WTD_CHOICE_FILE,
                pFile = pWinTrustFileInfo,
                dwStateAction = StateAction.WTD_STATEACTION_IGNORE,
                hWVTStateData = IntPtr.Zero,
                pwszURLReference = null,
                dwProvFlags = ProvFlags.WTD_SAFER_FLAG,
                dwUIContext = UIContext.WTD_UICONTEXT_INSTALL,
            };

            // This memory is unmanaged and belongs to the caller, which must free it with
            // DestroyStructureAndFreeMemory.
            IntPtr wintrustDataPointer = Marshal.AllocHGlobal(size);
            if (wintrustDataPointer != IntPtr.Zero)
            {
                // fDeleteOld is false because the new block has no earlier contents to destroy.
                Marshal.StructureToPtr(winTrustData, wintrustDataPointer, false);
            }

            return wintrustDataPointer;
        }

        /// <summary>
        /// Populate and allocate a pointer to a WINTRUST_FILE_INFO structure.
        /// </summary>
        /// <param name="fileName">
        /// Path to verify.
        /// </param>
        /// <returns>
        /// Pointer to allocated WINTRUST_FILE_INFO structure.
        /// Returns IntPtr.Zero on failure.
        /// </returns>
        [return: MarshalAs(UnmanagedType.SysUInt)]
        private static IntPtr CreateWinTrustFileInfo(String fileName)
        {
            // A null or empty path is reported as an allocation failure, and
            // VerifyEmbeddedSignature turns that into an error message.
            if (String.IsNullOrEmpty(fileName))
            {
                return IntPtr.Zero;
            }

            int size = Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
            var winTrustFileInfo = new WINTRUST_FILE_INFO
            {
                cbStruct = (UInt32)size,
                pcwszFilePath = fileName,
                hFile = IntPtr.Zero,
                pgKnownSubject = IntPtr.Zero,
            };

            IntPtr pointer = Marshal.AllocHGlobal(size);
            if (pointer != IntPtr.Zero)
            {
                Marshal.StructureToPtr(winTrustFileInfo, pointer, false);
            }

            return pointer;
        }

        /// <summary>
        /// Release the memory of an allocated structure pointer.
        /// </summary>
        /// <param name="pointer">
        /// Reference to the structure pointer.
        /// </param>
        /// <param name="structureType">
        /// Type of the structure.
        /// </param>
        private static void DestroyStructureAndFreeMemory(ref IntPtr pointer, Type structureType)
        {
            if (pointer == IntPtr.Zero)
            {
                return;
            }

            // DestroyStructure frees marshalled string fields such as the file path. Then
            // FreeHGlobal frees the block even if that step throws.
            try
            {
                Marshal.DestroyStructure(pointer, structureType);
            }
            finally
            {
                Marshal.FreeHGlobal(pointer);
                // The caller's pointer is set to zero so that a repeated call returns early
                // instead of freeing the memory twice.
                pointer = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Uses the specified error code to build the error message.
        /// </summary>
        /// <param name="fileName">
        /// Path to the file when verifying.
        /// </param>
        /// <param name="result">
        /// A Win32 error code.
        /// </param>
        /// <param name="error">
        /// Detailed error when verification fails.
        /// </param>
        /// <returns>
        /// True when verification is successful; false otherwise.
        /// </returns>
        [return: MarshalAs(UnmanagedType.Bool)]
        private static bool ProcessResult(string fileName, UInt32 result, out string error)
        {
            if (result == (UInt32)StatusCode.ERROR_SUCCESS)
            {
                error = null;
                return true;
            }
            else if (result == (UInt32)StatusCode.TRUST_E_NOSIGNATURE)
            {
                // After TRUST_E_NOSIGNATURE the last Win32 error shows why. SetLastError = true on
                // the import keeps that value available here.
                result = (UInt32)Marshal.GetLastWin32Error();
                // If the last error says the file was not found but the file does exist, the file
                // is simply unsigned, so the no-signature code is reported instead.
                if (result == (UInt32)StatusCode.ERROR_FILE_NOT_FOUND && File.Exists(fileName))
                {
                    result = (UInt32)StatusCode.TRUST_E_NOSIGNATURE;
                }
            }

            // Any other code becomes the system message text for that HRESULT or Win32 error.
            error = (new Win32Exception((int)result)).Message;
            return false;
        }

        /// <summary>
        /// Call the WinVerifyTrust method to verify the signed file.
        /// </summary>
        /// <param name="fileName">
        /// Path to the file to verify.
        /// </param>
        /// <param name="error">
        /// Detailed error when verification fails.
        /// </param>
        /// <returns>
        /// True when verification is successful; false otherwise.
        /// </returns>
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static bool VerifyEmbeddedSignature(string fileName, out string error)
        {
            error = null;
            IntPtr trustData = IntPtr.Zero;
            IntPtr pointer = IntPtr.Zero;
            bool result = false;
            try
            {
                // The file info has to exist first, because WINTRUST_DATA holds a pointer to it.
                pointer = CreateWinTrustFileInfo(fileName);
                if (pointer == IntPtr.Zero)
                {
                    error = "Unable to create WINTRUST_FILE_INFO.";
                    return false;
                }
                
                trustData = CreateWinTrustData(pointer);
                if (trustData == IntPtr.Zero)
                {
                    error = "Unable to create WINTRUST_DATA.";
                    return false;
                }

                // A value of -1 for hWnd means no interactive window is used.
                var hWnd = INVALID_HANDLE_VALUE;
                var action = WINTRUST_ACTION_GENERIC_VERIFY_V2;
                var status = WinVerifyTrust(hWnd, ref action, trustData);
                result = ProcessResult(fileName, status, out error);
            }
            finally
            {
                // Both blocks are freed on every path, including the early returns inside try.
                if (pointer != IntPtr.Zero)
                {
                    DestroyStructureAndFreeMemory(ref pointer, typeof(WINTRUST_FILE_INFO));
                }

                if (trustData != IntPtr.Zero)
                {
                    DestroyStructureAndFreeMemory(ref trustData, typeof(WINTRUST_DATA));
                }
            }
            
            return result;
        }
    }
}
