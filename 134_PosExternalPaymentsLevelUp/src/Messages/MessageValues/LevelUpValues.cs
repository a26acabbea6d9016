namespace Pos.ExternalPayments.LevelUp.Messages.MessageValues
{
    /// <summary>
    /// Keys of the values LevelUp keeps in an order's additional data.
    /// </summary>
    public static class LevelUpValues
    {
        public static readonly string ProposedUuid = "LevelUpProposedUuid";
    }
}
