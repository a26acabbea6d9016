using Syrator.Foundation.Constants;
using Syrator.Net;
using System.Linq;

namespace Pos.Windows.Utilities
{
   public class NetworkUtilityHelper
   {
      public static string TryConvertFromLocalToExplicitAddress(string address)
      {
         if (LocalHostDefines.AllLocalHostDefines.Contains(address.ToLower()) ||
               string.Equals(address, "0.0.0.0"))
         {
            return NetworkHelper.GetCurrentTerminalIPAddress();
         }
         else
         {
            return address;
         }
      }
   }
}
