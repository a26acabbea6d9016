/*
 * Members have no explicit numbers, so C# assigns them: Success is 0 and Errors is 1.
 */
namespace Pos.Loyalty.Relevant.Entity
{
    public enum ResponseCodes
    {
        Success,
        Errors

    }
}
