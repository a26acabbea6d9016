namespace Pos.State.Validation
{
    /// <summary>
    /// Chooses how much an order validator checks. Full is the first member, so it is the default
    /// value of 0.
    /// </summary>
    public enum OrderValidatorMode
    {
        Full,       // For external payment processing, verify the payment and order state.
        Calculate   // For Ordering, verify the order and effective terminal/employee relationship.
    }
}
