/*
 * Shared string constants; ChefRequest takes API_VERSION and METHOD_MODIFY as its default
 * api_version and method.
 */
using Pos.State;

namespace Chef.Transformer.Chef
{
    public static class ChefConstant
    {
        public static string CHEF = "CHEF";
        public static string PROVIDER = "mwapp";

        public static string METHOD_MODIFY = "modifyTlogs";
        public static string METHOD_ADD = "addTlogs";

        public static string API_VERSION = "2.00";
    }
}
