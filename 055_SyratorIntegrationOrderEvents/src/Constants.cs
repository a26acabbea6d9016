/*
 * Name strings for integration kinds and transport protocols, with two casings of Chef, plus the
 * setting property names protocol and type.
 */
namespace Syrator.Integration.OrderEvents
{
    public static class Constants
    {
        public const string Chef = "Chef";
        public const string chef = "chef";
        public const string Generic = "Generic";
        public const string Rest = "rest";
        public const string Binary = "binary";
        public const string Protocol_Property = "protocol";
        public const string Type_Property = "type";
    }
}
