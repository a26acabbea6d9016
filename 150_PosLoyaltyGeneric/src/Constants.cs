/*
 * Keys for order additional data holding the loyalty customer's name and points balance.
 */
namespace Pos.Loyalty.Generic
{
   public class Constants
    {
        public static string PointsBalance = "PointsBalance";
        public static string CustomerName = "CustomerName";
    }
}
