namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    /// <summary>
    /// Wire copy of Pos.State.Data.LoginType (same names and values).
    /// </summary>
    public enum LoginType : byte
    {
        Pin = 1,
        Card = 2,
        Fingerprint = 3
    }
}
