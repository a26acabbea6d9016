namespace Pos.Settings
{
   /// <summary>
   /// Possible card types.
   /// </summary>
   public enum CardType : byte
   {
      /// <summary>
      /// Default value.
      /// </summary>
      None = 0,

      /// <summary>
      /// the card is Mastercard
      /// </summary>
      MasterCard = 1,

      /// <summary>
      /// the card is Visa
      /// </summary>
      Visa = 2,

      /// <summary>
      /// the card is American Express
      /// </summary>
      AmericanExpress = 3,

      /// <summary>
      /// the card is Diners
      /// </summary>
      Diners = 4,

      /// <summary>
      /// the card is Discover
      /// </summary>
      Discover = 5,

      /// <summary>
      /// the card is enRoute
      /// </summary>
      enRoute = 6,

      /// <summary>
      /// the card is JCB
      /// </summary>
      JCB = 7,

      /// <summary>
      /// the card is a private label card
      /// </summary>
      Private = 8,

      /// <summary>
      /// the card is a cash benefit card
      /// </summary>
      CashBenefit = 9,

      /// <summary>
      /// the card is a food benefit card
      /// </summary>
      FoodBenefit = 10,
   }
}
