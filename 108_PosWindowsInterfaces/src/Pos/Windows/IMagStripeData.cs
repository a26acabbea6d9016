namespace Pos.Windows
{
    /// <summary>
    /// The three tracks of a swiped card, as read by a magnetic-stripe reader.
    /// </summary>
    public interface IMagStripeData
    {
        string Track1 { get; }
        string Track2 { get; }
        string Track3 { get; }
    }
}
