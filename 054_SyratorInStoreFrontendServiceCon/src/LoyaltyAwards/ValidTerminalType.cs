namespace Syrator.InStoreFrontendService.Contracts.LoyaltyAwards
{
    using System;

    /// <summary>
    /// Wire copy of Pos.ValidTerminalType (same flags and values).
    /// </summary>
    [Flags]
    public enum ValidTerminalType : byte
    {
        None = 0,
        Register = 1,
        CustomerPortal = 2,
        Kiosk = 4,
        CustomerPortalMobile = 8,
        WebService = 16,
        MobileApp = 32
    }
}
