namespace UtilityManager
{
    /// <summary>
    /// Where a card lookup takes the card number from (the request's LookUpFlag): the keyboard,
    /// the terminal's key pad, or either.
    /// </summary>
    public enum BTCardLookupType
    {
        KeyBoard = 1,
        KIPad = 2,
        Both = 3
    }
}
