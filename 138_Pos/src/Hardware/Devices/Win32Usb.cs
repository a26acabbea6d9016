/*
 * Wraps the Win32 device notification calls. RegisterForUsbEvents builds an interface filter for
 * one device class and returns the notification handle, which must later be passed to
 * UnregisterForUsbEvents.
 */
using System;
using System.Runtime.InteropServices;

namespace Pos.Hardware.Devices
{
	/// <summary>
	/// Registers a window for USB device arrival/removal notifications (WM_DEVICECHANGE) of a
	/// device interface class, through user32's RegisterDeviceNotification.
	/// </summary>
	public static class Win32Usb
	{
		/// <summary>The device interface class of HID devices.</summary>
		public static readonly Guid HIDGuid = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

		private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
		private const int DBT_DEVTYP_DEVICEINTERFACE = 5;

		/// <summary>
		/// The sequential Unicode layout mirrors the native device interface broadcast header that
		/// the API reads.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct DeviceBroadcastInterface
		{
			public int Size;
			public int DeviceType;
			public int Reserved;
			public Guid ClassGuid;
			public short Name;
		}

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DeviceBroadcastInterface filter, int flags);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool UnregisterDeviceNotification(IntPtr handle);

		public static IntPtr RegisterForUsbEvents(IntPtr windowHandle, Guid classGuid)
		{
			var filter = new DeviceBroadcastInterface { DeviceType = DBT_DEVTYP_DEVICEINTERFACE, ClassGuid = classGuid };
			// Size must be filled in before the call, taken from the marshalled layout, because
			// the API reads it to learn the structure's length.
			filter.Size = Marshal.SizeOf(filter);
			// Returns IntPtr.Zero on failure; SetLastError lets the caller fetch the error code
			// through Marshal.GetLastWin32Error.
			return RegisterDeviceNotification(windowHandle, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
		}

		public static bool UnregisterForUsbEvents(IntPtr handle)
		{
			return UnregisterDeviceNotification(handle);
		}
	}
}
