namespace Pos.Windows.Enums
{
    /// <summary>
    /// Values start at 1, so a zero or default value of this enum names no masking type.
    /// </summary>
    public enum CreditCardTokenMaskingType
    {
        // The masked credit card number will be indicated by *'s. i.e. ************1234
        IndicatedWithoutMasking = 1,

        // The masked credit card number will not be indicated by *'s. i.e. 1234
        IndicatedWithMasking = 2,

        // Full credit card number will be returned. i.e. 1234567891234
        NotIndicatedWithMasking = 3
    }
}
