/*
 * Finds a card reader among present HID devices and reads swipes from its input reports.
 * DetectDevice walks the HID device interfaces with SetupAPI, opens each one and keeps the first
 * whose vendor and product IDs match and whose preparsed data and capabilities can be read.
 * WaitForSwipeEvent runs InitRead, which sizes the report buffer and the three track arrays from
 * those capabilities, so DetectDevice must succeed first. ProcessSwipe needs those buffers: it
 * pulls track status, lengths, bytes and card type out of ReadBuffer, trims each track, and stores
 * and posts the result the same way the serial reader does.
 */
using System;

namespace Syrator.Hardware.Msr
{
	/// <summary>
	/// IDTech HID device implementation
	/// </summary>
	internal class IDTechHID : UsbMSR
	{
		/// <summary>
		/// Clears the shutdown flag and gives this instance its own lock object for the base class
		/// to share.
		/// </summary>
		public IDTechHID()
		{
			ShutDown = false;
			LockObject = new object();
		}

		/// <summary>
		/// Compared against the attributes returned by HidD_GetAttributes. The vendor ID must
		/// match, together with any one of the three product IDs.
		/// </summary>
		public const int MagTekVendorID = 0x0ACD; /* MagTek VendorID          */
		public const int HIDMSRKeyBoardEmulProdID = 0x0001; /* USB HID MSR Keyboard Emulation     */
		public const int HIDMSRVendDefProdID = 0x0500; /* USB HID MSR Vendor Defined          */
		public const int HIDMSRVendDefProdID2 = 0x0510; /* USB HID MSR Vendor Defined          */
		/// <summary>
		/// The possible values of the card encode type that ProcessSwipe reads into
		/// nCardEncodeType.
		/// </summary>
		public const byte MSD_CET_ISO = 0x00; /* ISO format        */
		public const byte MSD_CET_AAMVA = 0x01; /* AAMVA format      */
		public const byte MSD_CET_CA = 0x02; /* California drv    */
		public const byte MSD_CET_BLANK = 0x03; /* Blank card        */
		public const byte MSD_CET_OTHER = 0x04; /* Some other format */
		public const byte MSD_CET_UNDETERMINED = 0x05; /* Undetermined type */
		public const byte MSD_CET_NONE = 0x06; /* No card           */

		/// <summary>
		/// The usage page and usage IDs passed to the HidP_* calls to pick each field out of an
		/// input report.
		/// </summary>
		public const ushort UPG_MSR = 0xFF00; /* Usage page for MSR HID Device*/
		public const int UID_TRACK_1_DECODE_STATUS = 0x20; /* track 1 status                       */
		public const int UID_TRACK_2_DECODE_STATUS = 0x21; /* track 2 status                       */
		public const int UID_TRACK_3_DECODE_STATUS = 0x22; /* track 3 status                       */
		public const int UID_TRACK_1_LEN = 0x28; /* track data length                    */
		public const int UID_TRACK_2_LEN = 0x29; /* track data length                    */
		public const int UID_TRACK_3_LEN = 0x2A; /* track data length                    */
		public const int UID_TRACK_1_DATA = 0x30; /* track data Array                     */
		public const int UID_TRACK_2_DATA = 0x31; /* track data Array                     */
		public const int UID_TRACK_3_DATA = 0x32; /* track data Array                     */
		public const int UID_CARD_ENCODE_TYPE = 0x38; /* Card type                            */
		public const int UID_DEVICE_SERIAL_NUMBER = 0x40; /* Device serial number                 */

		protected override bool DetectDevice()
		{
			Guid HidGuid;
			bool bRetVal;
			bool bDetectDev = false;
			uint nMember;
			bool bDeviceFound = false;
			uint nBuffSize = 0;
			string sDevPath;
			DeviceInterfaceData32 dia = new DeviceInterfaceData32();
			DeviceInterfaceData64 dia64 = new DeviceInterfaceData64();
			DeviceInterfaceDetailData detailData = new DeviceInterfaceDetailData();

			// The HID class GUID limits both the device list and the interface enumeration to HID
			// devices.
			HidD_GetHidGuid(out HidGuid);

			// DIGCF_PRESENT | DIGCF_DEVICEINTERFACE asks only for devices that are attached now
			// and expose a device interface.
			IntPtr hDeviceInfo = SetupDiGetClassDevs(ref HidGuid, null, IntPtr.Zero, (uint)(DIGCF_DEVICEINTERFACE | DIGCF_PRESENT));

			if (hDeviceInfo == IntPtr.Zero)
			{
				return false;
			}

			//We won't know if we have the device until we check the device attributes.
			bDeviceFound = false;
			// Index of the interface being examined, advanced once per pass whether or not the
			// device matched.
			nMember = 0;
			do
			{
				//Find device of HID Class
				if (IntPtr.Size == 4)
				{
					dia.Size = System.Runtime.InteropServices.Marshal.SizeOf(dia);

					bRetVal = SetupDiEnumDeviceInterfaces32(hDeviceInfo, 0, ref HidGuid, nMember, ref dia);
				}
				else
				{
					dia64.Size = System.Runtime.InteropServices.Marshal.SizeOf(dia64);

					bRetVal = SetupDiEnumDeviceInterfaces64(hDeviceInfo, 0, ref HidGuid, nMember, ref dia64);
				}

				// The enumeration fails once the index runs past the last HID interface, so when
				// no device matches the method gives up here and returns false with the handle set
				// to invalid.
				if (!bRetVal)
				{
					HidDevice = InvalidHandleValue;
					return false;
				}

				if (HidDevice != InvalidHandleValue)
				{
					SetupDiDestroyDeviceInfoList(hDeviceInfo);
				}

				if (IntPtr.Size == 4)
				{
					// The first detail call passes no buffer, only to learn the required size in
					// nBuffSize. It is expected to fail with ERROR_INSUFFICIENT_BUFFER, which is
					// what lets the second call go ahead.
					bRetVal = SetupDiGetDeviceInterfaceDetail32(hDeviceInfo, ref dia, IntPtr.Zero, 0, ref nBuffSize, IntPtr.Zero);
				}
				else
				{
					bRetVal = SetupDiGetDeviceInterfaceDetail64(hDeviceInfo, ref dia64, IntPtr.Zero, 0, ref nBuffSize, IntPtr.Zero);
				}

				int error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();

				if (!bRetVal && error == ERROR_INSUFFICIENT_BUFFER)
				{
					detailData = new DeviceInterfaceDetailData();

					if (IntPtr.Size == 4)
					{
						// This is the cbSize of the detail structure header, not of the whole
						// buffer. It is 5 for 32-bit packing and 8 for 64-bit, as SetupAPI
						// requires.
						detailData.Size = 5;
					}
					else
					{
						detailData.Size = 8;
					}

					if (IntPtr.Size == 4)
					{
						bRetVal = SetupDiGetDeviceInterfaceDetail32(hDeviceInfo, ref dia, ref detailData, nBuffSize, ref nBuffSize, IntPtr.Zero);
					}
					else
					{
						bRetVal = SetupDiGetDeviceInterfaceDetail64(hDeviceInfo, ref dia64, ref detailData, nBuffSize, ref nBuffSize, IntPtr.Zero);
					}

					error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
					sDevPath = detailData.DevicePath;

					SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();
					sa.lpSecurityDescriptor = IntPtr.Zero;
					sa.bInheritHandle = 1;
					sa.nLength = System.Runtime.InteropServices.Marshal.SizeOf(sa);

					//Try to open read/write access to the device. Otherwise try read access.
					HidDevice = CreateFile(sDevPath, GENERIC_WRITE | GENERIC_READ, 0, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
					error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();

					if (HidDevice == InvalidHandleValue)
					{
						// Opening with zero access still gives a handle that can be used to query
						// attributes, so a device that refuses read/write can still be identified.
						HidDevice = CreateFile(sDevPath, 0, 0, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
						error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
					}

					if (HidDevice != InvalidHandleValue)
					{
						// The attributes struct's Size must be set before HidD_GetAttributes fills
						// it.
						DeviceAttributes.Size = System.Runtime.InteropServices.Marshal.SizeOf(DeviceAttributes);
						if (HidD_GetAttributes(HidDevice, out DeviceAttributes))
						{
							if (DeviceAttributes.VendorID == MagTekVendorID &&
								(DeviceAttributes.ProductID == HIDMSRVendDefProdID ||
								DeviceAttributes.ProductID == HIDMSRVendDefProdID2 ||
								DeviceAttributes.ProductID == HIDMSRKeyBoardEmulProdID))
							{
								
								// The preparsed data and capabilities are kept in base fields,
								// because InitRead and ProcessSwipe pass them to every HidP_*
								// call.
								if (HidD_GetPreparsedData(HidDevice, out PreparsedData))
								{
									if (HidP_GetCaps(PreparsedData, out Capabilities) == HIDP_STATUS_SUCCESS)
									{
										bDetectDev = true;
										bDeviceFound = true;
									}
									else
									{
										// A device that is the wrong model, or whose HID data
										// cannot be read, is closed before the next interface is
										// tried.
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

				// The loop continues until a device has been found and its handle is still valid.
				nMember++;

			} while (!bDeviceFound || HidDevice == InvalidHandleValue);


			return bDetectDev;
		}

		/// <summary>
		/// A failure on any field throws before ClearData runs, so the previously stored card data
		/// stays in place.
		/// </summary>
		protected override bool ProcessSwipe()
		{
			string sTk1Data = string.Empty;
			string sTk2Data = string.Empty;
			string sTk3Data = string.Empty;

			if (HidP_GetUsageValue(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_1_DECODE_STATUS, out Tk1DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValue Failed on Tk1DcdSts");
			}

			if (HidP_GetUsageValue(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_2_DECODE_STATUS, out Tk2DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValue Failed on Tk2DcdSts");
			}

			if (HidP_GetUsageValue(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_3_DECODE_STATUS, out Tk3DcdSts, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValue Failed on Tk3DcdSts");
			}

			if (HidP_GetUsageValue(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_1_LEN, out Tk1Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValue Failed on Tk1Len");
			}

			if (HidP_GetUsageValue(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_2_LEN, out Tk2Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValue Failed on Tk2Len");
			}

			if (HidP_GetUsageValue(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_3_LEN, out Tk3Len, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValue Failed on Tk3Len");
			}

			// The output array holds Tk1RptDataLen bytes, but only the first Tk1Len of them are
			// decoded below.
			if (HidP_GetUsageValueArray(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_1_DATA, Tk1Data, Tk1RptDataLen, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValueArray Failed on Tk1Data");
			}

			sTk1Data = System.Text.Encoding.UTF8.GetString(Tk1Data, 0, Tk1Len);
			if (sTk1Data.Length > 0)
			{
				// For example "%B123?" becomes "B123".
				sTk1Data = sTk1Data.Substring(1, sTk1Data.Length - 2); // strip off the leading status and trailing extra byte
			}

			if (HidP_GetUsageValueArray(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_2_DATA, Tk2Data, Tk2RptDataLen, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValueArray Failed on Tk2Data");
			}

			sTk2Data = System.Text.Encoding.UTF8.GetString(Tk2Data, 0, Tk2Len);
			if (sTk2Data.Length > 0)
			{
				// ";4567?" loses its first and last characters and gives "4567". Data without the
				// leading ';', such as "4567?x", loses its last two characters and also gives
				// "4567".
				if (sTk2Data[0] == ';')
				{
					sTk2Data = sTk2Data.Substring(1, sTk2Data.Length - 2); // strip off the leading status and trailing extra byte
				}
				else
				{
					sTk2Data = sTk2Data.Substring(0, sTk2Data.Length - 2);
				}
			}

			if (HidP_GetUsageValueArray(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_TRACK_3_DATA, Tk3Data, Tk3RptDataLen, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValueArray Failed on Tk3Data");
			}

			sTk3Data = System.Text.Encoding.UTF8.GetString(Tk3Data, 0, Tk3Len);

			if (sTk3Data.Length > 0)
			{
				sTk3Data = sTk3Data.Substring(1, sTk3Data.Length - 2); // strip off the leading status and trailing extra byte
			}

			// The card type is read into a field and is not used in the string built below.
			if (HidP_GetUsageValue(HIDP_REPORT_TYPE_INPUT, UPG_MSR, 0, UID_CARD_ENCODE_TYPE, out nCardEncodeType, PreparsedData, ReadBuffer, Capabilities.InputReportByteLength)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetUsageValue Failed on CardEncodeType");
			}

			// Track 1 "B1" and track 2 "45" give "012T1002B1T200245", with 012 = 8 + 2 + 2.
			var cardInfo = $@"{8 + sTk1Data.Length + sTk2Data.Length:D3}T1{sTk1Data.Length:D3}{sTk1Data}T2{sTk2Data.Length:D3}{sTk2Data}";

			ClearData();
			SetData(cardInfo);
			PostData(sTk1Data, sTk2Data, sTk3Data);
			return true;
		}

		/// <summary>
		/// Must run after DetectDevice, because it uses PreparsedData and Capabilities. It throws
		/// if any track's value caps are missing or not unique.
		/// </summary>
		protected override void InitRead()
		{
			HidValueCaps hvc;
			Int16 sMaxCaps = 1;

			// Sized to one full input report, which is the length every HidP_* extraction in
			// ProcessSwipe is given.
			ReadBuffer = new byte[Capabilities.InputReportByteLength];

			// A report type of 0 means input reports. sMaxCaps goes in as the room for one entry
			// and comes back as the number of caps found, so exactly one match is required.
			if (HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_1_DATA, out hvc, out sMaxCaps, PreparsedData)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetSpecificValueCaps Failed on Track 1 data length");
			}
			else if (sMaxCaps == 1)
			{
				// ReportCount of the track data usage is the number of bytes in that track's
				// array, and it is used to size the track buffer.
				Tk1RptDataLen = hvc.ReportCount;
			}
			else
			{
				throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 1 data length");
			}

			// Set back to 1 because the previous call overwrote it with its match count.
			sMaxCaps = 1;
			if (HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_2_DATA, out hvc, out sMaxCaps, PreparsedData)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetSpecificValueCaps Failed on Track 2 data length");
			}
			else if (sMaxCaps == 1)
			{
				Tk2RptDataLen = hvc.ReportCount;
			}
			else
			{
				throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 2 data length");
			}

			sMaxCaps = 1;
			if (HidP_GetSpecificValueCaps(0, UPG_MSR, 0, UID_TRACK_3_DATA, out hvc, out sMaxCaps, PreparsedData)
				!= HIDP_STATUS_SUCCESS)
			{
				throw new Exception("HidP_GetSpecificValueCaps Failed on Track 3 data length");
			}
			else if (sMaxCaps == 1)
			{
				Tk3RptDataLen = hvc.ReportCount;
			}
			else
			{
				throw new Exception("HidP_GetSpecificValueCaps Failed to find Track 3 data length");
			}

			// Each track buffer gets exactly the length the device reports, which is the length
			// ProcessSwipe passes when it fills it.
			Tk1Data = new byte[Tk1RptDataLen];
			Tk2Data = new byte[Tk2RptDataLen];
			Tk3Data = new byte[Tk3RptDataLen];
		}


		/// <summary>
		/// For this reader, waiting for a swipe only prepares the buffers by running InitRead.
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
