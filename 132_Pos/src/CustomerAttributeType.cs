namespace Pos
{
    /// <summary>
    /// Used to determine rules for the attributes on a customer
    /// </summary>
    public enum CustomerAttributeType : byte
    {
        /// <summary>
        /// The customer attribute type only allows text.
        /// </summary>
        Text = 1,

        /// <summary>
        /// The customer attribute type allows to select from a list of accumulated values(when your query is done sort ascending).
        /// </summary>
        SelectSingle = 2,

        /// <summary>
        /// The customer attribute  type allows to select more than one from a list of accumulated values(when your query is done sort ascending).
        /// </summary>
        SelectMultiple = 4,

        /// <summary>
        /// The customer attribute type only allows a date
        /// </summary>
        Date = 8,
        Choice = 9,
        Number = 10,
        PasswordText = 11,
        Marketing = 12,
        Occupation = 13,
        Demographics = 14,
        Terms = 15,
        OptionGroup = 16,
    }
}
