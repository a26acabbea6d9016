/*
 * Checks whether a file carries a valid embedded Authenticode signature by calling WinVerifyTrust
 * from wintrust.dll. VerifyEmbeddedSignature marshals a WINTRUST_FILE_INFO into unmanaged memory
 * and wraps its pointer in a WINTRUST_DATA block. It then runs the generic verify action with no
 * UI and no revocation checks, and turns the status into true or false plus a system error
 * message. The file info must be created before the data block, because the data block points at
 * it. Both blocks are destroyed and freed in a finally after the call.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    internal static class WinVerifyTrustInterop
    {
        /// <summary>
        /// SetLastError lets ProcessResult read the Win32 error that WinVerifyTrust leaves behind.
        /// The return value is a status code, zero on success.
        /// </summary>
        [DllImport("wintrust.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint WinVerifyTrust([In] IntPtr hWnd, [In] ref Guid pgActionID, [In] IntPtr pWinTrustData);

        /// <summary>
        /// Returns zero when given zero, so the caller can report the missing file info instead of
        /// passing a null pointer on.
        /// </summary>
        private static IntPtr CreateWinTrustData(IntPtr pWinTrustFileInfo)
        {
            if (pWinTrustFileInfo == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }

            int cbStruct = Marshal.SizeOf(typeof(WINTRUST_DATA));
            // The file choice makes WinVerifyTrust read pFile as a WINTRUST_FILE_INFO.
            // WTD_STATEACTION_IGNORE means no state handle is kept, so no closing call is needed
            // afterwards.
            WINTRUST_DATA winTrustData =
                new WINTRUST_DATA
                {
                    cbStruct = (uint)cbStruct,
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

            // The caller owns this block and must release it with DestroyStructureAndFreeMemory.
            IntPtr pWinTrustData = Marshal.AllocHGlobal(cbStruct);
            if (pWinTrustData != IntPtr.Zero)
            {
                // fDeleteOld is false because the block is fresh memory with nothing in it to
                // release.
                Marshal.StructureToPtr(winTrustData, pWinTrustData, false);
            }

            return pWinTrustData;
        }

        /// <summary>
        /// A null or empty name yields zero, which VerifyEmbeddedSignature reports as "Unable to
        /// create WINTRUST_FILE_INFO."
        /// </summary>
        private static IntPtr CreateWinTrustFileInfo(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return IntPtr.Zero;
            }

            int cbStruct = Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
            WINTRUST_FILE_INFO winTrustFileInfo = new WINTRUST_FILE_INFO
            {
                cbStruct = (uint)cbStruct,
                pcwszFilePath = fileName,
                hFile = IntPtr.Zero,
                pgKnownSubject = IntPtr.Zero,
            };

            IntPtr pWinTrustFileInfo = Marshal.AllocHGlobal(cbStruct);
            if (pWinTrustFileInfo != IntPtr.Zero)
            {
                // Marshaling copies pcwszFilePath into a separately allocated unmanaged string.
                // That is why the block is released with DestroyStructure before FreeHGlobal.
                Marshal.StructureToPtr(winTrustFileInfo, pWinTrustFileInfo, false);
            }

            return pWinTrustFileInfo;
        }

        /// <summary>
        /// Passed as hWnd, this value tells WinVerifyTrust that there is no interactive user, so it
        /// shows no dialogs.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

        /// <summary>
        /// Sequential layout copies the fields in declared order, so their order and types must
        /// match the native WINTRUST_DATA. cbStruct carries the marshaled size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public UIChoice dwUIChoice;
            public RevocationChecks fdwRevocationChecks;
            public UnionChoice dwUnionChoice;
            public IntPtr pFile;
            public StateAction dwStateAction;
            public IntPtr hWVTStateData;
            public string pwszURLReference;
            public ProvFlags dwProvFlags;
            public UIContext dwUIContext;
        }

        /// <summary>
        /// With CharSet.Unicode, pcwszFilePath marshals as a pointer to a Unicode string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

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

        private enum RevocationChecks : uint
        {
            WTD_REVOKE_NONE = 0x00000000,
            WTD_REVOKE_WHOLECHAIN = 0x00000001,
        }

        private enum StateAction : uint
        {
            WTD_STATEACTION_IGNORE = 0x00000000,
            WTD_STATEACTION_VERIFY = 0x00000001,
            WTD_STATEACTION_CLOSE = 0x00000002,
            WTD_STATEACTION_AUTO_CACHE = 0x00000003,
            WTD_STATEACTION_AUTO_CACHE_FLUSH = 0x00000004,
        }

        /// <summary>
        /// ProcessResult compares only against ERROR_SUCCESS, ERROR_FILE_NOT_FOUND and
        /// TRUST_E_NOSIGNATURE.
        /// </summary>
        private enum StatusCode : uint
        {
            ERROR_SUCCESS = 0x00000000,
            ERROR_FILE_NOT_FOUND = 0x00000002,
            TRUST_E_PROVIDER_UNKNOWN = 0x800b0001,
            TRUST_E_ACTION_UNKNOWN = 0x800b0002,
            TRUST_E_SUBJECT_FORM_UNKNOWN = 0x800b0003,
            TRUST_E_SUBJECT_NOT_TRUSTED = 0x800b0004,
            DIGSIG_E_ENCODE = 0x800b0005,
            DIGSIG_E_DECODE = 0x800b0006,
            DIGSIG_E_EXTENSIBILITY = 0x800b0007,
            DIGSIG_E_CRYPTO = 0x800b0008,
            PERSIST_E_SIZEDEFINITE = 0x800b0009,
            PERSIST_E_SIZEINDEFINITE = 0x800b000A,
            PERSIST_E_NOTSELFSIZING = 0x800b000B,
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

        private enum UIChoice : uint
        {
            WTD_UI_ALL = 1,
            WTD_UI_NONE = 2,
            WTD_UI_NOBAD = 3,
            WTD_UI_NOGOOD = 4,
        }

        private enum UIContext : uint
        {
            WTD_UICONTEXT_EXECUTE = 0,
            WTD_UICONTEXT_INSTALL = 1,
        }

        private enum UnionChoice : uint
        {
            WTD_CHOICE_FILE = 1,
            WTD_CHOICE_CATALOG = 2,
            WTD_CHOICE_BLOB = 3,
            WTD_CHOICE_SIGNER = 4,
            WTD_CHOICE_CERT = 5,
        }

        /// <summary>
        /// Releases a block made by CreateWinTrustFileInfo or CreateWinTrustData. DestroyStructure
        /// frees the marshaled string fields, and finally runs FreeHGlobal even if that throws. The
        /// pointer is then zeroed, so a second call does nothing.
        /// </summary>
        private static void DestroyStructureAndFreeMemory(ref IntPtr pointer, Type structureType)
        {
            if (pointer == IntPtr.Zero)
            {
                return;
            }

            try
            {
                Marshal.DestroyStructure(pointer, structureType);
            }
            finally
            {
                Marshal.FreeHGlobal(pointer);
                pointer = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns true with a null error only for ERROR_SUCCESS; any other status returns false
        /// with a message text.
        /// </summary>
        private static bool ProcessResult(string fileName, uint result, out string error)
        {
            if (result == (uint)StatusCode.ERROR_SUCCESS)
            {
                error = null;
                return true;
            }

            // returns the last Win32 error,or the corresponding Win32 error for the given NTSTATUS error, of WinTrust specific return codes to standard Win32 errors
            if (result == (uint)StatusCode.TRUST_E_NOSIGNATURE)
            {
                // Example: for a missing file the last error is ERROR_FILE_NOT_FOUND (2), so the
                // message reports a missing file rather than a missing signature.
                result = (uint)Marshal.GetLastWin32Error();

                // If the last error says the file was not found but the file exists, that error is
                // not taken as the cause, and the no-signature status is restored.
                if (result == (uint)StatusCode.ERROR_FILE_NOT_FOUND && File.Exists(fileName))
                {
                    result = (uint)StatusCode.TRUST_E_NOSIGNATURE;
                }
            }

            // The uint is reinterpreted as an int, so 0x800B0100 becomes a negative value, and
            // Win32Exception takes the system message text for that code.
            Win32Exception ex = new Win32Exception((int)result);
            error = ex.Message;
            return false;
        }

        /// <summary>
        /// Returns true only when WinVerifyTrust reports success. error is null in that case and
        /// holds a message otherwise. There is no catch, so an exception from marshaling propagates
        /// after finally frees whatever was allocated.
        /// </summary>
        internal static bool VerifyEmbeddedSignature(string fileName, out string error)
        {
            error = null;

            IntPtr pWinTrustData = IntPtr.Zero;
            IntPtr pWinTrustFileInfo = IntPtr.Zero;

            bool success = false;

            try
            {
                pWinTrustFileInfo = CreateWinTrustFileInfo(fileName);

                if (pWinTrustFileInfo == IntPtr.Zero)
                {
                    error = "Unable to create WINTRUST_FILE_INFO.";
                    return false;
                }

                pWinTrustData = CreateWinTrustData(pWinTrustFileInfo);

                if (pWinTrustData == IntPtr.Zero)
                {
                    error = "Unable to create WINTRUST_DATA.";
                    return false;
                }

                // Copied into locals because a static readonly field cannot be passed by ref.
                IntPtr invalidHandle = INVALID_HANDLE_VALUE;
                Guid actionId = WINTRUST_ACTION_GENERIC_VERIFY_V2;
                uint result = WinVerifyTrust(invalidHandle, ref actionId, pWinTrustData);

                success = ProcessResult(fileName, result, out error);
            }
            finally
            {
                if (pWinTrustFileInfo != IntPtr.Zero)
                {
                    DestroyStructureAndFreeMemory(ref pWinTrustFileInfo, typeof(WINTRUST_FILE_INFO));
                }

                // Both blocks are released after the call, whether it succeeded, returned early or
                // threw.
                if (pWinTrustData != IntPtr.Zero)
                {
                    DestroyStructureAndFreeMemory(ref pWinTrustData, typeof(WINTRUST_DATA));
                }
            }

            return success;
        }
    }
}
