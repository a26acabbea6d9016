namespace Pos.Settings
{
   /// <summary>
   /// Indicates the field types that Customer Attributes can use for display purposes.
   /// </summary>
   public enum CustomerAttributeType : byte
   {
      /// <summary>
      /// Attributes of type Text are a string of text.
      /// </summary>
      Text = 1,

      /// <summary>
      /// Attributes of type SelectSingle are a single entry chosen from a list of discrete options.
      /// </summary>
      SelectSingle = 2,

      /// <summary>
      /// Attributes of type SelectMultiple are multiple entries chosen from a list of discrete options.
      /// </summary>
      SelectMultiple = 4,

      /// <summary>
      /// Attributes of type Date are a date value.
      /// </summary>
      Date = 8,
      Choice = 9,
      Number = 10,
      PasswordText = 11,
      Marketing = 12,
      Occupation = 13,
      Demographics = 14,
      Terms = 15,
   }
}
