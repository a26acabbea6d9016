/*
 * Card contract for credit operations: ICardBase plus a read-only Name.
 */
namespace Syrator.Credit
{
    public interface ICreditCard : ICardBase
    {
        string Name { get; }
    }
}
