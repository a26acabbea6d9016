namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// The service's endpoints, named as their paths end ("Orders/{id}/Finalize", ...).
    /// </summary>
    public enum EndpointNames
    {
        POSConfigurations,
        Lookup,
        Rewards,
        Validate,
        Void,
        Finalize,
        Receipt
    }
}
