using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace Syrator.Hardware.Msr
{
    /// <summary>
    ///  The UIC213U MSR supports both HID usb class implementation as well as
    ///  USB keyboard emylations.  This allows the driver to support one native
    ///  driver to be used for both.
    /// 
    /// </summary>
    class Uic213UHid : UsbMSR
    {
        // The Unique Identifier of this Card Reader
        public const int UicVendorID = 0x6352;

        // The two known Product IDs for this Reader
        public const int HIDMSRKeyBoardEmulProdID = 1;
        public const int HIDMSRVendDefProdID = 0x213B;

        // Device Value Usages

        // Usage Page for data on all Card Readers
        public const System.UInt16 UPG_MSR = 0xFF00;

        // Start to finish Report Value Usages

        // Track 1 Decode Status byte on the fist report returned on a swipe.
        public const int UID_TRACK_1_DECODE_STATUS = 0x20;

        // Track 2 Decode Status byte on the fist report returned on a swipe.
        public const int UID_TRACK_2_DECODE_STATUS = 0x21;

        // Track 3 Decode Status byte on the fist report returned on a swipe.
        public const int UID_TRACK_3_DECODE_STATUS = 0x22;

        // Track 1 Length in Bytes on the fist report returned on a swipe.
        public const int UID_TRACK_1_LEN = 0x28;

        // Track 2 Length in Bytes on the fist report returned on a swipe.
        public const int UID_TRACK_2_LEN = 0x29;

        // Track 3 Length in Bytes on the fist report returned on a swipe.
        public const int UID_TRACK_3_LEN = 0x2a;

        // Track 1 Data array on the second report returned on a swipe.
        public const int UID_TRACK_1_DATA = 0x30;

        // Track 2 Data array on the second report returned on a swipe.
        public const int UID_TRACK_2_DATA = 0x31;

        // Track 3 Data array on the second report returned on a swipe.
        public const int UID_TRACK_3_DATA = 0x32;

        // Card Encode Type on the second report returned on a swipe.
        public const int UID_CARD_ENCODE_TYPE = 0x38;

        public const int UID_DEVICE_SERIAL_NUMBER = 0x40;

        #region UsbMSR Overrides
        /// <summary>
        /// Scans every present HID interface and keeps the first one whose vendor and product IDs
        /// match this reader and whose capabilities can be read. The loop ends only on a match or
        /// when SetupDiEnumDeviceInterfaces reports no more items, and that second path returns
        /// false with HidDevice reset to InvalidHandleValue.
        /// </summary>
        protected override bool DetectDevice()
        {
            Guid guidHid;
            bool quitEnumeration;
            uint MemberIndex;
            UsbMSR.DeviceInterfaceData32 DeviceInformation;
            UsbMSR.DeviceInterfaceData64 DeviceInformation64;
            UsbMSR.DeviceInterfaceDetailData OneDeviceInfoDetail;

            uint BytesReturned = 0;
            String DevicePath;

            bool result;
            int lastError;
            IntPtr hDevInfo;

            DeviceInformation = new UsbMSR.DeviceInterfaceData32();
            DeviceInformation64 = new UsbMSR.DeviceInterfaceData64();
            OneDeviceInfoDetail = new UsbMSR.DeviceInterfaceDetailData();

            // Get the METHOD we use to scan the System for devices

            UsbMSR.HidD_GetHidGuid(out guidHid);

            // Get the Device Information Set for the System
            hDevInfo = UsbMSR.SetupDiGetClassDevs(ref guidHid, null, IntPtr.Zero,
                                                         UsbMSR.DIGCF_PRESENT | UsbMSR.DIGCF_DEVICEINTERFACE);

            // Base on the rules for the "class" this will always succeed

            if (hDevInfo == IntPtr.Zero)
            {
                return false;
            }

            quitEnumeration = false;
            MemberIndex = 0;

            // Enumerate card readers until we either find one or
            // run out of devices

            do
            {
                // Enumerate all of the Devices in the System
                if (IntPtr.Size == 4)
                {
                    DeviceInformation.Size = Marshal.SizeOf(DeviceInformation);
                    result = UsbMSR.SetupDiEnumDeviceInterfaces32(hDevInfo, 0, ref guidHid, MemberIndex, ref DeviceInformation);
                }
                else
                {
                    DeviceInformation64.Size = Marshal.SizeOf(DeviceInformation64);
                    result = UsbMSR.SetupDiEnumDeviceInterfaces64(hDevInfo, 0, ref guidHid, MemberIndex, ref DeviceInformation64);
                }

                // Nothing more to check
                if (!result)
                {
                    HidDevice = UsbMSR.InvalidHandleValue;
                    return false;
                } 

                if (HidDevice != UsbMSR.InvalidHandleValue)
                {
                    // Have a device, possibly from last pass, better let go
                    UsbMSR.SetupDiDestroyDeviceInfoList(hDevInfo);
                }

                // The first call passes no buffer on purpose. It is expected to fail with
                // ERROR_INSUFFICIENT_BUFFER and to fill BytesReturned with the size needed for the
                // detail data.
                if (IntPtr.Size == 4)
                {
                    result = UsbMSR.SetupDiGetDeviceInterfaceDetail32(hDevInfo, ref DeviceInformation, IntPtr.Zero,
                                                            0, ref BytesReturned, IntPtr.Zero);
                }
                else
                {
                    result = UsbMSR.SetupDiGetDeviceInterfaceDetail64(hDevInfo, ref DeviceInformation64, IntPtr.Zero,
                                                            0, ref BytesReturned, IntPtr.Zero);                    
                }

                // Since we know we don't pass in a valid pointer, if we fail differently, we really fail
                lastError = Marshal.GetLastWin32Error();

                // Any other result from the sizing call skips this interface, and enumeration
                // moves on to the next index.
                if (!result && (lastError == UsbMSR.ERROR_INSUFFICIENT_BUFFER))
                {
                    // Got the size, allocate the return buffer
                    OneDeviceInfoDetail = new DeviceInterfaceDetailData();

                    // cbSize must be the size of the fixed header as Windows defines it, not the
                    // size of the whole managed struct. That is 5 in a 32-bit process and 8 in a
                    // 64-bit one, and any other value fails the call.
                    if (IntPtr.Size == 4)
                    {
                        OneDeviceInfoDetail.Size = 5;
                    }
                    else
                    {
                        OneDeviceInfoDetail.Size = 8;
                    }

                    if (IntPtr.Size == 4)
                    {
                        result = UsbMSR.SetupDiGetDeviceInterfaceDetail32(hDevInfo, ref DeviceInformation, ref OneDeviceInfoDetail,
                                                          BytesReturned, ref BytesReturned, IntPtr.Zero);
                    }
                    else
                    {
                        result = UsbMSR.SetupDiGetDeviceInterfaceDetail64(hDevInfo, ref DeviceInformation64, ref OneDeviceInfoDetail,
                                                          BytesReturned, ref BytesReturned, IntPtr.Zero);
                    }

                    lastError = Marshal.GetLastWin32Error();

                    DevicePath = OneDeviceInfoDetail.DevicePath;

                    SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();

                    sa.lpSecurityDescriptor = IntPtr.Zero;
                    sa.bInheritHandle = 1;   // Allow this handle to be inherited by child processes
                    sa.nLength = Marshal.SizeOf(sa);


                    // The reader is first opened for read and write with no sharing, in overlapped
                    // mode, so that reports can be read asynchronously.
                    HidDevice = UsbMSR.CreateFile(DevicePath,
                                                  UsbMSR.GENERIC_READ | UsbMSR.GENERIC_WRITE,
                                                  0,
                                                  IntPtr.Zero,
                                                  UsbMSR.OPEN_EXISTING,
                                                  UsbMSR.FILE_FLAG_OVERLAPPED,
                                                  IntPtr.Zero);

                    // Couldn't open in sharing mode, try for more exclusive
                    if (HidDevice == UsbMSR.InvalidHandleValue)
                    {
                        // If that fails, it is opened again with zero access rights. Such a handle
                        // still allows attribute and capability queries, so the ID check below can
                        // still identify the device.
                        HidDevice = UsbMSR.CreateFile(DevicePath,
                                                 0,
                                                 0,
                                                 IntPtr.Zero,
                                                 UsbMSR.OPEN_EXISTING,
                                                 UsbMSR.FILE_FLAG_OVERLAPPED,
                                                 IntPtr.Zero);
                    }

                    // Was able to open for read and write perfect
                    if (HidDevice != UsbMSR.InvalidHandleValue)
                    {
                        DeviceAttributes.Size = Marshal.SizeOf(DeviceAttributes);

                        // Get VID and PID of this device
                        result = UsbMSR.HidD_GetAttributes(HidDevice, out DeviceAttributes);

                        // Every path that does not match, or whose HID query fails, closes the
                        // handle. This leaves HidDevice invalid before the next index is tried, so
                        // a handle that is still open after the loop always belongs to a matched
                        // reader.
                        if (result)
                        {
                            // Check that this is one of the known readers
                            if ((DeviceAttributes.VendorID == UicVendorID) && (DeviceAttributes.ProductID == HIDMSRVendDefProdID || DeviceAttributes.ProductID == HIDMSRKeyBoardEmulProdID))
                            {
                                // Get Preparsed Data
                                result = UsbMSR.HidD_GetPreparsedData(HidDevice, out PreparsedData);

                                // Get capabilities
                                if (result)
                                {
                                    if (UsbMSR.HidP_GetCaps(PreparsedData, out Capabilities) == UsbMSR.HIDP_STATUS_SUCCESS)
                                    {
                                        // this is a successful device detection!
                                        quitEnumeration = true;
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
                // Advances to the next interface. SetupAPI indexes are zero-based and contiguous.
                MemberIndex = MemberIndex + 1;
            } while (!quitEnumeration);

            if ((HidDevice != UsbMSR.InvalidHandleValue))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Expects ReadBuffer to hold a complete input report of Capabilities.InputReportByteLength
        /// bytes, and InitRead to have sized the track arrays. Any HID parse failure throws, and no
        /// data is stored or posted for that swipe.
        /// </summary>
        protected override bool ProcessSwipe()
        {
            String track1Data = string.Empty;
            String track2Data = string.Empty;
            String track3Data = string.Empty;
            string CardData = "";
            
            // Access the value/usage pairs to get the decode status for track1
            if (UsbMSR.HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_1_DECODE_STATUS, out Tk1DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on Tk1DcdSts");
            }
            // Access the value/usage pairs to get the decode status for track2
            if (UsbMSR.HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_2_DECODE_STATUS, out Tk2DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on Tk2DcdSts");
            }

            // Access the value/usage pairs to get the decode status for track3
            if (UsbMSR.HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_3_DECODE_STATUS, out Tk3DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on Tk3DcdSts");
            }

            // Access the value/usage pairs to get the length in bytes of the data on track1
            if (UsbMSR.HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_1_LEN, out Tk1Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on Tk1Len");
            }
            // Access the value/usage pairs to get the length in bytes of the data on track2
            if (UsbMSR.HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_2_LEN, out Tk2Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on Tk2Len");
            }
            // Access the value/usage pairs to get the length in bytes of the data on track3
            if (UsbMSR.HidP_GetUsageValue(0, UPG_MSR, 0, UID_TRACK_3_LEN, out Tk3Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on Tk3Len");
            }
            
            // Access the value/usage pairs to get the data on track1
            if (UsbMSR.HidP_GetUsageValueArray(0, UPG_MSR, 0, UID_TRACK_1_DATA, Tk1Data, Tk1RptDataLen, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValueArray Failed on Tk1Data");
            }
            
            // Convert the data to a string - throw out the "%" and the "?" - notified by firmware team 12/2016
            track1Data = System.Text.Encoding.UTF8.GetString(Tk1Data, 0, Tk1Len);
            // Drops the first and last character, then one more trailing '?' if one is left. For
            // example, "%B123?X" becomes "B123?" and then "B123". Strings shorter than two
            // characters are kept as they are.
            if (track1Data.Length >= 2)
            {
                track1Data = track1Data.Substring(1, track1Data.Length - 2);
                if (track1Data.Last() == '?')
                {
                    track1Data = track1Data.Substring(0, track1Data.Length - 1);
                }
            }

            // Access the value/usage pairs to get the data on track2
            if (UsbMSR.HidP_GetUsageValueArray(0, UPG_MSR, 0, UID_TRACK_2_DATA, Tk2Data, Tk2RptDataLen, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValueArray Failed on Tk2Data");
            }
            
            // Convert the data to a string - throw out the ";" and the "?" - notified by firmware team 12/2016
            track2Data = System.Text.Encoding.UTF8.GetString(Tk2Data, 0, Tk2Len);
            // Uses the same trimming as track 1. For example, ";4111=25?X" becomes "4111=25".
            if (track2Data.Length >= 2)
            {
                track2Data = track2Data.Substring(1, track2Data.Length - 2);
                if (track2Data.Last() == '?')
                {
                    track2Data = track2Data.Substring(0, track2Data.Length - 1);
                }
            }

            // Access the value/usage pairs to get the data on track3
            if (UsbMSR.HidP_GetUsageValueArray(0, UPG_MSR, 0, UID_TRACK_3_DATA, Tk3Data, Tk3RptDataLen, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValueArray Failed on Tk3Data");
            }
            
            // Convert the data to a string - throw out the ";" and the "?" - notified by firmware team 12/2016
            track3Data = System.Text.Encoding.UTF8.GetString(Tk3Data, 0, Tk3Len);
            // Uses the same trimming as tracks 1 and 2.
            if (track3Data.Length >= 2)
            {
                track3Data = track3Data.Substring(1, track3Data.Length - 2);
                if (track3Data.Last() == '?')
                {
                    track3Data = track3Data.Substring(0, track3Data.Length - 1);
                }
            }

            // Access the value/usage pairs to get the Card Encode Type.
            if (UsbMSR.HidP_GetUsageValue(0, UPG_MSR, 0, UID_CARD_ENCODE_TYPE, out nCardEncodeType, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetUsageValue Failed on CardEncodeType");
            }

            // Buffer the TRACK 1 and TRACK 2 Data and pass the
            // track data on

            // Format Message length as 3-chars (that's the reason for the 8 plus the length)
            CardData = String.Format("{0:D3}T1{1:D3}{2}T2{3:D3}{4}", 8 + track1Data.Length + track2Data.Length, track1Data.Length, track1Data, track2Data.Length, track2Data);
            
            // Clear the buffer at the start of the new card swipe entry
            ClearData();

            // Insert the new charters into the buffer
            SetData(CardData);
                                                                     
            // Passes on the trimmed strings for all three tracks, including any that are empty.
            PostData(track1Data, track2Data, track3Data);

            return true;
        }

        /// <summary>
        /// Initiates a read from the HID device
        /// </summary>
        protected override void InitRead()
        {
            HidValueCaps ValueCaps;
            short UsageLength;

            ReadBuffer = new byte[Capabilities.InputReportByteLength];

            // Get the Report Length in Bytes for Track1 data            
            UsageLength = 1;
            if (UsbMSR.HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_1_DATA, out ValueCaps, out UsageLength, PreparsedData) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed on Track 1 data length");
            }

            if (UsageLength == 1)
            {
                // The ReportCount of the track data usage is taken as the size of the matching
                // track data array, and it is passed as the array length to
                // HidP_GetUsageValueArray.
                Tk1RptDataLen = ValueCaps.ReportCount;
            }
            else
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 1 data length");
            }

            // Get the Report Length in Bytes for Track2 data            
            UsageLength = 1;
            if (UsbMSR.HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_2_DATA, out ValueCaps, out UsageLength, PreparsedData) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed on Track 2 data length");
            }

            if (UsageLength == 1)
            {
                Tk2RptDataLen = ValueCaps.ReportCount;
            }
            else
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 2 data length");
            }

            // Get the Report Length in Bytes for Track3 data            
            UsageLength = 1;
            if (UsbMSR.HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_3_DATA, out ValueCaps, out UsageLength, PreparsedData) != UsbMSR.HIDP_STATUS_SUCCESS)
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed on Track 3 data length");
            }

            if (UsageLength == 1)
            {
                Tk3RptDataLen = ValueCaps.ReportCount;
            }
            else
            {
                throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 3 data length");
            }

            // Create the buffers to read track data strings
            Tk1Data = new byte[Tk1RptDataLen];
            Tk2Data = new byte[Tk2RptDataLen];
            Tk3Data = new byte[Tk3RptDataLen];            
        }

        /// <summary>
        /// Initializes the reader state and its locking object
        /// </summary>
        public Uic213UHid()
        {           
            // Always start off OK
            ShutDown = false;

            // Create the Locking Object for Multi-thread reentrancy guard
            LockObject = new Object();
        }

        // Zero delay, not multi threaded
        public override void WaitForSwipeEvent()
        {
            // Only re-allocates the report and track buffers and returns at once. It does not
            // block waiting for a swipe.
            InitRead();
        }

        /// <summary>
        /// This is a real hardware reader.
        /// </summary>
        public override bool IsDummyReader()
        {
            return false;
        }

        #endregion UsbMSR Overrides
    }
}
