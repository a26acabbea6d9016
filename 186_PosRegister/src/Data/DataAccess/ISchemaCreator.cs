/*
 * Declares an internal class that has no members, state or behavior.
 */
namespace Pos.Register.Data.DataAccess
{
    internal class ISchemaCreator
    {

    }
}
