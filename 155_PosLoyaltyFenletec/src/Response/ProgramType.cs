/*
 * Snake_case members numbered by order: points_unlock_redeemables 0, with amount 4 after none.
 */
namespace Pos.Loyalty.Fenletec.Response
{
    public enum ProgramType
    {
        points_unlock_redeemables,
        points,
        visit,
        none,
        amount
    }
}
