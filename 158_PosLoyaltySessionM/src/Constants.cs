/*
 * Shared strings: the order data key that holds the points balance, a separator and the platform
 * newline.
 */
using System;

namespace Pos.Loyalty.SessionM
{
    public static class Constants
    {
        public const string SEPERATOR = "~~~";
        public const string PointsBalance = "SessionM_PointsBalance";
        public static string NL = Environment.NewLine;
    }
}
