/*
 * Public const strings, compiled into every assembly that references them.
 */
namespace Pos.Loyalty.Fenletec.Client
{
    public static class RevenueCode
    {
        public const string Offline = "offline";
        public const string Online = "online";
    }
}
