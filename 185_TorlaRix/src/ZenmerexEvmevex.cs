/*
 * Exposes the native QSRPOSi.dll functions to managed code through P/Invoke declarations, along
 * with constants for SDK versions, status codes, the default KDS port, timeouts and field lengths.
 * Most externs are public and are called directly. The externs that take a wide-character name are
 * private; public string overloads reach them by turning the string into a null-terminated UTF-16
 * byte array with getUnicodeBytes and passing a reference to its first byte. Each call returns an
 * int that is meant to be compared with the QSRPOSI_STATUS_* values. The version constants rise
 * with each release, so they compare numerically; for example, 2.1.100 is 0x20010064, and its low
 * 16 bits hold 0x64 = 100.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TorlaRix
{
    /// <summary>
    /// Represents the functions and data elements of QSRPOSi.dll. This may be used by unmanaged developers to call from .NET framework executables. Please see the
    /// documentation for further information.
    /// </summary>
    public static class ZenmerexEvmevex
    {
        /// <summary>
        /// Version 1.1.1 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_1 = 0x10010001;
        /// <summary>
        /// Version 1.1.2 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_2 = 0x10010002;
        /// <summary>
        /// Version 1.1.3 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_3 = 0x10010003;
        /// <summary>
        /// Version 1.1.4 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_4 = 0x10010004;
        /// <summary>
        /// Version 1.1.5 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_5 = 0x10010005;
        /// <summary>
        /// Version 1.1.6 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_6 = 0x10010006;
        /// <summary>
        /// Version 1.1.7 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_7 = 0x10010007;
        /// <summary>
        /// Version 1.1.8 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_8 = 0x10010008;
        /// <summary>
        /// Version 1.1.9 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_9 = 0x10010009;
        /// <summary>
        /// Version 1.1.10 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_10 = 0x1001000A;
        /// <summary>
        /// Version 1.1.11 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_11 = 0x1001000B;
        /// <summary>
        /// Version 1.1.12 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_12 = 0x1001000C;
        /// <summary>
        /// Version 1.1.13 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_13 = 0x1001000D;
        /// <summary>
        /// Version 1.1.14 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_14 = 0x1001000E;
        /// <summary>
        /// Version 1.1.15 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_15 = 0x1001000F;
        /// <summary>
        /// Version 1.1.16 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_16 = 0x10010010;
        /// <summary>
        /// Version 1.1.17 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_17 = 0x10010011;
        /// <summary>
        /// Version 1.1.18 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_18 = 0x10010012;
        /// <summary>
        /// Version 1.1.19 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_1_1_19 = 0x10010013;
        /// <summary>
        /// Version 2.0.1 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_2_0_1 = 0x20000001;
        /// <summary>
        /// Version 2.1.100 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_2_1_100 = 0x20010064;
        /// <summary>
        /// Version 2.1.101 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_2_1_101 = 0x20010065;
        /// <summary>
        /// Version 2.1.102 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_2_1_102 = 0x20010066;
        /// <summary>
        /// Version 2.1.103 of QSRPOSi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION_2_1_103 = 0x20010067;
        /// <summary>
        /// Version no of qsrposi.dll.
        /// </summary>
        public const int QSRPOSI_SDK_VERSION = QSRPOSI_SDK_VERSION_2_1_103;
        /// <summary>
        /// Returned value for function success.
        /// </summary>
        public const int QSRPOSI_STATUS_SUCCESS = 0;
        /// <summary>
        /// Returned value for network failure.
        /// </summary>
        public const int QSRPOSI_STATUS_NETWORKFAILURE = 1;
        /// <summary>
        /// Returned value for invalid argument error.
        /// </summary>
        public const int QSRPOSI_STATUS_INVALIDARGS = 2;
        /// <summary>
        /// Returned value indicating a time out event.
        /// </summary>
        public const int QSRPOSI_STATUS_TIMEOUT = 3;
        /// <summary>
        /// Returned value from calls to the API while the subsystem is uninitialized, before InitializeNetwork has been called.
        /// </summary>
        public const int QSRPOSI_STATUS_UNINITIALIZED = 4;
        /// <summary>
        /// Could be returned if a calling portion of the diagnostic subsystem is not developed.
        /// </summary>
        public const int QSRPOSI_STATUS_NOTIMPLEMENTED = 0xff;
        /// <summary>
        /// The KDS listen port used for KDS devices that do not have their listen port manually specified in the profile.
        /// </summary>
        public const ushort QSRPOSI_DEFAULT_KDS_PORT = 0x8000;
        /// <summary>
        /// The default time out in seconds for calls such as GetActivityLevels and GetRuntimeInformation.
        /// </summary>
        public const int QSRPOSI_DEFAULT_TIMEOUT = 5;

        /// <summary>
        /// The maximum number of modifiers per item.
        /// </summary>
        public const int MAX_MODIFIERS = 3;
        /// <summary>
        /// The maximum number of cook times per item.
        /// </summary>
        public const int MAX_COOK_TIMES = 4;
        /// <summary>
        /// The number of characters for the course name.
        /// </summary>
        public const int COURSE_NAME_LENGTH = 20;
        /// <summary>
        /// The number of characters for the server name.
        /// </summary>
        public const int SERVER_NAME_LENGTH = 30;
        /// <summary>
        /// The number of characters for the customer name.
        /// </summary>
        public const int CUSTOMER_NAME_LENGTH = 30;
        /// <summary>
        /// The number of characters for the table name.
        /// </summary>
        public const int TABLE_NAME_LENGTH = 30;
        /// <summary>
        /// The number of characters for the destination name.
        /// </summary>
        public const int DESTINATION_NAME_LENGTH = 30;
        /// <summary>
        /// The number of characters for the item description.
        /// </summary>
        public const int ITEM_DESCRIPTION_LENGTH = 20;
        /// <summary>
        /// The number of characters for the modifier description.
        /// </summary>
        public const int MODIFIER_DESCRIPTION_LENGTH = 20;
        /// <summary>
        /// The number of characters for the item description.
        /// </summary>
        public const int ITEM2_DESCRIPTION_LENGTH = 50;
        /// <summary>
        /// The number of characters for the modifier description.
        /// </summary>
        public const int MODIFIER2_DESCRIPTION_LENGTH = 50;
        /// <summary>
        /// The number of characters for the item description.
        /// </summary>
        public const int ITEMEX_DESCRIPTION_LENGTH = 50;
        /// <summary>
        /// The number of characters for the modifier description.
        /// </summary>
        public const int ITEMEX_MODIFITER_DESCRIPTION_LENGTH = 50;
        /// <summary>
        /// The maximum number of activity levels that can be defined.
        /// </summary>
        public const int MAX_ACTIVITY_LEVELS = 16;
        /// <summary>
        /// The number of characters for the activity level name.
        /// </summary>
        public const int ACTIVITY_LEVEL_NAME_LENGTH = 40;
        /// <summary>
        /// The number of characters for the host name.
        /// </summary>
        public const int HOST_NAME_LENGTH = 64;

        #region Unmanaged Interop (imports)

        /// <summary>
        /// The Check is passed by reference, so the native side gets a pointer to the marshaled
        /// struct, and whatever it writes is copied back into the caller's variable on return. The
        /// Obsolete attribute makes each call site raise a compiler warning that points to
        /// NewCheckEx.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?NewCheck@QSRPOSi@@YAJPAU_Check@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use NewCheckEx instead.")]
        public static extern int NewCheck(ref Check check);
        /// <summary>
        /// NewCourse has two overloads bound to two different native exports. This one names the
        /// check by number and passes a Course; the next one passes the whole Check plus a course
        /// number. The EntryPoint string, not the C# name, picks the export, so each overload must
        /// keep its own string exactly as the DLL exports it.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?NewCourse@QSRPOSi@@YAJJPAU_Course@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use NewCourseEx instead.")]
        public static extern int NewCourse(int checkNumber, ref Course course);
        [DllImport("QSRPOSi.dll", EntryPoint = "?NewCourse@QSRPOSi@@YAJPAU_Check@1@J@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use NewCourseEx instead.")]
        public static extern int NewCourse(ref Check check, int course);
        /// <summary>
        /// This overload sends only a destination id. The public string overload further down has
        /// the same managed name but routes to SetCheckDestinationEx, so the argument types decide
        /// which export is called.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCheckDestination@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use the string version instead.")]
        public static extern int SetCheckDestination(int checkNumber, int destinationId);
        /// <summary>
        /// This is the course-level form of the id-only destination call. It follows the same
        /// pattern as the check-level one: the string overload of the same name goes to
        /// SetCourseDestinationEx instead.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCourseDestination@QSRPOSi@@YAJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use the string version instead.")]
        public static extern int SetCourseDestination(int checkNumber, int course, int destinationId);
        /// <summary>
        /// Item, Item2 and ItemEx are separate struct types with separate exports. Each one is
        /// passed by reference, so the caller's struct must be the exact type the chosen export
        /// expects.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?NewItem@QSRPOSi@@YAJJJPAU_Item@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use NewItemEx instead.")]
        public static extern int NewItem(int checkNumber, int course, ref Item item);
        [DllImport("QSRPOSi.dll", EntryPoint = "?NewItem2@QSRPOSi@@YAJJJPAU_Item2@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use NewItemEx instead.")]
        public static extern int NewItem2(int checkNumber, int course, ref Item2 item);
        /// <summary>
        /// The item to change is addressed by check number and course number, plus whatever
        /// identifies it inside the passed Item struct. The struct travels by reference in both
        /// directions.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?ModifyItem@QSRPOSi@@YAJJJPAU_Item@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use ModifyItemEx instead.")]
        public static extern int ModifyItem(int checkNumber, int course, ref Item item);
        [DllImport("QSRPOSi.dll", EntryPoint = "?ModifyItem2@QSRPOSi@@YAJJJPAU_Item2@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use ModifyItemEx instead.")]
        public static extern int ModifyItem2(int checkNumber, int course, ref Item2 item);
        /// <summary>
        /// This overload identifies the table by an int; the string overload below identifies it by
        /// name through SetTableOpenedEx. Each table-state setter from here to SetTableCleared has
        /// the same pair of forms.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableOpened@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use the string version instead.")]
        public static extern int SetTableOpened(int tableNumber, int guestCount);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableItemsOrdered@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use the string version instead.")]
        public static extern int SetTableItemsOrdered(int tableNumber, int checkNumber);
        /// <summary>
        /// Both table number and check number are required, so a course is marked completed for one
        /// check at one table. The Ex form replaces the table number with a wide-character name.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableCourseCompleted@QSRPOSi@@YAJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use SetTableCourseCompletedEx instead.")]
        public static extern int SetTableCourseCompleted(int tableNumber, int checkNumber, int course);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableCheckPrinted@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use the string version instead.")]
        public static extern int SetTableCheckPrinted(int tableNumber, int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableCheckPaid@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use the string version instead.")]
        public static extern int SetTableCheckPaid(int tableNumber, int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableDirtied@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use the string version instead.")]
        public static extern int SetTableDirtied(int tableNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableCleared@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        [Obsolete("This function is deprecated. Use the string version instead.")]
        public static extern int SetTableCleared(int tableName);

        /// <summary>
        /// This replaces NewCheck. The CheckEx is marshaled in and out by reference, and
        /// NewCourseEx takes the same CheckEx type, so one value can describe the check for both
        /// calls.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?NewCheckEx@QSRPOSi@@YAJPAU_CheckEx@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NewCheckEx(ref CheckEx check);
        /// <summary>
        /// The cancel calls go from coarse to fine: a whole check, one course of it, or a quantity
        /// of one item.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?CancelCheck@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CancelCheck(int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?CancelCourse@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CancelCourse(int checkNumber, int course);
        /// <summary>
        /// The quantity is passed separately from the item number, so a caller can name fewer than
        /// the full quantity. Check, course and item numbers together address the item.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?CancelItem@QSRPOSi@@YAJJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CancelItem(int checkNumber, int course, int itemNumber, int quantityToCancel);
        /// <summary>
        /// It takes no arguments, so whatever state InitializeNetwork set up is held inside the DLL
        /// and not by the caller. This is the counterpart of that call.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?CloseNetwork@QSRPOSi@@YAJXZ", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CloseNetwork();
        /// <summary>
        /// The local address is marshaled as an ANSI null-terminated string (LPStr), unlike the
        /// name setters below, which send UTF-16. QSRPOSI_DEFAULT_KDS_PORT is 0x8000, or 32768.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?InitializeNetwork@QSRPOSi@@YAJPADGG@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitializeNetwork([In, MarshalAs(UnmanagedType.LPStr)] string localIPAddress, ushort localPort, ushort kdsPort);
        /// <summary>
        /// The merge calls come in a check form and a course form. The course form adds the course
        /// number after the check number.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?MergeCheckItems@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int MergeCheckItems(int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?MergeCourseItems@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int MergeCourseItems(int checkNumber, int course);
        /// <summary>
        /// Unlike the obsolete NewCourse overloads, it takes no separate course number; the course
        /// to create is carried inside the CheckEx passed by reference.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?NewCourseEx@QSRPOSi@@YAJPAU_CheckEx@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NewCourseEx(ref CheckEx check);
        /// <summary>
        /// The item is added to the course named by the two leading ints. ItemEx goes by reference,
        /// so any fields the native side fills in can be read by the caller after return.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?NewItemEx@QSRPOSi@@YAJJJPAU_ItemEx@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NewItemEx(int checkNumber, int course, ref ItemEx item);
        [DllImport("QSRPOSi.dll", EntryPoint = "?ModifyItemEx@QSRPOSi@@YAJJJPAU_ItemEx@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ModifyItemEx(int checkNumber, int course, ref ItemEx item);
        /// <summary>
        /// Park, Recall, Release, Bump, Remove, Store, Total and Tender all come as a check form
        /// and a course form. In each course form the course number follows the check number.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?ParkCheck@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ParkCheck(int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?ParkCourse@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ParkCourse(int checkNumber, int course);
        [DllImport("QSRPOSi.dll", EntryPoint = "?RecallCheck@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RecallCheck(int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?RecallCourse@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RecallCourse(int checkNumber, int course);
        /// <summary>
        /// This extern is private because its ref byte must be the first byte of a null-terminated
        /// UTF-16 buffer. The byte array is pinned for the call and the address of that element is
        /// passed, so the native side sees the whole buffer. It is reached only through the string
        /// overload of SetCheckDestination.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCheckDestinationEx@QSRPOSi@@YAJJJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetCheckDestinationEx(int checkNumber, int destinationId, ref byte destinationName);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCourseDestinationEx@QSRPOSi@@YAJJJJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetCourseDestinationEx(int checkNumber, int course, int destinationId, ref byte destinationName);
        /// <summary>
        /// SetCourseName and SetCustomerName work per course, while SetCheckCustomerName works for
        /// the whole check. All three are private and are called from string overloads with the
        /// same names.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCourseName@QSRPOSi@@YAJJJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetCourseName(int checkNumber, int course, ref byte name);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCustomerName@QSRPOSi@@YAJJJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetCustomerName(int checkNumber, int course, ref byte name);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCheckCustomerName@QSRPOSi@@YAJJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetCheckCustomerName(int checkNumber, ref byte name);
        /// <summary>
        /// Tent numbers and pager ids are plain ints, so they need no string wrapper. Each has a
        /// course form and a check form, and the check form drops the course argument.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTentNumber@QSRPOSi@@YAJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetTentNumber(int checkNumber, int course, int tentNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCheckTentNumber@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCheckTentNumber(int checkNumber, int tentNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCoursePagerId@QSRPOSi@@YAJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCoursePagerId(int checkNumber, int course, int pagerId);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCheckPagerId@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCheckPagerId(int checkNumber, int pagerId);
        /// <summary>
        /// Release goes down to item level as well, addressed by check, course and item number.
        /// Cancel, SetItemDestination and the item time setters use the same addressing.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?ReleaseCheck@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReleaseCheck(int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?ReleaseCourse@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReleaseCourse(int checkNumber, int course);
        [DllImport("QSRPOSi.dll", EntryPoint = "?ReleaseItem@QSRPOSi@@YAJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReleaseItem(int checkNumber, int course, int itemNumber);
        /// <summary>
        /// An item-level destination is set by id only. The check and course forms also have string
        /// overloads that carry a name.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetItemDestination@QSRPOSi@@YAJJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetItemDestination(int checkNumber, int course, int itemNumber, int destinationId);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetItemSeatNumber@QSRPOSi@@YAJJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetItemSeatNumber(int checkNumber, int course, int itemNumber, int seat);
        /// <summary>
        /// These table externs are private for the same reason as the other ref byte externs: each
        /// needs the first byte of a null-terminated UTF-16 buffer. Each has a public string
        /// overload further down.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableCheckPaidEx@QSRPOSi@@YAJPAGJ@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetTableCheckPaidEx(ref byte tableName, int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableCheckPrintedEx@QSRPOSi@@YAJPAGJ@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetTableCheckPrintedEx(ref byte tableName, int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableClearedEx@QSRPOSi@@YAJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetTableClearedEx(ref byte tableName);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableCourseCompletedEx@QSRPOSi@@YAJPAGJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetTableCourseCompletedEx(ref byte tableName, int checkNumber, int course);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableDirtiedEx@QSRPOSi@@YAJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetTableDirtiedEx(ref byte tableName);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableItemsOrderedEx@QSRPOSi@@YAJPAGJ@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetTableItemsOrderedEx(ref byte tableName, int checkNumber);
        /// <summary>
        /// SetTableName sets a table name for one course, while SetCheckTableName sets it for a
        /// whole check. Both are private and are reached through string overloads.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableName@QSRPOSi@@YAJJJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetTableName(int checkNumber, int course, ref byte name);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetCheckTableName@QSRPOSi@@YAJJPAG@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetCheckTableName(int checkNumber, ref byte name);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetTableOpenedEx@QSRPOSi@@YAJPAGJ@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetTableOpenedEx(ref byte tableName, int guestCount);
        /// <summary>
        /// The sub-total and tax are worked out by the caller and passed as floats. Nothing on this
        /// side computes or checks them.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?StoreCheck@QSRPOSi@@YAJJMM@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StoreCheck(int checkNumber, float subTotal, float tax);
        [DllImport("QSRPOSi.dll", EntryPoint = "?StoreCourse@QSRPOSi@@YAJJJMM@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int StoreCourse(int checkNumber, int course, float subTotal, float tax);
        /// <summary>
        /// For example, a sub-total of 10.00 and tax of 0.80 give a total of 10.80, and tendering
        /// 20.00 leaves change of 9.20. All five values are passed exactly as supplied, with no
        /// consistency check here.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?TenderCheck@QSRPOSi@@YAJJMMMMM@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TenderCheck(int checkNumber, float subTotal, float tax, float total, float tender, float change);
        [DllImport("QSRPOSi.dll", EntryPoint = "?TenderCourse@QSRPOSi@@YAJJJMMMMM@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TenderCourse(int checkNumber, int course, float subTotal, float tax, float total, float tender, float change);
        /// <summary>
        /// Total sends sub-total, tax and total without tender or change. Tender adds those two,
        /// and Store sends only sub-total and tax.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?TotalCheck@QSRPOSi@@YAJJMMM@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TotalCheck(int checkNumber, float subTotal, float tax, float total);
        [DllImport("QSRPOSi.dll", EntryPoint = "?TotalCourse@QSRPOSi@@YAJJJMMM@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TotalCourse(int checkNumber, int course, float subTotal, float tax, float total);
        /// <summary>
        /// SetItemNewTime sends an absolute time value, while SetItemNewTimePercent below sends a
        /// percentage. Both address one item by check, course and item number.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetItemNewTime@QSRPOSi@@YAJJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetItemNewTime(int checkNumber, int course, int itemNumber, int newTime);
        [DllImport("QSRPOSi.dll", EntryPoint = "?SetItemNewTimePercent@QSRPOSi@@YAJJJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetItemNewTimePercent(int checkNumber, int course, int itemNumber, int newTimePercent);
        /// <summary>
        /// The array is marked Out only, so its contents are copied back after the call. The count
        /// is passed by reference in both directions. MAX_ACTIVITY_LEVELS (16) is the most levels
        /// that can be defined, so an array of that length can hold any defined set. Timeouts are
        /// in seconds, with QSRPOSI_DEFAULT_TIMEOUT at 5.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?GetActivityLevels@QSRPOSi@@YAJQAU_ActivityLevel@1@AAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetActivityLevels([Out] ActivityLevel[] activityLevels, [In, Out] ref int numberOfActivityLevels, int timeout);
        /// <summary>
        /// The level is passed as an int. GetActivityLevels returns the defined levels, which gives
        /// the set of possible values.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?ChangeActivityLevel@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ChangeActivityLevel(int activityLevel, int timeout);
        /// <summary>
        /// The struct is marshaled to the native side and copied back after the call, so the caller
        /// reads the results from the same variable. A call that runs out of time can return
        /// QSRPOSI_STATUS_TIMEOUT.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?GetRuntimeInformation@QSRPOSi@@YAJAAU_RuntimeInformation@1@J@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetRuntimeInformation([In, Out] ref RuntimeInformation runtimeInformation, int timeout);
        /// <summary>
        /// It takes no check or course, so it acts on whatever state the DLL holds, not on one
        /// order.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?PerformEndOfDay@QSRPOSi@@YAJXZ", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PerformEndOfDay();
        [DllImport("QSRPOSi.dll", EntryPoint = "?RemoveCheck@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RemoveCheck(int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?RemoveCourse@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RemoveCourse(int checkNumber, int course);
        /// <summary>
        /// This call uses only the network session and a timeout, so it can test connectivity after
        /// InitializeNetwork without touching any check.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?PingServer@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PingServer(int timeout);
        [DllImport("QSRPOSi.dll", EntryPoint = "?BumpCheck@QSRPOSi@@YAJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BumpCheck(int checkNumber);
        [DllImport("QSRPOSi.dll", EntryPoint = "?BumpCourse@QSRPOSi@@YAJJJ@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BumpCourse(int checkNumber, int course);
        /// <summary>
        /// The TableLocatorInformation struct is passed by reference and carries all the event
        /// data; no other argument is sent.
        /// </summary>
        [DllImport("QSRPOSi.dll", EntryPoint = "?TableLocatorEvent@QSRPOSi@@YAJPAU_TableLocatorInformation@1@@Z", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TableLocatorEvent(ref TableLocatorInformation eventInfo);

        #endregion //Unmanaged Interop (imports)

        #region string wrapper functions (these are C# helper methods to make working with strings in managed code easier)

        /// <summary>
        /// This overloads the private extern of the same name by parameter type. The string is
        /// converted first, then a reference to element 0 is passed. That element always exists
        /// because getUnicodeBytes never returns an empty array.
        /// </summary>
        public static int SetCourseName(int checkNumber, int course, string name)
        {
            byte[] nameBytes = getUnicodeBytes(name);
            // nameBytes stays referenced for the whole call, so the buffer lives until the native
            // function returns.
            return SetCourseName(checkNumber, course, ref nameBytes[0]);
        }

        /// <summary>
        /// This wraps the course-level customer-name extern; SetCheckCustomerName below does the
        /// same for the whole check.
        /// </summary>
        public static int SetCustomerName(int checkNumber, int course, string name)
        {
            byte[] nameBytes = getUnicodeBytes(name);
            return SetCustomerName(checkNumber, course, ref nameBytes[0]);
        }

        /// <summary>
        /// A null or empty name is sent as an empty wide string, not rejected, because
        /// getUnicodeBytes turns it into a bare terminator.
        /// </summary>
        public static int SetCheckCustomerName(int checkNumber, string name)
        {
            byte[] nameBytes = getUnicodeBytes(name);
            return SetCheckCustomerName(checkNumber, ref nameBytes[0]);
        }
        /// <summary>
        /// The course-level table name goes through the private SetTableName extern. The
        /// string-to-buffer step is the same as in every other wrapper here.
        /// </summary>
        public static int SetTableName(int checkNumber, int course, string name)
        {
            byte[] nameBytes = getUnicodeBytes(name);
            return SetTableName(checkNumber, course, ref nameBytes[0]);
        }

        /// <summary>
        /// This is the check-level table name, with no course argument.
        /// </summary>
        public static int SetCheckTableName(int checkNumber, string name)
        {
            byte[] nameBytes = getUnicodeBytes(name);
            return SetCheckTableName(checkNumber, ref nameBytes[0]);
        }

        /// <summary>
        /// Unlike the obsolete id-only overload, this one sends both the id and the name, through
        /// SetCheckDestinationEx.
        /// </summary>
        public static int SetCheckDestination(int checkNumber, int destinationId, string destinationName)
        {
            byte[] nameBytes = getUnicodeBytes(destinationName);
            return SetCheckDestinationEx(checkNumber, destinationId, ref nameBytes[0]);
        }

        /// <summary>
        /// This is the course-level counterpart. The id and the UTF-16 name both go to
        /// SetCourseDestinationEx.
        /// </summary>
        public static int SetCourseDestination(int checkNumber, int course, int destinationId, string destinationName)
        {
            byte[] nameBytes = getUnicodeBytes(destinationName);
            return SetCourseDestinationEx(checkNumber, course, destinationId, ref nameBytes[0]);
        }

        /// <summary>
        /// The table is identified by name here, not by the int the obsolete overload takes. The
        /// guest count passes through unchanged.
        /// </summary>
        public static int SetTableOpened(string tableName, int guestCount)
        {
            byte[] nameBytes = getUnicodeBytes(tableName);
            return SetTableOpenedEx(ref nameBytes[0], guestCount);
        }

        /// <summary>
        /// The name buffer and check number go to SetTableItemsOrderedEx in that order, with the
        /// name first to match the extern's parameter list.
        /// </summary>
        public static int SetTableItemsOrdered(string tableName, int checkNumber)
        {
            byte[] nameBytes = getUnicodeBytes(tableName);
            return SetTableItemsOrderedEx(ref nameBytes[0], checkNumber);
        }

        /// <summary>
        /// This is the named-table form of course completion. The check and course numbers are
        /// passed through as given.
        /// </summary>
        public static int SetTableCourseCompleted(string tableName, int checkNumber, int course)
        {
            byte[] nameBytes = getUnicodeBytes(tableName);
            return SetTableCourseCompletedEx(ref nameBytes[0], checkNumber, course);
        }

        /// <summary>
        /// It forwards to SetTableCheckPrintedEx with the name buffer first.
        /// </summary>
        public static int SetTableCheckPrinted(string tableName, int checkNumber)
        {
            byte[] nameBytes = getUnicodeBytes(tableName);
            return SetTableCheckPrintedEx(ref nameBytes[0], checkNumber);
        }

        /// <summary>
        /// It forwards to SetTableCheckPaidEx with the name buffer first.
        /// </summary>
        public static int SetTableCheckPaid(string tableName, int checkNumber)
        {
            byte[] nameBytes = getUnicodeBytes(tableName);
            return SetTableCheckPaidEx(ref nameBytes[0], checkNumber);
        }

        /// <summary>
        /// Only the table name is sent; no check is involved.
        /// </summary>
        public static int SetTableDirtied(string tableName)
        {
            byte[] nameBytes = getUnicodeBytes(tableName);
            return SetTableDirtiedEx(ref nameBytes[0]);
        }

        /// <summary>
        /// Like SetTableDirtied, it takes only the name and forwards it as a UTF-16 buffer.
        /// </summary>
        public static int SetTableCleared(string tableName)
        {
            byte[] nameBytes = getUnicodeBytes(tableName);
            return SetTableClearedEx(ref nameBytes[0]);
        }

        /// <summary>
        /// A private helper method to return a byte array for a unicode string. This is used any time converting to WCHAR* would generally be required.
        /// </summary>
        /// <param name="s">The string to convert.</param>
        /// <returns>A Unicode-encoded, null-terminated byte array for the string.</returns>
        private static byte[] getUnicodeBytes(string s)
        {
            // A null or empty string becomes two zero bytes, which is a single UTF-16 null
            // terminator. The native side then gets an empty wide string, and nameBytes[0] in the
            // callers still exists.
            if (string.IsNullOrEmpty(s)) return new byte[] { 0, 0 };
            // Encoding.Unicode writes UTF-16 little-endian, and the appended "\0" adds the
            // two-byte terminator. For example, "T1" becomes 54 00 31 00 00 00, which is six
            // bytes. Nothing is truncated here, so a name longer than a limit such as
            // TABLE_NAME_LENGTH (30) is sent in full.
            return Encoding.Unicode.GetBytes(s + "\0");
        }
        #endregion //string wrapper functions
    }

    
}
