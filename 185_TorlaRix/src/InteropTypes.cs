using System;
using System.Runtime.InteropServices;

namespace TorlaRix
{
    /// <summary>
    /// The list of item types.
    /// </summary>
    public enum ItemTypes
    {
        /// <summary>
        /// A food item.
        /// </summary>
        FoodItem = 1,
        /// <summary>
        /// A combo item.
        /// </summary>
        ComboItem = 2,
        /// <summary>
        /// A piece detail for pizza items.
        /// </summary>
        PieceDetail = 3,
        /// <summary>
        /// A mixed item.
        /// </summary>
        MixedItem = 4,
        /// <summary>
        /// A side item.
        /// </summary>
        SideItem = 5,
        /// <summary>
        /// A condiment.
        /// </summary>
        Condiment = 6,
        /// <summary>
        /// A pizza section.
        /// </summary>
        PizzaSection = 7,
        /// <summary>
        /// A prep modifier.
        /// </summary>
        PrepModifier = 8,
        /// <summary>
        /// An allergen.
        /// </summary>
        Allergen = 9
    }

    /// <summary>
    /// Specifies the table locator asset types.
    /// </summary>
    public enum TableLocatorAssetTypes
    {
        /// <summary>
        /// Unable to determine the asset type.
        /// </summary>
        None = 0,
        /// <summary>
        /// The asset is a guest.
        /// </summary>
        Guest = 1,
        /// <summary>
        /// The asset is a manager.
        /// </summary>
        Manager = 2,
        /// <summary>
        /// The asset is a runner.
        /// </summary>
        Runner = 3,
        /// <summary>
        /// The asset is a busser.
        /// </summary>
        Busser = 4
    }

    /// <summary>
    /// Specifies the mode ModifyData is running in.
    /// \since 2.1.89
    /// </summary>
    public enum ClientModes
    {
        /// <summary>
        /// This client is connected to a primary Datalink server.
        /// </summary>
        Primary = 0,
        /// <summary>
        /// This client is connected to a backup Datalink server.
        /// </summary>
        Backup = 1,
        /// <summary>
        /// This client was unable to connect to a Datalink server.
        /// </summary>
        StandAlone = 2
    }

    /// <summary>
    /// Specifies the POS activity level.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8)]
    public struct ActivityLevel
    {
        /// <summary>
        /// The activity level number.
        /// </summary>
        public int Number;
        /// <summary>
        /// The name of the activity level.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string Name;
    }

    /// <summary>
    /// Describes current runtime information about ModifyData.
    /// \since 2.1.89
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8)]
    public struct RuntimeInformation
    {
        /// <summary>
        /// Specifies whether or not this host is able to communicate with the Datalink server.
        /// </summary>
        public byte Active;
        /// <summary>
        /// The primary/backup mode of this host.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public ClientModes ClientMode;
        /// <summary>
        /// Specifies whether or not this EvmeVex client is running as a service.
        /// </summary>
        public byte RunningAsService;
        /// <summary>
        /// The name and number of the current activity level.
        /// </summary>
        public ActivityLevel CurrentActivityLevel;
        /// <summary>
        /// The host name specified in the Setup program.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string HostName;
    }

    /// <summary>
    /// A structure identifying a check, course or round. Deprecated, use the CheckEx structure instead.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8)]
    [Obsolete("This structure is deprecated. Use CheckEx instead.")]
    public struct Check
    {
        /// <summary>
        /// The number of the check. Must be 0 if opening a course or rounds.
        /// </summary>
        public int CheckNumber;
        /// <summary>
        /// The terminal that owns the check. Must be 0 if opening a course or rounds.
        /// </summary>
        public int Terminal;
        /// <summary>
        /// The POS destination id.
        /// </summary>
        public int DestinationId;
        /// <summary>
        /// The table number. Deprecated, use TentNumber instead.
        /// </summary>
        public int TableNumber;
        /// <summary>
        /// The server id.
        /// </summary>
        public int ServerId;
        /// <summary>
        /// The tent number.
        /// </summary>
        public int TentNumber;
        /// <summary>
        /// Specifies whether or not this is a training check.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Training;
        /// <summary>
        /// The server name. Deprecated, use CheckEx.ServerName instead.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string ServerName;
        /// <summary>
        /// The customer name. Deprecated, use CheckEx.CustomerName instead.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string CustomerName;
    }

    /// <summary>
    /// A structure identifying a POS course. Deprecated, use the CheckEx structure instead.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8)]
    [Obsolete("This structure is deprecated. Courses should be represented using CheckEx structure.")]
    public struct Course
    {
        /// <summary>
        /// The course number.
        /// </summary>
        public int CourseNumber;
        /// <summary>
        /// The terminal that owns the course.
        /// </summary>
        public int Terminal;
        /// <summary>
        /// The POS destination id.
        /// </summary>
        public int DestinationId;
    }

    /// <summary>
    /// A structure that contains information about items in a check. Deprecated, use the ItemEx structure instead.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8)]
    [Obsolete("This structure is deprecated. Use ItemEx instead.")]
    public struct Item
    {
        /// <summary>
        /// The item type.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public ItemTypes Type;
        /// <summary>
        /// The unique number of the item.
        /// </summary>
        public int ItemNumber;
        /// <summary>
        /// The number of the item's parent, if it has one.
        /// </summary>
        public int ParentItemNumber;
        /// <summary>
        /// The item id.
        /// </summary>
        public int ItemId;
        /// <summary>
        /// The department number.
        /// </summary>
        public int Department;
        /// <summary>
        /// The category number.
        /// </summary>
        public int Category;
        /// <summary>
        /// The ideal cook time for this item.
        /// </summary>
        public int IdealCookTime;
        /// <summary>
        /// The priority code value.
        /// </summary>
        public int PriorityValue;
        /// <summary>
        /// The priority code time.
        /// </summary>
        public int PriorityTime;
        /// <summary>
        /// The priority code percent.
        /// </summary>
        public int PriorityPercent;
        /// <summary>
        /// The rush timer.
        /// </summary>
        public int RushTime;
        /// <summary>
        /// The rush percent.
        /// </summary>
        public int RushPercent;
        /// <summary>
        /// The seat number.
        /// </summary>
        public int Seat;
        /// <summary>
        /// The quantity.
        /// </summary>
        public int Quantity;
        /// <summary>
        /// The unit price.
        /// </summary>
        public float UnitPrice;
        /// <summary>
        /// An array of the modifier item ids, this must always be exactly 3 entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public int[] ModifierIds;
        /// <summary>
        /// The VDP routing mask.
        /// </summary>
        public int VDPRoutingMask;
        /// <summary>
        /// The video routing mask.
        /// </summary>
        public int VideoRoutingMask;
        /// <summary>
        /// Specifies whether or not this is an appetizer.
        /// </summary>
        public byte Appetizer;
        /// <summary>
        /// Specifies whether or not this is a free item.
        /// </summary>
        public byte FreeItem;
        /// <summary>
        /// Specifies whether or not this item should always follow its parent item.
        /// </summary>
        public byte AlwaysFollowParent;
        /// <summary>
        /// Specifies whether or not this is a cut item.
        /// </summary>
        public byte CutItem;
        /// <summary>
        /// Specifies whether or not this is an add item.
        /// </summary>
        public byte AddItem;
        /// <summary>
        /// The name on the item.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        public string description;
        /// <summary>
        /// The name of the first modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        private string modifierDescription0;
        /// <summary>
        /// The name of the second modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        private string modifierDescription1;
        /// <summary>
        /// The name of the third modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        private string modifierDescription2;

        /// <summary>
        /// Gets the modifier description at the specified index.
        /// </summary>
        /// <param name="index">The index of the modifier.</param>
        /// <returns>The name of the modifier.</returns>
        public string getModifierDescription(int index)
        {
            // Null is the result for any index without a matching modifier slot.
            string result = null;

            // Indexes outside 0 to 2 fall through and leave result null. Each name is at most 20
            // characters here, from SizeConst 21 less the terminator.
            switch (index)
            {
            case 0:
                result = modifierDescription0;
                break;
            case 1:
                result = modifierDescription1;
                break;
            case 2:
                result = modifierDescription2;
                break;
            }

            // Returns null both for an unset slot and for an index outside 0 to 2. Callers cannot
            // tell the two cases apart.
            return result;
        }

        /// <summary>
        /// Sets the description of the modifier at the specified index.
        /// </summary>
        /// <param name="index">The index of the modifier to set.</param>
        /// <param name="description">The description of the modifier.</param>
        public void setModifierDescription(int index, string description)
        {
            // An index outside 0 to 2 changes nothing. This is a struct, so the change lands only
            // on the instance it is called on, not on copies held elsewhere. Names longer than 20
            // characters are truncated when marshaled.
            switch (index)
            {
            case 0:
                modifierDescription0 = description;
                break;
            case 1:
                modifierDescription1 = description;
                break;
            case 2:
                modifierDescription2 = description;
                break;
            }
        }
    }

    /// <summary>
    /// A structure that contains information about items in a check. Deprecated, use the ItemEx structure instead.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8)]
    [Obsolete("This structure is deprecated. Use ItemEx instead.")]
    public struct Item2
    {
        /// <summary>
        /// The item type.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public ItemTypes Type;
        /// <summary>
        /// The unique number of the item.
        /// </summary>
        public int ItemNumber;
        /// <summary>
        /// The number of the item's parent, if it has one.
        /// </summary>
        public int ParentItemNumber;
        /// <summary>
        /// The item id.
        /// </summary>
        public int ItemId;
        /// <summary>
        /// The department number.
        /// </summary>
        public int Department;
        /// <summary>
        /// The category number.
        /// </summary>
        public int Category;
        /// <summary>
        /// The ideal cook time for this item.
        /// </summary>
        public int IdealCookTime;
        /// <summary>
        /// The priority code value.
        /// </summary>
        public int PriorityValue;
        /// <summary>
        /// The priority code time.
        /// </summary>
        public int PriorityTime;
        /// <summary>
        /// The priority code percent.
        /// </summary>
        public int PriorityPercent;
        /// <summary>
        /// The rush timer.
        /// </summary>
        public int RushTime;
        /// <summary>
        /// The rush percent.
        /// </summary>
        public int RushPercent;
        /// <summary>
        /// The seat number.
        /// </summary>
        public int Seat;
        /// <summary>
        /// The quantity.
        /// </summary>
        public int Quantity;
        /// <summary>
        /// The unit price.
        /// </summary>
        public float UnitPrice;
        /// <summary>
        /// An array of the modifier item ids, this must always be exactly 3 entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public int[] ModifierIds;
        /// <summary>
        /// The VDP routing mask.
        /// </summary>
        public int VDPRoutingMask;
        /// <summary>
        /// The video routing mask.
        /// </summary>
        public int VideoRoutingMask;
        /// <summary>
        /// Specifies whether or not this is an appetizer.
        /// </summary>
        public byte Appetizer;
        /// <summary>
        /// Specifies whether or not this is a free item.
        /// </summary>
        public byte FreeItem;
        /// <summary>
        /// Specifies whether or not this item should always follow its parent item.
        /// </summary>
        public byte AlwaysFollowParent;
        /// <summary>
        /// Specifies whether or not this is a cut item.
        /// </summary>
        public byte CutItem;
        /// <summary>
        /// Specifies whether or not this is an add item.
        /// </summary>
        public byte AddItem;
        /// <summary>
        /// The name on the item.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=51)]
        public string description;
        /// <summary>
        /// The name of the first modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=51)]
        private string modifierDescription0;
        /// <summary>
        /// The name of the second modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=51)]
        private string modifierDescription1;
        /// <summary>
        /// The name of the third modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=51)]
        private string modifierDescription2;

        /// <summary>
        /// Gets the modifier description at the specified index.
        /// </summary>
        /// <param name="index">The index of the modifier.</param>
        /// <returns>The name of the modifier.</returns>
        public string getModifierDescription(int index)
        {
            // Null is the result for any index without a matching modifier slot.
            string result = null;

            // Same mapping as Item, but these fields hold up to 50 characters, from SizeConst 51.
            // This size difference is the only layout change from Item.
            switch (index)
            {
            case 0:
                result = modifierDescription0;
                break;
            case 1:
                result = modifierDescription1;
                break;
            case 2:
                result = modifierDescription2;
                break;
            }

            // Returns null both for an unset slot and for an index outside 0 to 2.
            return result;
        }

        /// <summary>
        /// Sets the description of the modifier at the specified index.
        /// </summary>
        /// <param name="index">The index of the modifier to set.</param>
        /// <param name="description">The description of the modifier.</param>
        public void setModifierDescription(int index, string description)
        {
            // An index outside 0 to 2 is ignored. Names over 50 characters are truncated when
            // marshaled. As a struct, only this instance is updated.
            switch (index)
            {
            case 0:
                modifierDescription0 = description;
                break;
            case 1:
                modifierDescription1 = description;
                break;
            case 2:
                modifierDescription2 = description;
                break;
            }
        }
    }

    /// <summary>
    /// A structure that contains information about a check.
    /// \since 2.1.103
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8)]
    public struct CheckEx
    {
        /// <summary>
        /// The check structure version.
        /// </summary>
        public int Version;
        /// <summary>
        /// The size of the check structure.
        /// </summary>
        public int Size;
        /// <summary>
        /// The unique check number.
        /// </summary>
        public int CheckNumber;
        /// <summary>
        /// The terminal that owns the check. Must be 0 if opening a course.
        /// </summary>
        public int Terminal;
        /// <summary>
        /// The POS destination id.
        /// </summary>
        public int DestinationId;
        /// <summary>
        /// The server id.
        /// </summary>
        public int ServerId;
        /// <summary>
        /// The tent number.
        /// </summary>
        public int TentNumber;
        /// <summary>
        /// Specifies whether or not this is a training check.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Training;
        /// <summary>
        /// The number of guests at the table.
        /// </summary>
        public int GuestCount;
        /// <summary>
        /// The course number.
        /// </summary>
        public int CourseNumber;
        /// <summary>
        /// The pager id.
        /// </summary>
        public int PagerId;
        /// <summary>
        /// The table name for this check.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string TableName;
        /// <summary>
        /// The server name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string ServerName;
        /// <summary>
        /// The customer name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string CustomerName;
        /// <summary>
        /// The course name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
        public string CourseName;
        /// <summary>
        /// The destination name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=31)]
        public string DestinationName;

        /// <summary>
        /// Creates a CheckEx structure with the default values set correctly.
        /// </summary>
        /// <returns>The CheckEx structure.</returns>
        public static CheckEx Create()
        {
            // Starts from an all-zero struct, so every number, flag and course field is 0 or false
            // until the caller sets it. Only the header and the text fields get values here.
            CheckEx checkEx = new CheckEx();

            // Version and Size come first in the layout. Both must be filled before the struct
            // crosses into native code. CheckEx, ItemEx and TableLocatorInformation all stamp the
            // same Version value.
            checkEx.Version = 536936551;
            // Marshal.SizeOf gives the unmanaged size, not the managed one. Each ByValTStr field
            // counts SizeConst two-byte Unicode chars, plus padding under Pack=8. This must be
            // recomputed whenever fields are added, removed or resized, which is why it is not a
            // literal.
            checkEx.Size = Marshal.SizeOf(typeof(CheckEx));
            // Text fields start as empty strings rather than null. ByValTStr holds SizeConst chars
            // including the terminator, so TableName keeps at most 30 characters. A longer string
            // is cut off when marshaled.
            checkEx.TableName = string.Empty;
            checkEx.ServerName = string.Empty;
            checkEx.CustomerName = string.Empty;
            checkEx.CourseName = string.Empty;
            checkEx.DestinationName = string.Empty;

            // Returned by value, so each caller gets its own copy to fill in.
            return checkEx;
        }
    }

    /// <summary>
    /// A structure that contains information about items in a check.
    /// \since 2.1.103
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8)]
    public struct ItemEx
    {
        /// <summary>
        /// The item structure version.
        /// </summary>
        public int Version;
        /// <summary>
        /// The size of the item structure.
        /// </summary>
        public int Size;
        /// <summary>
        /// The item type.
        /// </summary>
        public ItemTypes Type;
        /// <summary>
        /// The unique number of the item.
        /// </summary>
        public int ItemNumber;
        /// <summary>
        /// The number of the item's parent, if it has one.
        /// </summary>
        public int ParentItemNumber;
        /// <summary>
        /// The item id.
        /// </summary>
        public int ItemId;
        /// <summary>
        /// The department number.
        /// </summary>
        public int Department;
        /// <summary>
        /// The category number.
        /// </summary>
        public int Category;
        /// <summary>
        /// The routing category number.
        /// </summary>
        public int RoutingCategory;
        /// <summary>
        /// The priority code value.
        /// </summary>
        public int PriorityValue;
        /// <summary>
        /// The priority code time.
        /// </summary>
        public int PriorityTime;
        /// <summary>
        /// The priority code percent.
        /// </summary>
        public int PriorityPercent;
        /// <summary>
        /// The rush timer.
        /// </summary>
        public int RushTime;
        /// <summary>
        /// The rush percent.
        /// </summary>
        public int RushPercent;
        /// <summary>
        /// The seat number.
        /// </summary>
        public int Seat;
        /// <summary>
        /// The quantity.
        /// </summary>
        public int Quantity;
        /// <summary>
        /// The unit price.
        /// </summary>
        public float UnitPrice;
        /// <summary>
        /// An array of the modifier item ids, this must always be exactly 3 entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public int[] ModifierIds;
        /// <summary>
        /// An array of ideal cook times, this must always be exactly 4 entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] IdealCookTimes;
        /// <summary>
        /// The cook time modification percent.
        /// </summary>
        public int CookTimeModificationPercent;
        /// <summary>
        /// The plating time.
        /// </summary>
        public int PlateTime;
        /// <summary>
        /// The VDP routing mask.
        /// </summary>
        public int VDPRoutingMask;
        /// <summary>
        /// The video routing mask.
        /// </summary>
        public int VideoRoutingMask;
        /// <summary>
        /// Specifies whether or not this is an appetizer.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool Appetizer;
        /// <summary>
        /// Specifies whether or not this is a free item.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool FreeItem;
        /// <summary>
        /// Specifies whether or not this item should always follow its parent item.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool AlwaysFollowParent;
        /// <summary>
        /// Specifies whether or not this is a cut item.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool CutItem;
        /// <summary>
        /// Specifies whether or not this is an add item.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool AddItem;
        /// <summary>
        /// The name on the item.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=51)]
        public string Description;
        /// <summary>
        /// The printer name on the item.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=51)]
        public string PrinterDescription;
        /// <summary>
        /// The alternate name on the item.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=51)]
        public string AlternateDescription;
        /// <summary>
        /// The name of the first modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        private string _modifierDescription0;
        /// <summary>
        /// The name of the second modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        private string _modifierDescription1;
        /// <summary>
        /// The name of the third modifier.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        private string _modifierDescription2;
        /// <summary>
        /// Specifies whether or not the item is a substitution item.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool SubstitutionItem;

        /// <summary>
        /// Creates an ItemEx structure with the default values set correctly.
        /// </summary>
        /// <returns>The ItemEx structure.</returns>
        public static ItemEx Create()
        {
            // The arrays and strings start null in a new struct. They get values below because a
            // ByValArray must line up with its fixed slot count.
            ItemEx itemEx = new ItemEx();

            // Same Version value as CheckEx and TableLocatorInformation. Size below is this
            // struct's own marshaled size, so the two header fields together identify the layout.
            itemEx.Version = 536936551;
            itemEx.Size = Marshal.SizeOf(typeof(ItemEx));
            // Must be exactly 3 elements to fill the ByValArray of SizeConst 3. Keep this in step
            // with the attribute if either changes.
            itemEx.ModifierIds = new int[3];
            // Must be exactly 4 elements to match the IdealCookTimes SizeConst of 4.
            itemEx.IdealCookTimes = new int[4];
            // Description, PrinterDescription and the three modifier names each hold at most 50
            // characters. That is SizeConst 51 less the terminator, and marshaling truncates
            // anything longer.
            itemEx.Description = string.Empty;
            itemEx.PrinterDescription = string.Empty;
            // The modifier names are private fields so they can keep three fixed slots in the
            // layout. Callers reach them through GetModifierDescription and SetModifierDescription
            // by index 0 to 2.
            itemEx._modifierDescription0 = string.Empty;
            itemEx._modifierDescription1 = string.Empty;
            itemEx._modifierDescription2 = string.Empty;

            // Returned by value. The arrays inside are references, so copies of this struct share
            // the same ModifierIds and IdealCookTimes arrays.
            return itemEx;
        }

        /// <summary>
        /// Gets the modifier description at the specified index.
        /// </summary>
        /// <param name="index">The index of the modifier.</param>
        /// <returns>The name of the modifier.</returns>
        public string GetModifierDescription(int index)
        {
            // Starts as null so an index outside 0 to 2 returns null instead of throwing.
            string result = null;

            // Only indexes 0, 1 and 2 map to a field, matching the three ModifierIds slots. Index
            // 0 names the modifier whose id is in ModifierIds[0], and so on by position.
            switch (index)
            {
            case 0:
                result = _modifierDescription0;
                break;
            case 1:
                result = _modifierDescription1;
                break;
            case 2:
                result = _modifierDescription2;
                break;
            }

            // Returns an empty string for slots left as Create set them. It returns null for an
            // out-of-range index, or for any slot on an ItemEx built without Create.
            return result;
        }

        /// <summary>
        /// Sets the description of the modifier at the specified index.
        /// </summary>
        /// <param name="index">The index of the modifier to set.</param>
        /// <param name="description">The description of the modifier.</param>
        public void SetModifierDescription(int index, string description)
        {
            // An index outside 0 to 2 is ignored silently, with no exception and no change.
            // Because ItemEx is a struct, calling this on a copy changes only that copy. Examples
            // of copies are a value returned from a property or a readonly field.
            switch (index)
            {
            case 0:
                _modifierDescription0 = description;
                break;
            case 1:
                _modifierDescription1 = description;
                break;
            case 2:
                _modifierDescription2 = description;
                break;
            }
        }
    }

    /// <summary>
    /// A structure that contains information about a table locator.
    /// \since 2.1.103
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public struct TableLocatorInformation
    {
        /// <summary>
        /// Version and Size are private and only written by Create. A struct built with new or
        /// default() keeps both at 0.
        /// </summary>
        private int Version;
        private int Size;
        /// <summary>
        /// The enum field marshals as a 4-byte int by default, the same width the other structs
        /// request with UnmanagedType.U4.
        /// </summary>
        private TableLocatorAssetTypes AssetType;
        private int AssetId;
        /// <summary>
        /// The table name in the locator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string TableName;

        /// <summary>
        /// Creates a TableLocatorInformation structure with the asset type, asset id, and table name values set.
        /// </summary>
        /// <param name="assetType">The asset type.</param>
        /// <param name="assetId">The asset id.</param>
        /// <param name="tableName">The table name.</param>
        /// <returns>The table locator information.</returns>
        public static TableLocatorInformation Create(TableLocatorAssetTypes assetType, int assetId, string tableName)
        {
            // Calling the parameterless Create first stamps Version and Size. Without that call
            // the header would stay zero. tableName is stored as given and is not checked for null
            // or length.
            var information = Create();
            // AssetType and AssetId are private, so this overload is the only way shown to set
            // them.
            information.AssetType = assetType;
            information.AssetId = assetId;
            // Only the first 30 characters survive marshaling into the 31-char slot.
            information.TableName = tableName;
            // Returned by value, so the caller owns this copy.
            return information;
        }

        /// <summary>
        /// Creates a TableLocatorInformation structure with the default values set.
        /// </summary>
        /// <returns>The table locator information.</returns>
        public static TableLocatorInformation Create()
        {
            // AssetType starts as 0, which is TableLocatorAssetTypes.None, and AssetId starts as 0
            // unless the overload sets them.
            TableLocatorInformation information = new TableLocatorInformation();

            // Shares the header Version value used by CheckEx and ItemEx.
            information.Version = 536936551;
            // Worked size: four 4-byte fields give 16 bytes, the enum marshaling as a 4-byte int.
            // Add 31 Unicode chars at 62 bytes to reach 78, then pad to 4-byte alignment for 80
            // bytes.
            information.Size = Marshal.SizeOf(typeof(TableLocatorInformation));
            // TableName starts empty, not null, as with the other versioned structs.
            information.TableName = string.Empty;

            // Returned by value with only the header and an empty TableName set.
            return information;
        }
    }
}
