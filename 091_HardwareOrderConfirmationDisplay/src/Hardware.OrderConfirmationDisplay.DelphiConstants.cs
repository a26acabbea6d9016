namespace Hardware.OrderConfirmationDisplay.Delphi
{
    /// <summary>
    /// Values are the single command byte placed in each packet; the enum is byte-backed so a cast
    /// yields that byte directly.
    /// </summary>
    public enum PacketType : byte
    {
        /// <summary>
        ///   Enquiry Request
        /// </summary>
        Enquiry = 0x05,

        /// <summary>
        ///   Response Acknowledge
        /// </summary>
        Ack = 0x06,

        /// <summary>
        ///   Delete Modifier From Order Request
        /// </summary>
        DeleteModifier = 0x10,

        /// <summary>
        ///   Add New Order Item Request
        /// </summary>
        AddOrderItem = 0x11,

        /// <summary>
        ///   Add New Order Item Modifier Request
        /// </summary>
        AddOrderItemModifier = 0x12,

        /// <summary>
        ///   Perform Order Discount Request
        /// </summary>
        OrderDiscount = 0x14,

        /// <summary>
        ///   End Order Request
        /// </summary>
        EndOrder = 0x15,

        /// <summary>
        ///   Cancel Order Request
        /// </summary>
        CancelOrder = 0x16,

        /// <summary>
        ///   Delete Item From Order Request
        /// </summary>
        DeleteItem = 0x17,

        /// <summary>
        ///   Open Store Request
        /// </summary>
        OpenStore = 0x18,

        /// <summary>
        ///   Close Store Request
        /// </summary>
        CloseStore = 0x18,

        /// <summary>
        ///   New Order Request
        /// </summary>
        NewOrder = 0x19,

        /// <summary>
        ///   Ask for Order Total Request
        /// </summary>
        OrderTotal = 0x23,

        /// <summary>
        ///   Ask clear Order From Order Request
        /// </summary>
        ClearOrder = 0x24,

        /// <summary>
        ///   Set OCS Language Request
        /// </summary>
        SetLanguage = 0x25,

        /// <summary>
        ///   Suggest a Product To Customer Request
        /// </summary>
        SuggestItem = 0x26,

        /// <summary>
        ///   Set Display Text In Marquee Area Request
        /// </summary>
        SetScrollingText = 0x27,

        /// <summary>
        ///   Display Message Request
        /// </summary>
        DisplayMessage = 0x28,

        /// <summary>
        ///   Suspend Mode Request
        /// </summary>
        SuspendMode = 0x29,

        /// <summary>
        ///   Set Date and Time value
        /// </summary>
        SetOCSDateTime = 0x85,

        /// <summary>
        ///   Query OCS Status
        /// </summary>
        GetOCSStatus = 0x86,

        /// <summary>
        ///   Perform Self test
        /// </summary>
        PerformSelfTest = 0x87,
    }
}
