/*
 * Holds the register database file name and the password its connection string uses.
 */
namespace Pos.Register.Data.Schema
{
    public static class Constants
    {
        public static string DatabaseFilename = "PosRegister.db";
        public static string Password = "<database-password>";
    }
}
