namespace Syrator.InStoreFrontendService.Contracts.Groups
{
    /// <summary>
    /// Wire copy of Pos.Groups.GroupDomainLocationClusivity (same names and values).
    /// </summary>
    public enum GroupDomainLocationClusivity : byte
    {
        Inclusive,
        Exclusive
    }
}
