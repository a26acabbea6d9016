/*
 * Drives a USB HID card reader through Windows HID and SetupAPI calls, on top of the UsbMSR base.
 * DetectDevice walks the present HID interfaces and keeps the first open handle whose vendor and
 * product IDs match, along with its preparsed data and capabilities. InitRead, called from
 * WaitForSwipeEvent, uses those capabilities to size the report buffer and the three track arrays
 * that ProcessSwipe reads. ProcessSwipe pulls status, length and data values out of the report in
 * ReadBuffer, stores a combined string and posts the three tracks. MagtekDynamag reuses all of
 * this and changes only the product ID.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Syrator.Hardware.Msr
{
    class MagTekHID : UsbMSR
    {
        /// <summary>
        /// Compared against the vendor ID that HidD_GetAttributes returns. A device with product ID
        /// 1 is accepted alongside the one GetProductId returns.
        /// </summary>
        public const int MagTekVendorID     = 0x0801;
        public const int HIDMSRKeyBoardEmulProdID = 0x0001;

        /// <summary>
        /// Values of the card encode type usage, which ProcessSwipe reads into nCardEncodeType.
        /// </summary>
        public const byte MSD_CET_ISO = 0x00;
        public const byte MSD_CET_AAMVA = 0x01;
        public const byte MSD_CET_CA = 0x02;
        public const byte MSD_CET_BLANK = 0x03;
        public const byte MSD_CET_OTHER = 0x04;
        public const byte MSD_CET_UNDETERMINED = 0x05;
        public const byte MSD_CET_NONE = 0x06;

        /// <summary>
        /// Vendor-defined HID usage page (0xFF00 lies in the range HID reserves for vendors). The
        /// usage IDs below select the per-track status, length and data values and the encode type
        /// within that page.
        /// </summary>
        public const UInt16 UPG_MSR = 0xFF00;
        public const int UID_TRACK_1_DECODE_STATUS = 0x20;
        public const int UID_TRACK_2_DECODE_STATUS = 0x21;
        public const int UID_TRACK_3_DECODE_STATUS = 0x22;
        public const int UID_TRACK_1_LEN = 0x28;
        public const int UID_TRACK_2_LEN = 0x29;
        public const int UID_TRACK_3_LEN = 0x2A;
        public const int UID_TRACK_1_DATA = 0x30;
        public const int UID_TRACK_2_DATA = 0x31;
        public const int UID_TRACK_3_DATA = 0x32;
        public const int UID_CARD_ENCODE_TYPE = 0x38;
        public const int UID_DEVICE_SERIAL_NUMBER = 0x40;

        /// <summary>
        /// The product ID that DetectDevice accepts besides HIDMSRKeyBoardEmulProdID. Subclasses
        /// override it to target another model.
        /// </summary>
        protected virtual int GetProductId()
        {
            return 2;
        }

        /// <summary>
        /// Returns true only after leaving the loop with a matching, open handle in HidDevice. When
        /// SetupDiEnumDeviceInterfaces runs out of interfaces, it stores InvalidHandleValue and
        /// returns false, and it also returns false if the device list cannot be built.
        /// </summary>
        protected override bool DetectDevice()
        {
            Guid HidGuid;
            UInt32 iDevice;
            bool bFound;
            bool bResult;
            IntPtr lpDeviceInfo;
            UInt32 RequiredSize = 0;

            DeviceInterfaceData32 DevInfoData32 = new DeviceInterfaceData32();
            DeviceInterfaceData64 DevInfoData64 = new DeviceInterfaceData64();

            DeviceInterfaceDetailData DevInfDetailData = new DeviceInterfaceDetailData();

            HidD_GetHidGuid(out HidGuid);
            // DIGCF_PRESENT limits the list to attached devices, and DIGCF_DEVICEINTERFACE makes
            // it a list of HID interfaces rather than device nodes.
            lpDeviceInfo = SetupDiGetClassDevs(ref HidGuid, null, IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);

            if (lpDeviceInfo == IntPtr.Zero)
                return false;

            bFound = false;

            iDevice = 0;
            while (true)
            {
                // The 32-bit and 64-bit structure variants differ in layout, so each call is
                // chosen by pointer size. Size must be set before each enumeration call.
                if (IntPtr.Size == 4)
                {
                    DevInfoData32.Size = Marshal.SizeOf(DevInfoData32);
                    if (!SetupDiEnumDeviceInterfaces32(lpDeviceInfo, 0, ref HidGuid, iDevice, ref DevInfoData32))
                    {
                        HidDevice = InvalidHandleValue;
                        return false;
                    }
                }
                else
                {
                    DevInfoData64.Size = Marshal.SizeOf(DevInfoData64);
                    if (!SetupDiEnumDeviceInterfaces64(lpDeviceInfo, 0, ref HidGuid, iDevice, ref DevInfoData64))
                    {
                        HidDevice = InvalidHandleValue;
                        return false;
                    }
                }

                if (IntPtr.Size == 4)
                {
                    // A first call with no buffer only reports RequiredSize. It is expected to
                    // fail with ERROR_INSUFFICIENT_BUFFER, and that is the only outcome that goes
                    // on to open the device; any other result moves straight to the next index.
                    bResult = SetupDiGetDeviceInterfaceDetail32(lpDeviceInfo, ref DevInfoData32, IntPtr.Zero, 0, ref RequiredSize, IntPtr.Zero);
                }
                else
                {
                    bResult = SetupDiGetDeviceInterfaceDetail64(lpDeviceInfo, ref DevInfoData64, IntPtr.Zero, 0, ref RequiredSize, IntPtr.Zero);
                }
                // Read right after the call, before any other API call can overwrite the last
                // error.
                int iLastWin32Error = Marshal.GetLastWin32Error();
                if (!bResult && iLastWin32Error == ERROR_INSUFFICIENT_BUFFER)
                {
                    DevInfDetailData = new DeviceInterfaceDetailData();

                    if (IntPtr.Size == 4)
                    {
                        // SetupAPI checks this field against the fixed part of the detail
                        // structure, whose size is 5 in a 32-bit process and 8 in a 64-bit one. A
                        // wrong value makes the call fail, and the real buffer size is passed
                        // separately as RequiredSize.
                        DevInfDetailData.Size = 5;
                    }
                    else
                    {
                        DevInfDetailData.Size = 8;
                    }

                    if (IntPtr.Size == 4)
                    {
                        _ = SetupDiGetDeviceInterfaceDetail32(lpDeviceInfo, ref DevInfoData32, ref DevInfDetailData, RequiredSize, ref RequiredSize, IntPtr.Zero);
                    }
                    else
                    {
                        _ = SetupDiGetDeviceInterfaceDetail64(lpDeviceInfo, ref DevInfoData64, ref DevInfDetailData, RequiredSize, ref RequiredSize, IntPtr.Zero);
                    }
                    iLastWin32Error = Marshal.GetLastWin32Error();
                    string strDevPath = DevInfDetailData.DevicePath;
                    SECURITY_ATTRIBUTES sattr = new SECURITY_ATTRIBUTES();
                    sattr.lpSecurityDescriptor = IntPtr.Zero;
                    sattr.bInheritHandle = 1;
                    sattr.nLength = Marshal.SizeOf(sattr);
                    // Opened for read and write with overlapped I/O and no sharing. If that open
                    // fails, a zero-access open is tried, which still allows the attribute and
                    // capability queries below.
                    HidDevice = CreateFile(strDevPath, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
                    if (HidDevice == InvalidHandleValue)
                    {
                        HidDevice = CreateFile(strDevPath, 0, 0, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
                    }
                    if (HidDevice != InvalidHandleValue)
                    {
                        DeviceAttributes.Size = Marshal.SizeOf(DeviceAttributes);
                        if (HidD_GetAttributes(HidDevice, out DeviceAttributes) == true)
                        {
                            // Example: a device reporting vendor 0x0801 and product 2 matches here
                            // for MagTekHID, product 17 matches for MagtekDynamag, and product 1
                            // matches for both.
                            if ((DeviceAttributes.VendorID == MagTekVendorID) && ((DeviceAttributes.ProductID == GetProductId()) || (DeviceAttributes.ProductID == HIDMSRKeyBoardEmulProdID)))
                            {
                                if (HidD_GetPreparsedData(HidDevice, out PreparsedData) == true)
                                {
                                    if (HidP_GetCaps(PreparsedData, out Capabilities) == HIDP_STATUS_SUCCESS)
                                    {
                                        // The handle, PreparsedData and Capabilities stay in the
                                        // base fields for the read path. Each rejected check calls
                                        // CloseDevice, so the handle is released before the next
                                        // interface is tried.
                                        bFound = true;
                                    }
                                    else
                                    {
                                        CloseDevice();
                                    }
                                }
                                else
                                {
                                    CloseDevice();
                                }
                            }
                            else
                            {
                                CloseDevice();
                            }
                        }
                        else
                        {
                            CloseDevice();
                        }
                    }
                }
                ++iDevice;
                // Leaves the loop with the matching handle. Otherwise the loop tries the next
                // index until enumeration fails.
                if (bFound && HidDevice != InvalidHandleValue)
                {
                    SetupDiDestroyDeviceInfoList(lpDeviceInfo);
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Every HidP call reads from the same report in ReadBuffer and is given
        /// Capabilities.InputReportByteLength as the report length. Any non-success status throws,
        /// so a partly decoded swipe never reaches SetData or PostData.
        /// </summary>
        protected override bool ProcessSwipe()
        {
            string strTk1Data = string.Empty;
            string strTk2Data = string.Empty;
            string strTk3Data = string.Empty;


            if (HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_1_DECODE_STATUS, out Tk1DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on UID_TRACK_1_DECODE_STATUS");
            }
            if (HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_2_DECODE_STATUS, out Tk2DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on UID_TRACK_2_DECODE_STATUS");
            }
            if (HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_3_DECODE_STATUS, out Tk3DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on UID_TRACK_3_DECODE_STATUS");
            }

            // The lengths land in base-class fields, and they then limit how many bytes of each
            // track's data array are decoded.
            if (HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_1_LEN, out Tk1Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on UID_TRACK_1_LEN");
            }
            if (HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_2_LEN, out Tk2Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on UID_TRACK_2_LEN");
            }
            if (HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_3_LEN, out Tk3Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on UID_TRACK_3_LEN");
            }

            // The array call copies the track's full report count, which InitRead set as the array
            // size. Only the first Tk1Len bytes are then decoded as UTF-8, and GetString throws if
            // that length exceeds the array.
            if (HidP_GetUsageValueArray(0, UPG_MSR, 0, UID_TRACK_1_DATA, Tk1Data, ((UInt16)Tk1RptDataLen), PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValueArray Failed on Tk1Data");
            }
            strTk1Data = Encoding.UTF8.GetString(Tk1Data, 0, Tk1Len);
            // Drops the first and last character when there are at least two. Example: a decoded
            // "ABCDEF" becomes "BCDE", while a one-character or empty string is kept as it is.
            if (strTk1Data.Length >= 2)
            {
                strTk1Data = strTk1Data.Substring(1, strTk1Data.Length - 2);
            }
            if (HidP_GetUsageValueArray(0, UPG_MSR, 0, UID_TRACK_2_DATA, Tk2Data, ((UInt16)Tk2RptDataLen), PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValueArray Failed on UID_TRACK_2_DATA");
            }
            strTk2Data = Encoding.UTF8.GetString(Tk2Data, 0, Tk2Len);
            if (strTk2Data.Length >= 2)
            {
                strTk2Data = strTk2Data.Substring(1, strTk2Data.Length - 2);
            }
            if (HidP_GetUsageValueArray(0, UPG_MSR, 0, UID_TRACK_3_DATA, Tk3Data, ((UInt16)Tk3RptDataLen), PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValueArray Failed on UID_TRACK_3_DATA");
            }
            strTk3Data = Encoding.UTF8.GetString(Tk3Data, 0, Tk3Len);
            if (strTk3Data.Length >= 2)
            {
                strTk3Data = strTk3Data.Substring(1, strTk3Data.Length - 2);
            }
            if (HidP_GetUsageValue(0, UPG_MSR, 0, UID_CARD_ENCODE_TYPE, out nCardEncodeType, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on UID_CARD_ENCODE_TYPE");
            }

            // Only tracks 1 and 2 go into the stored string; track 3 is only posted. The leading
            // number is 8 plus both track lengths, and every number is written as three digits.
            // Example: a 20-character track 1 and a 15-character track 2 give "043T1020", then
            // track 1, then "T2015", then track 2.
            string strRtn = string.Format("{0:D3}T1{1:D3}{2}T2{3:D3}{4}", (8 + strTk1Data.Length + strTk2Data.Length), strTk1Data.Length, strTk1Data, strTk2Data.Length, strTk2Data);
            ClearData();
            SetData(strRtn);
            PostData(strTk1Data, strTk2Data, strTk3Data);
            return true;
        }

        /// <summary>
        /// Sizes the read buffers from the device's capabilities, so it needs the PreparsedData and
        /// Capabilities that DetectDevice filled in.
        /// </summary>
        protected override void InitRead()
        {
            HidValueCaps ValCaps = new HidValueCaps();
            short numValCaps = 1;
            // Initialize a report buffer.
            ReadBuffer = new byte[Capabilities.InputReportByteLength];
            // The ReportCount of the track's value capability is how many data bytes the report
            // holds for that track, and ProcessSwipe passes it as the array length. Example: a
            // report count of 110 yields a 110-byte Tk1Data.
            if (HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_1_DATA, out ValCaps, out numValCaps, PreparsedData) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed on Track 1 data length");
            }
            else
            {
                // Exactly one value cap per data usage is required. Otherwise the data array
                // size would be ambiguous.
                if (numValCaps == 1)
                {
                    Tk1RptDataLen = ValCaps.ReportCount;
                }
                else
                {
                    throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 1 data length");
                }
            }
            numValCaps = 1;
            if (HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_2_DATA, out ValCaps, out numValCaps, PreparsedData) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed on Track 2 data length");
            }
            else
            {
                if (numValCaps == 1)
                {
                    Tk2RptDataLen = ValCaps.ReportCount;
                }
                else
                {
                    throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 2 data length");
                }
            }
            numValCaps = 1;
            if (HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_3_DATA, out ValCaps, out numValCaps, PreparsedData) != HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed on Track 3 data length");
            }
            else
            {
                if (numValCaps == 1)
                {
                    Tk3RptDataLen = ValCaps.ReportCount;
                }
                else
                {
                    throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 3 data length");
                }
            }
            // The track arrays are allocated only after all three counts succeed, so any exception
            // leaves the previous track arrays in place.
            Tk1Data = new byte[Tk1RptDataLen];
            Tk2Data = new byte[Tk2RptDataLen];
            Tk3Data = new byte[Tk3RptDataLen];
        }

        /// <summary>
        /// Starts with ShutDown cleared and a new lock object in the base-class fields.
        /// </summary>
        public MagTekHID() : base()
        {
            ShutDown = false;
            LockObject = new object();
        }

        /// <summary>
        /// Only prepares the buffers and returns; it does not block waiting for a swipe.
        /// </summary>
        public override void WaitForSwipeEvent()
        {
            InitRead();
        }

        public override bool IsDummyReader()
        {
            return false;
        }
    }
}
