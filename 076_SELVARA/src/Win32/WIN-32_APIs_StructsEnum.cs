/*
 * Declares value types that copy the memory layout of native Win32 structures so they can be
 * passed to and from unmanaged calls through interop marshalling. Each type is laid out
 * sequentially, so field order and field types set the offsets and total size the native side
 * sees, and reordering or retyping a member shifts every later field. Several types embed others
 * by value, such as ACE_HEADER inside the ACE types and COORD inside the console buffer info, so
 * resizing one type resizes each type that contains it. The file holds only data layouts, with no
 * methods.
 */
namespace Win32
{
	using System;
	using System.Runtime.InteropServices;	
	/// <summary>
	/// Three 32-bit integers placed back to back with no padding, 12 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SOLMEREN
	{
		public int solmerenA;
		public int solmerenB;
		public int solmerenC;
	}
	/// <summary>
	/// Three 8-byte doubles in sequence, 24 bytes with no padding.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ABCFLOAT
	{
		public double abcfA;
		public double abcfB;
		public double abcfC;
	}
	/// <summary>
	/// Default packing aligns key to a 2-byte boundary, so a pad byte follows fVirt: fVirt at
	/// offset 0, key at 2, cmd at 4, 6 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ACCEL
	{
		public byte fVirt;
		public short key;
		public short cmd;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct ACCESS_ALLOWED_ACE
	{
		/// <summary>
		/// The header is stored inline as 4 bytes (two bytes and a short), which puts Mask at
		/// offset 4 and SidStart at offset 8.
		/// </summary>
		public ACE_HEADER Header;
		public int Mask;
		/// <summary>
		/// SidStart covers only the first four bytes of the SID that follows in native memory;
		/// marshalling this struct copies nothing past it.
		/// </summary>
		public int SidStart;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct ACCESS_DENIED_ACE
	{
		public ACE_HEADER Header;
		public int Mask;
		public int SidStart;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct ACE_HEADER
	{
		/// <summary>
		/// AceSize is a 16-bit field, so under sequential layout no padding follows AceFlags.
		/// </summary>
		public byte AceType;
		public byte AceFlags;
		public short AceSize;
	}
	/// <summary>
	/// Two bytes followed by three shorts pack without padding into 8 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ACL
	{
		public byte AclRevision;
		public byte Sbz1;
		public short AclSize;
		public short AceCount;
		public short Sbz2;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct ACL_REVISION_INFORMATION
	{
		public int AclRevision;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct ACL_SIZE_INFORMATION
	{
		public int AceCount;
		public int AclBytesInUse;
		public int AclBytesFree;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct APPBARDATA
	{
		/// <summary>
		/// Win32 reads this size field to identify the structure, so callers set it, for example
		/// with Marshal.SizeOf, before passing the struct.
		/// </summary>
		public int cbSize;
		public IntPtr hwnd;
		public int uCallbackMessage;
		public int uEdge;
		public RECT rc;
		public int lParam;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct BITMAPCOREHEADER
	{
		public int bcSize;
		public short bcWidth;
		public short bcHeight;
		public short bcPlanes;
		public short bcBitCount;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct BITMAPCOREINFO
	{
		public BITMAPCOREHEADER bmciHeader;
		/// <summary>
		/// Only one RGBTRIPLE is declared, so marshalling carries the first color entry and no
		/// further entries of a longer table.
		/// </summary>
		public RGBTRIPLE bmciColors;
	}
	/// <summary>
	/// Pack=2 keeps bfSize at offset 2 instead of the natural 4, giving offsets 0, 2, 6, 8 and 10
	/// and a 14-byte struct; default packing would add two pad bytes and make it 16.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=2)]
	public struct BITMAPFILEHEADER
	{
		public short bfType;
		public int bfSize;
		public short bfReserved1;
		public short bfReserved2;
		public int bfOffBits;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct BITMAPINFO
	{
		public BITMAPINFOHEADER bmiHeader;
		public RGBQUAD bmiColors;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CBTACTIVATESTRUCT
	{
		public int fMouse;
		public IntPtr hwndActive;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CBT_CREATEWND
	{
		public IntPtr lpcs;
		public IntPtr hwndInsertAfter;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CHARSETINFO
	{
		public int ciCharset;
		public int ciACP;
		public FONTSIGNATURE fs;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CHAR_INFO
	{
		public short Char;
		public short Attributes;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CIEXYZ
	{
		public int ciexyzX;
		public int ciexyzY;
		public int ciexyzZ;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CIEXYZTRIPLE
	{
		public CIEXYZ ciexyzRed;
		public CIEXYZ ciexyzGreen;
		public CIEXYZ ciexyBlue;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CLIENTCREATESTRUCT
	{
		public IntPtr hWindowMenu;
		public int idFirstChild;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct COMMTIMEOUTS
	{
		/// <summary>
		/// Win32 computes a read's total timeout as ReadTotalTimeoutMultiplier times the bytes
		/// requested plus ReadTotalTimeoutConstant: 10 ms per byte for 100 bytes plus 500 gives
		/// 1500 ms.
		/// </summary>
		public int ReadIntervalTimeout;         // milliseconds
		public int ReadTotalTimeoutMultiplier;   // milliseconds
		public int ReadTotalTimeoutConstant;     // milliseconds
		public int WriteTotalTimeoutMultiplier;  // milliseconds
		public int WriteTotalTimeoutConstant;    // milliseconds
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct COMPAREITEMSTRUCT
	{
		public int CtlType;
		public int CtlID;
		public IntPtr hwndItem;
		public int itemID1;
		public int itemData1;
		public int itemID2;
		public int itemData2;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct COMSTAT
	{
		/// <summary>
		/// Several native flag bits are packed into this one int, so each flag is read or set
		/// through a bit mask.
		/// </summary>
		public int fBitFields; 
		public int cbInQue; 
		public int cbOutQue;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CONSOLE_CURSOR_INFO
	{
		public int dwSize;
		public int bVisible;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CONSOLE_SCREEN_BUFFER_INFO
	{
		public COORD dwSize;
		public COORD dwCursorPosition;
		public short wAttributes;
		public SMALL_RECT srWindow;
		public COORD dwMaximumWindowSize;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CONVINFO
	{
		public int cb;
		public IntPtr hUser;
		public IntPtr hConvPartner;
		public IntPtr hszSvcPartner;
		public IntPtr hszServiceReq;
		public IntPtr hszTopic;
		public IntPtr hszItem;
		public int wFmt;
		public int wType;
		public int wStatus;
		public int wConvst;
		public int wLastError;
		public IntPtr hConvList;
		public CONVCONTEXT ConvCtxt;
		public IntPtr hwnd;
		public IntPtr hwndPartner;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct COORD
	{
		/// <summary>
		/// Two shorts, 4 bytes; CONSOLE_SCREEN_BUFFER_INFO embeds three of these inline, so
		/// changing this type resizes that struct too.
		/// </summary>
		public short x;
		public short y; 
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct COPYDATASTRUCT
	{
		public int dwData;
		public int cbData;
		public int lpData;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CPINFO
	{
		public int MaxCharSize;
		/// <summary>
		/// ByValArray inlines the array as fixed storage: 4 bytes of MaxCharSize plus 2 and 12
		/// bytes gives 18, padded to 20 for int alignment; a managed array of a different length
		/// fails to marshal to native.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
		public byte[] DefaultChar;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=12)]
		public byte[] LeadByte;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CREATE_THREAD_DEBUG_INFO
	{
		public IntPtr hThread;
		public int lpThreadLocalBase;
		public int lpStartAddress;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CRITICAL_SECTION
	{
		public int pDebugInfo;
		public int LockCount;
		public int RecursionCount;
		public int pOwningThread;
		public int pLockSemaphore;
		public int Reserved;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct CWPSTRUCT
	{
		public int lParam;
		public int wParam;
		public int message;
		public IntPtr hwnd;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DDEACK
	{
		public short bAppReturnCode;
		/// <summary>
		/// Each bit-field width in the trailing comments is given its own 16-bit field here, so
		/// these members sit at consecutive 2-byte offsets.
		/// </summary>
		public short Reserved; //  :8
		public short fbusy; //  :1
		public short fack; //  :1
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DDEADVISE
	{
		public short Reserved; //  :14
		public short fDeferUpd; //  :1
		public short fAckReq; //  :1
		public short cfFormat;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DDEDATA
	{
		public short unused; //  :12
		public short fresponse; //  :1
		public short fRelease; //  :1
		public short Reserved; //  :1
		public short fAckReq; //  :1
		public short cfFormat;
		/// <summary>
		/// U1 marshals Value as a single byte at the end of the struct.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)]
		public byte Value;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DDELN
	{
		public short unused; //  :13
		public short fRelease; //  :1
		public short fDeferUpd; //  :1
		public short fAckReq; //  :1
		public short cfFormat;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DDEML_MSG_HOOK_DATA
	{
		public int uiLo;        // 0/1: to distinguish between 32 and 64 bit
		public int uiHi;        // NULL if 32 bit
		public int cbData;      // size of data
		/// <summary>
		/// SizeConst fixes the inline array at 8 ints, so the struct is 12 plus 32, 44 bytes,
		/// whatever cbData says.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
		public int[] Data;        // may be longer than 8!
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DDEPOKE
	{
		public short unused; //  :13
		public short fRelease; //  :1
		public short fReserved; //  :2
		public short cfFormat;
		[MarshalAs(UnmanagedType.U1)]
		public byte Value;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DDEUP
	{
		public short unused; //  :12
		public short fAck; //  :1
		public short fRelease; //  :1
		public short fReserved; //  :1
		public short fAckReq; //  :1
		public short cfFormat;
		[MarshalAs(UnmanagedType.U1)]
		public byte rgb;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DEBUGHOOKINFO
	{
		public IntPtr hModuleHook;
		public int Reserved;
		public int lParam;
		public int wParam;
		public int code;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DELETEITEMSTRUCT
	{
		public int CtlType;
		public int CtlID;
		public int itemID;
		public IntPtr hwndItem;
		public int itemData;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DOCINFO
	{
		public int cbSize;
    	/// <summary>
    	/// With no CharSet given, sequential structs marshal string fields as pointers to ANSI
    	/// strings, so the native side receives addresses rather than inline text.
    	/// </summary>
    	public string lpszDocName;
		public string lpszOutput;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DRAGINFO
	{
		public int uSize;
		public POINT pt;
		public int fNC;
		/// <summary>
		/// Marshalled like the DOCINFO strings, as a pointer to an ANSI string, not as inline
		/// characters.
		/// </summary>
		public string lpFileList;
		public int grfKeyState;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DRAWITEMSTRUCT
	{
		public int CtlType;
		public int CtlID;
		public int itemID;
		public int itemAction;
		public int itemState;
		public IntPtr hwndItem;
		public IntPtr hdc;
		public RECT rcItem;
		public int itemData;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DRAWTEXTPARAMS
	{
		public int cbSize;
		public int iTabLength;
		public int iLeftMargin;
		public int iRightMargin;
		public int uiLengthDrawn;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct DRVCONFIGINFO
	{
		public int dwDCISize;
		public string lpszDCISectionName;
		public string lpszDCIAliasName;
		public int dnDevNode;
	}
	[StructLayout(LayoutKind.Sequential)]
	public struct ENHMETARECORD
	{ 
		public int iType;         // Record type EMR_XXX 
		public int nSize;        // Record size in bytes 
		/// <summary>
		/// I4 marshals dParm as one 32-bit value, the first parameter only; records whose nSize
		/// exceeds 12 bytes carry further parameters past this struct.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]
		public int dParm;         // Parameters 
	} 
}
